/*
 * Keeps one chart's key selector as a reactive property that is rebuilt from
 * ChartKeySetGetter.ChartKeyIds. Each time the id list is set, a new SingleMultiSelectProperty is
 * built over those ids. The private factory gives that property its candidate ids and a name label
 * for each id. It also reads a single or multi choice out of a selector and builds new selectors.
 */
using Chart;
using ControlExtensions;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// The key choice of one chart. The selector is rebuilt when the chartable keys change, keeping
/// the current choice.
/// </summary>
public class ChartKeyValueHolder : IDisposable
{
    private readonly ChartKeySetGetter _chartKeySetGetter;
    private readonly IReadonlyReactiveProperty<SingleMultiSelectProperty<ChartKeyId, IChartKeySelector, ChartKeySingle, ChartKeyMulti>> _keySelectorProperty;

    public ChartKeyValueHolder(IChartKeySelector keySelector, ChartKeySetGetter chartKeySetGetter)
    {
        _chartKeySetGetter = chartKeySetGetter;
        // previous is null only on the first build, so keySelector seeds that one alone; later
        // builds carry over the last chosen selector.
        _keySelectorProperty = chartKeySetGetter.ChartKeyIds.ToReadonlyReactivePropertyForDisposable<ChartKeyId[], SingleMultiSelectProperty<ChartKeyId, IChartKeySelector, ChartKeySingle, ChartKeyMulti>>((ids, previous) =>
            new SingleMultiSelectProperty<ChartKeyId, IChartKeySelector, ChartKeySingle, ChartKeyMulti>(
                previous?.Selector.Value ?? keySelector, new ChartKeyItemFactory(ids, chartKeySetGetter)));
    }

    public IReadonlyReactiveProperty<SingleMultiSelectProperty<ChartKeyId, IChartKeySelector, ChartKeySingle, ChartKeyMulti>> KeySelectorProperty => _keySelectorProperty;

    public IChartKeySelector GetKeySelector() => _keySelectorProperty.Value.Selector.Value;

    /// <summary>
    /// The clone shares the getter, which this holder never disposes, so the getter's owner must
    /// outlive both.
    /// </summary>
    public ChartKeyValueHolder Clone() => new(GetKeySelector(), _chartKeySetGetter);

    public void Dispose() => _keySelectorProperty.Dispose();

    private class ChartKeyItemFactory(ChartKeyId[] candidates, ChartKeySetGetter chartKeySetGetter)
        : ISingleMultiItemFactory<ChartKeyId, IChartKeySelector, ChartKeySingle, ChartKeyMulti>
    {
        /// <summary>
        /// The label follows the key set's name; an id that no longer exists shows an empty name.
        /// </summary>
        public IItemControl GetItemControl(ChartKeyId item) =>
            new SimpleItemControl(ChartKeySelectorExtensions.GetChartKeyNameProperty(item, chartKeySetGetter));

        public double? MultiSelectComboBoxHeight => null;

        public ChartKeyId[] GetAllCandidates() => candidates;

        /// <summary>
        /// Each reader returns null for a selector of the other kind.
        /// </summary>
        public ChartKeyId? GetSingleItem(IChartKeySelector setting) => (setting as ChartKeySingle)?.Setting;

        public Dictionary<ChartKeyId, bool>? GetMultiItemDictionary(IChartKeySelector setting) => (setting as ChartKeyMulti)?.SettingsWithCheck;

        public ChartKeyMulti CreateMulti(Dictionary<ChartKeyId, bool> dictionary) => new(dictionary);

        public ChartKeySingle CreateSingle(ChartKeyId item) => new(item);
    }
}
