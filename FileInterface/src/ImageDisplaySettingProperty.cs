/*
 * Wraps each of the five display options in its own writable reactive property, so callers can
 * watch and change them one by one. Nothing links the properties, and no copy of the starting
 * setting is kept. A saved setting therefore reflects whatever values are current when
 * GetImageDisplaySetting runs.
 */
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// Live display options; each starts from the saved setting and GetImageDisplaySetting turns the
/// current values back into one.
/// </summary>
public class ImageDisplaySettingProperty : IDisposable
{
    private readonly ReactiveProperty<bool> _synchronizeBrightnessRangeProperty;
    private readonly ReactiveProperty<bool> _synchronizeColorMapProperty;
    private readonly ReactiveProperty<bool> _synchronizeImageProcessProperty;
    private readonly ReactiveProperty<bool> _showBrightnessTextProperty;
    private readonly ReactiveProperty<IScalingModeSelector> _scalingModeProperty;

    public ImageDisplaySettingProperty(ImageDisplaySetting setting)
    {
        _synchronizeBrightnessRangeProperty = new(setting.SynchronizeBrightnessRange);
        _synchronizeColorMapProperty = new(setting.SynchronizeColorMap);
        _synchronizeImageProcessProperty = new(setting.SynchronizeImageProcess);
        _showBrightnessTextProperty = new(setting.ShowBrightnessText);
        // setting.ScalingMode already falls back to nearest neighbour, so this property never
        // starts out null.
        _scalingModeProperty = new(setting.ScalingMode);
    }

    /// <summary>
    /// These properties are exposed as writable, so any caller that sets a value changes what the
    /// next saved setting holds.
    /// </summary>
    public ReactiveProperty<bool> SynchronizeBrightnessRangeProperty => _synchronizeBrightnessRangeProperty;
    public ReactiveProperty<bool> SynchronizeColorMapProperty => _synchronizeColorMapProperty;
    public ReactiveProperty<bool> SynchronizeImageProcessProperty => _synchronizeImageProcessProperty;
    public ReactiveProperty<bool> ShowBrightnessTextProperty => _showBrightnessTextProperty;
    public ReactiveProperty<IScalingModeSelector> ScalingModeProperty => _scalingModeProperty;

    /// <summary>
    /// Each Value is read at call time. The argument order must match ImageDisplaySetting's
    /// constructor, since four adjacent bools would compile even if swapped.
    /// </summary>
    public ImageDisplaySetting GetImageDisplaySetting() =>
        new(_synchronizeBrightnessRangeProperty.Value, _synchronizeColorMapProperty.Value, _synchronizeImageProcessProperty.Value,
            _showBrightnessTextProperty.Value, _scalingModeProperty.Value);

    public void Dispose()
    {
        _synchronizeBrightnessRangeProperty.Dispose();
        _synchronizeColorMapProperty.Dispose();
        _synchronizeImageProcessProperty.Dispose();
        _showBrightnessTextProperty.Dispose();
        _scalingModeProperty.Dispose();
    }
}
