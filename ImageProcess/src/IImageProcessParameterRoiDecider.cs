/*
 * Computes a region of interest for a given image size and round-trips its settings as a double
 * array.
 */
using OpenCvSharp;

namespace ImageProcess
{
    public interface IImageProcessParameterRoiDecider
    {
        Rect GetRoi(Size imageSize);
        double[] GetParameters();
        IImageProcessParameterRoiDecider FromValue(double[] value);
        string GetDisplayName();
    }
}
