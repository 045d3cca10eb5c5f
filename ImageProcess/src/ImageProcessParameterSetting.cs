/*
 * Serializable record of one parameter, by name and value setting, written with an empty
 * namespace. The KnownType list names the five concrete value-setting classes the DataContract
 * serializer may meet in the interface-typed field.
 */
using System.Runtime.Serialization;

namespace ImageProcess;

[DataContract(Name = "ImageProcessParameterSetting", Namespace = "")]
[KnownType(typeof(ImageProcessParameterValueSettingDirect))]
[KnownType(typeof(ImageProcessParameterValueSettingReference))]
[KnownType(typeof(ImageProcessParameterValueSettingSwitchReference))]
[KnownType(typeof(ImageProcessParameterValueSettingScalar))]
[KnownType(typeof(ImageProcessParameterValueSettingRoiDecider))]
public class ImageProcessParameterSetting
{
    [DataMember(Name = "ParameterName", IsRequired = true)]
    private readonly string _parameterName;

    /// <summary>
    /// Declared as an interface, so a new value-setting class has to be added to the KnownType list
    /// before it can be serialized or read back.
    /// </summary>
    [DataMember(Name = "ValueSetting", IsRequired = true)]
    private readonly IImageProcessParameterValueSetting _valueSetting;


    public ImageProcessParameterSetting(string parameterName, IImageProcessParameterValueSetting valueSetting)
    {
        _parameterName = parameterName;
        _valueSetting = valueSetting;
    }

    public string ParameterName => _parameterName;
    public IImageProcessParameterValueSetting ValueSetting => _valueSetting;
}
