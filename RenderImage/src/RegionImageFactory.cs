using ImageInterface;
using OpenCvSharp;

namespace RenderImage;

/// <summary>
/// Makes the exported pictures of a region from a copy of the display image taken at
/// construction: the full image with the region (or point) drawn, and the region cut out. Each
/// returned image is the caller's to dispose; disposing the factory frees its copy.
/// </summary>
public class RegionImageFactory : IDisposable
{
    /// <summary>
    /// Sky blue, the colour the regions are drawn in on screen.
    /// </summary>
    private static readonly Scalar RegionColor = new(235, 206, 135);
    private const int LineThickness = 2;
    private const int PointArmLength = 30;

    private readonly MatWrapper _image;

    public RegionImageFactory(IRenderImageProperty renderImageProperty)
    {
        _image = renderImageProperty.U8C3DisplayImage.Clone();
    }

    public MatWrapper CreateFullImageWithRegion(Rect roi)
    {
        var image = _image.Clone();
        Cv2.Rectangle(image.Mat, roi, RegionColor, LineThickness);
        return image;
    }

    /// <summary>
    /// A cross with 30-pixel arms through the point, as the point is marked on screen.
    /// </summary>
    public MatWrapper CreateFullImageWithPoint(Point point)
    {
        var image = _image.Clone();
        Cv2.Line(image.Mat, new Point(point.X - PointArmLength, point.Y), new Point(point.X + PointArmLength, point.Y), RegionColor, LineThickness);
        Cv2.Line(image.Mat, new Point(point.X, point.Y - PointArmLength), new Point(point.X, point.Y + PointArmLength), RegionColor, LineThickness);
        return image;
    }

    /// <summary>
    /// The part of the region inside the image, copied so it outlives the factory.
    /// </summary>
    public MatWrapper CreateRoiImage(Rect roi)
    {
        using var view = new Mat(_image.Mat, roi.Intersect(new Rect(new Point(0, 0), _image.Size())));
        return new MatWrapper(view.Clone());
    }

    public void Dispose() => _image.Dispose();
}
