/*
 * Defines the seven side bar panel kinds as data-less subclasses of one abstract base, each giving
 * a display name from the resources and an icon glyph string. Because no subclass holds state, the
 * base makes any two instances of the same concrete type equal and hash alike, so a panel can be
 * matched against a saved one by kind alone. The contract names below are what a saved setting
 * records to say which kind it holds.
 */
using System.Runtime.Serialization;
using License;
using Properties = ImageDebuggerResource.Properties;

namespace FileInterface;

/// <summary>
/// Shared part of the side bar panel settings: equality by kind and the licence gate.
/// </summary>
[DataContract(Name = "ImageSideBarControlSetting", Namespace = "")]
public abstract class ImageSideBarControlSetting : IImageSideBarControlSetting
{
    /// <summary>
    /// Display name shown next to the panel's icon in the selector.
    /// </summary>
    public abstract string Name { get; }

    /// <summary>
    /// A one-character glyph string that the icon control is built from.
    /// </summary>
    public abstract string IconGlyph { get; }

    /// <summary>
    /// Every panel needs a licence or a running trial; nothing else is consulted.
    /// </summary>
    public bool CanUse(LicenseStatus licenseStatus) => licenseStatus.CanUse();

    /// <summary>
    /// Compares only the runtime type, so a freshly created ImageSideBarControlSettingRegions
    /// equals one read back from a saved setting, while two different kinds, or null, are never
    /// equal.
    /// </summary>
    public override bool Equals(object? obj) => obj is not null && obj.GetType() == GetType();

    /// <summary>
    /// Hashes the runtime type to agree with Equals; without it, dictionaries keyed by panel, such
    /// as the multi selection's checks, would not find a new instance of a saved kind.
    /// </summary>
    public override int GetHashCode() => GetType().GetHashCode();
}

/// <summary>
/// Saved settings refer to each kind by this contract name; renaming one means settings saved under
/// the old name no longer deserialize to that kind.
/// </summary>
[DataContract(Name = "ImageSideBarControlSettingImageSummary", Namespace = "")]
public class ImageSideBarControlSettingImageSummary : ImageSideBarControlSetting
{
    /// <summary>
    /// Read from the resources on each access rather than stored, which keeps the type without data
    /// and equality by type valid.
    /// </summary>
    public override string Name => Properties.Resources.Text_HistogramAndStatistics;
    public override string IconGlyph => "\uE9D2";
}

[DataContract(Name = "ImageSideBarControlSettingBrightnessRange", Namespace = "")]
public class ImageSideBarControlSettingBrightnessRange : ImageSideBarControlSetting
{
    public override string Name => Properties.Resources.Text_BrightnessContrast;
    public override string IconGlyph => "\uE706";
}

[DataContract(Name = "ImageSideBarControlSettingDifferenceSummary", Namespace = "")]
public class ImageSideBarControlSettingDifferenceSummary : ImageSideBarControlSetting
{
    public override string Name => Properties.Resources.Text_DifferenceHistogramAndStatistics;
    public override string IconGlyph => "\uE9F9";
}

[DataContract(Name = "ImageSideBarControlSettingDifferenceColorMap", Namespace = "")]
public class ImageSideBarControlSettingDifferenceColorMap : ImageSideBarControlSetting
{
    public override string Name => Properties.Resources.Text_DifferenceColorMap;
    public override string IconGlyph => "\uE790";
}

[DataContract(Name = "ImageSideBarControlSettingImageChart", Namespace = "")]
public class ImageSideBarControlSettingImageChart : ImageSideBarControlSetting
{
    public override string Name => Properties.Resources.Text_StatisticsGraph;
    public override string IconGlyph => "\uE9D9";
}

[DataContract(Name = "ImageSideBarControlSettingRegions", Namespace = "")]
public class ImageSideBarControlSettingRegions : ImageSideBarControlSetting
{
    public override string Name => Properties.Resources.Text_Region_SelectRegion;
    public override string IconGlyph => "\uE7A8";
}

[DataContract(Name = "ImageSideBarControlSettingImageProcess", Namespace = "")]
public class ImageSideBarControlSettingImageProcess : ImageSideBarControlSetting
{
    public override string Name => Properties.Resources.Text_ImageProcess;
    public override string IconGlyph => "\uE9E9";
}
