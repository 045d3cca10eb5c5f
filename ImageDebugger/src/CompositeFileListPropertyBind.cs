/*
 * Holds the parts that show one cell's file list: the cell path, its parent Grid, a reactive
 * allocation getter and an extra disposable. It gives read access to the current layout, controls
 * and loading binds. Every accessor reads the allocation property's value at call time, so results
 * follow the latest allocation.
 */
using FileInterface;
using ControlExtensions;
using FolderTree;
using GridLayout;
using ImageInterface;
using ReactiveUtility;
using System.Windows.Controls;

namespace ImageDebugger;

// ファイル表示用のControlの配置(CellControlAllocator)と配置位置(FolderTree.CellLayoutSetting)を代わりに返すクラス
// 代わりに所有して、Disposeを行う
public class CompositeFileListPropertyBind : IDisposable
{
	/// <summary>
	/// 表示対象のCell
	/// </summary>
	private readonly CellPath _cellPath;
	/// <summary>
	/// 表示領域の親Grid
	/// </summary>
	private readonly Grid _grid;
	/// <summary>
	/// 表示する要素のGet関数
	/// </summary>
	private readonly IReadonlyReactiveProperty<CellAllocationPositionGetter<
		// 表示するFileControlとBind
		FileContentContainerControl,
		// 表示するFileControlとパス
		PropertyAndBind<
			// ユーザー指定のデータ
			DisplayFilePath,
			// 指定したパスを読み込んだときのデータ
			FileLoadingBind
		>,
		DisplayFilePath
	>> _allocateProperty;

	/// <summary>
	/// 破棄するアイテム
	/// </summary>
	private readonly IDisposable _resource;

	public CompositeFileListPropertyBind(
		CellPath cellPath,
		Grid grid,
		IReadonlyReactiveProperty<CellAllocationPositionGetter<
			FileContentContainerControl,
			PropertyAndBind<DisplayFilePath, FileLoadingBind>,
			DisplayFilePath
		>> allocateProperty,
		IDisposable resource)
	{
		_cellPath = cellPath;
		_grid = grid;
		_allocateProperty = allocateProperty;
		_resource = resource;
	}

	public void Dispose()
	{
		// Disposes the extra resource first, then the allocation property; this instance owns
		// both.
		_resource.Dispose();
		_allocateProperty.Dispose();
	}

	public IGridLayoutGetter<DisplayFilePath> GetGridLayoutGetter()
	{
		return _allocateProperty.Value.GetGridLayoutGetter();
	}

	public CellPath CellPath => _cellPath;

	public Grid GetImageListGrid() => _grid;

	public IEnumerable<FileContentContainerControl> GetCurrentControls()
	{
		// Projects the current control map's entries to their controls; the Select is deferred and
		// runs only when the result is enumerated.
		return _allocateProperty.Value.ControlsProperty.Value.Values.Select(c => c.Control);
	}

	public IEnumerable<FileLoadingBind> GetInnerBinds()
	{
		// Uses the same entries as GetCurrentControls, but yields each entry's inner loading bind.
		return _allocateProperty.Value.ControlsProperty.Value.Values.Select(c => c.Bind.Bind);
	}
}
