/*
 * Bundles a histogram range with its bin counts, one array per channel. The list is empty for an
 * empty source.
 */
using System.Collections.Generic;

namespace ImageInterface;

public class HistogramValues
{
    private readonly HistogramRange _histogramRange;
    private readonly List<HistogramStepValue[]> _stepValues;

    public HistogramValues(HistogramRange histogramRange, List<HistogramStepValue[]> stepValues)
    {
        _histogramRange = histogramRange;
        _stepValues = stepValues;
    }

    public HistogramRange HistogramRange => _histogramRange;

    public List<HistogramStepValue[]> StepValues => _stepValues;
}
