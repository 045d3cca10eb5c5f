/*
 * Edits a GridLayoutSetting through four local reactive properties, seeded once from its current
 * value, so later outside changes to settingProperty are not read back. Any change to the four
 * rebuilds the whole setting from all of them and writes it back, and the swap button exchanges
 * column and row names through that same path. Disposing the returned CompositeDisposable ends the
 * subscriptions and disposes the local properties.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using ControlExtensions;
using ReactiveUtility;

namespace GridLayout;

public partial class GridLayoutControl
{
    public GridLayoutControl()
    {
        InitializeComponent();
    }

    public IDisposable Bind(IReactiveProperty<GridLayoutSetting> settingProperty, ColumnOrRowNamesCandidate[] candidates, Grid grid)
    {
        var columnNamesProperty = new ReactiveProperty<string[]>(settingProperty.Value.ColumnNames);
        var rowNamesProperty = new ReactiveProperty<string[]>(settingProperty.Value.RowNames);
        var showColumnProperty = new ReactiveProperty<bool>(settingProperty.Value.ShowColumnNames);
        var showRowProperty = new ReactiveProperty<bool>(settingProperty.Value.ShowRowNames);
        return new CompositeDisposable(
            ColumnEditControl.Bind(columnNamesProperty, showColumnProperty, () => grid.ColumnDefinitions.Count, candidates),
            RowEditControl.Bind(rowNamesProperty, showRowProperty, () => grid.RowDefinitions.Count, candidates),
            columnNamesProperty.ValueChangedAsObservable().ToUnit()
                .Merge(rowNamesProperty.ValueChangedAsObservable().ToUnit())
                .Merge(showColumnProperty.ValueChangedAsObservable().ToUnit())
                .Merge(showRowProperty.ValueChangedAsObservable().ToUnit())
                .SubscribeWithCatch(_ =>
                {
                    settingProperty.SetValue(new GridLayoutSetting(
                        columnNamesProperty.Value,
                        rowNamesProperty.Value,
                        showColumnProperty.Value,
                        showRowProperty.Value));
                    // This runs only when one of the four properties changes, so before the first
                    // change the button keeps whatever state it had.
                    ButtonColumnRowChange.IsEnabled = columnNamesProperty.Value.Any() || rowNamesProperty.Value.Any();
                }),
            ButtonColumnRowChange.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                // Both arrays are read before either is set because the first SetValue already
                // fires the merged subscription, which writes a setting with the same names in
                // both roles. The second write then stores the swapped result.
                var rowNames = rowNamesProperty.Value;
                var columnNames = columnNamesProperty.Value;
                columnNamesProperty.SetValue(rowNames);
                rowNamesProperty.SetValue(columnNames);
            }),
            columnNamesProperty,
            rowNamesProperty,
            showColumnProperty,
            showRowProperty
        );
    }
}
