using System.Linq;
using OxyPlot;

namespace Chart
{
	public static class LineSeriesStylesFactory
	{
		/// <summary>
		/// Automatic and None are left out, so every series line stays drawn with a definite dash
		/// pattern.
		/// </summary>
		public static LineStyle[] EnumerateLineStyles()
		{
			return System.Enum.GetValues(typeof(LineStyle))
				.Cast<LineStyle>()
				.Where(l => l != LineStyle.Automatic && l != LineStyle.None)
				.ToArray();
		}
	}
}
