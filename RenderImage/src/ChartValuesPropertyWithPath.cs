/*
 * Pairs a chart values property with its cell path, exposing both read-only.
 */
using Chart;
using FolderTree;

namespace RenderImage;

public class ChartValuesPropertyWithPath(ChartValuesProperty chartValuesProperty, CellPath cellPath)
{
    public ChartValuesProperty ChartValuesProperty => chartValuesProperty;

    public CellPath CellPath => cellPath;
}
