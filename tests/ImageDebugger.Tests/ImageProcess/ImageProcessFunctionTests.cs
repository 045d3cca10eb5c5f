/*
 * Runs each family of image process functions on tiny hand-made images and checks single pixels,
 * sizes and types against values worked out by hand. The first test uses reflection to check that
 * every function class carries a category with a display name, and that every method marked with
 * ImageProcessAttribute resolves its display names, while an unknown key throws. Later tests cover
 * filtering, geometry, morphology, arithmetic, bitwise logic, comparison, brightness normalization
 * and template alignment, type conversion, and creating and filling images by region or mask.
 */
using System.Reflection;
using ImageInterface;
using ImageProcess;
using OpenCvSharp;
using Xunit;

namespace ImageDebugger.Tests.ImageProcess;

[Trait("Needs", "OpenCv")]
public class ImageProcessFunctionTests
{
    /// <summary>
    /// Makes a black 8-bit image and sets the listed pixels; pixels are given as (x, y), while
    /// Mat.Set takes the row first.
    /// </summary>
    private static MatWrapper Gray(int width, int height, params (int X, int Y, byte Value)[] pixels)
    {
        var mat = new Mat(height, width, MatType.CV_8UC1, Scalar.All(0));
        foreach (var (x, y, value) in pixels) mat.Set(y, x, value);
        return new MatWrapper(mat);
    }

    /// <summary>
    /// Reads by (x, y), swapped to OpenCV's row and column order.
    /// </summary>
    private static byte At(MatWrapper image, int x, int y) => image.Mat.At<byte>(y, x);

    [Fact]
    public void EveryCategoryAndMethodNameKeyIsInTheResources()
    {
        // The enumerator itself walks all types of the assembly, WPF controls included, so the
        // function classes are listed here.
        var classes = new[]
        {
            typeof(ImageProcessFilterFunctions), typeof(ImageProcessGeometryFunctions), typeof(ImageProcessMorphologyFunctions),
            typeof(ImageProcessMathematicalFunctions), typeof(ImageProcessLogicalFunctions), typeof(ImageProcessComparisonFunctions),
            typeof(ImageProcessNormalizeFunctions), typeof(ImageProcessTypeConvertFunctions), typeof(ImageProcessInitializeFunctions),
        };
        Assert.All(classes, c => Assert.NotEmpty(c.GetCustomAttribute<ImageProcessCategoryAttribute>()!.CategoryDisplayName));
        var names = classes.SelectMany(c => c.GetMethods())
            .Select(m => m.GetCustomAttribute<ImageProcessAttribute>()).OfType<ImageProcessAttribute>()
            .Select(a => a.GetMethodDisplayNames()).ToArray();
        // 49 is the number of ImageProcessAttribute methods across the nine classes, so adding or
        // removing one changes it.
        Assert.Equal(49, names.Length);
        // At least one method has an empty parameter-name text, and that is accepted.
        Assert.Contains(names, n => n.MethodParametersName == "");
        // An unknown resource key throws instead of returning an empty name.
        Assert.Throws<InvalidOperationException>(() => new ImageProcessAttribute("NoSuchKey").GetMethodDisplayNames());
    }

    [Fact]
    public void FilterAveragesAndRemovesSpeckle()
    {
        using var source = Gray(5, 5, (2, 2, 90));
        using var blur = ImageProcessFilterFunctions.BlurBySize(source, 3, BorderTypes.Default);
        // A 3x3 box over the single 90 gives 90 / 9 = 10 at the centre and at its neighbour (1,1),
        // and 0 at the corner, which the box does not reach.
        Assert.Equal((10, 10, 0), (At(blur, 2, 2), At(blur, 1, 1), At(blur, 0, 0)));
        using var median = ImageProcessFilterFunctions.MedianBlur(source, 3);
        // The median of eight zeros and one 90 is 0, so the speck is removed.
        Assert.Equal(0, At(median, 2, 2));
    }

    [Fact]
    public void GeometryMovesCropsAndTurnsImages()
    {
        using var source = Gray(4, 3, (0, 0, 200));
        using var moved = ImageProcessGeometryFunctions.Translate(source, 2, 1, new Scalar(7));
        // Shifting by (2,1) moves the 200 from (0,0) to (2,1) and fills the uncovered (0,0) with
        // 7; (3,2) takes the black source pixel (1,1).
        Assert.Equal((200, 7, 0), (At(moved, 2, 1), At(moved, 0, 0), At(moved, 3, 2)));
        using var movedAway = ImageProcessGeometryFunctions.Translate(source, 9, 0, new Scalar(7));
        // A shift of 9 is past the width of 4, so all 12 pixels are fill: 12 × 7.
        Assert.Equal(12 * 7, movedAway.Mat.Sum().Val0);
        // A region partly outside the image is clipped to it.
        using var crop = ImageProcessGeometryFunctions.Crop(source, new ImageProcessParameterRoiDeciderLTWH(-1, 0, 3, 10));
        // Left -1 with width 3 spans x -1..1 and is clipped to 2 columns, and height 10 is clipped
        // to 3; the 200 stays at (0,0).
        Assert.Equal((2, 3, 200), (crop.Width, crop.Height, At(crop, 0, 0)));
        using var resized = ImageProcessGeometryFunctions.ResizeByWidthAndHeight(source, 8, 6, InterpolationFlags.Nearest);
        Assert.Equal(new Size(8, 6), resized.Size());
        using var rotated = ImageProcessGeometryFunctions.Rotate90Degree(source, RotateFlags.Rotate90Clockwise);
        // Turning the 4x3 image clockwise gives 3x4, and its top-left pixel moves to the
        // top-right, x = 2.
        Assert.Equal((3, 4, 200), (rotated.Width, rotated.Height, At(rotated, 2, 0)));
    }

    [Fact]
    public void MorphologyGrowsAndShrinksByTheKernel()
    {
        using var source = Gray(7, 7, (3, 3, 255));
        using var dilated = ImageProcessMorphologyFunctions.Dilate(source, MorphShapes.Rect, 3, 1, BorderTypes.Constant);
        // A 3x3 rectangle kernel grows the single pixel into a 3x3 block: 9 pixels, including
        // (2,4).
        Assert.Equal((9, 255), (Cv2.CountNonZero(dilated.Mat), At(dilated, 2, 4)));
        using var eroded = ImageProcessMorphologyFunctions.Erode(dilated, MorphShapes.Rect, 3, 1, BorderTypes.Constant);
        // Eroding with the same kernel and a constant border shrinks the block back to its centre
        // pixel.
        Assert.Equal((1, 255), (Cv2.CountNonZero(eroded.Mat), At(eroded, 3, 3)));
    }

    [Fact]
    public void MathematicalSaturatesAndWeighs()
    {
        using var a = Gray(1, 1, (0, 0, 100));
        using var b = Gray(1, 1, (0, 0, 200));
        using var added = ImageProcessMathematicalFunctions.AddScalar(b, new Scalar(100));
        using var subtracted = ImageProcessMathematicalFunctions.SubtractImage(a, b);
        using var weighted = ImageProcessMathematicalFunctions.AddWeighted(a, 0.5, b, 0.5, 0);
        using var diff = ImageProcessMathematicalFunctions.AbsDiffImage(a, b);
        using var divided = ImageProcessMathematicalFunctions.DivideScalar(a, new Scalar(0));
        // Results saturate on 8 bits: 200+100 is capped at 255 and 100-200 floored at 0. Then
        // 0.5·100 + 0.5·200 = 150, |100-200| = 100, and OpenCV's division by 0 gives 0.
        Assert.Equal((255, 0, 150, 100, 0),
            (At(added, 0, 0), At(subtracted, 0, 0), At(weighted, 0, 0), At(diff, 0, 0), At(divided, 0, 0)));
    }

    [Fact]
    public void LogicalWorksBitwise()
    {
        using var source = Gray(1, 1, (0, 0, 0b1100));
        using var other = Gray(1, 1, (0, 0, 0b1010));
        using var and = ImageProcessLogicalFunctions.BitwiseAndScalar(source, new Scalar(0b1010));
        using var or = ImageProcessLogicalFunctions.BitwiseOrImage(source, other);
        using var xor = ImageProcessLogicalFunctions.BitwiseXorImage(source, other);
        using var not = ImageProcessLogicalFunctions.BitwiseNot(source);
        // 1100 & 1010 = 1000, 1100 | 1010 = 1110, 1100 ^ 1010 = 0110, and NOT on 8 bits gives 255
        // - 12.
        Assert.Equal((0b1000, 0b1110, 0b0110, 255 - 0b1100), (At(and, 0, 0), At(or, 0, 0), At(xor, 0, 0), At(not, 0, 0)));
    }

    [Fact]
    public void ComparisonGivesMasks()
    {
        using var source = Gray(3, 1, (0, 0, 10), (1, 0, 128), (2, 0, 200));
        using var greater = ImageProcessComparisonFunctions.CompareWithValue(source, 128, CmpTypes.GE);
        // GE includes 128 itself, and the mask is 8-bit with 255 for true.
        Assert.Equal((MatType.CV_8UC1, 0, 255, 255), (greater.Type(), At(greater, 0, 0), At(greater, 1, 0), At(greater, 2, 0)));
        using var equal = ImageProcessComparisonFunctions.CompareWithImage(source, source, CmpTypes.EQ);
        Assert.Equal(3, Cv2.CountNonZero(equal.Mat));
        using var threshold = ImageProcessComparisonFunctions.Threshold(source, 127, 255, ThresholdTypes.Binary);
        // A binary threshold keeps values strictly above 127: 128 becomes 255 and 10 becomes 0.
        Assert.Equal((0, 255), (At(threshold, 0, 0), At(threshold, 1, 0)));
    }

    [Fact]
    public void NormalizeScalesByPercentileAndAlignsToTheCentre()
    {
        // Green holds the brightest 97th percentile (51) so every channel is scaled by 255 / 51 = 5.
        using var color = new MatWrapper(new Mat(10, 10, MatType.CV_8UC3, new Scalar(20, 51, 10)));
        // Only 3 of the 100 pixels get green 200, which leaves the 97th percentile of green at 51.
        using (var brightest = color.Mat[0, 1, 0, 3]) brightest.SetTo(new Scalar(20, 200, 10));
        using var normalized = ImageProcessNormalizeFunctions.NormalizeBrightness(color, 97, 255);
        Assert.Equal(new Vec3b(100, 255, 50), normalized.Mat.At<Vec3b>(5, 5));
        // The bright pixels are scaled too and saturate: 20·5 = 100, 200·5 is capped at 255, and
        // 10·5 = 50.
        Assert.Equal(new Vec3b(100, 255, 50), normalized.Mat.At<Vec3b>(0, 0));

        // Alpha is not measured and keeps its values, so a BGRA image is normalized like its BGR twin.
        using var colorWithAlpha = new MatWrapper(color.Mat.CvtColor(ColorConversionCodes.BGR2BGRA));
        colorWithAlpha.Mat.Set(9, 9, new Vec4b(20, 51, 10, 30));
        using var normalizedWithAlpha = ImageProcessNormalizeFunctions.NormalizeBrightness(colorWithAlpha, 97, 255);
        // Alpha, 255 from the conversion and 30 at (9,9), passes through unscaled.
        Assert.Equal((new Vec4b(100, 255, 50, 255), new Vec4b(100, 255, 50, 30)),
            (normalizedWithAlpha.Mat.At<Vec4b>(5, 5), normalizedWithAlpha.Mat.At<Vec4b>(9, 9)));

        // A mostly black image has a percentile of 0 and is left as it is.
        using var dark = Gray(10, 10, (1, 1, 100), (2, 2, 100));
        using var normalizedDark = ImageProcessNormalizeFunctions.NormalizeBrightness(dark, 97, 255);
        // Two pixels of 100 among 100 leave the 97th percentile at 0, and the pixels keep their
        // values.
        Assert.Equal((100, 0), (At(normalizedDark, 1, 1), At(normalizedDark, 0, 0)));

        // The 5x5 template around the spot is found at (1,1) and moved to the centre (7,7), at the
        // maximum of CCoeffNormed and at the minimum of SqDiffNormed.
        using var spot = Gray(20, 20, (3, 3, 255), (2, 3, 100));
        foreach (var method in new[] { TemplateMatchModes.CCoeffNormed, TemplateMatchModes.SqDiffNormed })
        {
            using var aligned = ImageProcessNormalizeFunctions.AlignPosition(spot, spot, spot,
                new ImageProcessParameterRoiDeciderLTWH(1, 1, 5, 5), method, new Scalar(0));
            // The shift is (6,6), so the spot at (3,3) goes to (9,9), its neighbour at (2,3) goes
            // to (8,9), and the old place becomes the 0 fill.
            Assert.Equal((255, 100, 0), (At(aligned, 9, 9), At(aligned, 8, 9), At(aligned, 3, 3)));
        }
    }

    [Fact]
    public void TypeConvertChangesDepthKeepingChannels()
    {
        using var color = new MatWrapper(new Mat(2, 2, MatType.CV_8UC3, new Scalar(10, 20, 30)));
        using var converted = ImageProcessTypeConvertFunctions.ConvertTo(color, BitDepth.CV_32F, 0.5, 1);
        Assert.Equal(MatType.CV_32FC3, converted.Type());
        // 10·0.5+1 = 6, 20·0.5+1 = 11 and 30·0.5+1 = 16, still in three channels.
        Assert.Equal(new Vec3f(6, 11, 16), converted.Mat.At<Vec3f>(1, 1));
        using var gray = ImageProcessTypeConvertFunctions.CvtColor(color, ColorConversionCodes.BGR2GRAY);
        Assert.Equal(MatType.CV_8UC1, gray.Type());
    }

    [Fact]
    public void InitializeCreatesAndSetsRegions()
    {
        using var created = ImageProcessInitializeFunctions.CreateNew(4, 3, BitDepth.CV_16U, 2, new Scalar(5, 6));
        // Scalar(5,6) fills both 16-bit channels, and At(2, 3) reads row 2, column 3, the
        // bottom-right pixel.
        Assert.Equal((MatType.CV_16UC2, new Size(4, 3), new Vec2w(5, 6)), (created.Type(), created.Size(), created.Mat.At<Vec2w>(2, 3)));
        // A channel count of 5 is refused with IndexOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => BitDepth.CV_8U.ToMatType(5));

        using var source = Gray(4, 4);
        using var set = ImageProcessInitializeFunctions.CopyAndSetToByRoi(source, new ImageProcessParameterRoiDeciderLTRB(1, 1, 3, 3), new Scalar(9));
        // LTRB (1,1)-(3,3) sets 2x2 pixels, so the right and bottom edges are exclusive; the
        // source stays black, so the result is a copy.
        Assert.Equal((4, 9, 0, 0), (Cv2.CountNonZero(set.Mat), At(set, 2, 2), At(set, 3, 3), Cv2.CountNonZero(source.Mat)));
        // A region past the edge sets the part inside; one wholly outside sets nothing.
        using var setPastEdge = ImageProcessInitializeFunctions.CopyAndSetToByRoi(source, new ImageProcessParameterRoiDeciderLTWH(2, 3, 5, 5), new Scalar(9));
        // From (2,3), a 5x5 region covers only x 2..3 of the last row: 2 pixels.
        Assert.Equal((2, 9), (Cv2.CountNonZero(setPastEdge.Mat), At(setPastEdge, 3, 3)));
        using var setOutside = ImageProcessInitializeFunctions.CopyAndSetToByRoi(source, new ImageProcessParameterRoiDeciderLTWH(5, 5, 2, 2), new Scalar(9));
        Assert.Equal(0, Cv2.CountNonZero(setOutside.Mat));
        using var mask = Gray(4, 4, (0, 3, 1));
        using var masked = ImageProcessInitializeFunctions.CopyAndSetToByMaskImage(source, mask, new Scalar(8));
        // Only the pixel under the nonzero mask entry at (0,3) is set.
        Assert.Equal((1, 8), (Cv2.CountNonZero(masked.Mat), At(masked, 0, 3)));
        using var copy = ImageProcessInitializeFunctions.CopyReference(set);
        Assert.Equal(9, At(copy, 1, 1));
    }
}
