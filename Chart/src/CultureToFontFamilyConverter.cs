using System.Globalization;
using System.Windows.Data;
using ImageDebuggerResource;

namespace Chart;

/// <summary>
/// Turns a culture into the interface font family of CultureFont; a culture not listed there gets
/// the English font. One way only.
/// </summary>
public class CultureToFontFamilyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var fonts = CultureFont.AllList;
        return (fonts.TryGetValue(((CultureInfo)value).Name, out var font) ? font : fonts[CultureNames.English]).FontFamily;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
