/*
 * ROI decider holding pixel left, top, right and bottom edges, serialised by DataContract with all
 * four values required. GetRoi ignores the image size, and GetParameters and FromValue exchange
 * the values in the same order.
 */
using System.Runtime.Serialization;
using ImageDebuggerResource.Properties;
using OpenCvSharp;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterRoiDeciderLTRB", Namespace = "")]
public class ImageProcessParameterRoiDeciderLTRB : IImageProcessParameterRoiDecider
{
    [DataMember(Name = "Left", IsRequired = true)]
    private readonly int _left;
    [DataMember(Name = "Top", IsRequired = true)]
    private readonly int _top;
    [DataMember(Name = "Right", IsRequired = true)]
    private readonly int _right;
    [DataMember(Name = "Bottom", IsRequired = true)]
    private readonly int _bottom;

    public ImageProcessParameterRoiDeciderLTRB(int left, int top, int right, int bottom)
    {
        _left = left;
        _top = top;
        _right = right;
        _bottom = bottom;
    }

    public Rect GetRoi(Size imageSize) => Rect.FromLTRB(_left, _top, _right, _bottom);

    public double[] GetParameters() => [_left, _top, _right, _bottom];

    /// <summary>
    /// Reads the first four entries and rounds each to the nearest int with ties to even, so 12.5
    /// gives 12 and 13.5 gives 14. The current instance's values are not used.
    /// </summary>
    public IImageProcessParameterRoiDecider FromValue(double[] value)
        => new ImageProcessParameterRoiDeciderLTRB((int)Math.Round(value[0]), (int)Math.Round(value[1]),
            (int)Math.Round(value[2]), (int)Math.Round(value[3]));

    public string GetDisplayName() => Resources.Text_Roi_PixelLTRB;
}
