/*
 * Holds the minimum and maximum colors and an optional gradient brush for drawing a histogram. It
 * also builds a palette from the color map and a horizontal brush from that palette.
 */
using System.Linq;
using System.Windows.Media;
using OpenCvSharp;

namespace ImageInterface;

public class HistogramColors
{
    private readonly Color _colorMin;
    private readonly Color _colorMax;
    private readonly Brush? _gradientBrush;

    public HistogramColors(Color colorMin, Color colorMax, Brush? gradientBrush)
    {
        _colorMin = colorMin;
        _colorMax = colorMax;
        _gradientBrush = gradientBrush;
    }

    public Color ColorMin => _colorMin;
    public Color ColorMax => _colorMax;
    public Brush? GradientBrush => _gradientBrush;

    public static Color[] GetColorMapColors()
    {
        // The color map is disposed on return; ToArray reads all 256 entries before that happens.
        using var colorMap = ColorGradationMapCreator.CreateColorMap();
        return Enumerable.Range(0, 256)
            .Select(i => colorMap.Mat.At<Vec3b>(i))
            .Select(v => Color.FromRgb((byte)((v.Item2 / 2) + 128), (byte)((v.Item1 / 2) + 128), (byte)((v.Item0 / 2) + 128)))
            .ToArray();
    }

    public static LinearGradientBrush CreateLinearGradientBrush(Color[] colorMaps)
    {
        // Runs left to right across the full width.
        var brush = new LinearGradientBrush
        {
            StartPoint = new System.Windows.Point(0, 0),
            EndPoint = new System.Windows.Point(1, 0)
        };
        for (int i = 0; i < colorMaps.Length; i++)
        {
            // Stops are spread evenly from 0 to 1, e.g. 256 colors sit at offsets 0, 1/255, ... 1.
            // An empty array gives a brush with no stops.
            brush.GradientStops.Add(new GradientStop(colorMaps[i], i / (double)(colorMaps.Length - 1)));
        }

        return brush;
    }
}
