using Chart;
using ReactiveUtility;

namespace FileInterface;

public static class ChartKeySelectorExtensions
{
    /// <summary>
    /// The key sets of the selected ids that exist, in selection order.
    /// </summary>
    public static ChartKeySet[] GetChartKeySets(this IChartKeySelector keySelector, ChartKeySetGetter chartKeySetGetter) =>
        keySelector.GetChartKeyIds().Select(chartKeySetGetter.GetChartKeySet).OfType<ChartKeySet>().ToArray();

    /// <summary>
    /// The key set's name, which the data key owns, or an empty name for an id that no longer
    /// exists.
    /// </summary>
    public static IReadonlyReactiveProperty<string> GetChartKeyNameProperty(ChartKeyId chartKeyId, ChartKeySetGetter chartKeySetGetter) =>
        chartKeySetGetter.GetChartKeySet(chartKeyId)?.Name ?? new NullReadonlyReactiveProperty<string>("");
}
