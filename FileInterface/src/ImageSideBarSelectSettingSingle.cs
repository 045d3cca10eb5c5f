/*
 * A saved selection of exactly one side bar panel, reported as a one-element ControlSettings array
 * so callers can treat single and multi selections alike.
 */
using System.Runtime.Serialization;
using ControlExtensions;

namespace FileInterface;

[DataContract(Name = "ImageSideBarSelectSettingSingle", Namespace = "")]
[KnownType(typeof(ImageSideBarControlSettingImageSummary))]
[KnownType(typeof(ImageSideBarControlSettingBrightnessRange))]
[KnownType(typeof(ImageSideBarControlSettingDifferenceSummary))]
[KnownType(typeof(ImageSideBarControlSettingDifferenceColorMap))]
[KnownType(typeof(ImageSideBarControlSettingImageChart))]
[KnownType(typeof(ImageSideBarControlSettingRegions))]
[KnownType(typeof(ImageSideBarControlSettingImageProcess))]
public class ImageSideBarSelectSettingSingle : IImageSideBarSelectSetting, ISingleSelect<IImageSideBarControlSetting>
{
    /// <summary>
    /// Declared as the interface; the KnownType attributes above let it carry any of the seven
    /// concrete panel classes.
    /// </summary>
    [DataMember(Name = "Setting", IsRequired = true)]
    private readonly IImageSideBarControlSetting _setting;

    public ImageSideBarSelectSettingSingle(IImageSideBarControlSetting setting)
    {
        _setting = setting;
    }

    public IImageSideBarControlSetting Setting => _setting;

    /// <summary>
    /// A new one-element array on each access.
    /// </summary>
    public IImageSideBarControlSetting[] ControlSettings => [_setting];

    public bool IsMultiUnit => false;
}
