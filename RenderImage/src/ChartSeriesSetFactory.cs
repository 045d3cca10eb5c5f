/*
 * Builds one chart series for each pair of line and displayed data key. Lines come from the line
 * divider, and data keys come from the key selector, filtered to those present in the values of
 * the property with the most chart key sets. Each series collects one point value per property in
 * its line and substitutes a null placeholder where a property lacks that key.
 */
using ImageInterface;
using Chart;
using ControlExtensions;
using FileInterface;
using ReactiveUtility;

namespace RenderImage;

public static class ChartSeriesSetFactory
{
    public static ChartSeriesSet[] CreateChartSeriesSets(
        ChartValuesPropertyWithPath[] properties,
        IChartKeySelector keySelector,
        IChartLineDivider lineDivider,
        ChartKeySetGetter chartKeySetGetter,
        bool showLineKeyName)
    {
        // With no properties, MaxBy returns null, so the empty dictionary leaves no display keys
        // and no series.
        var maxKeys = properties.MaxBy(p => p.ChartValuesProperty.ChartKeySets.Length)?.ChartValuesProperty.ValuesProperty ??
                      new Dictionary<DataKey, ChartPointValueProperty>();

        var displayKeys = keySelector.GetChartKeySets(chartKeySetGetter)
            .SelectMany(c => c.DataKeys
                .Where(k => maxKeys.ContainsKey(k.DataKey))
                .Select(k => new KeyValuePair<ChartKeySet, ChartDataKey>(c, k)))
            .ToArray();
        
        return lineDivider.DivideLines(properties)
            .ReplaceEmptyName()
            .SelectMany(l => displayKeys
                .Select(k => new ChartSeriesSet(
                    new ChartSeriesKey(
                        k.Value.DataKey.Name.ToReadonlyReactiveProperty(dataKeyName => string.Join(' ', new[]{showLineKeyName ? l.Key : string.Empty, dataKeyName}.Where(s => !string.IsNullOrEmpty(s)))),
                        k.Value.Color,
                        k.Key,
                        l.Key
                    ),
                    l.Value.Select(p =>
                    {
                        // The placeholder keeps each series' point array the same length as, and
                        // aligned with, the line's properties.
                        if (!p.ChartValuesProperty.ValuesProperty.TryGetValue(k.Value.DataKey, out var value))
                        {
                        return new ChartPointValueProperty(new NullReadonlyReactiveProperty<double?>(null), new NullChartFile());
                        }
                        return value;
                    }).ToArray())))
            .ToArray();
    }

    /// <summary>
    /// With at most one empty key the array is returned as is; otherwise the empty keys are
    /// numbered in order, so ["", "X", ""] becomes ["1", "X", "2"].
    /// </summary>
    private static KeyValuePair<string, T>[] ReplaceEmptyName<T>(this KeyValuePair<string, T>[] original)
    {
        if (original.Where(p => string.IsNullOrEmpty(p.Key)).ToArray().Length <= 1)
        {
            return original;
        }

        var number = 0;
        return original.Select(p =>
        {
            if (string.IsNullOrEmpty(p.Key))
            {
                return new KeyValuePair<string, T>((++number).ToCulturedString(), p.Value);
            }
            return p;
        }).ToArray();
    }
}
