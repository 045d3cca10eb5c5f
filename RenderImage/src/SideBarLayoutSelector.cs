/*
 * Holds the chart layout selector passed in at construction and exposes it, unchanged, through a
 * read-only property.
 */
namespace RenderImage
{
    public class SideBarLayoutSelector
    {
        private readonly IChartLayoutSelector _chartLayoutSelector;

        public SideBarLayoutSelector(IChartLayoutSelector chartLayoutSelector)
        {
            _chartLayoutSelector = chartLayoutSelector;
        }

        public IChartLayoutSelector ChartLayoutSelector => _chartLayoutSelector;
    }
}
