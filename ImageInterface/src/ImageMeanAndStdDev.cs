/*
 * Immutable pair of a mean and a standard deviation. SetMeanStdDev stores it in an
 * ImageSummarySource, and GetMeanStdDev reads it back.
 */
namespace ImageInterface;

public class ImageMeanAndStdDev
{
    private readonly double _mean;
    private readonly double _stdDev;

    public ImageMeanAndStdDev(double mean, double stdDev)
    {
        _mean = mean;
        _stdDev = stdDev;
    }

    public double Mean
    {
        get { return _mean; }
    }

    public double StdDev
    {
        get { return _stdDev; }
    }
}
