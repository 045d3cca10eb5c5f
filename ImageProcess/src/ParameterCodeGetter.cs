/*
 * Joins numbers with ", " separators. The code variants format with the invariant culture, so
 * doubles always use "." as the decimal point whatever the user's locale. The display variant uses
 * the current culture for on-screen text.
 */
using System.Globalization;
using System.Linq;

namespace ImageProcess
{
    public static class ParameterCodeGetter
    {
        public static string ToParameterCode(this System.Collections.Generic.IEnumerable<int> values)
        {
            return string.Join(", ", values.Select(d => d.ToString(CultureInfo.InvariantCulture)));
        }
        public static string ToParameterCode(this System.Collections.Generic.IEnumerable<double> values)
        {
            return string.Join(", ", values.Select(d => d.ToString(CultureInfo.InvariantCulture)));
        }
        public static string ToParameterDisplay(this System.Collections.Generic.IEnumerable<double> values)
        {
            // In a locale with comma decimals, {1.5, 2} becomes "1,5, 2", so this text is only for
            // reading, not for parsing back.
            return string.Join(", ", values.Select(d => d.ToString(CultureInfo.CurrentCulture)));
        }
    }
}
