/*
 * ROI decider holding a pixel rectangle as left, top, width and height, serialised by DataContract
 * with all four values required. GetRoi returns the rectangle unchanged whatever the image size.
 */
using System.Runtime.Serialization;
using ImageDebuggerResource.Properties;
using OpenCvSharp;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterRoiDeciderLTWH", Namespace = "")]
public class ImageProcessParameterRoiDeciderLTWH : IImageProcessParameterRoiDecider
{
    [DataMember(Name = "Left", IsRequired = true)]
    private readonly int _left;
    [DataMember(Name = "Top", IsRequired = true)]
    private readonly int _top;
    [DataMember(Name = "Width", IsRequired = true)]
    private readonly int _width;
    [DataMember(Name = "Height", IsRequired = true)]
    private readonly int _height;

    public ImageProcessParameterRoiDeciderLTWH(int left, int top, int width, int height)
    {
        _left = left;
        _top = top;
        _width = width;
        _height = height;
    }

    public Rect GetRoi(Size imageSize) => new(_left, _top, _width, _height);

    /// <summary>
    /// The order matches what FromValue reads, so values passed back rebuild the same rectangle.
    /// </summary>
    public double[] GetParameters() => [_left, _top, _width, _height];
    
    /// <summary>
    /// Rounds the first four entries half to even, so [10.4, 20.6, 99.5, 50] gives (10, 21, 100,
    /// 50). This instance's own values are ignored.
    /// </summary>
    public IImageProcessParameterRoiDecider FromValue(double[] value)
        => new ImageProcessParameterRoiDeciderLTWH((int)Math.Round(value[0]), (int)Math.Round(value[1]),
            (int)Math.Round(value[2]), (int)Math.Round(value[3]));

    public string GetDisplayName() => Resources.Text_Roi_PixelLTWH;
}
