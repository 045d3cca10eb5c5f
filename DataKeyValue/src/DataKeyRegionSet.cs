/*
 * Collects the keys for one region of an image: its ROI selector, a key for the image with the
 * region drawn, a key for the region image, and the size and information key sets for that region.
 */
using System.Reactive.Disposables;
using ImageInterface;
using ReactiveUtility;

namespace DataKeyValue;

public class DataKeyRegionSet
	(
		IImageRoiSelector roiSelector,
		DataKey imageWithRegion,
		DataKey image,
		DataKeySizeSet size,
		DataKeyInformationSet information,
		IDisposable disposable
	) :
		IDisposable
{
	private readonly IImageRoiSelector _roiSelector = roiSelector;
	private readonly DataKey _imageWithRegion = imageWithRegion;
	private readonly DataKey _image = image;
	private readonly DataKeySizeSet _size = size;
	private readonly DataKeyInformationSet _information = information;
	private readonly IDisposable _disposable = disposable;

	public IImageRoiSelector RoiSelector => _roiSelector;
	public DataKey ImageWithRegion => _imageWithRegion;
	public DataKey Image => _image;
	public DataKeySizeSet Size => _size;
	public DataKeyInformationSet Information => _information;

	/// <summary>
	/// The ROI selector is passed through as-is; only the key members are rebuilt with the id and
	/// name.
	/// </summary>
	public DataKeyRegionSet AddBefore(string id, IReadonlyReactiveProperty<string> name, bool disposeName) =>
		new(
			_roiSelector,
			_imageWithRegion.AddBefore(id, name, false),
			_image.AddBefore(id, name, false),
			_size.AddBefore(id, name, false),
			_information.AddBefore(id, name, false),
			disposeName ? name : Disposable.Empty
			);

	/// <summary>
	/// Only the key members and the extra disposable are released here; the ROI selector is not
	/// disposed by this set.
	/// </summary>
	public void Dispose()
	{
		_imageWithRegion.Dispose();
		_image.Dispose();
		_size.Dispose();
		_information.Dispose();
		_disposable.Dispose();
	}
}
