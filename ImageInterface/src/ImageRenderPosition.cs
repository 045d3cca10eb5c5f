/*
 * Immutable, DataContract-serializable pair of zoom level and scroll offset that places an image
 * view. Both members are required when deserializing.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace ImageInterface;
[DataContract(Name = "ImageRenderPosition", Namespace = "")]
public class ImageRenderPosition: IContentPosition
{
    [DataMember(Name = "DisplayZoom", IsRequired = true)] private readonly DisplayZoom _displayZoom;
    [DataMember(Name = "ScrollOffset", IsRequired = true)] private readonly Point _scrollOffset;

    public ImageRenderPosition(DisplayZoom displayZoom, Point scrollOffset)
    {
        _displayZoom = displayZoom;
        _scrollOffset = scrollOffset;
    }

    public DisplayZoom DisplayZoom
    {
        get { return _displayZoom; }
    }

    public Point ScrollOffset
    {
        get { return _scrollOffset; }
    }
    /// <summary>
    /// Builds a new instance on each access, at zoom One with no scrolling.
    /// </summary>
    public static ImageRenderPosition Default => new (DisplayZoom.One, new Point(0, 0));
}
