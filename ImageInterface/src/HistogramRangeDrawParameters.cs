/*
 * Pairs a reactive display range with reactive histogram colors and disposes only the properties
 * it created itself. Original images use a constant light-gray scheme over the caller's range.
 * Difference images use a range symmetric around zero, with colors from the color-map creator.
 */
using System;
using System.Reactive.Disposables;
using System.Windows.Media;
using ControlExtensions;
using ReactiveUtility;

namespace ImageInterface;

public class HistogramRangeDrawParameters : IDisposable
{
    private readonly IReadonlyReactiveProperty<Range<double>> _displayRange;
    private readonly IReadonlyReactiveProperty<HistogramColors> _histogramColors;
    private readonly IDisposable _resource;

    public static HistogramRangeDrawParameters ForOriginalImage(IReadonlyReactiveProperty<Range<double>> displayRange)
    {
        var histogramColor = new ReactiveProperty<HistogramColors>(new HistogramColors(Colors.LightGray, Colors.LightGray, null));
        // Only the color property is disposed; the display range passed in is left to the caller.
        return new HistogramRangeDrawParameters(displayRange, histogramColor, histogramColor);
    }

    public static HistogramRangeDrawParameters ForDifferenceImage(
        IReadonlyReactiveProperty<double> displayRange,
        IReadonlyReactiveProperty<IColorGradationCreator> colorMapCreator)
    {
        // The range is ±d scaled by the creator's RangeScale, e.g. d 10 and scale 2 give -20..20,
        // and it is recomputed when either input changes.
        var display = displayRange.MergeReadonlyReactiveProperty(colorMapCreator, (d, c) => new Range<double>(-d * c.RangeScale, d * c.RangeScale));
        var color = colorMapCreator.ToReadonlyReactiveProperty(c => c.CreateDifferenceHistogramColor());
        // Both derived properties are disposed together.
        return new HistogramRangeDrawParameters(display, color, new CompositeDisposable(display, color));
    }

    private HistogramRangeDrawParameters(IReadonlyReactiveProperty<Range<double>> displayRange, IReadonlyReactiveProperty<HistogramColors> histogramColors,
        IDisposable resource)
    {
        _displayRange = displayRange;
        _histogramColors = histogramColors;
        _resource = resource;
    }

    public IReadonlyReactiveProperty<Range<double>> DisplayRange => _displayRange;

    public IReadonlyReactiveProperty<HistogramColors> HistogramColors => _histogramColors;

    public void Dispose()
    {
        _resource.Dispose();
    }
}
