/*
 * Serializable parameter value that holds a scalar setting. ToProperty wraps the same setting
 * instance. GetCodeName emits a Scalar constructor call whose arguments come from
 * ParameterCodeGetter, and it ignores both arguments.
 */
using System.Runtime.Serialization;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterValueSettingScalar", Namespace = "")]
public class ImageProcessParameterValueSettingScalar : IImageProcessParameterValueSetting
{
    [DataMember(Name = "Setting", IsRequired = true)]
    private readonly ImageProcessScalarSetting _setting;


    public ImageProcessParameterValueSettingScalar(ImageProcessScalarSetting setting)
    {
        _setting = setting;
    }

    public IImageProcessParameterValueProperty ToProperty(ImageProcessVariableListProperty variables)
    {
        return new ImageProcessParameterValuePropertyScalar(_setting);
    }

    public string GetCodeName(ImageProcessVariableListSource variables, bool isReference)
    {
        // Uses the same formatter as the ROI decider code, unlike the culture-dependent display
        // text of the scalar property.
        return "new Scalar(" + ParameterCodeGetter.ToParameterCode(_setting.GetValues()) + ")";
    }
}
