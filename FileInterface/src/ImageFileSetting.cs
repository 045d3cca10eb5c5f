using System.Runtime.Serialization;
using ImageInterface;
using ImageProcess;

namespace FileInterface;

/// <summary>
/// Saved setting of one image file: display range, difference view, regions and image process.
/// Only the regions are required; a missing range or difference means the defaults.
/// </summary>
[DataContract(Name = "ImageFileSetting", Namespace = "")]
public class ImageFileSetting : IFileDefaultSetting
{
    [DataMember(Name = "Range", IsRequired = false)]
    private readonly ImageFileRangeSetting? _range;

    [DataMember(Name = "Difference", IsRequired = false)]
    private readonly ImageFileDifferenceSetting? _difference;

    [DataMember(Name = "Regions", IsRequired = true)]
    private readonly Dictionary<RegionKey, RegionSetting> _regions;

    [DataMember(Name = "ImageProcessSetting", IsRequired = false)]
    private readonly ImageProcessSetting? _imageProcessSetting;

    public ImageFileSetting(ImageFileRangeSetting? range, ImageFileDifferenceSetting? difference,
        Dictionary<RegionKey, RegionSetting> regions, ImageProcessSetting imageProcessSetting)
    {
        _range = range;
        _difference = difference;
        _regions = regions;
        _imageProcessSetting = imageProcessSetting;
    }

    /// <summary>
    /// Null means the image type's default range.
    /// </summary>
    public ImageFileRangeSetting? Range => _range;

    /// <summary>
    /// Null means ImageFileDifferenceSetting.Default.
    /// </summary>
    public ImageFileDifferenceSetting? Difference => _difference;

    public Dictionary<RegionKey, RegionSetting> Regions => _regions;

    public ImageProcessSetting ImageProcessSetting => _imageProcessSetting ?? ImageProcessSetting.Default;

    public static ImageFileSetting Empty => new(null, null, [], ImageProcessSetting.Default);
}
