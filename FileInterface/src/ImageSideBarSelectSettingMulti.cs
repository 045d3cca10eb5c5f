/*
 * A saved multi selection of side bar panels: a dictionary from each panel kind to its checked
 * flag, handed out whole for editing and filtered to the checked kinds for display. The KnownType
 * list lets the serializer write and read the concrete panel classes behind the interface-typed
 * keys.
 */
using System.Runtime.Serialization;
using ControlExtensions;

namespace FileInterface;

/// <summary>
/// Keeps every panel with its check in the user's order; only the checked ones are shown.
/// </summary>
[DataContract(Name = "ImageSideBarSelectSettingMulti", Namespace = "")]
[KnownType(typeof(ImageSideBarControlSettingImageSummary))]
[KnownType(typeof(ImageSideBarControlSettingBrightnessRange))]
[KnownType(typeof(ImageSideBarControlSettingDifferenceSummary))]
[KnownType(typeof(ImageSideBarControlSettingDifferenceColorMap))]
[KnownType(typeof(ImageSideBarControlSettingImageChart))]
[KnownType(typeof(ImageSideBarControlSettingRegions))]
[KnownType(typeof(ImageSideBarControlSettingImageProcess))]
public class ImageSideBarSelectSettingMulti : IImageSideBarSelectSetting, IMultiSelect<IImageSideBarControlSetting>
{
    /// <summary>
    /// Keys compare by panel type, so each kind can appear at most once.
    /// </summary>
    [DataMember(Name = "Settings", IsRequired = true)]
    private readonly Dictionary<IImageSideBarControlSetting, bool> _settingsWithCheck;

    public ImageSideBarSelectSettingMulti(Dictionary<IImageSideBarControlSetting, bool> settingsWithCheck)
    {
        _settingsWithCheck = settingsWithCheck;
    }

    public Dictionary<IImageSideBarControlSetting, bool> SettingsWithCheck => _settingsWithCheck;

    /// <summary>
    /// For example, checks {summary: true, chart: false, regions: true} give [summary, regions],
    /// following the dictionary's enumeration order.
    /// </summary>
    public IImageSideBarControlSetting[] ControlSettings => _settingsWithCheck.Where(p => p.Value).Select(p => p.Key).ToArray();

    public bool IsMultiUnit => true;
}
