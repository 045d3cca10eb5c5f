/*
 * Gradation strategy that maps signed differences linearly onto gray levels, 126 and below for
 * negatives and 128 and above for positives. Its histogram colors use a gradient brush over all
 * color-map stops.
 */
using System.Linq;
using System.Runtime.Serialization;
using OpenCvSharp;

namespace ImageInterface;

[DataContract(Name = "ColorGradationCreator", Namespace = "")]
public class ColorGradationCreator : IColorGradationCreator
{
    public void SetLessAndGreaterMap(Mat diffFloat1ChImage, Mat lessMap, Mat greaterMap, double range)
    {
        var scalingRange = range * RangeScale;
        // With range 10, scalingRange is 20, so a difference of -20 maps to 0 in lessMap and +20
        // maps to 255 in greaterMap; values beyond these saturate.
        diffFloat1ChImage.ConvertTo(lessMap, MatType.CV_8UC1, (1 / scalingRange) * 126, 126);
        diffFloat1ChImage.ConvertTo(greaterMap, MatType.CV_8UC1, (1 / scalingRange) * 127, 128);
    }

    public HistogramColors CreateDifferenceHistogramColor()
    {
        var stops = HistogramColors.GetColorMapColors();
        var startColor = stops.First();
        var endColor = stops.Last();
        var brush = HistogramColors.CreateLinearGradientBrush(stops);
        return new HistogramColors(startColor, endColor, brush);
    }

    public double RangeScale => 2;
}
