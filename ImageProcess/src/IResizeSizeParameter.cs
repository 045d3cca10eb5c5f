/*
 * Carries a target size and horizontal and vertical scale factors for a resize.
 */
using OpenCvSharp;

namespace ImageProcess
{
    public interface IResizeSizeParameter
    {
        Size Size { get; }
        double Fx { get; }
        double Fy { get; }
    }
}
