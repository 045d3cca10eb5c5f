using System.Windows;
using ControlExtensions;
using DataKeyValue;
using ImageInterface;

namespace FileInterface;

/// <summary>
/// The loaded content of one file (an image, a text, or the loading state) as the compare views
/// show and export it.
/// </summary>
public interface IFileContentProperty : IDisposable
{
    /// <summary>
    /// Null while there is nothing to show yet, so the cell keeps its previous control.
    /// </summary>
    BindableControl<UIElement, IFileContentPropertyBind>? CreateControl();

    IEnumerable<KeyValuePair<DataKey, DataValue>> CreateDataValues();

    string? GetFooterText();

    DataValue? GetCurrentImageData();

    /// <summary>
    /// Names the kind of content; saved positions are kept per kind.
    /// </summary>
    string ContentTypeName { get; }

    /// <summary>
    /// The view position to save, or null when the content has none.
    /// </summary>
    IContentPosition? GetCurrentValue();

    /// <summary>
    /// The per-file setting to save, or null when the content has none.
    /// </summary>
    IFileDefaultSetting? GetDefaultSetting();
}
