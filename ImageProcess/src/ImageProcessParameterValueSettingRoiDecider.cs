/*
 * Serializable parameter value that holds an ROI decider, one of the four concrete types listed in
 * KnownType. ToProperty wraps the same decider instance without using the variable list.
 * GetCodeName emits a constructor call that ignores both arguments.
 */
using System.Runtime.Serialization;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterValueSettingRoiDecider", Namespace = "")]
[KnownType(typeof(ImageProcessParameterRoiDeciderLTRB))]
[KnownType(typeof(ImageProcessParameterRoiDeciderLTWH))]
[KnownType(typeof(ImageProcessParameterRoiDeciderLTRBRatio))]
[KnownType(typeof(ImageProcessParameterRoiDeciderLTWHRatio))]
public class ImageProcessParameterValueSettingRoiDecider : IImageProcessParameterValueSetting
{
    /// <summary>
    /// Declared as an interface, so a new decider class needs its own KnownType entry before it can
    /// be serialized or read back.
    /// </summary>
    [DataMember(Name = "RoiDecider", IsRequired = true)]
    private readonly IImageProcessParameterRoiDecider _roiDecider;

    public ImageProcessParameterValueSettingRoiDecider(IImageProcessParameterRoiDecider roiDecider)
    {
        _roiDecider = roiDecider;
    }

    public IImageProcessParameterValueProperty ToProperty(ImageProcessVariableListProperty variables)
    {
        return new ImageProcessParameterValuePropertyRoiDecider(_roiDecider);
    }

    public string GetCodeName(ImageProcessVariableListSource variables, bool isReference)
    {
        // The generated constructor call is named by the runtime type, so renaming a decider class
        // changes the emitted code. ToParameterCode keeps the invariant decimal point.
        return
            $"new {_roiDecider.GetType().Name}({ParameterCodeGetter.ToParameterCode(_roiDecider.GetParameters())})";
    }

    public IImageProcessParameterRoiDecider RoiDecider => _roiDecider;
}
