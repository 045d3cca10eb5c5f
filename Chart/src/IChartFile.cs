/*
 * Contract for a chart file, which exposes only a display name.
 */
namespace Chart
{
	public interface IChartFile
	{
		string DisplayName { get; }
	}
}
