/*
 * Menu bar for a folder comparison, binding its controls to the shared FolderLayoutProperty and
 * the folder properties. Bind gathers the file select mode combo box, the file list check box, the
 * layout toggle button, the file and folder filter button and the layout popup into one
 * CompositeDisposable. Disposing it releases every binding at once.
 */
using ControlExtensions;
using FileFolderFilter;
using FolderTree;
using ReactiveUtility;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Controls;

namespace ImageDebugger;

/// <summary>
/// Interaction logic for FolderCompareMenuControl.xaml
/// </summary>
public partial class FolderCompareMenuControl : UserControl
{
	public FolderCompareMenuControl()
	{
		InitializeComponent();
		this.SetAutomationId();
	}

	public IDisposable Bind(FolderTreeAndImageListProperty[] folderTreeAndImageListProperties,
		FolderLayoutProperty folderLayoutProperty)
		=> new CompositeDisposable(
			ComboBoxLoadFile.BindComboBox(folderLayoutProperty.FileSelectMode, 
				SelectableItemGetterFactory.CreateForLastDefault<IFileSelectMode>(new AllSelectMode(),new ManualSelectMode()), 
				s => s.Name),
			CheckBoxShowFileList.ToCheckable().BindCheckableForceUnChecked(folderLayoutProperty.FileListVisible, folderLayoutProperty.IsAllSelected),
			ToggleButtonCustomizeImageLayout.BindCellLayoutButton(folderLayoutProperty.FolderImageLayoutProperty.CellAllocatorProperty),
			BindFileFolderFilter(folderTreeAndImageListProperties),
			BindImageLayoutPopUp(folderTreeAndImageListProperties, folderLayoutProperty));

	/// <summary>
	/// Only the first folder's tree and its FilterTextProperty drive the filter button. An empty
	/// folder list returns Disposable.Empty and binds nothing. Every currently filtered item starts
	/// checked, and the local property holding them is disposed with the returned composite.
	/// </summary>
	private IDisposable BindFileFolderFilter(FolderTreeAndImageListProperty[] folderTreeAndImageListProperties)
	{
		var firstProperty = folderTreeAndImageListProperties.FirstOrDefault();
		if (firstProperty is null)
			return Disposable.Empty;
		var folderTreeProperty = firstProperty.FolderTreeProperty;
		var filteredItemsProperty = new ReactiveProperty<CheckWith<FolderOrFileNodeValue>[]>(
			folderTreeProperty.FilteredItems.Value.Select(f => new CheckWith<FolderOrFileNodeValue>(f, true)).ToArray());
		return new CompositeDisposable(
			FileFolderFilterButton.Bind(folderTreeProperty.AllItems, filteredItemsProperty,
				f => f.GetDisplayName(), firstProperty.FilterTextProperty, false), filteredItemsProperty);
	}


	/// <summary>
	/// The toggle button opens and closes the popup. The layout control is bound through a callback
	/// that receives the popup's close request subject, which the control's Ok and Cancel buttons
	/// are tied to.
	/// </summary>
	private IDisposable BindImageLayoutPopUp(FolderTreeAndImageListProperty[] folderTreeAndImageListProperties,
		FolderLayoutProperty folderLayoutProperty)
		=> new CompositeDisposable(
			ToggleButtonCustomizeImageLayout.BindToggleButtonAndPopUp(PopUpCustomizeImageLayout),
			PopUpCustomizeImageLayout.BindPopUpOpenClose(CustomizeLayoutControl.GetPopUpKeyBindControls(),
				popUpClosedRequestSubject => CustomizeLayoutControl.Bind(folderTreeAndImageListProperties,
					folderLayoutProperty, popUpClosedRequestSubject)));
}
