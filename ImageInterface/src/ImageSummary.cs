/*
 * Holds the size of the measured region and one computed value per summary key.
 */
using System.Collections.Generic;
using OpenCvSharp;

namespace ImageInterface;

public class ImageSummary
{
    private readonly Size _size;
    private readonly Dictionary<IImageSummaryKey, double> _keyValues;

    public ImageSummary(Size size, Dictionary<IImageSummaryKey, double> keyValues)
    {
        _size = size;
        _keyValues = keyValues;
    }

    public Size Size
    {
        get { return _size; }
    }

    public IEnumerable<IImageSummaryKey> GetKeyAndNames()
    {
        return _keyValues.Keys;
    }

    /// <summary>
    /// Returns null for a key that was not computed. This keeps a missing key apart from a NaN
    /// value, which the empty-ROI path stores.
    /// </summary>
    public double? GetValue(IImageSummaryKey key)
    {
        if (_keyValues.TryGetValue(key, out var value))
            return value;
        return null;
    }
}
