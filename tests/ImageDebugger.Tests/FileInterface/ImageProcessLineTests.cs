/*
 * Turns image-process line settings into generated script and runs it on a small image, then
 * checks that saving back drops lines whose method is unknown. Method definitions are built by
 * reflection from two function classes, and the line settings name those methods by key and chain
 * their results by variable id.
 */
using global::ImageProcess;
using ImageInterface;
using ImageProcessScript;
using OpenCvSharp;
using RenderImage;
using Xunit;

namespace ImageDebugger.Tests.FileInterface;

[Trait("Needs", "OpenCv")]
public class ImageProcessLineTests
{
    // Built as the method enumerator builds it (which cannot run here, as it walks WPF types too);
    // the editor's parameter factory is not needed to write code.
    private static ImageProcessMethod Method(Type functions, string name) =>
        new(functions.Name, typeof(MatWrapper), new ImageProcessMethodDisplayNames("", ""), new ImageProcessMethodKey(name),
            functions.GetMethod(name)!.GetParameters()
                .Select(p => new ImageProcessParameterDefinition(new ImageProcessParameterInfo(p.ParameterType, p.Name!, ""), null!)).ToArray());

    /// <summary>
    /// Only Crop and AddScalar are given, so any other method key is unknown to the source factory.
    /// </summary>
    private static readonly ImageProcessMethod[] Methods =
        [Method(typeof(ImageProcessGeometryFunctions), "Crop"), Method(typeof(ImageProcessMathematicalFunctions), "AddScalar")];

    /// <summary>
    /// Crop writes CroppedId, which AddScalar reads, and AddScalar writes ResultId, which the whole
    /// process returns.
    /// </summary>
    private static readonly ImageProcessVariableId CroppedId = ImageProcessVariableId.CreateNew();
    private static readonly ImageProcessVariableId ResultId = ImageProcessVariableId.CreateNew();

    /// <summary>
    /// Takes a 2 by 2 region starting at column 1, row 0 of the original image.
    /// </summary>
    private static readonly ImageProcessLineSetting CropLine = new(new ImageProcessMethodKey("Crop"), CroppedId,
    [
        new ImageProcessParameterSetting("source", new ImageProcessParameterValueSettingReference(ImageProcessVariableId.OriginalImage)),
        new ImageProcessParameterSetting("roi", new ImageProcessParameterValueSettingRoiDecider(new ImageProcessParameterRoiDeciderLTWH(1, 0, 2, 2)))
    ]);

    /// <summary>
    /// Adds 5 to the cropped image. It reads CroppedId, so it comes after CropLine.
    /// </summary>
    private static readonly ImageProcessLineSetting AddLine = new(new ImageProcessMethodKey("AddScalar"), ResultId,
    [
        new ImageProcessParameterSetting("source", new ImageProcessParameterValueSettingReference(CroppedId)),
        new ImageProcessParameterSetting("scalar", new ImageProcessParameterValueSettingScalar(new ImageProcessScalarSetting(5, 0, 0, 0, 1)))
    ]);

    /// <summary>
    /// Declares both variables and returns ResultId.
    /// </summary>
    private static ImageProcessSetting Setting(params ImageProcessLineSetting[] lines) => new(
        new ImageProcessVariableListSetting([new(CroppedId, "MatWrapper", "Cropped"), new(ResultId, "MatWrapper", "Result")]),
        lines, ResultId);

    [Fact]
    public void LineSettingsBecomeAScriptThatProcessesTheImage()
    {
        // The code is made from the settings, and the runner is told which generated variable
        // holds the result.
        var source = ImageProcessSourceFactory.CreateImageProcessSource(Methods, Setting(CropLine, AddLine));
        var runner = ImageProcessScriptRunnerFactory.CreateRunner(source.CreateCode(false),
            source.VariableListSource.GetVariableCodeName(source.ReturnVariableId));

        // A 2-row, 3-column image: 1 2 3 over 4 5 6. Cropping from column 1 gives 2 3 over 5 6,
        // and adding 5 gives 7 8 over 10 11.
        using var original = new MatWrapper(Mat.FromPixelData(2, 3, MatType.CV_8UC1, new byte[] { 1, 2, 3, 4, 5, 6 }));
        using var result = runner.Run(original, new NullReferenceImages(), false, CancellationToken.None);
        // An empty message means the script ran without error.
        Assert.Equal("", result.ErrorMessage);
        result.Image.Mat.GetArray(out byte[] values);
        Assert.Equal([7, 8, 10, 11], values);
    }

    [Fact]
    public void LineOfAnUnknownMethodIsDroppedAndTheRestIsSavedBack()
    {
        // Returns into ResultId like AddLine does, but names no known method.
        var unknown = new ImageProcessLineSetting(new ImageProcessMethodKey("NoSuchMethod"), ResultId, []);
        var saved = ImageProcessSourceFactory.CreateImageProcessSource(Methods, Setting(CropLine, unknown, AddLine)).ToSetting();

        // The unknown line is gone, and the two others keep their order, result ids and
        // parameters.
        Assert.Equal([CropLine.MethodKey, AddLine.MethodKey], saved.LineSettings.Select(l => l.MethodKey));
        Assert.Equal([CroppedId, ResultId], saved.LineSettings.Select(l => l.ReturnVariableId));
        Assert.Equal(["source", "roi"], saved.LineSettings[0].Parameters.Select(p => p.ParameterName));
        // The return id stays, and both declared variables are still listed.
        Assert.Equal((ResultId, 2), (saved.ReturnVariableId, saved.VariableListSetting.VariableSettings.Length));
    }
}
