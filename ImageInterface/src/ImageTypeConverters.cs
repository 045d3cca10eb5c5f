using ControlExtensions;
using OpenCvSharp;

namespace ImageInterface;

public static class ImageTypeConverters
{
    public static IImageTypeConverter GetConverter(MatWrapper source) => GetConverter(source.Type(), source.Mat);

    /// <summary>
    /// 8-bit and 16-bit unsigned images use their fixed full ranges; every other depth is shown
    /// through a range taken from the image's own finite min and max.
    /// </summary>
    public static IImageTypeConverter GetConverter(MatType type, Mat source)
    {
        if (type.Depth == MatType.CV_8U)
            return new U8ImageTypeConverter(source);
        if (type.Depth == MatType.CV_16U)
            return new U16ImageTypeConverter(source);

        var (min, max) = GetMinMaxWithoutInfinity(source);
        return new RangeImageTypeConverter(source, ImageBitsConverters.F32(min, max),
            type.Depth == MatType.CV_32F ? v => ((float)v).FloatToString() : v => v.DoubleTo8DigitString());
    }

    /// <summary>
    /// Min and max over all channels, leaving out infinite and NaN values; (0, 0) when no value is
    /// finite.
    /// </summary>
    public static (double min, double max) GetMinMaxWithoutInfinity(Mat source)
    {
        using var oneChannel = source.Reshape(1);
        using var finiteMask = new Mat();
        // Only float depths can hold infinity or NaN; integer depths take no mask (the float limits
        // overflow their bounds), and 64-bit floats are bounded by their own largest finite value.
        if (source.Depth() is MatType.CV_32F or MatType.CV_64F)
        {
            var limit = source.Depth() == MatType.CV_64F ? double.MaxValue : float.MaxValue;
            Cv2.InRange(oneChannel, new Scalar(-limit), new Scalar(limit), finiteMask);
        }
        Cv2.MinMaxLoc(oneChannel, out double min, out double max, out _, out _, finiteMask);
        return (min, max);
    }

    // One type per kind of image: the synchronizer hands a display range on only between converters
    // of the same type.
    private sealed class U8ImageTypeConverter(Mat source)
        : ImageTypeConverter(source, ImageBitsConverters.U8(), v => ((byte)v).ToCulturedString());

    private sealed class U16ImageTypeConverter(Mat source)
        : ImageTypeConverter(source, ImageBitsConverters.U16(), v => ((ushort)v).ToCulturedString());

    private sealed class RangeImageTypeConverter(Mat source, IImageBitsConverter imageBitsConverter, Func<double, string> valueToText)
        : ImageTypeConverter(source, imageBitsConverter, valueToText);

    /// <summary>
    /// Converter for one source image; it does not own the source Mat.
    /// </summary>
    private class ImageTypeConverter : IImageTypeConverter
    {
        private readonly Mat _source;
        private readonly IImageBitsConverter _imageBitsConverter;
        private readonly Func<double, string> _valueToText;

        public ImageTypeConverter(Mat source, IImageBitsConverter imageBitsConverter, Func<double, string> valueToText)
        {
            _source = source;
            _imageBitsConverter = imageBitsConverter;
            _valueToText = valueToText;
        }

        public IImageBitsConverter ImageBitsConverter => _imageBitsConverter;

        /// <summary>
        /// Maps range.Min to 0 and range.Max to 255 (saturating outside), then makes three BGR
        /// channels: gray is copied to all three and alpha is dropped.
        /// </summary>
        public void To8Uc3Image(MatWrapper result, Range<double> range)
        {
            var alphaAndBeta = ConvertAlphaAndBeta.FromRange(range);
            using var u8 = new Mat();
            _source.ConvertTo(u8, MatType.CV_8UC(_source.Channels()), alphaAndBeta.Alpha, alphaAndBeta.Beta);
            switch (_source.Channels())
            {
                case 1:
                    Cv2.CvtColor(u8, result.Mat, ColorConversionCodes.GRAY2BGR);
                    break;
                case 4:
                    Cv2.CvtColor(u8, result.Mat, ColorConversionCodes.BGRA2BGR);
                    break;
                default:
                    u8.CopyTo(result.Mat);
                    break;
            }
        }

        public void ToFloatImage(Mat result)
        {
            _source.ConvertTo(result, MatType.CV_32FC(_source.Channels()));
        }

        /// <summary>
        /// One line per channel, in the R, G, B, A order used for summaries.
        /// </summary>
        public string[] GetPointText(Point point)
        {
            using var pixel = new Mat(_source, new Rect(point, new Size(1, 1)));
            return pixel.GetChannelsValue(c => _valueToText(ReadValue(c)));
        }

        private static double ReadValue(Mat oneChannelPixel)
        {
            using var value = new Mat();
            oneChannelPixel.ConvertTo(value, MatType.CV_64FC1);
            return value.Get<double>(0, 0);
        }

        public ImageType GetImageType() => new((int)_source.ElemSize1() * 8, _source.Channels());
    }
}
