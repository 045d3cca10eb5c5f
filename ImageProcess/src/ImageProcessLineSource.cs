/*
 * Immutable description of one processing line that can be turned into generated C# code or into
 * its serializable setting.
 */
namespace ImageProcess;

public class ImageProcessLineSource
{
    private readonly ImageProcessMethod _method;
    private readonly ImageProcessVariableId _returnVariableId;
    private readonly ImageProcessParameterSource[] _parameters;

    public ImageProcessLineSource(ImageProcessMethod method, ImageProcessVariableId returnVariableId,
        ImageProcessParameterSource[] parameters)
    {
        _method = method;
        _returnVariableId = returnVariableId;
        _parameters = parameters;
    }

    public ImageProcessMethod Method => _method;

    public ImageProcessVariableId ReturnVariableId => _returnVariableId;

    public ImageProcessParameterSource[] Parameters => _parameters;

    /// <summary>
    /// Emits a statement like "var r = ImageProcessMathematicalFunctions.M(a, b);", where the class
    /// name, the method's code name and each parameter's code name are resolved against the
    /// variable list. isReference is passed unchanged to every parameter.
    /// </summary>
    public string CreateCode(ImageProcessVariableListSource variables, bool isReference)
    {
        var parameters = string.Join(", ",
            _parameters.Select(p => p.ValueSetting.GetCodeName(variables, isReference)));
        var returnValue = variables.GetVariableCodeName(_returnVariableId);
        var method = _method.MethodClassName;
        var methodName = _method.Key.MethodCodeName;
        return $"var {returnValue} = {method}.{methodName}({parameters});";
    }

    /// <summary>
    /// Only the method key is kept, not the method object; each parameter is converted to its own
    /// setting.
    /// </summary>
    public ImageProcessLineSetting ToSetting() =>
        new(_method.Key, _returnVariableId, _parameters.Select(s => s.ToSetting()).ToArray());
}
