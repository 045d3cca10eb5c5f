/*
 * Pairs a parameter's info with the factory that creates its default value setting. ParameterName
 * is forwarded from the info rather than stored twice.
 */
namespace ImageProcess;

public class ImageProcessParameterDefinition
{
    private readonly ImageProcessParameterInfo _parameterInfo;
    private readonly INewParameterGetterFactory _parameterGetterFactory;

    public ImageProcessParameterDefinition(ImageProcessParameterInfo parameterInfo,
        INewParameterGetterFactory parameterGetterFactory)
    {
        _parameterInfo = parameterInfo;
        _parameterGetterFactory = parameterGetterFactory;
    }

    public ImageProcessParameterInfo ParameterInfo => _parameterInfo;

    public string ParameterName => ParameterInfo.ParameterName;
    public INewParameterGetterFactory ParameterGetterFactory => _parameterGetterFactory;
}
