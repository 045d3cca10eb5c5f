/*
 * Builds the folder-comparison main control from stored settings and wires up its reactive state.
 * CreateControlAndBind creates one shared FolderLayoutProperty, one FolderTreeAndImageListProperty
 * per folder setting, and a FileViewProperty, then binds them to a new CompareGridControl. It
 * returns the control, a main bind that is given the disposables, and a recover factory over the
 * same properties. A reference property tracks which folder is the comparison reference, and that
 * folder's file content is relayed into a separate property that every folder property receives.
 */
using ControlExtensions;
using ReactiveUtility;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace ImageDebugger;

public class FolderCompareControlBinder : IMainWindowControlBinder
{
	public FolderCompareControlBinder(FolderCompareSetting[] folderCompareSettings, FileViewSetting fileViewSetting,
		CompareGridFilterSetting compareGridFilterSetting, FolderLayoutSetting folderLayoutSetting)
	{
		_folderCompareSettings = folderCompareSettings;
		_fileViewSetting = fileViewSetting;
		_compareGridFilterSetting = compareGridFilterSetting;
		_folderLayoutSetting = folderLayoutSetting;
	}

	public (Control control, IMainControlBind main, IBinderRecoverFactory recover) CreateControlAndBind(
		Action<IMainWindowControlBinder> changeToNewControl, LicenseProperty licenseProperty, Window owner)
	{
		var compareGridControl = new CompareGridControl();

		// Starts with no reference folder.
		var referenceProperty = new ReactiveProperty<FolderTreeAndImageListProperty?>(null);
		// Because referenceProperty is null at this point, the initial value is always null. Later
		// values come only from BindReferenceFileProperty.
		var referenceFileProperty = new ReactiveProperty<FileInterface.FileContentPropertySet?>(
			referenceProperty.Value?.FileContentSetProperty.Value);
		var referencedBind = BindReferenceFileProperty(referenceFileProperty, referenceProperty);

		// One layout property is shared by all folders, the file view and the grid binder, so its
		// filter text and file select mode are the same objects for every folder.
		var folderLayoutProperty = new FolderLayoutProperty(_folderLayoutSetting);

		var filterTextProperty = folderLayoutProperty.FilterTextProperty;
		var folderTreeAndImageListProperties = _folderCompareSettings
			.Select(s => new FolderTreeAndImageListProperty(s, referenceFileProperty, filterTextProperty,
				folderLayoutProperty.FileSelectMode)).ToArray();
		var fileViewProperty = new FileViewProperty(_fileViewSetting, folderLayoutProperty, licenseProperty);

		var compareGridBindProperty = compareGridControl.Bind(folderTreeAndImageListProperties, referenceProperty,
			new FolderTreeAndImageListPropertyBinder(folderLayoutProperty), fileViewProperty,
			_compareGridFilterSetting, licenseProperty);
		// The CompositeDisposable groups the reference relay and both reactive properties so they
		// are handed to the main bind as one disposable.
		return (compareGridControl,
			new ExportableMainControlBind<FolderTreeAndImageListProperty,FolderAndImageListBind>(folderTreeAndImageListProperties, compareGridBindProperty,
				folderLayoutProperty,fileViewProperty, new CompositeDisposable(referencedBind, referenceFileProperty, referenceProperty)),
			new FolderCompareBinderRecoverFactory(folderTreeAndImageListProperties, compareGridBindProperty, folderLayoutProperty));

		// Follows the current reference folder's file content. Each time the reference changes,
		// the subscription to the previous folder is disposed and a new one forwards that folder's
		// FileContentSetProperty changes into target. A null reference sets target to null. The
		// captured referencedBind is also disposed with the returned composite, so the last inner
		// subscription does not outlive it.
		static IDisposable BindReferenceFileProperty(ReactiveProperty<FileInterface.FileContentPropertySet?> target, 
			IReadonlyReactiveProperty<FolderTreeAndImageListProperty?> getReference)
		{
			IDisposable? referencedBind = null;

			return new CompositeDisposable(
				getReference.ValueChangedAsObservable().SubscribeWithCatch(reference =>
				{
					referencedBind?.Dispose();
					if (reference is not null)
					{
						referencedBind = reference.FileContentSetProperty.ValueChangedAsObservable().SubscribeWithCatch(v =>
						{
							target.SetValue(v);
						});
					}
					else
					{
						target.SetValue(null);
					}
				}),
				Disposable.Create(() => referencedBind?.Dispose()));
		}
	}

	/// <summary>
	/// Starts a comparison of the given folders with default settings, changing only the file
	/// select mode. Each path becomes an empty FolderCompareSetting.
	/// </summary>
	public static FolderCompareControlBinder CreateDefault(string[] folders, FolderTree.IFileSelectMode fileSelectMode)
	{
		var folderLayoutSetting = FolderLayoutSetting.Default.WithFileSelectMode(fileSelectMode);
		return new FolderCompareControlBinder(folders.Select(FolderCompareSetting.CreateDefault).ToArray(),
			FileViewSetting.Default,
			CompareGridFilterSetting.Empty,
			folderLayoutSetting);
	}

	private readonly FolderCompareSetting[] _folderCompareSettings;
	private readonly FileViewSetting _fileViewSetting;

	private readonly CompareGridFilterSetting _compareGridFilterSetting;

	private readonly FolderLayoutSetting _folderLayoutSetting;
}
