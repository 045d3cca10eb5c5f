/*
 * Live, reactive counterpart of FolderImageLayoutSetting. The constructor copies the setting's
 * cell allocator, grid layout and single-layout split ratio into reactive properties.
 * GetFolderImageLayoutSetting reads their current values back into a new setting, and Dispose
 * releases all three.
 */
using ControlExtensions;
using GridLayout;
using ReactiveUtility;

namespace ImageDebugger;

public class FolderImageLayoutProperty : IDisposable
{
	public FolderImageLayoutProperty(FolderImageLayoutSetting imageLayoutSetting)
	{
		_gridLayoutProperty = new GridLayoutProperty(imageLayoutSetting.GridLayoutSetting, s => s.GetGridLayoutSelectorImage());
		_cellAllocatorProperty = new ReactiveProperty<ICellControlAllocator>(imageLayoutSetting.CellAllocator);
		_singleSplitRatio = new ReactiveProperty<GridSplitRatio>(imageLayoutSetting.SingleLayoutSetting.GridSplitRatio);
	}

	public GridLayoutProperty GridLayoutProperty => _gridLayoutProperty;

	public ReactiveProperty<ICellControlAllocator> CellAllocatorProperty => _cellAllocatorProperty;
	public ReactiveProperty<GridSplitRatio> SingleSplitRatio => _singleSplitRatio;

	/// <summary>
	/// Only the split ratio is kept from the single layout, so a new SingleLayoutSetting is rebuilt
	/// from it.
	/// </summary>
	public FolderImageLayoutSetting GetFolderImageLayoutSetting()
		=> new(_cellAllocatorProperty.Value, _gridLayoutProperty.LayoutSettingProperty.Value,
			new SingleLayoutSetting(_singleSplitRatio.Value));

	public void Dispose()
	{
		_cellAllocatorProperty.Dispose();
		_singleSplitRatio.Dispose();
		_gridLayoutProperty.Dispose();
	}

	private readonly GridLayoutProperty _gridLayoutProperty;
	private readonly ReactiveProperty<ICellControlAllocator> _cellAllocatorProperty;
	private readonly ReactiveProperty<GridSplitRatio> _singleSplitRatio;
}
