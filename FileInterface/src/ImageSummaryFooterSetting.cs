using System.Runtime.Serialization;
using ImageInterface;

namespace FileInterface;

/// <summary>
/// Saved footer choice for one area of the image: whether its size and which of its summary values
/// are shown.
/// </summary>
[DataContract(Name = "ImageSummaryFooterSetting", Namespace = "")]
[KnownType(typeof(ImageSummaryKeyMin))]
[KnownType(typeof(ImageSummaryKeyMax))]
[KnownType(typeof(ImageSummaryKeyMean))]
[KnownType(typeof(ImageSummaryKeyStdDev))]
[KnownType(typeof(ImageSummaryKeyMod))]
[KnownType(typeof(ImageSummaryKeyPercentile))]
[KnownType(typeof(ImageSummaryKeyNonZeroPixel))]
public class ImageSummaryFooterSetting
{
    [DataMember(Name = "ShowSize", IsRequired = true)]
    private readonly bool _showSize;

    [DataMember(Name = "ShowSummaryKeys", IsRequired = true)]
    private readonly IImageSummaryKey[] _showSummaryKeys;

    public ImageSummaryFooterSetting(bool showSize, IImageSummaryKey[] showSummaryKeys)
    {
        _showSize = showSize;
        _showSummaryKeys = showSummaryKeys;
    }

    public bool ShowSize => _showSize;
    public IImageSummaryKey[] ShowSummaryKeys => _showSummaryKeys;

    public static ImageSummaryFooterSetting Empty => new(false, []);
}
