/*
 * An immutable data contract holding the whole side bar state for saving and loading. The
 * KnownType list names the concrete classes that may sit behind its interface-typed members so the
 * serializer can round-trip them. The first six members are required; the footer, thumbnail, chart
 * and region members are optional, and their getters substitute defaults when a loaded document
 * leaves them out, so callers of those getters never get null.
 */
using System.Runtime.Serialization;
using Chart;
using ImageInterface;

namespace FileInterface;

/// <summary>
/// Saved state of the image side bar and of what it drives: the panels shown, the areas their
/// summaries use, the summary keys, footers, thumbnails, charts and regions.
/// </summary>
[DataContract(Name = "ImageSideBarSetting", Namespace = "")]
[KnownType(typeof(ImageSideBarSelectSettingSingle))]
[KnownType(typeof(ImageSideBarSelectSettingMulti))]
[KnownType(typeof(ImageFullRoiSelector))]
[KnownType(typeof(ImageCurrentRoiSelector))]
[KnownType(typeof(ImageRegionRoiSelector))]
[KnownType(typeof(ImageSummaryKeyMin))]
[KnownType(typeof(ImageSummaryKeyMax))]
[KnownType(typeof(ImageSummaryKeyMean))]
[KnownType(typeof(ImageSummaryKeyStdDev))]
[KnownType(typeof(ImageSummaryKeyMod))]
[KnownType(typeof(ImageSummaryKeyPercentile))]
[KnownType(typeof(ImageSummaryKeyNonZeroPixel))]
[KnownType(typeof(ChartKeySingle))]
[KnownType(typeof(ChartKeyMulti))]
public class ImageSideBarSetting
{
    [DataMember(Name = "SideBarVisible", IsRequired = true)]
    private readonly bool _sideBarVisible;

    /// <summary>
    /// A plain pixel count; ImageSideBarProperty wraps it in GridLengthPixel.
    /// </summary>
    [DataMember(Name = "SideBarWidth", IsRequired = true)]
    private readonly double _sideBarWidth;

    [DataMember(Name = "SelectSetting", IsRequired = true)]
    private readonly IImageSideBarSelectSetting _selectSetting;

    [DataMember(Name = "OriginalImageRoiSelector", IsRequired = true)]
    private readonly IImageRoiSelector _originalImageRoiSelector;

    [DataMember(Name = "DifferenceRoiSelector", IsRequired = true)]
    private readonly IImageRoiSelector _differenceRoiSelector;

    /// <summary>
    /// Kept in the given order; ImageSummaryKeysProperty starts from this array.
    /// </summary>
    [DataMember(Name = "SummaryKeys", IsRequired = true)]
    private readonly IImageSummaryKey[] _summaryKeys;

    /// <summary>
    /// Optional: a document without this element still loads, leaving the field null until the
    /// getter supplies the default.
    /// </summary>
    [DataMember(Name = "ImageFooterSetting", IsRequired = false)]
    private readonly ImageFooterSetting? _imageFooterSetting;

    [DataMember(Name = "ThumbnailSetting", IsRequired = false)]
    private readonly ImageThumbnailSetting? _thumbnailSetting;

    [DataMember(Name = "ChartKeySelectors", IsRequired = false)]
    private readonly IChartKeySelector[]? _chartKeySelectors;

    [DataMember(Name = "RegionsSetting", IsRequired = false)]
    private readonly ImageRegionsSetting? _regionsSetting;

    /// <summary>
    /// Every argument is expected non-null; the nullable fields only matter after deserialization,
    /// which fills fields without running this constructor.
    /// </summary>
    public ImageSideBarSetting(bool sideBarVisible, double sideBarWidth, IImageSideBarSelectSetting selectSetting,
        IImageRoiSelector originalImageRoiSelector, IImageRoiSelector differenceRoiSelector, IImageSummaryKey[] summaryKeys,
        ImageFooterSetting imageFooterSetting, ImageThumbnailSetting thumbnailSetting, IChartKeySelector[] chartKeySelectors,
        ImageRegionsSetting regionsSetting)
    {
        _sideBarVisible = sideBarVisible;
        _sideBarWidth = sideBarWidth;
        _selectSetting = selectSetting;
        _originalImageRoiSelector = originalImageRoiSelector;
        _differenceRoiSelector = differenceRoiSelector;
        _summaryKeys = summaryKeys;
        _imageFooterSetting = imageFooterSetting;
        _thumbnailSetting = thumbnailSetting;
        _chartKeySelectors = chartKeySelectors;
        _regionsSetting = regionsSetting;
    }

    public bool SideBarVisible => _sideBarVisible;
    public double SideBarWidth => _sideBarWidth;
    public IImageSideBarSelectSetting SelectSetting => _selectSetting;
    public IImageRoiSelector OriginalImageRoiSelector => _originalImageRoiSelector;
    public IImageRoiSelector DifferenceRoiSelector => _differenceRoiSelector;
    public IImageSummaryKey[] SummaryKeys => _summaryKeys;
    /// <summary>
    /// A missing element becomes the default that shows the image type and the full image's size.
    /// </summary>
    public ImageFooterSetting ImageFooterSetting => _imageFooterSetting ?? ImageFooterSetting.Default;
    public ImageThumbnailSetting ThumbnailSetting => _thumbnailSetting ?? ImageThumbnailSetting.Default;
    /// <summary>
    /// Missing chart selectors become an empty array, so consumers can enumerate without a null
    /// check.
    /// </summary>
    public IChartKeySelector[] ChartKeySelectors => _chartKeySelectors ?? [];
    /// <summary>
    /// Missing regions become the default: none yet, synchronized and drawn once added.
    /// </summary>
    public ImageRegionsSetting RegionsSetting => _regionsSetting ?? ImageRegionsSetting.Default;

    /// <summary>
    /// Hidden, 300 wide, showing the image summary of the full image with mean, standard
    /// deviation, minimum and maximum.
    /// </summary>
    public static ImageSideBarSetting Default => new(false, 300,
        new ImageSideBarSelectSettingSingle(new ImageSideBarControlSettingImageSummary()),
        new ImageFullRoiSelector(), new ImageFullRoiSelector(),
        [new ImageSummaryKeyMean(), new ImageSummaryKeyStdDev(), new ImageSummaryKeyMin(), new ImageSummaryKeyMax()],
        ImageFooterSetting.Default, ImageThumbnailSetting.Default, [], ImageRegionsSetting.Default);
}
