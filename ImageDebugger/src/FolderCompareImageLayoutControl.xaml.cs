/*
 * Popup content for customizing how a folder comparison's images are arranged in a grid. Bind
 * takes candidate row and column names and a sample image grid from the first folder's current
 * file. It passes them, with the layout properties, to CustomLayoutControlImagePopup and ties the
 * Ok and Cancel buttons to the popup's close subject.
 */
using ControlExtensions;
using FileInterface;
using GridLayout;
using ReactiveUtility;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows.Controls;

namespace ImageDebugger;

/// <summary>
/// Interaction logic for FolderCompareImageLayoutControl.xaml
/// </summary>
public partial class FolderCompareImageLayoutControl : UserControl
{
	public FolderCompareImageLayoutControl()
	{
		InitializeComponent();
	}

	public PopUpKeyBindControls GetPopUpKeyBindControls()
		=> new(this, null, ButtonCancel, ButtonOk);

	public IDisposable Bind(FolderTreeAndImageListProperty[] folderTreeAndImageListProperties,
		FolderLayoutProperty folderLayoutProperty,
		Subject<Unit> popUpClosedRequestSubject)
	{
		var gridLayoutSettingProperty = folderLayoutProperty.FolderImageLayoutProperty.GridLayoutProperty.LayoutSettingProperty;
		var firstInFolderListProperty = folderTreeAndImageListProperties.FirstOrDefault();
		// The names come from the first folder's inner file binds, as file names without
		// extension. With no folder or no loaded file, the list is built from an empty array.
		var columnOrRowNameList = ColumnOrRowNamesCandidatesFactory.EnumerateCandidates(
			(firstInFolderListProperty?.FileBind.Value?.GetInnerBinds() ?? Array.Empty<FileLoadingBind>())
			.Select(i => Path.GetFileNameWithoutExtension(i.DisplayFilePath.GetPathFromRoot())).ToArray());

		var customLayoutControlBind = CustomLayoutControlImagePopup.Bind(
			folderLayoutProperty.FolderImageLayoutProperty.CellAllocatorProperty,
			gridLayoutSettingProperty,
			columnOrRowNameList,
			firstInFolderListProperty?.FileBind.Value?.GetImageListGrid() ?? new Grid(),
			folderLayoutProperty.ImageHeaderVisible, ImageDebuggerResource.Properties.Resources.Text_Show_ShowFileName);
		
		// BindOkCancel gets the layout bind's cancellable properties and the close subject.
		// Disposing the result releases both the button binding and the layout bind.
		return new CompositeDisposable(OkCancelBinder.BindOkCancel(ButtonOk, ButtonCancel, 
			popUpClosedRequestSubject, customLayoutControlBind.CancellableProperties), customLayoutControlBind);
	}
}
