/*
 * Factories for the defaults that depend on pixel type: the default display range, the default
 * difference tick and the histogram step options.
 */
using OpenCvSharp;

namespace ImageInterface;

public class ImageBitsConverters
{
    public static IImageBitsConverter U8() => new ImageBitsConvertersU8();
    public static IImageBitsConverter U16() => new ImageBitsConvertersU16();

    public static IImageBitsConverter F32(double min, double max) => new ImageBitsConvertersF32(min, max);

    private class ImageBitsConvertersU8 : IImageBitsConverter
    {
        public RangeAndTick GetDefaultRange()
        {
            return RangeAndTick.ForU8;
        }

        public double? GetDefaultDifferenceTick()
        {
            return 1.0;
        }

        /// <summary>
        /// Builds a new array on each access; the same holds for the other two converters.
        /// </summary>
        public HistogramRange[] AvailableHistogramRanges => HistogramRange.ForU8();
    }

    private class ImageBitsConvertersU16 : IImageBitsConverter
    {
        public RangeAndTick GetDefaultRange()
        {
            return RangeAndTick.ForU16;
        }

        public double? GetDefaultDifferenceTick()
        {
            // As with 8-bit images, the difference tick is 1.
            return 1.0;
        }

        public HistogramRange[] AvailableHistogramRanges => HistogramRange.ForU16();
    }

    private class ImageBitsConvertersF32 : IImageBitsConverter
    {
        private readonly double _min;
        private readonly double _max;

        public ImageBitsConvertersF32(double min, double max)
        {
            _min = min;
            _max = max;
        }

        /// <summary>
        /// The range and the histogram options both come from the min and max given at
        /// construction.
        /// </summary>
        public RangeAndTick GetDefaultRange()
        {
            return RangeAndTickGetter.FromMinMax(_min, _max);
        }

        public double? GetDefaultDifferenceTick()
        {
            // Floating-point images have no fixed difference tick.
            return null;
        }

        public HistogramRange[] AvailableHistogramRanges => HistogramRange.FromMinMax(_min, _max);
    }
}
