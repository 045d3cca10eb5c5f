/*
 * ROI decider storing edges as fractions of the image size, so one decider adapts to any image.
 * The fractions serialise by DataContract and round-trip through GetParameters and FromValue.
 */
using System.Runtime.Serialization;
using ImageDebuggerResource.Properties;
using OpenCvSharp;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterRoiDeciderLTRBRatio", Namespace = "")]
public class ImageProcessParameterRoiDeciderLTRBRatio : IImageProcessParameterRoiDecider
{
    [DataMember(Name = "LeftRatio", IsRequired = true)]
    private readonly double _leftRatio;
    [DataMember(Name = "TopRatio", IsRequired = true)]
    private readonly double _topRatio;
    [DataMember(Name = "RightRatio", IsRequired = true)]
    private readonly double _rightRatio;
    [DataMember(Name = "BottomRatio", IsRequired = true)]
    private readonly double _bottomRatio;

    public ImageProcessParameterRoiDeciderLTRBRatio(double leftRatio, double topRatio, double rightRatio, double bottomRatio)
    {
        _leftRatio = leftRatio;
        _topRatio = topRatio;
        _rightRatio = rightRatio;
        _bottomRatio = bottomRatio;
    }

    public Rect GetRoi(Size imageSize)
    {
        // Each fraction is scaled by the matching axis and rounded. For example, a 640×480 image
        // with 0.25, 0.1, 0.75 and 0.9 gives edges 160, 48, 480 and 432.
        var left = (int)Math.Round(_leftRatio * imageSize.Width);
        var top = (int)Math.Round(_topRatio * imageSize.Height);
        var right = (int)Math.Round(_rightRatio * imageSize.Width);
        var bottom = (int)Math.Round(_bottomRatio * imageSize.Height);
        // The rectangle is not clipped here; Crop and CopyAndSetToByRoi intersect it with the
        // image.
        return Rect.FromLTRB(left, top, right, bottom);
    }

    public double[] GetParameters() => [_leftRatio, _topRatio, _rightRatio, _bottomRatio];

    /// <summary>
    /// Keeps the doubles as given, unlike the pixel deciders, which round to whole pixels.
    /// </summary>
    public IImageProcessParameterRoiDecider FromValue(double[] value) =>
        new ImageProcessParameterRoiDeciderLTRBRatio(value[0], value[1], value[2], value[3]);

    public string GetDisplayName() => Resources.Text_Roi_RatioLTRB;
}
