/*
 * Pixel count of one histogram bin, keyed by the value at the bin's lower edge.
 */
namespace ImageInterface;

public class HistogramStepValue
{
    private readonly double _stepStart;
    private readonly int _pixelCount;

    public HistogramStepValue(double stepStart, int pixelCount)
    {
        _stepStart = stepStart;
        _pixelCount = pixelCount;
    }

    public double StepStart => _stepStart;
    public int PixelCount => _pixelCount;
}
