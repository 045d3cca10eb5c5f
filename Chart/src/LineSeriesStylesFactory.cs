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

		/// <summary>
		/// Custom is left out, as it draws nothing without an outline of its own; None comes first,
		/// so the first data key is a plain line. Every marker has OxyPlot's default size of 3.
		/// </summary>
		public static MarkerStyles[] EnumerateMarkerStyles()
		{
			return System.Enum.GetValues(typeof(MarkerType))
				.Cast<MarkerType>()
				.Where(m => m != MarkerType.Custom)
				.Select(m => new MarkerStyles(m, 3))
				.ToArray();
		}
	}
}
