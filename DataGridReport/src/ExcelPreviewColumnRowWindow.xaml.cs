/*
 * Builds and maintains an Excel-style preview table in which data keys are laid out by a swappable
 * cell allocator. Bind creates one checkable, reorderable list entry per key. It merges allocator
 * changes, key-list changes and check changes into one change stream. Each signal rebuilds the
 * grid through AllocateGridCell and then reapplies the text row height and any fixed image width
 * or height. Everything created in Bind, its reactive properties included, is held in the returned
 * CompositeDisposable, so disposing it stops all updates.
 */
using ControlExtensions;
using ImageInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using ReactiveUtility;
namespace DataGridReport;
/// <summary>ExcelPreviewColumnRowWindow.xaml の相互作用ロジック</summary>
public partial class ExcelPreviewColumnRowWindow
{
    public ExcelPreviewColumnRowWindow()
    {
        InitializeComponent();
        AutomationExtensions.SetAutomationId(this);
    }

    public IDisposable Bind(DataList dataList, IGridCellAllocator gridCellAllocator)
    {
        const int defaultImageWidth = 400;

        const int defaultImageHeight = 300;

        // The text row height is not bound to any input in Bind and starts at 25. The image sizes
        // start at the same defaults that the reset button restores.
        var textRowHeight = new ReactiveProperty<double>(25);
        var imageColumnWidth = new ReactiveProperty<double>(defaultImageWidth);
        var imageRowHeight = new ReactiveProperty<double>(defaultImageHeight);
        var allocatorProperty = new ReactiveProperty<IGridCellAllocator>(gridCellAllocator);

        var listableBinds = ControlAndBindFactory.CreateCheckableControlAndBinds(dataList.Keys, k => k.Name.Value);
        // keysBinder receives this property. Assigning a new array to it raises gridChangeSource,
        // and the rebuild reads keys in that array's order.
        var controlAndBindsProperty = new ReactiveProperty<ControlAndBind<Control, PropertyAndBind<IListableItem<DataKey, IDisposable>, IDisposable>>[]>(listableBinds.ControlAndBinds);

        // All three triggers are reduced to Unit so that one stream fires for any of them: an
        // allocator swap, a replaced key list or a check toggle.
        var gridChangeSource = allocatorProperty.ValueChangedAsObservable().ToUnit()
            .Merge(controlAndBindsProperty.ValueChangedAsObservable().ToUnit())
            .Merge(listableBinds.ListableItems.ChecksChangedAsObservable());

        var keysBinder = new ListBoxItemBinder<DataKey, IListableItem<DataKey, IDisposable>, IDisposable>(
            ListBoxDataKeys, listableBinds.ListableItems, controlAndBindsProperty);

        return new CompositeDisposable
        {
            ButtonResetToInitialValue.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                imageColumnWidth.SetValue(defaultImageWidth);
                imageRowHeight.SetValue(defaultImageHeight);
                // Restores each key's check state from the boolean that dataList.Keys holds for
                // it, so reset affects checks as well as the two image sizes.
                listableBinds.ListableItems.SetCheckedAll(k => dataList.Keys[k.Item]);
            }),

            keysBinder.BindListBox((c, i) =>
            {
            }),

            keysBinder.BindDragDropReOrder(),
            
            ButtonCheckAll.ClickAsObservable().Select(_ => true).Merge(ButtonUnCheckAll.ClickAsObservable().Select(_ => false))
                .SubscribeWithCatch(isCheck =>
                {
                    // Both buttons feed this one stream: true checks every key and false unchecks
                    // every key. The resulting check changes trigger a grid rebuild.
                    listableBinds.ListableItems.SetCheckedAll(_ => isCheck);
                }),
            
            NumericPlusMinusControlColumnWidth.Bind(imageColumnWidth, NumericalDecimalStyle.Zero, 10, new Range<double>(0, 1000)),
            NumericPlusMinusControlRowHeight.Bind(imageRowHeight, NumericalDecimalStyle.Zero, 10, new Range<double>(0, 1000)),
            
            allocatorProperty.ValueChangedAsObservable().SubscribeWithCatch(allocator =>
            {
                // At most one size input is shown per allocator: row height for
                // ColumnHeaderAllocator and column width for RowHeaderAllocator. Any other
                // allocator hides both.
                GridRowHeight.Visibility = allocator is ColumnHeaderAllocator ? Visibility.Visible : Visibility.Collapsed;
                GridColumnWidth.Visibility = allocator is RowHeaderAllocator ? Visibility.Visible : Visibility.Collapsed;
            }),
            
            gridChangeSource.SubscribeWithCatch(_ =>
            {
                // The cursor setter is disposed when the lambda ends, so the cursor change spans
                // the whole rebuild.
                using var cursorSetter = new MouseCursorSetter();
                
                // Maps every listed key, checked or not, to its check state, taken in list order.
                // A key listed twice would make ToDictionary throw.
                AllocateGridCell(dataList, allocatorProperty.Value, controlAndBindsProperty.Value.ToDictionary(p => p.Bind.Property.Item, p => p.Bind.Property.GetChecked()));
            }),
            
            gridChangeSource.Merge(textRowHeight.ValueChangedAsObservable().ToUnit()).SubscribeWithCatch(_ =>
            {
                // ToArray snapshots the children before the loop. This subscription is made after
                // the rebuild subscription, so on a shared trigger the newly built text cells
                // receive the current height.
                foreach (var control in GridContents.Children.OfType<GridTextCellControl>().ToArray())
                {
                    control.CellHeight = textRowHeight.Value;
                }
            }),
           
            gridChangeSource.Merge(imageColumnWidth.ValueChangedAsObservable().ToUnit()).Where(_ => allocatorProperty.Value.FixImageWidth)
                .SubscribeWithCatch(_ =>
                {
                    // Runs only while the allocator reports FixImageWidth. Otherwise image widths
                    // are not touched here.
                    foreach (var control in GridContents.Children.OfType<GridImageCellControl>().ToArray())
                    {
                        control.ChangeCellWidth(imageColumnWidth.Value);
                    }
                }),
            
            gridChangeSource.Merge(imageRowHeight.ValueChangedAsObservable().ToUnit()).Where(_ => allocatorProperty.Value.FixImageHeight)
                .SubscribeWithCatch(_ =>
                {
                    // Mirrors the width pass for heights, gated by FixImageHeight instead.
                    foreach (var control in GridContents.Children.OfType<GridImageCellControl>().ToArray())
                    {
                        control.ChangeCellHeight(imageRowHeight.Value);
                    }
                }),

            ExcelSaveBinder.BindOutputExcel(GridContents, ButtonOutputExcel, dataList.DefaultFileName, () => false, this),

            textRowHeight, imageColumnWidth, imageRowHeight, allocatorProperty, controlAndBindsProperty, listableBinds
        };
    }

    /// <summary>
    /// Lays out only the checked keys. The allocator places header and data cells using an index of
    /// those keys over the data rows.
    /// </summary>
    private void AllocateGridCell(DataList dataList, IGridCellAllocator allocator, Dictionary<DataKey, bool> dataKeyDictionary)
    {
        var enableDataKeys = dataKeyDictionary.Where(p => p.Value).Select(p => p.Key).ToArray();

        var headerControls = enableDataKeys.ToDictionary(k => k, k => new GridTextCellControl { CellText = k.Name.Value });

        var keyValues = DataKeyValueIndexDictionary.Create(enableDataKeys, dataList.ValuesList);

        // Creates a control for every key/value pair of every row, unchecked keys included. The
        // lookup below uses only the pairs for checked keys.
        var allDataCells = dataList.ValuesList.SelectMany(v => v.Dictionary.Select(p => new KeyValuePair<DataCellKey, Control>(new DataCellKey(p.Key, v), ExcelPreviewGridFactory.CreateCellControl(p.Value))))
            .ToDictionary(p => p.Key, p => p.Value);

        // Headers come first, then one cell per checked key and row, and a pair missing from a row
        // gets an empty text cell. For example, 2 checked keys over 3 rows give 2 headers plus 6
        // data cells, 8 controls in all.
        ExcelPreviewGridFactory.SetGrid(
            GridContents,
            headerControls.Select(p => new DataCellPositionAndControl(new DataCellRectangle(allocator.GetHeaderCellPosition(p.Key, keyValues)), p.Value))
                .Concat(enableDataKeys.SelectMany(k => dataList.ValuesList.Select(v => new DataCellKey(k, v)))
                    .Select(c => new DataCellPositionAndControl(new DataCellRectangle(allocator.GetDataCellPosition(c, keyValues)), allDataCells.TryGetValue(c, out var control) ? control : new GridTextCellControl())))
                .ToArray(),
            allocator.GetColumnCount(keyValues),
            allocator.GetRowCount(keyValues));
    }
}
