/*
 * Supplies rounding and display formatting for numeric controls: one style works to a fixed number
 * of decimals, the other rounds to ten places and prints with default formatting.
 */
using System.Globalization;

namespace ControlExtensions;

public class NumericalDecimalStyle : INumericalValueStyle
{
    private readonly int _decimalPlaces;

    public NumericalDecimalStyle(int decimalPlaces)
    {
        _decimalPlaces = decimalPlaces;
    }

    public double Round(double targetValue)
    {
        // Midpoints round away from zero, so 2.5 with zero places gives 3 and -2.5 gives -3.
        return Math.Round(targetValue, _decimalPlaces,
            MidpointRounding.AwayFromZero);
    }

    public string ValueToString(double value)
    {
        // With two places the format is "F2", so 3 prints as "3.00" with the current culture's
        // decimal separator.
        return value.ToString(
            "F" + _decimalPlaces.ToString(NumberFormatInfo.InvariantInfo),
            NumberFormatInfo.CurrentInfo);
    }


    public static NumericalDecimalStyle Zero => new(0);
}

public class NumericalDoubleStyle : INumericalValueStyle
{
    public double Round(double targetValue)
    {
        return Math.Round(targetValue, 10, MidpointRounding.AwayFromZero);
    }

    public string ValueToString(double value)
    {
        return value.ToString(NumberFormatInfo.CurrentInfo);
    }
}
