/*
 * Exposes two OpenCV conversions as image process steps. The attributes register their names,
 * category and parameter defaults. Each step writes into a new Mat and returns it in a new
 * wrapper, leaving the source unchanged.
 */
using ImageInterface;
using OpenCvSharp;

namespace ImageProcess
{
    [ImageProcessCategory("ImageProcess_Category_TypeConvert", 2)]
    public static class ImageProcessTypeConvertFunctions
    {
        [ImageProcess("ImageProcess_Method_ConvertTo")]
        public static MatWrapper ConvertTo(MatWrapper source,
            [ImageEnumParameter(BitDepth.CV_8U)]
            BitDepth bitDepth,
            [ImageNumericParameter(1)]
            double alpha,
            [ImageNumericParameter(0)]
            double beta)
        {
            var m = new Mat();
            // The channel count is taken from the source, so only the depth changes; for example,
            // a 3-channel 8-bit image with CV_32F becomes 32-bit with three channels.
            var t = BitDepthConverter.ToMatType(bitDepth, source.Type().Channels);
            // Each element becomes source times alpha plus beta, so the defaults of 1 and 0 only
            // change the type.
            source.Mat.ConvertTo(m, t, alpha, beta);
            return new MatWrapper(m);
        }

        [ImageProcess("ImageProcess_Method_CvtColor")]
        public static MatWrapper CvtColor(MatWrapper source, [ImageEnumParameter(ColorConversionCodes.BGR2GRAY)]
            ColorConversionCodes colorConversionCode)
        {
            var m = new Mat(); // Cv2.CvtColor内でReCreateしていて、そっちに入れてしまうと別のを参照しているのでdisposeし忘れることになる。ここで生成してReCreateしても問題ない。

            Cv2.CvtColor(source.Mat, m, colorConversionCode);
            return new MatWrapper(m);
        }
    }
}
