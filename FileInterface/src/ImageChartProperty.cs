using Chart;
using ControlExtensions;
using DataKeyValue;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// The charts of the side bar (and of the folder graphs): one key choice per chart.
/// </summary>
public class ImageChartProperty : IDisposable
{
    private readonly ChartKeySetGetter _chartKeySetGetter;
    private readonly ReactivePropertyForDisposable<DisposableList<ChartKeyValueHolder>> _keyValueHolders;

    /// <summary>
    /// With no saved chart, one chart of the default key is made, as the chart count is at least
    /// one.
    /// </summary>
    public ImageChartProperty(IChartKeySelector[] keySelectors, DataKeys dataKeys)
    {
        _chartKeySetGetter = new ChartKeySetGetter(dataKeys);
        _keyValueHolders = new(new DisposableList<ChartKeyValueHolder>(
            (keySelectors.Any() ? keySelectors : [ChartKeySelectorFactory.CreateDefaultKeySelector(dataKeys)])
            .Select(s => new ChartKeyValueHolder(s, _chartKeySetGetter))));
    }

    public ChartKeySetGetter ChartKeySetGetter => _chartKeySetGetter;

    /// <summary>
    /// A replaced list is disposed after its subscribers have moved to the new one.
    /// </summary>
    public IReactiveProperty<DisposableList<ChartKeyValueHolder>> KeyValueHolders => _keyValueHolders;

    public IChartKeySelector[] GetKeySelectors() => _keyValueHolders.Value.Values.Select(h => h.GetKeySelector()).ToArray();

    public void Dispose()
    {
        _keyValueHolders.Dispose();
        _chartKeySetGetter.Dispose();
    }
}
