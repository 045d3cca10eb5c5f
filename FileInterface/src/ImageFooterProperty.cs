/*
 * Builds the list of footer items: a fixed image-type item whose show flag is a local reactive
 * bool, followed by the items that ImageSummaryFooterProperties publishes. Each time those items
 * are published, the list is replaced by a new array that still has the image-type item first. The
 * saved footer setting comes from the summary properties plus the image-type flag.
 */
using System.Reactive.Disposables;
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using Properties = ImageDebuggerResource.Properties;

namespace FileInterface;

/// <summary>
/// Everything the footer under an image can show: the image type and the items of every area.
/// </summary>
public class ImageFooterProperty : IDisposable
{
    private readonly ReactiveProperty<bool> _showImageType;
    private readonly ImageFooterTextProperty _showImageTypeProperty;
    private readonly ImageSummaryFooterProperties _originalFooterProperty;
    private readonly IReadonlyReactiveProperty<ImageFooterTextProperty[]> _allTextProperty;

    public ImageFooterProperty(ImageFooterSetting setting, ImageSummaryKeysProperty imageSummaryKeysProperty,
        CompositeReactiveProperty<RegionKey, RegionName> regionDictionaryProperty)
    {
        _showImageType = new(setting.ShowImageType);
        // The label is a fixed resource string rather than one that follows a key name.
        _showImageTypeProperty = new(new ImageShowTextProperty(new NullReadonlyReactiveProperty<string>(Properties.Resources.Text_ImageType), _showImageType),
            new ImageTypeTextGetter(), Disposable.Empty);
        _originalFooterProperty = new(setting, imageSummaryKeysProperty, regionDictionaryProperty);
        // This list holds only the image-type item until the summary items are first published.
        var allText = new ReactiveProperty<ImageFooterTextProperty[]>([_showImageTypeProperty]);
        _allTextProperty = new ReadonlyReactivePropertyWithBind<ImageFooterTextProperty[]>(allText,
            _originalFooterProperty.TextPropertiesAsObservable().SubscribeWithCatch(texts => allText.SetValue([_showImageTypeProperty, .. texts])));
    }

    public ImageFooterTextProperty ShowImageTypeProperty => _showImageTypeProperty;
    public ImageSummaryFooterProperties OriginalFooterProperty => _originalFooterProperty;

    /// <summary>
    /// The image type first, then the full image, current view and region items.
    /// </summary>
    public IReadonlyReactiveProperty<ImageFooterTextProperty[]> AllTextProperty => _allTextProperty;

    /// <summary>
    /// Only the items in the list at call time are unchecked, including the image-type item.
    /// </summary>
    public void UnCheckAllShow()
    {
        foreach (var text in _allTextProperty.Value)
        {
            text.ShowTextProperty.ShowProperty.SetValue(false);
        }
    }

    /// <summary>
    /// The image-type flag lives here rather than in the summary properties, so it is passed in.
    /// </summary>
    public ImageFooterSetting GetImageFooterSetting() => _originalFooterProperty.GetSetting(_showImageType.Value);

    public void Dispose()
    {
        // The list and its subscription are disposed first, so no update reads the summary
        // properties after they are disposed.
        _allTextProperty.Dispose();
        _originalFooterProperty.Dispose();
        _showImageTypeProperty.Dispose();
        _showImageType.Dispose();
    }
}
