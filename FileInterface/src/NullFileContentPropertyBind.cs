using DataKeyValue;

namespace FileInterface;

/// <summary>
/// Bind that holds no subscription (a read-only text box, or content still loading that gives no
/// control of its own): there is no thumbnail and nothing to release.
/// </summary>
public class NullFileContentPropertyBind(IFileContentProperty source) : IFileContentPropertyBind
{
    public IFileContentProperty Source => source;

    public DataValue? GetThumbnail() => null;

    public void Dispose()
    {
    }
}
