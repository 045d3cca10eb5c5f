using System.Runtime.Serialization;
using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Largest value of the channel. Stateless: all instances are equal.
/// </summary>
[DataContract(Name = "ImageSummaryKeyMax", Namespace = "")]
public class ImageSummaryKeyMax : IImageSummaryKey
{
    public string Id => "Max";

    public string Name => ImageDebuggerResource.Properties.Resources.Text_Max;

    public double GetValue(ImageSummarySource source, Mat oneChannel) => source.GetMinMax().Max;

    public IImageSummaryFactory CreateFactory() => new ImageSummaryMinMaxFactory();

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        return obj.GetType() == GetType();
    }

    public override int GetHashCode() => 0;
}
