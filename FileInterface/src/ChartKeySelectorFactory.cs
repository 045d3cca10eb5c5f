using Chart;
using DataKeyValue;

namespace FileInterface;

public static class ChartKeySelectorFactory
{
    /// <summary>
    /// The full image's first summary key; with no summary key selected nothing is charted.
    /// </summary>
    public static IChartKeySelector CreateDefaultKeySelector(DataKeys dataKeys)
    {
        var first = dataKeys.OriginalSet.Information.Summary.ValueSets.Value.Values.FirstOrDefault();
        return first is null ? new ChartKeyMulti([]) : new ChartKeySingle(ChartKeyId.FromDataColorValueSet(first));
    }
}
