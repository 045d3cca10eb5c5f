/*
 * Bundles the keys for one image source: its information keys, a current-view region set and a
 * list of per-region sets. AddBefore builds a parallel bundle by applying the same id and name to
 * every part. Dispose cascades to each part and then to the extra disposable.
 */
using System.Reactive.Disposables;
using ImageInterface;
using ReactiveUtility;

namespace DataKeyValue;

public class DataKeyImageSet
	(
		DataKeyInformationSet information,
		DataKeyRegionSet currentView,
		DataKeyRegionSetList regionList,
		IDisposable disposable
	) :
		IDisposable
{
	private readonly DataKeyInformationSet _information = information;
	private readonly DataKeyRegionSet _currentView = currentView;
	private readonly DataKeyRegionSetList _regionList = regionList;
	private readonly IDisposable _disposable = disposable;

	public DataKeyInformationSet Information => _information;
	public DataKeyRegionSet CurrentView => _currentView;
	public DataKeyRegionSetList RegionList => _regionList;

	/// <summary>
	/// Every part gets false, so disposing the name, when disposeName asks for it, is left to the
	/// new bundle's own disposable.
	/// </summary>
	public DataKeyImageSet AddBefore(string id, IReadonlyReactiveProperty<string> name, bool disposeName) =>
		new(
			_information.AddBefore(id, name, false),
			_currentView.AddBefore(id, name, false),
			_regionList.AddBefore(id, name, false),
			disposeName ? name : Disposable.Empty
			);

	public void Dispose()
	{
		_information.Dispose();
		_currentView.Dispose();
		_regionList.Dispose();
		_disposable.Dispose();
	}
}
