namespace ImageInterface;

/// <summary>
/// Immutable minimum and maximum of one image channel, as stored in an ImageSummarySource.
/// </summary>
public class ImageMinMax
{
    private readonly double _min;
    private readonly double _max;

    public ImageMinMax(double min, double max)
    {
        _min = min;
        _max = max;
    }

    public double Min
    {
        get { return _min; }
    }

    public double Max
    {
        get { return _max; }
    }
}
