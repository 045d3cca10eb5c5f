/*
 * Keeps a reactive dictionary from region key to that region's key set. CreateDefault projects the
 * observed data region keys into it, deriving each region's keys from the id and name of its own
 * DataKey. AddBefore projects the current dictionary into a second reactive dictionary whose
 * region sets carry the extra id and name. Disposing releases the reactive property and the extra
 * disposable.
 */
using System.Reactive.Disposables;
using ControlExtensions;
using ImageInterface;
using ImageDebuggerResource;
using ReactiveUtility;
using Properties = ImageDebuggerResource.Properties;

namespace DataKeyValue;

public class DataKeyRegionSetList :
	IDisposable
{
	private readonly IReadonlyReactiveProperty<DisposableDictionary<RegionKey, DataKeyRegionSet>> _property;
	private readonly IDisposable _disposable;

	private DataKeyRegionSetList(
		IReadonlyReactiveProperty<DisposableDictionary<RegionKey, DataKeyRegionSet>> property,
		IDisposable disposable)
	{
		_property = property;
		_disposable = disposable;
	}

	public IReadonlyReactiveProperty<DisposableDictionary<RegionKey, DataKeyRegionSet>> Property => _property;

	/// <summary>
	/// Each item of the source's Values carries a Key and a Value, and each Value is rebuilt with
	/// the prefix while its region key is kept.
	/// </summary>
	public DataKeyRegionSetList AddBefore(string id, IReadonlyReactiveProperty<string> name, bool disposeName) =>
		new(
			_property.ToReadonlyReactivePropertyForDisposable(dictionary => new DisposableDictionary<RegionKey, DataKeyRegionSet>(
				dictionary
					.Values
					.ToDictionary(p => p.Key, p => p.Value.AddBefore(id, name, false)))),
			disposeName ? name : Disposable.Empty
			);

	public void Dispose()
	{
		_property.Dispose();
		_disposable.Dispose();
	}

	public static DataKeyRegionSetList CreateDefault(
		IReadonlyReactiveProperty<DisposableList<DataRegionKey>> dataRegionKeys,
		DataKeySizeSet dataKeySizeSet,
		DataKeyInformationSet dataKeyInformationSet)
	{
		// For a region whose DataKey id is R, the two image keys get the id paths [R,
		// "ImageWithRegion"] and [R, "Image"]. Their names come from the region's name combined
		// with a resource label by TextSeparatorGetter. Two regions with the same RegionKey would
		// make ToDictionary throw.
		return
			new DataKeyRegionSetList(
				dataRegionKeys
					.ToReadonlyReactivePropertyForDisposable(regions =>
						new DisposableDictionary<RegionKey, DataKeyRegionSet>(
							regions
								.Values
								.ToDictionary(
									p => p.RegionKey,
									p =>
										new DataKeyRegionSet(
											new ImageRegionRoiSelector(p.RegionKey),

											new DataKey(
												[ p.DataKey.Id, "ImageWithRegion" ],
												p.DataKey.Name.ToReadonlyReactiveProperty(r => TextSeparatorGetter.GetName(r, Properties.Resources.Text_CurrentView_ImageWithRegion)),
												Disposable.Empty),

											new DataKey(
												[ p.DataKey.Id, "Image" ],
												p.DataKey.Name.ToReadonlyReactiveProperty(r => TextSeparatorGetter.GetName(r, Properties.Resources.Text_Image)),
												Disposable.Empty),

											dataKeySizeSet.AddBefore(p.DataKey.Id, p.DataKey.Name, false),

											dataKeyInformationSet.AddBefore(p.DataKey.Id, p.DataKey.Name, false),

											Disposable.Empty
											)))),

				Disposable.Empty);
	}
}
