/*
 * Converts coordinates between image pixels and canvas units, scaling each axis separately by the
 * ratio of canvas size to image size.
 */
using OpenCvSharp;

namespace RenderImage
{
    public class ImageCanvasSizeConverter
    {
        private readonly Size _imageSize;
        private readonly double _canvasWidth;
        private readonly double _canvasHeight;

        public ImageCanvasSizeConverter(Size imageSize, double canvasWidth, double canvasHeight)
        {
            _imageSize = imageSize;
            _canvasWidth = canvasWidth;
            _canvasHeight = canvasHeight;
        }

        public double GetCanvasX(int imageX) => _canvasWidth * imageX / _imageSize.Width;

        public double GetCanvasY(int imageY) => _canvasHeight * imageY / _imageSize.Height;

        /// <summary>
        /// The result is rounded to a whole pixel. For example, with image width 640 and canvas
        /// 320, a canvasX of 10.3 gives 20.6, which rounds to 21.
        /// </summary>
        public int GetImageX(double canvasX) => (int)System.Math.Round(_imageSize.Width * canvasX / _canvasWidth);

        public int GetImageY(double canvasY) => (int)System.Math.Round(_imageSize.Height * canvasY / _canvasHeight);
    }
}
