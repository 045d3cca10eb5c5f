/*
 * IChartFile implementation whose display name is always empty.
 */
using Chart;

namespace RenderImage;

public class NullChartFile : IChartFile
{
	public string DisplayName => "";
}
