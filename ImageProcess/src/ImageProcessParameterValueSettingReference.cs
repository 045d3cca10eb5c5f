/*
 * Serializable parameter value that stores only a variable Id. ToProperty looks the Id up in the
 * live list to get the variable object. GetCodeName looks it up in the source list to get the
 * variable's code name, whatever isReference is.
 */
using System.Runtime.Serialization;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterValueSettingReference", Namespace = "")]
public class ImageProcessParameterValueSettingReference : IImageProcessParameterValueSetting
{
    [DataMember(Name = "Id", IsRequired = true)]
    private readonly ImageProcessVariableId _id;

    public ImageProcessParameterValueSettingReference(ImageProcessVariableId id)
    {
        _id = id;
    }

    public IImageProcessParameterValueProperty ToProperty(ImageProcessVariableListProperty variables)
    {
        return new ImageProcessParameterValuePropertyReference(variables.GetVariable(_id));
    }

    public string GetCodeName(ImageProcessVariableListSource variables, bool isReference)
    {
        return variables.GetVariableCodeName(_id);
    }
}
