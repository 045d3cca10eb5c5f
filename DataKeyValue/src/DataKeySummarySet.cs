/*
 * Maps the currently selected image summary keys to a reactive list of color value key sets,
 * calling a factory once for each selected key.
 */
using System.Reactive.Disposables;
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;

namespace DataKeyValue;

public class DataKeySummarySet :
	IDisposable
{
	private readonly IReadonlyReactiveProperty<DisposableList<DataKeyColorValueSet>> _valueSets;
	private readonly ImageSummaryKeysProperty _imageSummaryKeysProperty;
	private readonly Func<IImageSummaryKey, DataKeyColorValueSet> _toColorValueSet;
	private readonly IDisposable _disposable;

	public DataKeySummarySet(
		ImageSummaryKeysProperty imageSummaryKeysProperty,
		Func<IImageSummaryKey, DataKeyColorValueSet> toColorValueSet,
		IDisposable disposable)
	{
		_imageSummaryKeysProperty = imageSummaryKeysProperty;
		_toColorValueSet = toColorValueSet;
		// The list follows SelectedKeys, with one entry per selected key in selection order.
		_valueSets =
			_imageSummaryKeysProperty
				.SelectedKeys
				.ToReadonlyReactivePropertyForDisposable(keys => new DisposableList<DataKeyColorValueSet>(keys.Select(toColorValueSet).ToArray()));
		_disposable = disposable;
	}

	public IReadonlyReactiveProperty<DisposableList<DataKeyColorValueSet>> ValueSets => _valueSets;

	/// <summary>
	/// Existing sets are not copied; instead the factory is wrapped. With the base factory
	/// k.CreateColorValueSet(), AddBefore("CurrentView") and then AddBefore("Difference") yield a
	/// factory that creates the set and passes it through AddBeforeWithDispose for "CurrentView"
	/// and then for "Difference".
	/// </summary>
	public DataKeySummarySet AddBefore(string id, IReadonlyReactiveProperty<string> name, bool disposeName) =>
		new(
			_imageSummaryKeysProperty,

			k => _toColorValueSet(k).AddBeforeWithDispose(id, name, false),

			disposeName ? name : Disposable.Empty
			);

	public void Dispose()
	{
		_valueSets.Dispose();
		_disposable.Dispose();
	}
}
