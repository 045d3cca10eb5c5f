/*
 * Binds the layout panel's header checkbox, grid-layout editor and Grid/Single radio buttons to
 * the reactive properties passed in. The returned CancellableBind bundles these subscriptions with
 * cancellable wrappers of the three properties.
 */
using ControlExtensions;
using GridLayout;
using ImageInterface;
using ReactiveUtility;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Markup;
using System.Windows.Reactive;

namespace ImageDebugger;

/// <summary>
/// CustomLayoutControl.xaml の相互作用ロジック
/// </summary>
public partial class CustomLayoutControl : UserControl
{
	public CustomLayoutControl()
	{
		InitializeComponent();
	}

	public CancellableBind Bind(
		IReactiveProperty<ICellControlAllocator> cellAllocatorProperty,
		IReactiveProperty<GridLayoutSetting> layoutSettingProperty,
		ColumnOrRowNamesCandidate[] candidates, Grid grid,
		IReactiveProperty<bool> headerVisibleProperty, string headerLabel)
	{
		var lockScope = new LockScope();
		CheckBoxHeaderVisible.Content = headerLabel;
		// The panel starts expanded only when the layout already differs from the default.
		ExpanderCustomizeLayout.IsExpanded = !layoutSettingProperty.Value.Equals(GridLayoutSetting.Default);

		// Checking a radio button writes a new allocator. The property change then sets the
		// buttons back, and the lock scope drops the Checked events this write-back raises, so the
		// two sides do not loop.
		return new CancellableBind(
			new CompositeDisposable(
				GridLayoutControl.Bind(layoutSettingProperty, candidates, grid),
				CheckBoxHeaderVisible.ToCheckable().BindCheckable(headerVisibleProperty),
				RadioButtonGrid.CheckedAsObservable().Select(_ => (ICellControlAllocator)new CellControlGridAllocator())
					.Merge(RadioButtonSingle.CheckedAsObservable().Select(_ => new CellControlSingleAllocator())).Where(_ => !lockScope.Lock)
					.SubscribeWithCatch(cellAllocatorProperty.SetValue),
				cellAllocatorProperty.ValueChangedAsObservable().SubscribeWithCatch(allocator =>
				{
					using (lockScope.CreateLockScope())
					{
						// Only the grid allocator enables the layout editor; any other allocator
						// selects Single.
						var b = allocator is CellControlGridAllocator;
						GridLayoutControl.IsEnabled = b;
						RadioButtonGrid.IsChecked = b;
						RadioButtonSingle.IsChecked = !b;
					}
				})
			),
			new CancellableProperty<bool>(headerVisibleProperty),
			new CancellableProperty<ICellControlAllocator>(cellAllocatorProperty),
			new CancellableProperty<GridLayoutSetting>(layoutSettingProperty)
		);
	}
}
