/*
 * Contract for splitting a one-channel float difference image into less and greater maps within a
 * range, plus gradation colors.
 */
using OpenCvSharp;

namespace ImageInterface
{
    public interface IColorGradationCreator
    {
        void SetLessAndGreaterMap(Mat diffFloat1ChImage, Mat lessMap, Mat greaterMap, double range);
        HistogramColors CreateDifferenceHistogramColor();
        double RangeScale { get; }
    }
}
