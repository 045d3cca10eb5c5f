using DataKeyValue;

namespace FileInterface;

/// <summary>
/// The binding of one content to its control; disposing it unbinds the control.
/// </summary>
public interface IFileContentPropertyBind : IDisposable
{
    IFileContentProperty Source { get; }

    DataValue? GetThumbnail();
}
