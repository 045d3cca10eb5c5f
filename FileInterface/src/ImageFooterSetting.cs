using System.Runtime.Serialization;
using ImageInterface;

namespace FileInterface;

/// <summary>
/// Saved choice of what the footer under each image shows: the image type, and size and summary
/// values of the full image, the current view and each region.
/// </summary>
[DataContract(Name = "ImageFooterSetting", Namespace = "")]
public class ImageFooterSetting
{
    [DataMember(Name = "ShowImageType", IsRequired = true)]
    private readonly bool _showImageType;

    [DataMember(Name = "OriginalFullSummarySetting", IsRequired = true)]
    private readonly ImageSummaryFooterSetting _originalFullSummarySetting;

    [DataMember(Name = "OriginalCurrentViewSummarySetting", IsRequired = true)]
    private readonly ImageSummaryFooterSetting _originalCurrentViewSummarySetting;

    [DataMember(Name = "OriginalRegionSummarySettings", IsRequired = true)]
    private readonly Dictionary<RegionKey, ImageSummaryFooterSetting> _originalRegionSummarySettings;

    public ImageFooterSetting(bool showImageType, ImageSummaryFooterSetting originalFullSummarySetting,
        ImageSummaryFooterSetting originalCurrentViewSummarySetting,
        Dictionary<RegionKey, ImageSummaryFooterSetting> originalRegionSummarySettings)
    {
        _showImageType = showImageType;
        _originalFullSummarySetting = originalFullSummarySetting;
        _originalCurrentViewSummarySetting = originalCurrentViewSummarySetting;
        _originalRegionSummarySettings = originalRegionSummarySettings;
    }

    public bool ShowImageType => _showImageType;
    public ImageSummaryFooterSetting OriginalFullSummarySetting => _originalFullSummarySetting;
    public ImageSummaryFooterSetting OriginalCurrentViewSummarySetting => _originalCurrentViewSummarySetting;
    public Dictionary<RegionKey, ImageSummaryFooterSetting> OriginalRegionSummarySettings => _originalRegionSummarySettings;

    /// <summary>
    /// The image type and the full image's size are shown.
    /// </summary>
    public static ImageFooterSetting Default => new(true, new(true, []), ImageSummaryFooterSetting.Empty, []);
}
