/*
 * Keeps a three-slot grid split (first pane, splitter, second pane) in sync with a ratio property
 * and two visibility flags. The row and column selectors apply the same logic to RowDefinitions or
 * ColumnDefinitions. A change to the ratio or to either flag rewrites slots 0 to 2. A size change
 * of the inner control, when both panes show, reads the actual sizes back into the ratio. A shared
 * LockScope held during the rewrite keeps size changes raised then from being read back.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Reactive;
using ReactiveUtility;

namespace ControlExtensions;

public static class GridSplitBinder
{
	//Row
	public static IDisposable BindGridRowSplit(
		this IReactiveProperty<GridSplitRatio> splitRatio,
		IReadonlyReactiveProperty<bool> firstRowVisible,
		IReadonlyReactiveProperty<bool> secondRowVisible,
		Grid grid,
		FrameworkElement innerControl)
	{
		return BindGridSplit(splitRatio, firstRowVisible, secondRowVisible, grid, innerControl, new GridSplitSelectorRow());
	}

	private class GridSplitSelectorRow : IGridSplitSelector
	{
		public void SetGridLength(Grid grid, int index, GridLength gridLength) => grid.RowDefinitions[index].Height = gridLength;
		public double GetActualLength(Grid grid, int index) => grid.RowDefinitions[index].ActualHeight;
	}
	
	//Column
	public static IDisposable BindGridColumnSplit(
		this IReactiveProperty<GridSplitRatio> splitRatio,
		IReadonlyReactiveProperty<bool> firstRowVisible,
		IReadonlyReactiveProperty<bool> secondRowVisible,
		Grid grid,
		FrameworkElement innerControl)
	{
		return BindGridSplit(splitRatio, firstRowVisible, secondRowVisible, grid, innerControl, new GridSplitSelectorColumn());
	}

	private class GridSplitSelectorColumn : IGridSplitSelector
	{
		public void SetGridLength(Grid grid, int index, GridLength gridLength) => grid.ColumnDefinitions[index].Width = gridLength;
		public double GetActualLength(Grid grid, int index) => grid.ColumnDefinitions[index].ActualWidth;
	}
	
	private static IDisposable BindGridSplit(
		IReactiveProperty<GridSplitRatio> splitRatio,
		IReadonlyReactiveProperty<bool> firstRowVisible,
		IReadonlyReactiveProperty<bool> secondRowVisible,
		Grid grid,
		FrameworkElement innerControl,
		IGridSplitSelector splitSelector)
	{
		var applyLock = new LockScope();
		return new CompositeDisposable(
			splitRatio.ValueChangedAsObservable()
				.DistinctUntilChanged()
				.ToUnit()
				.Merge(firstRowVisible.ValueChangedAsObservable().ToUnit())
				.Merge(secondRowVisible.ValueChangedAsObservable().ToUnit())
				.SubscribeWithCatch(_ =>
				{
					using var scope = applyLock.CreateLockScope();
					
					var ratio = splitRatio.Value;
					var first = firstRowVisible.Value;
					var second = secondRowVisible.Value;
					// The splitter slot sizes to its content only when both panes show; otherwise
					// it and any hidden pane collapse to zero star.
					var center = first && second;
					splitSelector.SetGridLength(grid, 0, first ? new GridLength(ratio.Ratio, GridUnitType.Star) : new GridLength(0, GridUnitType.Star));
					splitSelector.SetGridLength(grid, 1, center ? GridLength.Auto : new GridLength(0, GridUnitType.Star));
					splitSelector.SetGridLength(grid, 2, second ? new GridLength(ratio.OtherRatio, GridUnitType.Star) : new GridLength(0, GridUnitType.Star));
				}),
			innerControl.SizeChangedAsObservable()
				.Where(_ => !applyLock.Lock)
				.Where(_ => firstRowVisible.Value && secondRowVisible.Value)
				.SubscribeWithCatch(_ =>
				{
					// The ratio is the first pane's share of the two panes' actual sizes, leaving
					// out the splitter: 300 and 600 pixels give 300 / 900, about 0.33.
					var value = splitSelector.GetActualLength(grid, 0) / (splitSelector.GetActualLength(grid, 0) + splitSelector.GetActualLength(grid, 2));
					splitRatio.SetValue(new GridSplitRatio(value));
				}));
	}
	
	private interface IGridSplitSelector
	{
		void SetGridLength(Grid grid, int index, GridLength gridLength);
		double GetActualLength(Grid grid, int index);
	}
}
