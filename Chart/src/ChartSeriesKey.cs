/*
 * Describes one chart series: its reactive name, line color, the ChartKeySet it came from and a
 * line name. Dispose releases only the series-name property, and the other members are not
 * disposed here.
 */
using System;
using OxyPlot;
using ReactiveUtility;

namespace Chart;

public class ChartSeriesKey : IDisposable
{
    private readonly IReadonlyReactiveProperty<string> _seriesName;
    private readonly OxyColor _color;
    private readonly ChartKeySet _dataKey;
    private readonly string _lineName;

    public ChartSeriesKey(IReadonlyReactiveProperty<string> seriesName, OxyColor color,
        ChartKeySet dataKey, string lineName)
    {
        _seriesName = seriesName;
        _color = color;
        _dataKey = dataKey;
        _lineName = lineName;
    }

    public IReadonlyReactiveProperty<string> SeriesName => _seriesName;

    public OxyColor Color => _color;

    public ChartKeySet DataKey => _dataKey;

    public string LineName => _lineName;

    public void Dispose()
    {
        _seriesName.Dispose();
    }
}
