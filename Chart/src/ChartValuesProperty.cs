/*
 * Holds a chart's data key sets, the point value property for each data key, and one subscription,
 * and disposes the subscription and properties together. MergeAll flattens several of these into
 * one: it concatenates the key sets, combines the dictionaries, and joins the subscriptions so
 * that a single Dispose releases all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DataKeyValue;
using ImageInterface;

namespace Chart
{
	public class ChartValuesProperty : IDisposable
	{
		private readonly DataKeyInformationSet[] _chartKeySets;
		private readonly Dictionary<DataKey, ChartPointValueProperty> _valuesProperty;
		private readonly IDisposable _bind;

		public ChartValuesProperty(DataKeyInformationSet[] chartKeySets, Dictionary<DataKey, ChartPointValueProperty> valuesProperty, IDisposable bind)
		{
			_chartKeySets = chartKeySets;
			_valuesProperty = valuesProperty;
			_bind = bind;
		}

		public DataKeyInformationSet[] ChartKeySets => _chartKeySets;
		public Dictionary<DataKey, ChartPointValueProperty> ValuesProperty => _valuesProperty;

		public static ChartValuesProperty MergeAll(ChartValuesProperty[] properties)
		{
			// If two inputs hold the same DataKey, ToDictionary throws an ArgumentException.
			return new ChartValuesProperty(
				properties.SelectMany(p => p._chartKeySets).ToArray(),
				properties.SelectMany(p => p._valuesProperty).ToDictionary(p => p.Key, p => p.Value),
				new CompositeDisposable(properties.Select(p => p._bind)));
		}

		public void Dispose()
		{
			// The subscription is disposed before the point value properties it may update.
			_bind.Dispose();
			foreach (var i in _valuesProperty)
				i.Value.Dispose();
		}
	}
}
