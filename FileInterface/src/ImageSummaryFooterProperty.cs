using ControlExtensions;
using ImageDebuggerResource;
using ImageInterface;
using ReactiveUtility;
using Properties = ImageDebuggerResource.Properties;

namespace FileInterface;

/// <summary>
/// Footer items of one area of the image: its size and one item per selected summary key, named
/// after the area. The items are rebuilt when the summary keys change; their show flags are kept.
/// </summary>
public class ImageSummaryFooterProperty : IDisposable
{
    private readonly IReadonlyReactiveProperty<string> _areaName;
    private readonly ReactiveProperty<bool> _showSize;
    private readonly ReactiveProperty<IImageSummaryKey[]> _shownKeys;
    private readonly IReadonlyReactiveProperty<DisposableList<ImageFooterTextProperty>> _textList;
    private readonly IReadonlyReactiveProperty<ImageFooterTextProperty[]> _textProperties;

    /// <param name="areaName">Name put before each item's name (empty for the full image); owned
    /// and disposed here.</param>
    public ImageSummaryFooterProperty(ImageSummaryFooterSetting setting, IImageRoiSelector roiSelector,
        IReadonlyReactiveProperty<string> areaName, ImageSummaryKeysProperty imageSummaryKeysProperty)
    {
        _areaName = areaName;
        _showSize = new(setting.ShowSize);
        _shownKeys = new(setting.ShowSummaryKeys);
        _textList = imageSummaryKeysProperty.SelectedKeys.ToReadonlyReactivePropertyForDisposable(keys =>
            new DisposableList<ImageFooterTextProperty>(
            [
                CreateText(Properties.Resources.Text_Size, _showSize, new RoiSizeTextGetter(roiSelector)),
                .. keys.Select(key => CreateText(key.Name,
                    new ReactivePropertyWrapper<IImageSummaryKey[], bool>(_shownKeys,
                        shown => shown.Contains(key),
                        show => [.. _shownKeys.Value.Where(k => !k.Equals(key)), .. show ? [key] : Array.Empty<IImageSummaryKey>()]),
                    new RoiSummaryTextGetter(roiSelector, key)))
            ]));
        _textProperties = _textList.ToReadonlyReactiveProperty(list => list.Values);
    }

    private ImageFooterTextProperty CreateText(string valueName, IReactiveProperty<bool> showProperty, IImageTextGetter textGetter)
    {
        var name = _areaName.ToReadonlyReactiveProperty(area => TextSeparatorGetter.GetName(area, valueName));
        return new ImageFooterTextProperty(new ImageShowTextProperty(name, showProperty), textGetter, name);
    }

    public IReadonlyReactiveProperty<ImageFooterTextProperty[]> TextProperties => _textProperties;

    public ImageSummaryFooterSetting GetSetting() => new(_showSize.Value, _shownKeys.Value);

    public void Dispose()
    {
        _textProperties.Dispose();
        _textList.Dispose();
        _showSize.Dispose();
        _shownKeys.Dispose();
        _areaName.Dispose();
    }
}
