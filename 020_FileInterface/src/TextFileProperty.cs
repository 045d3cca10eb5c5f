using System.Windows;
using System.Windows.Controls;
using ControlExtensions;
using DataKeyValue;
using ImageInterface;

namespace FileInterface;

/// <summary>
/// A file that is not an image, shown as its text in a read-only text box.
/// </summary>
public class TextFileProperty : IFileContentProperty
{
    private readonly string _text;

    public TextFileProperty(string text)
    {
        _text = text;
    }

    public string Text => _text;

    public BindableControl<UIElement, IFileContentPropertyBind>? CreateControl() =>
        new(new TextBox
        {
            Text = _text,
            IsReadOnly = true,
            TextWrapping = TextWrapping.NoWrap,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        }, () => new TextFilePropertyBind(this));

    public IEnumerable<KeyValuePair<DataKey, DataValue>> CreateDataValues() => [];

    public string? GetFooterText() => null;

    public DataValue? GetCurrentImageData() => null;

    public string ContentTypeName => nameof(TextFileProperty);

    public IContentPosition? GetCurrentValue() => null;

    public IFileDefaultSetting? GetDefaultSetting() => null;

    public void Dispose()
    {
    }

    /// <summary>
    /// The text box holds no subscription, so there is nothing to release and no thumbnail.
    /// </summary>
    private class TextFilePropertyBind(TextFileProperty source) : IFileContentPropertyBind
    {
        public IFileContentProperty Source => source;

        public DataValue? GetThumbnail() => null;

        public void Dispose()
        {
        }
    }
}
