/*
 * Bin width in pixel-value units.
 */
namespace ImageInterface;

public class HistogramStep
{
    private readonly double _step;

    public HistogramStep(double step)
    {
        _step = step;
    }

    public double Step => _step;
}
