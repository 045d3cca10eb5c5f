/*
 * Checks the image type converters: default brightness ranges, pixel text, how a brightness range
 * maps onto an 8-bit three-channel display image and which converter type each Mat type gets.
 * Float ranges use finite values only, and ImageRangeProperty can reset a saved range to the
 * default.
 */
using ControlExtensions;
using ImageInterface;
using OpenCvSharp;
using Xunit;

namespace ImageDebugger.Tests.ImageInterface;

[Trait("Needs", "OpenCv")]
public class BrightnessRangeTests
{
    /// <summary>
    /// Converts to display with the given range, checks the display type and returns the pixels of
    /// the first row.
    /// </summary>
    private static Vec3b[] Display(MatWrapper image, Range<double> range)
    {
        using var display = new MatWrapper();
        ImageTypeConverters.GetConverter(image).To8Uc3Image(display, range);
        Assert.Equal(MatType.CV_8UC3, display.Type());
        return Enumerable.Range(0, display.Width).Select(x => display.Mat.At<Vec3b>(0, x)).ToArray();
    }

    [Fact]
    public void IntegerImagesUseTheirFullRangeAndMapItToDisplay()
    {
        using var u8 = new MatWrapper(new Mat(1, 1, MatType.CV_8UC3, new Scalar(10, 20, 30)));
        var u8Converter = ImageTypeConverters.GetConverter(u8);
        // An 8-bit image defaults to 0 to 255 with a tick of 1.
        Assert.Equal((0d, 255d, 1d), (u8Converter.ImageBitsConverter.GetDefaultRange().Range.Min, u8Converter.ImageBitsConverter.GetDefaultRange().Range.Max, u8Converter.ImageBitsConverter.GetDefaultRange().Tick));
        // Stored channels 10, 20, 30 come out as text in the order 30, 20, 10.
        Assert.Equal(["30", "20", "10"], u8Converter.GetPointText(new Point(0, 0)));
        // Over 0 to 255, an 8-bit image maps to itself.
        Assert.Equal(new Vec3b(10, 20, 30), Display(u8, new Range<double>(0, 255)).Single());

        using var u16 = new MatWrapper(Mat.FromPixelData(1, 3, MatType.CV_16UC1, new ushort[] { 0, 1000, 65535 }));
        var u16Converter = ImageTypeConverters.GetConverter(u16);
        Assert.Equal(65535, u16Converter.ImageBitsConverter.GetDefaultRange().Range.Max);
        Assert.Equal((16, 1), (u16Converter.GetImageType().BitDepth, u16Converter.GetImageType().Channels));
        // 0 to 65535 maps onto 0 to 255, so 1000 becomes 1000 × 255 / 65535, about 3.9, shown as
        // 4.
        Assert.Equal([0, 4, 255], Display(u16, new Range<double>(0, 65535)).Select(v => (int)v.Item0));
        // A narrower range saturates outside it.
        Assert.Equal([0, 255, 255], Display(u16, new Range<double>(0, 1000)).Select(v => (int)v.Item2));
    }

    [Fact]
    public void EachKindOfImageHasItsOwnConverterType()
    {
        // The range synchronizer hands a display range on only between converters of one type.
        Type Kind(MatType type)
        {
            using var image = new Mat(1, 1, type, Scalar.All(1));
            return ImageTypeConverters.GetConverter(type, image).GetType();
        }
        // One- and three-channel 8-bit images share a converter type, while 8-bit, 16-bit and
        // 32-bit float images each have their own.
        Assert.Equal(Kind(MatType.CV_8UC1), Kind(MatType.CV_8UC3));
        Assert.Equal(3, new[] { Kind(MatType.CV_8UC1), Kind(MatType.CV_16UC1), Kind(MatType.CV_32FC1) }.Distinct().Count());
    }

    [Fact]
    public void FloatRangeComesFromFiniteValues()
    {
        // Infinity and NaN are left out, so min and max are -1.5 and 2.5.
        using var f32 = new MatWrapper(Mat.FromPixelData(1, 4, MatType.CV_32FC1, new[] { -1.5f, 2.5f, float.PositiveInfinity, float.NaN }));
        Assert.Equal((-1.5, 2.5), ImageTypeConverters.GetMinMaxWithoutInfinity(f32.Mat));
        // Signed integer and 64-bit images (e.g. from ConvertTo) also use their own min and max.
        using var s16 = Mat.FromPixelData(1, 2, MatType.CV_16SC1, new short[] { -5, 7 });
        // Negative infinity is skipped, while the finite -1e300 stays as the minimum.
        using var f64 = Mat.FromPixelData(1, 3, MatType.CV_64FC1, new[] { -1e300, 5, double.NegativeInfinity });
        Assert.Equal([(-5d, 7d), (-1e300, 5d)], new[] { ImageTypeConverters.GetMinMaxWithoutInfinity(s16), ImageTypeConverters.GetMinMaxWithoutInfinity(f64) });

        // The default float range encloses -1.5 to 2.5 and is widened by at most one tick on each
        // side.
        var range = ImageTypeConverters.GetConverter(f32).ImageBitsConverter.GetDefaultRange();
        Assert.InRange(range.Range.Min, -1.5 - range.Tick, -1.5);
        Assert.InRange(range.Range.Max, 2.5, 2.5 + range.Tick);
        // Over -1.5 to 2.5, the first two pixels map to 0 and 255.
        Assert.Equal([0, 255], Display(f32, new Range<double>(-1.5, 2.5)).Take(2).Select(v => (int)v.Item1));

        // Starts from a saved range of 0 to 1, and RangeReset replaces it with the default range,
        // whose max is checked.
        using var rangeProperty = new ImageRangeProperty(ImageTypeConverters.GetConverter(f32), new ImageFileRangeSetting(new Range<double>(0, 1)));
        Assert.Equal(1, rangeProperty.Range.Value.Max);
        rangeProperty.RangeReset();
        Assert.Equal(range.Range.Max, rangeProperty.Range.Value.Max);
    }
}
