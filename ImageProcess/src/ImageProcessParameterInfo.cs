/*
 * Immutable description of one method parameter: its CLR type, its name, and its default value as
 * text. The default-parameter callbacks match variables against ParameterType.Name.
 */
namespace ImageProcess;

public class ImageProcessParameterInfo
{
    private readonly Type _parameterType;
    private readonly string _parameterName;
    private readonly string _defaultValueText;

    public ImageProcessParameterInfo(Type parameterType, string parameterName, string defaultValueText)
    {
        _parameterType = parameterType;
        _parameterName = parameterName;
        _defaultValueText = defaultValueText;
    }

    public Type ParameterType => _parameterType;

    public string ParameterName => _parameterName;

    public string DefaultValueText => _defaultValueText;
}
