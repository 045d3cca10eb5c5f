/*
 * Holds the adjustable view settings of a difference display: range, blending ratio and color
 * gradation as reactive properties, plus a fixed range maximum and slider tick. Settings can be
 * applied as a whole through ChangeSetting, which the synchronize command also calls, and read
 * back as a snapshot.
 */
using System;
using ControlExtensions;
using ReactiveUtility;

namespace ImageInterface;

public class DifferenceImageViewProperty : IDisposable
{
    

    private readonly double _differenceRangeMax;

    private readonly double _differenceRangeTick;

    private readonly ReactiveProperty<double> _differenceRange;

    private readonly ReactiveProperty<BlendingRatio> _blendingRatio;

    private readonly ReactiveProperty<IColorGradationCreator> _colorGradation;

    private readonly SynchronizeCommand<ImageFileDifferenceSetting> _synchronizeCommand;

    public DifferenceImageViewProperty(double differenceRangeMax, IImageTypeConverter imageTypeConverter,
        ImageFileDifferenceSetting defaultParameter)
    {
        _differenceRangeMax = differenceRangeMax;
        // Uses the bits converter's default tick when it supplies one; otherwise the tick is
        // derived from the span 0 to the maximum.
        _differenceRangeTick = imageTypeConverter.ImageBitsConverter.GetDefaultDifferenceTick() ??
                               RangeAndTickGetter.FromMinMax(0, _differenceRangeMax).Tick;
        // The starting range is capped at the maximum, so maximum 50 with setting 100 starts at
        // 50.
        _differenceRange = new ReactiveProperty<double>(Math.Min(differenceRangeMax, defaultParameter.Range));
        _blendingRatio = new ReactiveProperty<BlendingRatio>(defaultParameter.BlendingRatio);
        _colorGradation = new ReactiveProperty<IColorGradationCreator>(defaultParameter.Color);
        _synchronizeCommand = new SynchronizeCommand<ImageFileDifferenceSetting>(ChangeSetting);
    }

    public double DifferenceRangeMax => _differenceRangeMax;

    public double DifferenceRangeTick => _differenceRangeTick;

    public IReadonlyReactiveProperty<double> DifferenceRangeProperty => _differenceRange;

    public IReadonlyReactiveProperty<BlendingRatio> BlendingRatioProperty => _blendingRatio;

    public IReadonlyReactiveProperty<IColorGradationCreator> ColorGradation => _colorGradation;

    public SynchronizeCommand<ImageFileDifferenceSetting> SynchronizeCommand => _synchronizeCommand;
        
    public void ChangeSetting(ImageFileDifferenceSetting v)
    {
        // Values are written one by one, without the maximum cap. DifferenceImageProperty reacts
        // to each change it observes separately.
        _differenceRange.SetValue(v.Range);
        _blendingRatio.SetValue(v.BlendingRatio);
        _colorGradation.SetValue(v.Color);
    }

    public ImageFileDifferenceSetting GetImageFileDifferenceSetting()
    {
        // The snapshot carries the same three values that ChangeSetting writes, so the two
        // round-trip a setting.
        return new ImageFileDifferenceSetting(_differenceRange.Value, _blendingRatio.Value, _colorGradation.Value);
    }

    public void Dispose()
    {
        _synchronizeCommand.Dispose();
        _differenceRange.Dispose();
        _blendingRatio.Dispose();
        _colorGradation.Dispose();
    }
}
