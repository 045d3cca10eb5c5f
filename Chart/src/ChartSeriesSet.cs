/*
 * Pairs a series description with its per-file point values. Dispose releases only the
 * ChartSeriesKey, and the point properties in Properties are not disposed by it.
 */
using System;

namespace Chart;

public class ChartSeriesSet : IDisposable
{
    private readonly ChartSeriesKey _chartSeriesKey;
    private readonly ChartPointValueProperty[] _properties;

    public ChartSeriesSet(ChartSeriesKey chartSeriesKey, ChartPointValueProperty[] properties)
    {
        _chartSeriesKey = chartSeriesKey;
        _properties = properties;
    }

    public ChartSeriesKey ChartSeriesKey => _chartSeriesKey;

    public ChartPointValueProperty[] Properties => _properties;
    public void Dispose()
    {
        _chartSeriesKey.Dispose();
    }
}
