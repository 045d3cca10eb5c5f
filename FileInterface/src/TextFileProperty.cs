/*
 * Shows a file that is not an image as its whole text in a read-only, non-wrapping text box that
 * scrolls both ways. It gives no data values, footer text, position or default setting, and owns
 * nothing to release.
 */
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

    /// <summary>
    /// Each call builds a new text box; the bind factory returns a NullFileContentPropertyBind that
    /// points back to this property, so no thumbnail is offered.
    /// </summary>
    public BindableControl<UIElement, IFileContentPropertyBind>? CreateControl() =>
        new(new TextBox
        {
            Text = _text,
            IsReadOnly = true,
            TextWrapping = TextWrapping.NoWrap,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        }, () => new NullFileContentPropertyBind(this));

    public IEnumerable<KeyValuePair<DataKey, DataValue>> CreateDataValues() => [];

    public string? GetFooterText() => null;

    public DataValue? GetCurrentImageData() => null;

    public string ContentTypeName => nameof(TextFileProperty);

    public IContentPosition? GetCurrentValue() => null;

    public IFileDefaultSetting? GetDefaultSetting() => null;

    public void Dispose()
    {
    }
}
