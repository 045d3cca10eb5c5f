/*
 * Contract for any source that returns an array of chart key ids.
 */
namespace Chart
{
	public interface IChartKeySelector
	{
		ChartKeyId[] GetChartKeyIds();
	}
}
