/*
 * Gradation strategy that paints every difference within plus or minus range as the middle gray
 * 127. Other pixels keep whatever the caller preset, and the histogram gets a solid brush from the
 * middle stop.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;
using OpenCvSharp;

namespace ImageInterface;

[DataContract(Name = "ColorSingleColorCreator", Namespace = "")]
public class ColorSingleColorCreator : IColorGradationCreator
{
    public void SetLessAndGreaterMap(Mat diffFloat1ChImage, Mat lessMap, Mat greaterMap, double range)
    {
        using var diffRangeInMask = new Mat();
        // InRange is inclusive: with range 10, differences of -10 and 10 become 127, while 15
        // keeps the caller's value.
        Cv2.InRange(diffFloat1ChImage, new Scalar(-range), new Scalar(range), diffRangeInMask);
        lessMap.SetTo(127, diffRangeInMask);
        greaterMap.SetTo(127, diffRangeInMask);
    }

    public HistogramColors CreateDifferenceHistogramColor()
    {
        var stops = HistogramColors.GetColorMapColors();
        var startColor = stops.First();
        var endColor = stops.Last();
        var index = 127; //中間のindex
        var centerColor = stops[index];
        return new HistogramColors(startColor, endColor, new SolidColorBrush(centerColor));
    }

    public double RangeScale => 1;
}
