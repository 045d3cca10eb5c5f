using System.Reactive.Linq;
using Chart;
using ControlExtensions;
using DataKeyValue;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// The chart key sets that can be charted: one per summary key of the full image, the current view
/// and each region of the original image. Follows the summary keys and the region list.
/// </summary>
public class ChartKeySetGetter : IDisposable
{
    private readonly ReactiveProperty<Dictionary<ChartKeyId, ChartKeySet>> _chartKeySets;
    private readonly ReactiveProperty<ChartKeyId[]> _chartKeyIds;
    private readonly IDisposable _bind;

    public ChartKeySetGetter(DataKeys dataKeys)
    {
        var imageSet = dataKeys.OriginalSet;
        _chartKeySets = new([]);
        _chartKeyIds = new([]);
        _bind = imageSet.RegionList.Property.ValueChangedAsObservable()
            .Select(regions => new[] { imageSet.Information, imageSet.CurrentView.Information }
                .Concat(regions.Values.Values.Select(r => r.Information))
                .Select(information => information.Summary.ValueSets.ValueChangedAsObservable())
                .CombineLatest(valueSets => valueSets.SelectMany(v => v.Values).ToArray()))
            .Switch()
            .SubscribeWithCatch(valueSets =>
            {
                _chartKeySets.SetValue(valueSets.ToDictionary(ChartKeyId.FromDataColorValueSet,
                    v => new ChartKeySet(ChartDataKey.GetDataKeys(v).ToArray(), v.Gray.Name)));
                // Set even when the ids stay the same, as the key sets (and their names) are new, so
                // the key selectors are rebuilt on them.
                _chartKeyIds.SetValue(_chartKeySets.Value.Keys.ToArray());
            });
    }

    /// <summary>
    /// The ids of every chart key set, in the order full image, current view, regions.
    /// </summary>
    public IReadonlyReactiveProperty<ChartKeyId[]> ChartKeyIds => _chartKeyIds;

    /// <summary>
    /// Null for an id that no longer exists, e.g. of a removed region.
    /// </summary>
    public ChartKeySet? GetChartKeySet(ChartKeyId chartKeyId) => _chartKeySets.Value.GetValueOrDefault(chartKeyId);

    public void Dispose()
    {
        _bind.Dispose();
        _chartKeySets.Dispose();
        _chartKeyIds.Dispose();
    }
}
