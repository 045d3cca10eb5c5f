/*
 * Groups chart values into lines by cell path display string. Groups keep the order in which each
 * key first appears, and an empty input gives an empty array.
 */
using RenderImage;

namespace ImageDebugger;

public class ChartLineDivideFolder : IChartLineDivider
{
    public KeyValuePair<string, ChartValuesPropertyWithPath[]>[] DivideLines(ChartValuesPropertyWithPath[] properties)
    {
        return properties.GroupBy(p => p.CellPath.GetDisplayString())
            .Select(g => new KeyValuePair<string, ChartValuesPropertyWithPath[]>(g.Key, g.ToArray()))
            .ToArray();
    }
}
