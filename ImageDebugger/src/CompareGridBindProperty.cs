/*
 * Holds the live parts of a compare grid: the checked filter list, filter text, cell allocator,
 * single-view properties and the binding passed in. Its getters read current values on demand.
 * GetCompareGridFilterSetting captures those values as a settings snapshot, and Dispose releases
 * the allocator, the filter list and the binding.
 */
using ControlExtensions;
using ReactiveUtility;
using System.Windows;

namespace ImageDebugger;

public class CompareGridBindProperty<TProperty, TBind> : IDisposable
	where TProperty : class, IFileComparableProperty
	where TBind : IDisposable
{
	private readonly FileViewProperty _fileViewProperty;
	/// <summary>
	/// Invoked on every GetBinds call, so the bind list is fetched fresh each time rather than
	/// stored.
	/// </summary>
	private readonly Func<CompositeFileListPropertyBind[]> _getBinds;
	private readonly IReactiveProperty<CheckWith<BindableControlWithProperty<UIElement, TBind, TProperty>>[]> _filtered;
	private readonly ReactiveProperty<string> _filterTextProperty;
	private readonly IReadonlyReactiveProperty<CellAllocationPositionGetter<UIElement, PropertyAndBind<TProperty, TBind>, FolderTree.CellPath>> _allocatorProperty;
	private readonly SingleAllocateProperties<FolderTree.CellPath> _singleAllocateProperties;
	private readonly IDisposable _bind;

	public CompareGridBindProperty(FileViewProperty fileViewProperty, Func<CompositeFileListPropertyBind[]> getBinds, IReactiveProperty<CheckWith<BindableControlWithProperty<UIElement, TBind, TProperty>>[]> filtered, ReactiveProperty<string> filterTextProperty, IReadonlyReactiveProperty<CellAllocationPositionGetter<UIElement, PropertyAndBind<TProperty, TBind>, FolderTree.CellPath>> allocatorProperty, SingleAllocateProperties<FolderTree.CellPath> singleAllocateProperties, IDisposable bind)
	{
		_fileViewProperty = fileViewProperty;
		_getBinds = getBinds;
		_filtered = filtered;
		_filterTextProperty = filterTextProperty;
		_allocatorProperty = allocatorProperty;
		_singleAllocateProperties = singleAllocateProperties;
		_bind = bind;
	}

	public FileViewProperty FileViewProperty => _fileViewProperty;

	public CompositeFileListPropertyBind[] GetBinds()
	{
		return _getBinds();
	}

	public IGridLayoutGetter<FolderTree.CellPath> GetGridLayoutGetter()
	{
		// Reads the allocator held at call time, so the layout follows any allocator change made
		// through the property.
		return _allocatorProperty.Value.GetGridLayoutGetter();
	}

	public CompareGridFilterSetting GetCompareGridFilterSetting()
	{
		// Reduces each filtered entry to its property path and check state, then copies the filter
		// text, current single-view path and split ratio as they are now.
		return new CompareGridFilterSetting(
			_filtered.Value.Select(v => new CheckWithPath(v.Item.Property.Path.Path, v.Check)).ToArray(),
			_filterTextProperty.Value,
			new SingleViewSetting(
				_singleAllocateProperties.CurrentPathProperty.CurrentPath.Value,
				_singleAllocateProperties.SingleSplitRatio.Value
			)
		);
	}

	public void Dispose()
	{
		// These three are the only members this object disposes; the filter text and
		// single-allocate properties are left to their owners.
		_allocatorProperty.Dispose();
		_filtered.Dispose();
		_bind.Dispose();
	}
}
