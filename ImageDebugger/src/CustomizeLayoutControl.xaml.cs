/*
 * Fills the customize-layout popup with a new CustomLayoutControl bound to the given binder and
 * allocator property. It ties the OK and Cancel buttons to the cancellable properties that control
 * exposes. CustomizeLayoutProperty wraps the allocator property and derives whether the grid
 * allocator is active.
 */
using ControlExtensions;
using GridLayout;
using ReactiveUtility;
using System.Reactive;
using System.Reactive.Disposables;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Reactive;

namespace ImageDebugger;

public partial class CustomizeLayoutControl : UserControl
{
	public CustomizeLayoutControl()
	{
		InitializeComponent();
	}

	public IDisposable Bind<TProperty, TBind>(
		Func<PropertyAndBind<TProperty, TBind>[]> displayItems,
		Grid gridCompare,
		ICellLayoutBinder<TProperty, TBind> cellLayoutBinder,
		CustomizeLayoutProperty layoutProperty,
		IObserver<Unit> popUpClosedRequestSubject
	) where TBind : IDisposable
	{
		var customLayoutControl = new CustomLayoutControl();
		// displayItems is called once here, so the name candidates reflect the items at bind time
		// only.
		var candidates = ColumnOrRowNamesCandidatesFactory.EnumerateCandidates(cellLayoutBinder.CreateDisplayNameCandidates(displayItems()));
		var customLayoutControlBind = customLayoutControl.Bind(
			layoutProperty.CellAllocatorProperty, cellLayoutBinder.LayoutSettingProperty, candidates, gridCompare,
			cellLayoutBinder.HeaderVisible, cellLayoutBinder.HeaderVisibleText
		);
		// Clearing first keeps a single layout control in the popup across repeated binds.
		GridCellLayouts.Children.Clear();
		GridCellLayouts.Children.Add(customLayoutControl);
		// Disposing the result releases both the OK/Cancel binding and the layout control's
		// subscriptions.
		return new CompositeDisposable(
			OkCancelBinder.BindOkCancel(ButtonOk, ButtonCancel, popUpClosedRequestSubject, customLayoutControlBind.CancellableProperties),
			customLayoutControlBind
		);
	}
}

public class CustomizeLayoutProperty : IDisposable
{
	private readonly IReadonlyReactiveProperty<bool> _isGridAllocator;
	private readonly IReactiveProperty<ICellControlAllocator> _cellAllocatorProperty;

	public CustomizeLayoutProperty(IReactiveProperty<ICellControlAllocator> cellAllocatorProperty)
	{
		_cellAllocatorProperty = cellAllocatorProperty;
		_isGridAllocator = cellAllocatorProperty.ToReadonlyReactiveProperty(a => a is CellControlGridAllocator);
	}

	public IReadonlyReactiveProperty<bool> IsGridAllocator => _isGridAllocator;
	public IReactiveProperty<ICellControlAllocator> CellAllocatorProperty => _cellAllocatorProperty;

	public void Dispose()
	{
		// Only the derived flag is disposed; the allocator property is passed in and is not
		// disposed here.
		_isGridAllocator.Dispose();
	}
}
