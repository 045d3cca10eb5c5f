using System.Windows;
using ControlExtensions;
using DataKeyValue;
using ImageInterface;

namespace FileInterface;

/// <summary>
/// Stands for a file whose content is still being read: it has no control, values, position or
/// setting of its own.
/// </summary>
public class LoadingFileContentProperty : IFileContentProperty
{
    public BindableControl<UIElement, IFileContentPropertyBind>? CreateControl() => null;

    public IEnumerable<KeyValuePair<DataKey, DataValue>> CreateDataValues() => [];

    public string? GetFooterText() => null;

    public DataValue? GetCurrentImageData() => null;

    public string ContentTypeName => nameof(LoadingFileContentProperty);

    public IContentPosition? GetCurrentValue() => null;

    public IFileDefaultSetting? GetDefaultSetting() => null;

    public void Dispose()
    {
    }
}
