/*
 * ROI decider expressing position and size as fractions of the image dimensions, so one setting
 * fits any image size. The fractions serialise by DataContract and pass through GetParameters and
 * FromValue as doubles.
 */
using System.Runtime.Serialization;
using ImageDebuggerResource.Properties;
using OpenCvSharp;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterRoiDeciderLTWHRatio", Namespace = "")]
public class ImageProcessParameterRoiDeciderLTWHRatio : IImageProcessParameterRoiDecider
{
    [DataMember(Name = "LeftRatio", IsRequired = true)]
    private readonly double _leftRatio;
    [DataMember(Name = "TopRatio", IsRequired = true)]
    private readonly double _topRatio;
    [DataMember(Name = "WidthRatio", IsRequired = true)]
    private readonly double _widthRatio;
    [DataMember(Name = "HeightRatio", IsRequired = true)]
    private readonly double _heightRatio;

    public ImageProcessParameterRoiDeciderLTWHRatio(double leftRatio, double topRatio, double widthRatio, double heightRatio)
    {
        _leftRatio = leftRatio;
        _topRatio = topRatio;
        _widthRatio = widthRatio;
        _heightRatio = heightRatio;
    }

    public Rect GetRoi(Size imageSize)
    {
        // Each fraction is scaled by its axis and rounded half to even. For example, a 640×480
        // image with 0.1, 0.2, 0.5 and 0.5 gives (64, 96, 320, 240).
        var left = (int)Math.Round(_leftRatio * imageSize.Width);
        var top = (int)Math.Round(_topRatio * imageSize.Height);
        var width = (int)Math.Round(_widthRatio * imageSize.Width);
        var height = (int)Math.Round(_heightRatio * imageSize.Height);
        // Fractions above 1, or a left plus width past 1, can reach outside the image; Crop and
        // CopyAndSetToByRoi clip the result.
        return new Rect(left, top, width, height);
    }

    public double[] GetParameters() => [_leftRatio, _topRatio, _widthRatio, _heightRatio];

    public IImageProcessParameterRoiDecider FromValue(double[] value) =>
        new ImageProcessParameterRoiDeciderLTWHRatio(value[0], value[1], value[2], value[3]);

    public string GetDisplayName() => Resources.Text_Roi_RatioLTWH;
}
