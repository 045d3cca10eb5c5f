using DataKeyValue;
using FileInterface;

namespace ImageDebugger;

/// <summary>
/// Bind for content that gives no control of its own (still loading): nothing is bound, so there
/// is no thumbnail and nothing to release.
/// </summary>
public class NullFileContentPropertyBind : IFileContentPropertyBind
{
    private readonly IFileContentProperty _source;

    public NullFileContentPropertyBind(IFileContentProperty source) => _source = source;

    public IFileContentProperty Source => _source;

    public DataValue? GetThumbnail() => null;

    public void Dispose()
    {
    }
}
