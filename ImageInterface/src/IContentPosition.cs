namespace ImageInterface;

/// <summary>
/// Marker for a saved view position of a file's content (ImageRenderPosition for images).
/// </summary>
public interface IContentPosition
{
}
