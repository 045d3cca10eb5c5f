using System.Globalization;
using System.Linq;

namespace ControlExtensions;

public static class ValueToStringExtensions
{
    public static string FloatToString(this float value) => value.ToString("0.######", CultureInfo.CurrentCulture);

    public static string DoubleTo8DigitString(this double value)
    {
        var text = value.ToString("0.######", CultureInfo.CurrentCulture);
        if (!text.Contains('.')) return text;
        var integerPartText = text.Split('.')[0];
        var maximumLength = 8;
        if (integerPartText.Length >= maximumLength) return integerPartText;
        var remaining = maximumLength - integerPartText.Length;
        var significantText = new string(Enumerable.Range(0, remaining).Select(_ => '#').ToArray());
        return value.ToString("0." + significantText, CultureInfo.CurrentCulture);
    }

    public static string ToCulturedString(this int value) => value.ToString(CultureInfo.CurrentCulture);
    public static string ToCulturedString(this byte value) => value.ToString(CultureInfo.CurrentCulture);
    public static string ToCulturedString(this ushort value) => value.ToString(CultureInfo.CurrentCulture);
}
