/*
 * Holds a program's variable list, its line sources and the id of the returned variable, and
 * converts them to C# code text or to an ImageProcessSetting.
 */
using ImageProcess;

namespace RenderImage;

public class ImageProcessSource
{
    private readonly ImageProcessVariableListSource _variableListSource;
    private readonly ImageProcessLineSource[] _lineSources;
    private readonly ImageProcessVariableId _returnVariableId;

    public ImageProcessSource(ImageProcessVariableListSource variableListSource, ImageProcessLineSource[] lineSources, ImageProcessVariableId returnVariableId)
    {
        _variableListSource = variableListSource;
        _lineSources = lineSources;
        _returnVariableId = returnVariableId;
    }

    public ImageProcessVariableListSource VariableListSource => _variableListSource;
    public ImageProcessLineSource[] LineSources => _lineSources;
    public ImageProcessVariableId ReturnVariableId => _returnVariableId;

    public string CreateCode(bool isReference)
    {
        // The output is two using directives and a blank line, followed by each line's code in
        // order, all joined with the platform newline. isReference is passed unchanged to every
        // line.
        return string.Join(Environment.NewLine,
            new[] {
                "using ImageProcess;",
                "using OpenCvSharp;",
                "",
                }
            .Concat(_lineSources.Select(p => p.CreateCode(_variableListSource, isReference))));
    }

    public ImageProcessSetting ToSetting()
    {
        // Converts the variables and each line to settings in the same order and carries the
        // return variable id over unchanged.
        return new ImageProcessSetting(_variableListSource.ToSetting(), _lineSources.Select(l => l.ToSetting()).ToArray(), _returnVariableId);
    }
}
