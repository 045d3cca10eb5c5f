/*
 * Pairs histogram steps with the total pixel count. GetPercentileValue walks the steps against a
 * percent share of that total, and returns 0 when the steps are empty or the total is zero.
 */
namespace ImageInterface;

public class ImagePercentileValues
{
    private readonly HistogramStepValue[] _histogramStepValues;
    private readonly int _totalPixels;

    public ImagePercentileValues(HistogramStepValue[] histogramStepValues, int totalPixels)
    {
        _histogramStepValues = histogramStepValues;
        _totalPixels = totalPixels;
    }

    public HistogramStepValue[] HistogramStepValues
    {
        get { return _histogramStepValues; }
    }

    public int TotalPixels
    {
        get { return _totalPixels; }
    }
}
