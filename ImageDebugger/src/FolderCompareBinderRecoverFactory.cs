/*
 * Snapshots the live state of a running folder comparison into a FolderCompareBinderRecover. It
 * holds the same property objects the binder created, so CreateRecover reads their values when it
 * is called, not when the factory is built.
 */
namespace ImageDebugger;

public class FolderCompareBinderRecoverFactory : IBinderRecoverFactory
{
	public FolderCompareBinderRecoverFactory(FolderTreeAndImageListProperty[] properties,
		CompareGridBindProperty<FolderTreeAndImageListProperty,FolderAndImageListBind> compareGridBindProperty,
		FolderLayoutProperty folderLayoutProperty)
	{
		_properties = properties;
		_compareGridBindProperty = compareGridBindProperty;
		_folderLayoutProperty = folderLayoutProperty;
	}

	/// <summary>
	/// Each folder property becomes one FolderCompareSetting in the same order, stored with the
	/// file-view, grid-filter and layout settings.
	/// </summary>
	public ICompareBinderRecover CreateRecover()
		=> new FolderCompareBinderRecover(_properties.Select(p => p.CreateFolderCompareSetting()).ToArray(), 
			_compareGridBindProperty.FileViewProperty.GetFileViewSetting(),
			_compareGridBindProperty.GetCompareGridFilterSetting(), 
			_folderLayoutProperty.GetFolderLayoutSetting());

	private readonly FolderTreeAndImageListProperty[] _properties;
	private readonly CompareGridBindProperty<FolderTreeAndImageListProperty,FolderAndImageListBind> _compareGridBindProperty;
	private readonly FolderLayoutProperty _folderLayoutProperty;
}
