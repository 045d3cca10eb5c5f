using ControlExtensions;

namespace ImageInterface;

/// <summary>
/// A value range with the step used by its sliders.
/// </summary>
public class RangeAndTick
{
    private readonly Range<double> _range;
    private readonly double _tick;

    public RangeAndTick(Range<double> range, double tick)
    {
        _range = range;
        _tick = tick;
    }

    public Range<double> Range => _range;
    public double Tick => _tick;

    public static RangeAndTick ForU8 => new(new Range<double>(0, 255), 1);
    public static RangeAndTick ForU16 => new(new Range<double>(0, 65535), 1);
}

public static class RangeAndTickGetter
{
    /// <summary>
    /// The tick is a power of ten four places below the span's leading digit, e.g. span 3.2 gives
    /// 0.0001 and span 250 gives 0.01; the range is widened outward to whole ticks and never
    /// left empty. A span of zero (or one that is not finite) gets tick 1.
    /// </summary>
    public static RangeAndTick FromMinMax(double min, double max)
    {
        var span = max - min;
        var tick = span > 0 && double.IsFinite(span) ? Math.Pow(10, Math.Floor(Math.Log10(span)) - 4) : 1;
        var rangeMin = Math.Floor(min / tick) * tick;
        var rangeMax = Math.Ceiling(max / tick) * tick;
        return new RangeAndTick(new Range<double>(rangeMin, rangeMax > rangeMin ? rangeMax : rangeMin + tick), tick);
    }
}
