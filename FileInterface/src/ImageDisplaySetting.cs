/*
 * An immutable, data-contract-serialized record of the image display options.
 * ImageDisplaySettingProperty seeds its live properties from it and builds a new one from their
 * current values.
 */
using System.Runtime.Serialization;

namespace FileInterface;

/// <summary>
/// Saved display options shared by all image views.
/// </summary>
[DataContract(Name = "ImageDisplaySetting", Namespace = "")]
[KnownType(typeof(ScalingModeSelectorNearestNeighbor))]
[KnownType(typeof(ScalingModeSelectorLinear))]
public class ImageDisplaySetting
{
    /// <summary>
    /// The four flags are required, so reading saved data that lacks any of them fails.
    /// </summary>
    [DataMember(Name = "SynchronizeBrightnessRange", IsRequired = true)]
    private readonly bool _synchronizeBrightnessRange;

    [DataMember(Name = "SynchronizeColorMap", IsRequired = true)]
    private readonly bool _synchronizeColorMap;

    [DataMember(Name = "SynchronizeImageProcess", IsRequired = true)]
    private readonly bool _synchronizeImageProcess;

    [DataMember(Name = "ShowBrightnessText", IsRequired = true)]
    private readonly bool _showBrightnessText;

    /// <summary>
    /// This member is optional, so data saved without a scaling mode still loads. The field then
    /// stays null, because the serializer does not run the constructor.
    /// </summary>
    [DataMember(Name = "ScalingMode", IsRequired = false)]
    private readonly IScalingModeSelector? _scalingMode;

    public ImageDisplaySetting(bool synchronizeBrightnessRange, bool synchronizeColorMap, bool synchronizeImageProcess,
        bool showBrightnessText, IScalingModeSelector scalingMode)
    {
        _synchronizeBrightnessRange = synchronizeBrightnessRange;
        _synchronizeColorMap = synchronizeColorMap;
        _synchronizeImageProcess = synchronizeImageProcess;
        _showBrightnessText = showBrightnessText;
        _scalingMode = scalingMode;
    }

    public bool SynchronizeBrightnessRange => _synchronizeBrightnessRange;
    public bool SynchronizeColorMap => _synchronizeColorMap;
    public bool SynchronizeImageProcess => _synchronizeImageProcess;
    public bool ShowBrightnessText => _showBrightnessText;
    /// <summary>
    /// A new instance is returned on each call, but selectors compare equal by type, so it matches
    /// any stored nearest-neighbour selector.
    /// </summary>
    public IScalingModeSelector ScalingMode => _scalingMode ?? new ScalingModeSelectorNearestNeighbor();

    /// <summary>
    /// Everything synchronized, pixel values shown, sharp pixels.
    /// </summary>
    public static ImageDisplaySetting Default => new(true, true, true, true, new ScalingModeSelectorNearestNeighbor());
}
