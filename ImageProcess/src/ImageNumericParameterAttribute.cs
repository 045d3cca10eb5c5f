/*
 * Attribute carrying the default, step and range of a numeric process parameter, all held as
 * doubles.
 */
using System;

namespace ImageProcess;

public class ImageNumericParameterAttribute(double defaultValue, double increment, double min, double max) : Attribute
{
    private readonly double _defaultValue = defaultValue;
    private readonly double _increment = increment;
    private readonly double _min = min;
    private readonly double _max = max;

    /// <summary>
    /// Default-only form with step 1 and the full int range. For example,
    /// ImageNumericParameter(127) allows -2147483648 to 2147483647.
    /// </summary>
    public ImageNumericParameterAttribute(double defaultValue)
        : this(defaultValue, 1, int.MinValue, int.MaxValue)
    {
    }

    public double DefaultValue => _defaultValue;
    public double Increment => _increment;
    public double Min => _min;
    public double Max => _max;
}
