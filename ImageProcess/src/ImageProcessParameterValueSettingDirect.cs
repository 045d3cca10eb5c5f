/*
 * Serializable parameter value held as text. ToProperty ignores the variable list. GetCodeName
 * returns the text verbatim whatever isReference is, so it goes into generated code exactly as
 * stored.
 */
using System.Runtime.Serialization;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterValueSettingDirect", Namespace = "")]
public class ImageProcessParameterValueSettingDirect : IImageProcessParameterValueSetting
{
    [DataMember(Name = "Value", IsRequired = true)]
    private readonly string _value;

    public ImageProcessParameterValueSettingDirect(string value)
    {
        _value = value;
    }

    public IImageProcessParameterValueProperty ToProperty(ImageProcessVariableListProperty variables)
    {
        return new ImageProcessParameterValuePropertyDirect(_value);
    }

    public string GetCodeName(ImageProcessVariableListSource variables, bool isReference)
    {
        return _value;
    }
}
