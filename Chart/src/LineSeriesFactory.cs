/*
 * Gives each distinct data key a marker style and each distinct line name a line style when the
 * factory is built, and starts over from the first style when keys outnumber styles. For one
 * series key, CreateLineSeries builds a line series and a matching scatter series from those
 * styles. It also subscribes to the series name, so the line's title follows each change and the
 * plot redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Series;
using ControlExtensions;

namespace Chart
{
	public class LineSeriesFactory
	{
		private readonly Dictionary<ChartKeySet, MarkerStyles> _dataKeyStyles;
		private readonly Dictionary<string, LineStyle> _lineNameStyles;

		public LineSeriesFactory(ChartSeriesKey[] keys)
		{
			_dataKeyStyles = CreateDataKeyStyles(keys);
			_lineNameStyles = CreateLineNameStyles(keys);
		}

		public (LineSeries, ScatterSeries, IDisposable) CreateLineSeries(ChartSeriesKey chartSeriesKey, PlotModel plotModel, int index)
		{
			// Both lookups throw KeyNotFoundException for a key that was not among those passed to
			// the constructor.
			var lineStyle = _lineNameStyles[chartSeriesKey.LineName];
			var dataKeyStyle = _dataKeyStyles[chartSeriesKey.DataKey];
			var lineSeries = new LineSeries
			{
				Color = chartSeriesKey.Color,
				LineStyle = lineStyle,
				MarkerType = dataKeyStyle.Type,
				MarkerSize = dataKeyStyle.Size,
			};

			// Scatter points always show a marker: None becomes Circle, and the size is at least
			// 6. For example, size 3 gives max(6, 4.5) = 6.
			var scatterSeries = new ScatterSeries
			{
				MarkerFill = chartSeriesKey.Color,
				MarkerType = dataKeyStyle.Type == MarkerType.None ? MarkerType.Circle : dataKeyStyle.Type,
				MarkerSize = Math.Max(6, dataKeyStyle.Size * 1.5),
			};
			// The caller owns the returned subscription and disposes it to stop title updates.
			return (lineSeries, scatterSeries, chartSeriesKey.SeriesName.ValueChangedAsObservable().SubscribeWithCatch(name =>
			{
				lineSeries.Title = name;
				plotModel.InvalidatePlot(true);
			}));
		}

		private static Dictionary<ChartKeySet, MarkerStyles> CreateDataKeyStyles(IEnumerable<ChartSeriesKey> keys)
		{
			var labels = keys.Select(k => k.DataKey).Distinct().ToArray();
			var styles = LineSeriesStylesFactory.EnumerateMarkerStyles();
			return ToStylesDictionary(labels, styles);
		}

		private static Dictionary<string, LineStyle> CreateLineNameStyles(IEnumerable<ChartSeriesKey> keys)
		{
			var names = keys.Select(k => k.LineName).Distinct().ToArray();
			var styles = LineSeriesStylesFactory.EnumerateLineStyles();
			return ToStylesDictionary(names, styles);
		}

		private static Dictionary<TKey, TValue> ToStylesDictionary<TKey, TValue>(TKey[] keys, TValue[] styles) where TKey : class
		{
			// Key i takes style i modulo the style count, so with 3 styles the fourth key reuses
			// the first style.
			return Enumerable.Range(0, keys.Length)
				.Select(i => new KeyValuePair<TKey, TValue>(keys[i], styles[i % styles.Length]))
				.ToDictionary(p => p.Key, p => p.Value);
		}
	}
}
