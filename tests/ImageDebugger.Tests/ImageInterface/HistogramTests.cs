/*
 * Checks HistogramValueGetter against pixel counts worked out by hand. Each test builds a small
 * image and picks a HistogramRange: the 8-bit range, a 16-bit range with a step of 16, or the
 * ranges built from a float minimum and maximum. It then reads StepValues, which holds one array
 * of bins per channel, and each bin gives its start value and its pixel count.
 */
using ImageInterface;
using OpenCvSharp;
using Xunit;

namespace ImageDebugger.Tests.ImageInterface;

[Trait("Needs", "OpenCv")]
public class HistogramTests
{
    [Fact]
    public void EightBitHistogramCountsEveryValueInItsBin()
    {
        using var image = new MatWrapper(Mat.FromPixelData(1, 4, MatType.CV_8UC1, new byte[] { 0, 0, 1, 255 }));

        // The single 8-bit range has bins of width 1, so pixel value v lands in bin v.
        var values = HistogramValueGetter.GetHistogramValues(image, HistogramRange.ForU8().Single());
        var bins = values.StepValues.Single();
        Assert.Equal(256, bins.Length);
        Assert.Equal([2, 1, 0], bins.Take(3).Select(b => b.PixelCount));
        Assert.Equal((255d, 1), (bins[255].StepStart, bins[255].PixelCount));
        // The four pixels must all be counted, with none falling outside the last bin.
        Assert.Equal(4, bins.Sum(b => b.PixelCount));
    }

    [Fact]
    public void FloatHistogramCountsThePixelsAtTheMaximum()
    {
        // 1..9 gives bins of 0.0001 and up, whose boundaries are not exact in binary.
        using var image = new MatWrapper(Mat.FromPixelData(1, 9, MatType.CV_32FC1, Enumerable.Range(1, 9).Select(i => (float)i).ToArray()));

        // Every range offered for 1..9 must count all nine pixels, including the 9 that sits on
        // the upper end of the last bin.
        Assert.All(HistogramRange.FromMinMax(1, 9), range =>
            Assert.Equal(9, HistogramValueGetter.GetHistogramValues(image, range).StepValues.Single().Sum(b => b.PixelCount)));
    }

    [Fact]
    public void ColourAndSixteenBitHistograms()
    {
        using var colour = new MatWrapper(new Mat(2, 2, MatType.CV_8UC3, new Scalar(10, 20, 30)));
        var rgb = HistogramValueGetter.GetHistogramValues(colour, HistogramRange.ForU8().Single()).StepValues;
        // R, G, B order, as the histogram lines are drawn.
        Assert.Equal([30, 20, 10], rgb.Select(c => c.Single(b => b.PixelCount == 4).StepStart));

        using var wide = new MatWrapper(Mat.FromPixelData(1, 3, MatType.CV_16UC1, new ushort[] { 17, 31, 65535 }));
        var step16 = HistogramRange.ForU16().Single(r => r.HistogramStep.Step == 16);
        // In steps of 16, 17 and 31 share bin 1, which starts at 16, and 65535 falls in bin 4095,
        // which starts at 65520.
        var bins = HistogramValueGetter.GetHistogramValues(wide, step16).StepValues.Single();
        Assert.Equal(4096, bins.Length);
        Assert.Equal((16d, 2), (bins[1].StepStart, bins[1].PixelCount));
        Assert.Equal((65520d, 1), (bins[^1].StepStart, bins[^1].PixelCount));

        using var empty = new MatWrapper();
        // An empty image yields no channel arrays rather than throwing.
        Assert.Empty(HistogramValueGetter.GetHistogramValues(empty, step16).StepValues);
    }
}
