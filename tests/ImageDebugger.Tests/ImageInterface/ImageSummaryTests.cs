/*
 * Checks the per-channel statistics from MatWrapper.GetImageSummaryList. Summarize wraps the
 * chosen keys in an ImageSummaryKeysProperty and limits the image to a rectangle through a
 * RegionDecider. It returns a list with one summary per channel, and each summary is queried key
 * by key with GetValue. The tests cover whole images and sub-regions, colour channel order,
 * regions outside the image, float medians, the 0 and 100 percentiles, and keys that share a
 * factory.
 */
using ImageInterface;
using OpenCvSharp;
using Xunit;

namespace ImageDebugger.Tests.ImageInterface;

[Trait("Needs", "OpenCv")]
public class ImageSummaryTests
{
    private static readonly IImageSummaryKey Min = new ImageSummaryKeyMin();
    private static readonly IImageSummaryKey Max = new ImageSummaryKeyMax();
    private static readonly IImageSummaryKey Mean = new ImageSummaryKeyMean();
    private static readonly IImageSummaryKey StdDev = new ImageSummaryKeyStdDev();
    private static readonly IImageSummaryKey Median = new ImageSummaryKeyMod();
    private static readonly IImageSummaryKey Percentile90 = new ImageSummaryKeyPercentile(90);
    private static readonly IImageSummaryKey NonZero = new ImageSummaryKeyNonZeroPixel();
    private static readonly IImageSummaryKey[] AllKeys = [Min, Max, Mean, StdDev, Median, Percentile90, NonZero];

    private static ImageSummaryList Summarize(MatWrapper image, Rect rect, IImageSummaryKey[]? summaryKeys = null)
    {
        // Null means every key; callers pass a subset to check only those keys.
        summaryKeys ??= AllKeys;
        // The keys property lives only for the call, yet values are read from the returned list
        // afterwards.
        using var keys = new ImageSummaryKeysProperty(summaryKeys);
        return image.GetImageSummaryList(new RegionDecider(new RegionTypeRoi(), rect), keys, summaryKeys);
    }

    [Fact]
    public void OneChannelSummaryOfWholeImageAndRegion()
    {
        // 0..9 over two rows of five.
        using var image = new MatWrapper(Mat.FromPixelData(2, 5, MatType.CV_8UC1, Enumerable.Range(0, 10).Select(i => (byte)i).ToArray()));

        var whole = Summarize(image, new Rect(0, 0, 5, 2)).Summaries.Single();
        Assert.Equal(new Size(5, 2), whole.Size);
        Assert.Equal(0, whole.GetValue(Min));
        Assert.Equal(9, whole.GetValue(Max));
        Assert.Equal(4.5, whole.GetValue(Mean)!.Value, 6);
        // Population deviation of 0..9: the mean of squares is 285/10 = 28.5, minus 4.5² = 20.25,
        // which gives a variance of 8.25.
        Assert.Equal(Math.Sqrt(8.25), whole.GetValue(StdDev)!.Value, 6);
        // With ten values the median is the lower middle one, 4, and the 90th percentile is 8, not
        // 9.
        Assert.Equal(4, whole.GetValue(Median));
        Assert.Equal(8, whole.GetValue(Percentile90));
        // Only the single 0 pixel is zero, so 9 of the 10 pixels count.
        Assert.Equal(9, whole.GetValue(NonZero));

        // Pixels 6, 7, 8 of the second row.
        var region = Summarize(image, new Rect(1, 1, 3, 1)).Summaries.Single();
        Assert.Equal(new Size(3, 1), region.Size);
        // For 6, 7, 8 the value 7 is both the mean and the median, the 90th percentile is the top
        // value 8, and all three pixels are nonzero.
        Assert.Equal([6d, 8d, 7d, 7d, 8d, 3d], new[] { Min, Max, Mean, Median, Percentile90, NonZero }.Select(k => region.GetValue(k)!.Value));
        // The deviations -1, 0 and 1 give a variance of 2/3.
        Assert.Equal(Math.Sqrt(2d / 3), region.GetValue(StdDev)!.Value, 6);
    }

    [Fact]
    public void ColourSummaryIsInRgbOrderAndAnEmptyRegionGivesNaNPerChannel()
    {
        using var image = new MatWrapper(new Mat(2, 2, MatType.CV_8UC3, new Scalar(10, 20, 30)));

        var summaries = Summarize(image, new Rect(0, 0, 2, 2));
        Assert.True(summaries.IsMultiChannel);
        // Scalar(10,20,30) fills B, G, R, and the summaries come out reversed, with R first.
        Assert.Equal([30d, 20d, 10d], summaries.Summaries.Select(s => s.GetValue(Mean)!.Value));
        Assert.Equal([30d, 20d, 10d], summaries.Summaries.Select(s => s.GetValue(Median)!.Value));

        var outside = Summarize(image, new Rect(5, 5, 2, 2));
        // A region wholly outside the image still yields one summary per channel, holding NaN
        // instead of raising an error.
        Assert.Equal(3, outside.Count);
        Assert.All(outside.Summaries, s => Assert.True(double.IsNaN(s.GetValue(Max)!.Value)));
    }

    [Fact]
    public void FloatMedianComesFromTheImagesOwnRange()
    {
        // 0, 0.5, ..., 4.5
        using var image = new MatWrapper(Mat.FromPixelData(1, 10, MatType.CV_32FC1, Enumerable.Range(0, 10).Select(i => i * 0.5f).ToArray()));

        var summary = Summarize(image, new Rect(0, 0, 10, 1)).Summaries.Single();
        // The bins span the image's own 0..4.5, so the lower middle of the ten values, 2.0, is
        // found to three decimals.
        Assert.Equal(2.0, summary.GetValue(Median)!.Value, 3);
        Assert.Equal(4.5, summary.GetValue(Max)!.Value, 6);
    }

    [Fact]
    public void PercentilesZeroAndHundredAreTheLowestAndHighestPixel()
    {
        IImageSummaryKey[] ends = [new ImageSummaryKeyPercentile(0), new ImageSummaryKeyPercentile(100)];
        // 1..9: the first 8-bit bin holds no pixel. Times 10000 as float: the maximum falls on a bin
        // boundary (bins of 1).
        using var u8 = new MatWrapper(Mat.FromPixelData(1, 9, MatType.CV_8UC1, Enumerable.Range(1, 9).Select(i => (byte)i).ToArray()));
        using var f32 = new MatWrapper(new Mat());
        // Scales 1..9 to 10000..90000 as float.
        u8.Mat.ConvertTo(f32.Mat, MatType.CV_32FC1, 10000);

        foreach (var (image, scale) in new[] { (u8, 1d), (f32, 10000d) })
        {
            var summary = Summarize(image, new Rect(0, 0, 9, 1), ends).Summaries.Single();
            // Percentile 0 must give the smallest pixel rather than the start of the empty first
            // bin, and 100 the largest: 1 and 9, or 10000 and 90000.
            Assert.Equal([scale, 9 * scale], ends.Select(k => summary.GetValue(k)!.Value));
        }
    }

    [Fact]
    public void KeysNeedingTheSameDataShareOneFactory()
    {
        // Min/Max, Mean/StdDev and Median/Percentile each compute their data once per channel.
        Assert.Equal(3, AllKeys.Where(k => k != NonZero).Select(k => k.CreateFactory()).Distinct().Count());
        // Keys compare by value: a new Min equals the stored one, while percentile 10 differs from
        // percentile 90.
        Assert.Contains(new ImageSummaryKeyMin(), AllKeys);
        Assert.DoesNotContain(new ImageSummaryKeyPercentile(10), AllKeys);
    }
}
