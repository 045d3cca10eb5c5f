/*
 * Resize parameter holding an absolute target size; both scale factors report 0.
 */
using OpenCvSharp;

namespace ImageProcess
{
    public class ResizeSizeParameterBySize : IResizeSizeParameter
    {
        private readonly Size _size;

        public ResizeSizeParameterBySize(Size size)
        {
            _size = size;
        }
        public Size Size => _size;
        public double Fx => 0;
        public double Fy => 0;
    }
}
