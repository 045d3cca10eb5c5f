/*
 * Serializable difference-display settings: range, blending ratio and color creator.
 */
using System.Runtime.Serialization;

namespace ImageInterface;

[DataContract(Name = "ImageFileDifferenceSetting", Namespace = "")]
[KnownType(typeof(ColorSingleColorCreator))]
[KnownType(typeof(ColorGradationCreator))]
public class ImageFileDifferenceSetting
{
    [DataMember(Name = "Range", IsRequired = true)]
    private readonly double _range;

    [DataMember(Name = "BlendingRatio", IsRequired = true)]
    private readonly BlendingRatio _blendingRatio;

    [DataMember(Name = "Color", IsRequired = true)]
    private readonly IColorGradationCreator _color;

    public ImageFileDifferenceSetting(double range, BlendingRatio blendingRatio, IColorGradationCreator color)
    {
        _range = range;
        _blendingRatio = blendingRatio;
        _color = color;
    }

    public double Range => _range;

    public BlendingRatio BlendingRatio => _blendingRatio;

    public IColorGradationCreator Color => _color;

    /// <summary>
    /// Range 0.0 with the default blending and a gradation creator, built new on each access.
    /// </summary>
    public static ImageFileDifferenceSetting Default => new(0.0, BlendingRatio.Default, new ColorGradationCreator());
}
