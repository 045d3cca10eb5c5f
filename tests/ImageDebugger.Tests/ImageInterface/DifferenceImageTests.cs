/*
 * Checks the difference-image converters and BlendingRatio. Two 8-bit images are turned into float
 * images through ImageTypeConverters and subtracted with OpenCV. The signed result goes to
 * DifferenceImageConverters, whose converter yields a one-channel float image and a mask of the
 * pixels where the difference is zero. A three-channel float difference is checked the same way,
 * and a non-float image must be refused. BlendingRatio is checked for clamping to 0–100% and for a
 * DataContract round trip.
 */
using System.Runtime.Serialization;
using ImageInterface;
using OpenCvSharp;
using Xunit;

namespace ImageDebugger.Tests.ImageInterface;

[Trait("Needs", "OpenCv")]
public class DifferenceImageTests
{
    /// <summary>
    /// Reads the pixels in row order; the out array type must match the Mat's element type, so only
    /// float images are passed in.
    /// </summary>
    private static float[] Pixels(MatWrapper image)
    {
        image.Mat.GetArray(out float[] values);
        return values;
    }

    [Fact]
    public void OneChannelDifferenceOfTwoImagesAndItsZeroMask()
    {
        using var target = new MatWrapper(Mat.FromPixelData(1, 3, MatType.CV_8UC1, new byte[] { 5, 3, 7 }));
        using var reference = new MatWrapper(Mat.FromPixelData(1, 3, MatType.CV_8UC1, new byte[] { 3, 3, 9 }));
        using var targetFloat = new Mat();
        using var referenceFloat = new Mat();
        ImageTypeConverters.GetConverter(target).ToFloatImage(targetFloat);
        ImageTypeConverters.GetConverter(reference).ToFloatImage(referenceFloat);
        using var diff = new MatWrapper();
        // 5-3=2, 3-3=0 and 7-9=-2; the float subtraction keeps the -2 that 8-bit saturation would
        // clip to 0.
        Cv2.Subtract(targetFloat, referenceFloat, diff.Mat);

        var converter = DifferenceImageConverters.GetConverter(diff);
        using var oneChannel = converter.CreateDifference1ChFloatImage();
        using var zeroMask = converter.CreateAllZeroMask();
        Assert.Equal([2f, 0f, -2f], Pixels(oneChannel));
        // The one-channel result is a new Mat even though diff already has one channel, so each
        // can be disposed on its own.
        Assert.NotSame(diff.Mat, oneChannel.Mat);
        zeroMask.Mat.GetArray(out byte[] mask);
        Assert.Equal(new byte[] { 0, 255, 0 }, mask);
    }

    [Fact]
    public void ColourDifferenceIsTheChannelMeanAndZeroOnlyWhereAllChannelsAre()
    {
        // Pixels (3,6,0), (0,0,0) and (0,-3,3), whose channel means are 3, 0 and 0.
        using var diff = new MatWrapper(Mat.FromPixelData(1, 3, MatType.CV_32FC3, new float[] { 3, 6, 0, 0, 0, 0, 0, -3, 3 }));

        var converter = DifferenceImageConverters.GetConverter(diff);
        using var oneChannel = converter.CreateDifference1ChFloatImage();
        using var zeroMask = converter.CreateAllZeroMask();
        Assert.Equal([3f, 0f, 0f], Pixels(oneChannel));
        zeroMask.Mat.GetArray(out byte[] mask);
        // The third pixel has a mean of 0 but nonzero channels, so only the middle pixel is
        // marked.
        Assert.Equal(new byte[] { 0, 255, 0 }, mask);

        using var notFloat = new MatWrapper(new Mat(1, 1, MatType.CV_8UC1));
        // Only float differences have a converter, and an 8-bit image is not found in the lookup.
        Assert.Throws<KeyNotFoundException>(() => DifferenceImageConverters.GetConverter(notFloat));
    }

    [Fact]
    public void BlendingRatioIsClampedAndSavedAsPercent()
    {
        var ratio = new BlendingRatio(Percent.FromPercent(30));
        Assert.Equal(0.3, ratio.Ratio.RawValue, 9);
        Assert.Equal(0.7, ratio.OtherRatio.RawValue, 9);
        Assert.Equal("30%", ratio.Ratio.PercentString);
        // 150% clamps to Full and -20% clamps to 0.
        Assert.Equal(Percent.Full, new BlendingRatio(Percent.FromPercent(150)).Ratio);
        Assert.Equal(Percent.FromRawValue(0), new BlendingRatio(Percent.FromPercent(-20)).Ratio);

        var serializer = new DataContractSerializer(typeof(BlendingRatio));
        using var stream = new MemoryStream();
        serializer.WriteObject(stream, ratio);
        stream.Position = 0;
        // The deserialized ratio compares equal to the one written.
        Assert.Equal(ratio, serializer.ReadObject(stream));
    }
}
