/*
 * Compiles small C# scripts with ImageProcessScriptRunnerFactory and runs them on an image. Each
 * test checks the result, the intermediate images kept as reference images, or the compile errors.
 * Code crops the 2x3 original, converts it to float times 2, adds a reference image fetched by
 * name through IReferenceImages, and adds 1. CreateRunner is told which script variable holds the
 * result. The last test compiles code generated from a ratio ROI setting under a culture that
 * writes decimals with a comma.
 */
using System.Globalization;
using global::ImageProcess;
using ImageInterface;
using ImageProcessScript;
using Microsoft.CodeAnalysis.Scripting;
using OpenCvSharp;
using Xunit;

namespace ImageDebugger.Tests.ImageProcess;

[Trait("Needs", "OpenCv")]
public class ImageProcessScriptTests
{
    // Script text in the shape that RenderImage's ImageProcessSource writes.
    private const string Code = """
        using ImageProcess;
        using OpenCvSharp;

        var Crop = ImageProcessGeometryFunctions.Crop(OriginalImage, new ImageProcessParameterRoiDeciderLTWH(1, 0, 2, 2));
        var Converted = ImageProcessTypeConvertFunctions.ConvertTo(Crop, BitDepth.CV_32F, 2, 0);
        var Offset = ImageProcessMathematicalFunctions.AddImage(Converted, ReferenceImages.GetImage("Offset", Token));
        var Result = ImageProcessMathematicalFunctions.AddScalar(Offset, new Scalar(1));
        """;

    /// <summary>
    /// Answers only the name Offset, with a fresh clone on each call; any other name throws.
    /// </summary>
    private class OneReference(MatWrapper image) : IReferenceImages
    {
        public MatWrapper GetImage(string imageName, CancellationToken token) =>
            imageName == "Offset" ? image.Clone() : throw new KeyNotFoundException(imageName);
    }

    [Fact]
    public void ScriptRunsImageProcessFunctionsAndKeepsReferenceImages()
    {
        using var original = new MatWrapper(Mat.FromPixelData(2, 3, MatType.CV_8UC1, new byte[] { 1, 2, 3, 4, 5, 6 }));
        using var offset = new MatWrapper(new Mat(2, 2, MatType.CV_32FC1, new Scalar(0.5)));
        var runner = ImageProcessScriptRunnerFactory.CreateRunner(Code, "Result");

        using (var result = runner.Run(original, new OneReference(offset), true, CancellationToken.None))
        {
            Assert.Equal("", result.ErrorMessage);
            result.Image.Mat.GetArray(out float[] values);
            // The crop at x 1..2 gives 2, 3, 5, 6, and each is doubled, plus 0.5, plus 1: 5.5,
            // 7.5, 11.5, 13.5.
            Assert.Equal([5.5f, 7.5f, 11.5f, 13.5f], values);
            Assert.Equal(new Size(2, 2), result.GetReferenceImage("Crop").Size());
            Assert.Equal(MatType.CV_32FC1, result.GetReferenceImage("Converted").Type());
            // OriginalImage is kept as a reference image too, still holding 6 at row 1, column 2.
            Assert.Equal(6, result.GetReferenceImage("OriginalImage").Mat.At<byte>(1, 2));
        }

        // The caller's image outlives the run; without isReference no reference images are kept.
        using (var result = runner.Run(original, new OneReference(offset), false, CancellationToken.None))
        {
            // The caller's image is still readable after a run's result has been disposed.
            Assert.Equal(3, original.Mat.At<byte>(0, 2));
            // With isReference false, no intermediate image is kept.
            Assert.Throws<KeyNotFoundException>(() => result.GetReferenceImage("Crop"));
        }

        using var unchanged = ImageProcessScriptRunnerFactory.CreateRunner(Code, "OriginalImage")
            .Run(original, new OneReference(offset), false, CancellationToken.None);
        Assert.Equal(original.Mat.At<byte>(1, 1), unchanged.Image.Mat.At<byte>(1, 1));
        // Returning OriginalImage still gives a separate Mat with the same pixels.
        Assert.NotSame(original.Mat, unchanged.Image.Mat);
    }

    [Fact]
    public void CodeThatDoesNotCompileIsRefusedWithItsErrors()
    {
        var error = Assert.Throws<CompilationErrorException>(() => ImageProcessScriptRunnerFactory.CreateRunner(
            "using ImageProcess;\nvar Result = ImageProcessFilterFunctions.NoSuchFilter(OriginalImage);", "Result"));
        // CS0117 is the compiler error for a member that the type does not define, here
        // NoSuchFilter.
        Assert.Contains(error.Diagnostics, d => d.Id == "CS0117");
    }

    [Fact]
    public void RatioRoiCodeCompilesWhereTheDecimalSeparatorIsAComma()
    {
        var culture = CultureInfo.CurrentCulture;
        // In de-DE, 0.5 formats as 0,5, so the generated code compiles only if GetCodeName writes
        // invariant decimals.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        try
        {
            var roi = new ImageProcessParameterValueSettingRoiDecider(new ImageProcessParameterRoiDeciderLTWHRatio(0.5, 0, 0.5, 1));
            var code = $"using ImageProcess;\nvar Result = ImageProcessGeometryFunctions.Crop(OriginalImage, {roi.GetCodeName(null!, false)});";
            using var original = new MatWrapper(new Mat(2, 4, MatType.CV_8UC1, new Scalar(1)));
            using var result = ImageProcessScriptRunnerFactory.CreateRunner(code, "Result").Run(original, new NullReferenceImages(), false, CancellationToken.None);
            // Starting at half of the width 4 and taking half of it gives a 2x2 crop.
            Assert.Equal(new Size(2, 2), result.Image.Size());
        }
        finally
        {
            // Restores the culture so that later tests are not affected.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
