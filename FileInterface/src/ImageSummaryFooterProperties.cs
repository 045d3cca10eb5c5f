/*
 * Holds one ImageSummaryFooterProperty for the full image, one for the current view and a
 * dictionary of them rebuilt from the region list, all sharing the same summary key selection so
 * every area offers the same keys. TextPropertiesAsObservable flattens every area's footer items
 * into one stream, switching to the new set whenever the regions change. GetSetting captures each
 * area's choices, keyed by region, back into an ImageFooterSetting.
 */
using System.Reactive.Linq;
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using Properties = ImageDebuggerResource.Properties;

namespace FileInterface;

/// <summary>
/// Footer items of the full image, the current view and each region; the regions' items follow the
/// region list.
/// </summary>
public class ImageSummaryFooterProperties : IRoiValuesProperty<ImageSummaryFooterProperty>, IDisposable
{
    private readonly ImageSummaryFooterProperty _fullImage;
    private readonly ImageSummaryFooterProperty _currentView;
    /// <summary>
    /// Rebuilt on every region list change; a remaining region gets a new item built from its old
    /// item's GetSetting, so its show choices carry over while the old item itself is not reused.
    /// </summary>
    private readonly IReadonlyReactiveProperty<DisposableDictionary<RegionKey, ImageSummaryFooterProperty>> _regions;

    public ImageSummaryFooterProperties(ImageFooterSetting setting, ImageSummaryKeysProperty imageSummaryKeysProperty,
        CompositeReactiveProperty<RegionKey, RegionName> regionDictionaryProperty)
    {
        _fullImage = new(setting.OriginalFullSummarySetting, new ImageFullRoiSelector(),
            new NullReadonlyReactiveProperty<string>(""), imageSummaryKeysProperty);
        // The current view gets a fixed short name as its prefix, while the full image above has
        // an empty one, so its items carry the value name alone.
        _currentView = new(setting.OriginalCurrentViewSummarySetting, new ImageCurrentRoiSelector(),
            new NullReadonlyReactiveProperty<string>(Properties.Resources.Text_CurrentViewShort), imageSummaryKeysProperty);
        // A region that stays keeps its current choice; a new one takes the saved choice for its key.
        _regions = regionDictionaryProperty.ToReadonlyReactivePropertyForDisposable<KeyValuePair<RegionKey, IReactiveProperty<RegionName>>[], DisposableDictionary<RegionKey, ImageSummaryFooterProperty>>((regions, previous) =>
            new DisposableDictionary<RegionKey, ImageSummaryFooterProperty>(regions.ToDictionary(p => p.Key, p =>
                new ImageSummaryFooterProperty(
                    previous is not null && previous.Values.TryGetValue(p.Key, out var kept) ? kept.GetSetting()
                    : setting.OriginalRegionSummarySettings.GetValueOrDefault(p.Key, ImageSummaryFooterSetting.Empty),
                    new ImageRegionRoiSelector(p.Key),
                    p.Value.ToReadonlyReactiveProperty(name => name.Name),
                    imageSummaryKeysProperty))));
    }

    public ImageSummaryFooterProperty FullImage => _fullImage;
    public ImageSummaryFooterProperty CurrentView => _currentView;
    /// <summary>
    /// Reads from the latest rebuild of the region dictionary.
    /// </summary>
    public ImageSummaryFooterProperty GetRegionValues(RegionKey key) => _regions.Value.Values[key];

    /// <summary>
    /// All items in order full image, current view, regions; emits again whenever any part is
    /// rebuilt.
    /// </summary>
    public IObservable<ImageFooterTextProperty[]> TextPropertiesAsObservable() =>
        _regions.ValueChangedAsObservable()
            .Select(regions => new[] { _fullImage, _currentView }.Concat(regions.Values.Values)
                .Select(p => p.TextProperties.ValueChangedAsObservable())
                .CombineLatest(texts => texts.SelectMany(t => t).ToArray()))
            .Switch();

    /// <summary>
    /// The image type flag is not kept here, so the caller supplies it; regions are saved only for
    /// those currently present, so choices for deleted regions drop out of the saved setting.
    /// </summary>
    public ImageFooterSetting GetSetting(bool showImageType) =>
        new(showImageType, _fullImage.GetSetting(), _currentView.GetSetting(),
            _regions.Value.Values.ToDictionary(p => p.Key, p => p.Value.GetSetting()));

    public void Dispose()
    {
        // Region items go first; the full image and current view items do not depend on them.
        _regions.Dispose();
        _fullImage.Dispose();
        _currentView.Dispose();
    }
}
