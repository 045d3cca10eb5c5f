/*
 * Serializable form of a processing line that keeps the method only as a key, together with the
 * return variable id and the parameter settings. Element names are set explicitly, so they, and
 * not the field names, decide the stored format.
 */
using System.Runtime.Serialization;

namespace ImageProcess;

[DataContract(Name = "ImageProcessLineSetting", Namespace = "")]
public class ImageProcessLineSetting
{
    /// <summary>
    /// DataContractSerializer matches the stored name "MethodDefinition", so renaming it would stop
    /// stored lines from loading; IsRequired makes loading fail when the element is absent.
    /// </summary>
    [DataMember(Name = "MethodDefinition", IsRequired = true)] private readonly ImageProcessMethodKey _methodKey;
    [DataMember(Name = "ReturnVariableId", IsRequired = true)] private readonly ImageProcessVariableId _returnVariableId;

    [DataMember(Name = "Parameters", IsRequired = true)]
    private readonly ImageProcessParameterSetting[] _parameters;

    public ImageProcessLineSetting(ImageProcessMethodKey methodKey, ImageProcessVariableId returnVariableId,
        ImageProcessParameterSetting[] parameters)
    {
        _methodKey = methodKey;
        _returnVariableId = returnVariableId;
        _parameters = parameters;
    }

    public ImageProcessMethodKey MethodKey => _methodKey;

    public ImageProcessVariableId ReturnVariableId => _returnVariableId;

    public ImageProcessParameterSetting[] Parameters => _parameters;
}
