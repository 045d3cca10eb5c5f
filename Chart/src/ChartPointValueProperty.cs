/*
 * Ties one chart point's nullable reactive value to the file it belongs to; Dispose releases the
 * value property only, not the file.
 */
using System;
using ReactiveUtility;

namespace Chart;

public class ChartPointValueProperty : IDisposable
{
    private readonly IReadonlyReactiveProperty<double?> _valueProperty;
    private readonly IChartFile _chartFile;

    public ChartPointValueProperty(IReadonlyReactiveProperty<double?> valueProperty, IChartFile chartFile)
    {
        _valueProperty = valueProperty;
        _chartFile = chartFile;
    }

    public IReadonlyReactiveProperty<double?> ValueProperty => _valueProperty;

    public IChartFile ChartFile => _chartFile;

    public void Dispose()
    {
        _valueProperty.Dispose();
    }
}
