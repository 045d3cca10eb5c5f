/*
 * Holds a width key and a height key. CreateNew makes the base pair with ids "Width" and "Height"
 * and localized names. AddBefore derives a pair carrying an extra id and name. DataKeys uses it
 * for the current view, and DataKeyRegionSetList for each region.
 */
using System.Reactive.Disposables;
using ImageInterface;
using ImageDebuggerResource.Properties;
using ReactiveUtility;

namespace DataKeyValue;

public class DataKeySizeSet :
	IDisposable
{
	private readonly DataKey _width;
	private readonly DataKey _height;
	private readonly IDisposable _disposable;

	private DataKeySizeSet(DataKey width, DataKey height, IDisposable disposable)
	{
		_width = width;
		_height = height;
		_disposable = disposable;
	}

	public DataKey Width => _width;
	public DataKey Height => _height;

	public void Dispose()
	{
		_width.Dispose();
		_height.Dispose();
		_disposable.Dispose();
	}

	public static DataKeySizeSet CreateNew()
	{
		var width = new DataKey("Width", Resources.Text_SizeWidth.ToProperty());
		var height = new DataKey("Height", Resources.Text_SizeHeight.ToProperty());
		return new DataKeySizeSet(width, height, Disposable.Empty);
	}

	public DataKeySizeSet AddBefore(string id, IReadonlyReactiveProperty<string> name, bool disposeName) =>
		new(
			_width.AddBefore(id, name, false),
			_height.AddBefore(id, name, false),
			disposeName ? name : Disposable.Empty
			);
}
