/*
 * Derives a linear scale and offset, as floats, that map range.Min to 0 and range.Max to 255.
 */
using ControlExtensions;

namespace ImageInterface;

public class ConvertAlphaAndBeta
{
    private readonly float _alpha;
    private readonly float _beta;

    public static ConvertAlphaAndBeta FromRange(Range<double> range)
    {
        // For Min -10 and Max 10, alpha is 12.75 and beta is 127.5.
        return new ConvertAlphaAndBeta((float)(255.0 / (range.Max - range.Min)),
            (float)(-range.Min * (255.0 / (range.Max - range.Min))));
    }

    private ConvertAlphaAndBeta(float alpha, float beta)
    {
        _alpha = alpha;
        _beta = beta;
    }

    public float Alpha => _alpha;

    public float Beta => _beta;
}
