/*
 * Builds the live, observable side bar state from one saved ImageSideBarSetting and turns it back
 * into a setting on demand. The region dictionary in ImageRegionsProperty is the hub: the
 * selectable summary areas, the data keys and the footer items are all derived from it, and the
 * summary keys feed both the data keys and the footer. The constructor therefore creates regions
 * and summary keys before anything derived from them, and Dispose runs in the opposite direction.
 */
using System.Globalization;
using ControlExtensions;
using DataKeyValue;
using ImageInterface;
using ReactiveUtility;
using Properties = ImageDebuggerResource.Properties;

namespace FileInterface;

/// <summary>
/// Live side bar state shared by every image of a comparison; each part starts from the saved
/// setting and GetImageSideBarSetting turns the current values back into one.
/// </summary>
public class ImageSideBarProperty : IDisposable
{
    private readonly ReactiveProperty<bool> _sideBarVisible;
    private readonly ReactiveProperty<GridLengthPixel> _sideBarWidth;
    private readonly SingleMultiSelectProperty<IImageSideBarControlSetting, IImageSideBarSelectSetting, ImageSideBarSelectSettingSingle, ImageSideBarSelectSettingMulti> _imageSideBarSelectorProperty;
    private readonly ImageRegionsProperty _imageRegionsProperty;
    private readonly ImageSummaryKeysProperty _imageSummaryKeysProperty;
    private readonly IReadonlyReactiveProperty<SelectableRoiProperty> _selectableRoiProperty;
    private readonly RoiSelectProperty _originalImageRoiSelector;
    private readonly RoiSelectProperty _differenceRoiSelector;
    private readonly DataKeys _dataKeys;
    private readonly ImageFooterProperty _imageFooterProperty;
    private readonly ImageThumbnailProperty _imageThumbnailProperty;
    private readonly ImageChartProperty _imageChartProperty;

    /// <summary>
    /// Order matters: each field below is built from fields assigned above it, so moving a line up
    /// can pass an unassigned field.
    /// </summary>
    public ImageSideBarProperty(ImageSideBarSetting setting)
    {
        _sideBarVisible = new(setting.SideBarVisible);
        // The setting stores a plain double; it is wrapped here and unwrapped through Pixel when
        // saved.
        _sideBarWidth = new(new GridLengthPixel(setting.SideBarWidth));
        // The factory supplies the seven candidate panels and the conversions between saved
        // selections and chosen items.
        _imageSideBarSelectorProperty = new(setting.SelectSetting, new ImageSideBarItemFactory());
        _imageRegionsProperty = new(setting.RegionsSetting);
        _imageSummaryKeysProperty = new(setting.SummaryKeys);
        // Shared source for the area list, the data keys and the footer; each of them is rebuilt
        // from this dictionary when the regions change.
        var regionDictionaryProperty = _imageRegionsProperty.RegionDictionaryProperty;
        // The areas a summary can be taken from: the full image, the current view and every
        // region under its current name.
        _selectableRoiProperty = regionDictionaryProperty.ToReadonlyReactivePropertyForDisposable(regions =>
            new SelectableRoiProperty(
                new RoiSelectorWithName<ImageFullRoiSelector>(new ImageFullRoiSelector(), Properties.Resources.Text_FullImage.ToProperty()),
                new RoiSelectorWithName<ImageCurrentRoiSelector>(new ImageCurrentRoiSelector(), Properties.Resources.Text_CurrentViewShort.ToProperty()),
                regions.Select(p => new RoiSelectorWithName<ImageRegionRoiSelector>(new ImageRegionRoiSelector(p.Key), p.Value.ToReadonlyReactiveProperty(name => name.Name))).ToArray(),
                regions.Select(p => p.Key).ToArray()));
        // Both selectors start from their saved choice and draw from the same area list, so they
        // offer the same regions.
        _originalImageRoiSelector = new(setting.OriginalImageRoiSelector, _selectableRoiProperty);
        _differenceRoiSelector = new(setting.DifferenceRoiSelector, _selectableRoiProperty);
        // Region data keys are "Region1", "Region2", ... by the region's number, named after the
        // region; DataKeys disposes them.
        _dataKeys = new DataKeys(
            regionDictionaryProperty.ToReadonlyReactivePropertyForDisposable(regions => new DisposableList<DataRegionKey>(
                regions.Select(p => new DataRegionKey(
                    new DataKey("Region" + p.Key.Number.ToString(CultureInfo.InvariantCulture), p.Value.ToReadonlyReactiveProperty(name => name.Name)),
                    p.Key)))),
            _imageSummaryKeysProperty);
        // The footer takes the summary keys and region dictionary directly and builds its own
        // items per area rather than using the area list.
        _imageFooterProperty = new(setting.ImageFooterSetting, _imageSummaryKeysProperty, regionDictionaryProperty);
        _imageThumbnailProperty = new(setting.ThumbnailSetting);
        // Charts choose among the data keys, so they can only be built once _dataKeys exists.
        _imageChartProperty = new(setting.ChartKeySelectors, _dataKeys);
    }

    public ReactiveProperty<bool> SideBarVisible => _sideBarVisible;
    public ReactiveProperty<GridLengthPixel> SideBarWidth => _sideBarWidth;
    public SingleMultiSelectProperty<IImageSideBarControlSetting, IImageSideBarSelectSetting, ImageSideBarSelectSettingSingle, ImageSideBarSelectSettingMulti> ImageSideBarSelectorProperty => _imageSideBarSelectorProperty;
    public ImageRegionsProperty ImageRegionsProperty => _imageRegionsProperty;
    public ImageSummaryKeysProperty ImageSummaryKeysProperty => _imageSummaryKeysProperty;
    public IReadonlyReactiveProperty<SelectableRoiProperty> SelectableRoiProperty => _selectableRoiProperty;

    /// <summary>
    /// The area the original image's summary panel uses.
    /// </summary>
    public RoiSelectProperty OriginalImageRoiSelector => _originalImageRoiSelector;

    /// <summary>
    /// The area the difference image's summary panel uses.
    /// </summary>
    public RoiSelectProperty DifferenceRoiSelector => _differenceRoiSelector;

    public DataKeys DataKeys => _dataKeys;
    public ImageFooterProperty ImageFooterProperty => _imageFooterProperty;
    public ImageThumbnailProperty ImageThumbnailProperty => _imageThumbnailProperty;
    public ImageChartProperty ImageChartProperty => _imageChartProperty;

    /// <summary>
    /// Reads the current value of every part, with footer, thumbnail, chart and region parts
    /// producing their own settings; arguments are in constructor order, so the result can be
    /// passed back to the constructor.
    /// </summary>
    public ImageSideBarSetting GetImageSideBarSetting() =>
        new(_sideBarVisible.Value, _sideBarWidth.Value.Pixel, _imageSideBarSelectorProperty.Selector.Value,
            _originalImageRoiSelector.RoiSelectorProperty.Value, _differenceRoiSelector.RoiSelectorProperty.Value,
            _imageSummaryKeysProperty.SelectedKeys.Value, _imageFooterProperty.GetImageFooterSetting(),
            _imageThumbnailProperty.GetSetting(), _imageChartProperty.GetKeySelectors(), _imageRegionsProperty.GetSetting());

    /// <summary>
    /// Parts are disposed before the parts they were built from.
    /// </summary>
    public void Dispose()
    {
        // Charts go first because they were built from _dataKeys; footer and data keys follow
        // before the summary keys and regions they read.
        _imageChartProperty.Dispose();
        _imageThumbnailProperty.Dispose();
        _imageFooterProperty.Dispose();
        _dataKeys.Dispose();
        _originalImageRoiSelector.Dispose();
        _differenceRoiSelector.Dispose();
        // The area list is released only after both selectors that were given it.
        _selectableRoiProperty.Dispose();
        _imageSummaryKeysProperty.Dispose();
        // Regions go late because the area list, data keys and footer were all derived from their
        // dictionary.
        _imageRegionsProperty.Dispose();
        _imageSideBarSelectorProperty.Dispose();
        _sideBarWidth.Dispose();
        _sideBarVisible.Dispose();
    }
}
