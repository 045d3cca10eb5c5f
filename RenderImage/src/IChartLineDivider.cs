/*
 * Contract for splitting chart value properties into string-keyed groups.
 */
using System.Collections.Generic;

namespace RenderImage;

public interface IChartLineDivider
{
    KeyValuePair<string, ChartValuesPropertyWithPath[]>[] DivideLines(ChartValuesPropertyWithPath[] properties);
}
