/*
 * Keeps an image's display value range as a reactive property, starting from a saved per-file
 * range or from the converter's default. Two synchronize commands route incoming range changes to
 * ChangeRange and resets to RangeReset. The default range and its tick come from one RangeAndTick
 * that is fixed at construction. Dispose releases both commands before the property they write to.
 */
using System;
using System.Reactive;
using ControlExtensions;
using ImageDebuggerResource;
using ReactiveUtility;

namespace ImageInterface;

public class ImageRangeProperty : IDisposable
{
    private readonly RangeAndTick _defaultRange;
    private readonly ReactiveProperty<Range<double>> _range;
    private readonly SynchronizeCommand<Range<double>> _synchronizeRange;
    private readonly SynchronizeCommand<Unit> _synchronizeRangeReset;

    /// <summary>
    /// Starts from the range saved for the file when there is one, else from the image type's
    /// default range.
    /// </summary>
    public ImageRangeProperty(IImageTypeConverter imageTypeConverter, ImageFileRangeSetting? previousRange)
    {
        _defaultRange = imageTypeConverter.ImageBitsConverter.GetDefaultRange();
        // A saved range wins; if the setting or its Range is null, the default range is used
        // instead.
        _range = new ReactiveProperty<Range<double>>(previousRange?.Range ?? _defaultRange.Range);
        _synchronizeRange = new SynchronizeCommand<Range<double>>(ChangeRange);
        _synchronizeRangeReset = new SynchronizeCommand<Unit>(OnSynchronizeRangeReset);
    }

    public Range<double> DefaultRange
    {
        get { return _defaultRange.Range; }
    }
        
    public double Tick
    {
        get { return _defaultRange.Tick; }
    }

    public IReadonlyReactiveProperty<Range<double>> Range
    {
        get { return _range; }
    }

    public SynchronizeCommand<Range<double>> SynchronizeRange
    {
        get { return _synchronizeRange; }
    }

    public SynchronizeCommand<Unit> SynchronizeRangeReset
    {
        get { return _synchronizeRangeReset; }
    }
    public void RangeReset()
    {
        _range.SetValue(_defaultRange.Range);
    }

    public void ChangeRange(Range<double> newRange)
    {
        _range.SetValue(newRange);
    }

    public void Dispose()
    {
        _synchronizeRange.Dispose();
        _synchronizeRangeReset.Dispose();
        _range.Dispose();
    }

    /// <summary>
    /// Adapts the reset command's Unit payload to RangeReset. The result is the same as passing
    /// DefaultRange to ChangeRange.
    /// </summary>
    private void OnSynchronizeRangeReset(Unit unit)
    {
        RangeReset();
    }
}
