/*
 * Describes a set of histogram bins as a bin width plus a range of integer bin indices; the upper
 * index is exclusive. Real value bounds and bin starts come from multiplying the indices by the
 * width. The factories list the step choices offered for 8-bit, 16-bit and min/max-based images.
 */
using System;
using System.Linq;
using ControlExtensions;

namespace ImageInterface;

public class HistogramRange
{
    private readonly HistogramStep _histogramStep;
    private readonly Range<int> _stepRange;

    public static HistogramRange[] ForU8()
    {
        // One option: width 1 with 256 bins, covering 0..256.
        return [new HistogramRange(new HistogramStep(1), new Range<int>(0, 256))];
    }

    public static HistogramRange[] ForU16()
    {
        // Widths 1, 4, 16, 64 and 256 give 65536, 16384, 4096, 1024 and 256 bins, and all of them
        // span 0..65536.
        return new[] { 1, 4, 16, 64, 256 }
            .Select(s => new HistogramRange(new HistogramStep(s), new Range<int>(0, (65536 / s))))
            .ToArray();
    }

    public static HistogramRange[] FromMinMax(double min, double max)
    {
        double tick = RangeAndTickGetter.FromMinMax(min, max).Tick;
        // Offers widths from one tick up to a hundred ticks, ordered from fine to coarse.
        return new[] { tick, tick * 2, tick * 5, tick * 10, tick * 20, tick * 50, tick * 100 }
            .Select(d =>
            {
                // The range widens outward so min and max both fall inside whole bins (the upper
                // bound is exclusive), e.g. min 3, max 17, step 5 gives bins 0..4, values 0..20.
                int Min = (int)Math.Floor(min / d);
                // Floor also widens a negative minimum downward, e.g. min -3 with step 5 gives
                // index -1, so the range starts at -5.
                int Max = (int)Math.Floor(max / d) + 1;
                return new HistogramRange(new HistogramStep(d), new Range<int>(Min, Max));
            })
            .ToArray();
    }

    private HistogramRange(HistogramStep histogramStep, Range<int> stepRange)
    {
        _histogramStep = histogramStep;
        _stepRange = stepRange;
    }

    public HistogramStep HistogramStep => _histogramStep;

    public Range<double> GetRange()
    {
        // E.g. indices 0..4 with step 5 give 0..20.
        return new Range<double>(_stepRange.Min * _histogramStep.Step, _stepRange.Max * _histogramStep.Step);
    }

    public double[] GetBinStarts()
    {
        // One start per index, e.g. indices 0..4 with step 5 give 0, 5, 10, 15.
        int length = _stepRange.Max - _stepRange.Min;
        return Enumerable.Range(0, length)
            .Select(i => ((_stepRange.Min + i) * _histogramStep.Step))
            .ToArray();
    }
}
