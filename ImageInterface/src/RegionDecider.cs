using OpenCvSharp;

namespace ImageInterface;

/// <summary>
/// Immutable pair of region type and rectangle; the Change methods return new deciders.
/// </summary>
public class RegionDecider
{
    private readonly IRegionType _regionType;
    private readonly Rect _roi;

    public RegionDecider(IRegionType regionType, Rect roi)
    {
        _regionType = regionType;
        _roi = roi;
    }

    public IRegionType RegionType => _regionType;
    public Rect Roi => _roi;

    public RegionDecider ChangeRoi(Rect roi) => new(_regionType, roi);
    public RegionDecider ChangeType(IRegionType regionType) => new(regionType, _roi);

    /// <summary>
    /// The rectangle the region type makes of the stored one, e.g. 1x1 at its corner for a point.
    /// </summary>
    public Rect GetActualRoi() => _regionType.GetRect(_roi);

    /// <summary>
    /// View of the source inside the actual rectangle, clipped to the image; a region wholly
    /// outside the image gives an empty Mat. The pixels are shared with the source.
    /// </summary>
    public MatWrapper GetSubMat(MatWrapper source)
    {
        var roi = GetActualRoi().Intersect(new Rect(new Point(0, 0), source.Size()));
        return new MatWrapper(new Mat(source.Mat, roi));
    }

    public RegionSetting ToSetting() => new(_regionType, new RectangleSetting(_roi));
}

public static class RectExtensions
{
    public static Rect ChangeX(this Rect rect, int x) => new(x, rect.Y, rect.Width, rect.Height);
    public static Rect ChangeY(this Rect rect, int y) => new(rect.X, y, rect.Width, rect.Height);
    public static Rect ChangeWidth(this Rect rect, int width) => new(rect.X, rect.Y, width, rect.Height);
    public static Rect ChangeHeight(this Rect rect, int height) => new(rect.X, rect.Y, rect.Width, height);
}
