/*
 * Lays out a set of path-tagged controls in a WPF Grid, with an optional header column and header
 * row, and rebuilds that layout whenever the grid is resized, the layout setting changes or the
 * control list changes. BindGridAllocate merges those three triggers and ignores them while the
 * grid has no size. It drops repeats by comparing GridAllocateStatus snapshots, then calls
 * AllocateGridCell. AllocateGridCell gets a position getter and header names from the current
 * layout selector, clears the grid, adds an Auto-sized header line where headers apply, and fills
 * every cell with a control, a header or an empty placeholder. The header factories shift data
 * cells by their CountOffset of 0 or 1 so that data starts after the headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Reactive;
using ControlExtensions;
using DataGridReport;
using GridLayout;
using ReactiveUtility;

namespace ImageDebugger;

public static class GridCellAllocator
{
    /// <summary>
    /// The returned disposable ends the subscription and then empties the grid's children and its
    /// column and row definitions.
    /// </summary>
    public static IDisposable BindGridAllocate(
        IReadonlyReactiveProperty<ControlWithPath<string>[]> controls,
        Grid gridCompare,
        GridLayoutProperty layoutProperty)
    {
        return new CompositeDisposable([
            gridCompare
                .SizeChangedAsObservable()
                .ToUnit()
                .Merge(layoutProperty.LayoutSettingProperty.ValueChangedAsObservable().ToUnit())
                .Merge(controls.ValueChangedAsObservable().ToUnit())
                .Where(_ => gridCompare.ActualHeight > 0 && gridCompare.ActualWidth > 0)
                .Select(_ => new GridAllocateStatus(new Size(gridCompare.ActualWidth, gridCompare.ActualHeight),
                        layoutProperty.LayoutSettingProperty.Value,
                        controls.Value))
                .DistinctUntilChanged()
                .BindFromObservable(
                    _ =>
                    {
                        // The controls and selector are read again at call time, not taken from
                        // the status snapshot.
                        AllocateGridCell(
                            controls.Value,
                            gridCompare,
                            layoutProperty.LayoutSelectorProperty.Value,
                            layoutProperty.LayoutSettingProperty.Value.ShowColumnNames,
                            layoutProperty.LayoutSettingProperty.Value.ShowRowNames);
                        // When disposed, this detaches each control whose visual parent is a
                        // Border, since a WPF element may have only one visual parent; controls
                        // with any other parent are left in place.
                        return Disposable.Create(() =>
                        {
                            foreach (ControlWithPath<string> control in controls.Value)
                            {
                                if (VisualTreeHelper.GetParent(control.UiElement) is Border p)
                                    p.Child = null;
                            }
                        });
                    }),
            Disposable.Create(() =>
            {
                gridCompare.Children.Clear();
                gridCompare.ColumnDefinitions.Clear();
                gridCompare.RowDefinitions.Clear();
            }),
        ]);
    }

    /// <summary>
    /// Column header names become a header row at the top, and row header names become a header
    /// column at the left. For this reason headerRows supplies the extra column definition and
    /// headerColumns supplies the extra row definition.
    /// </summary>
    private static void AllocateGridCell(ControlWithPath<string>[] controls, Grid grid,
        IGridLayoutSelector layoutSelector,
        bool showHeaderColumn, bool showHeaderRow
    )
    {
        GridLayoutPositionGetter positionGetter =
            layoutSelector.CreatePositionGetter(grid.ActualWidth, grid.ActualHeight, controls);
        IColumnRowHeaderFactory headerColumns = CreateHeaderFactory(layoutSelector.GetColumnHeaderNames(), showHeaderColumn);
        IColumnRowHeaderFactory headerRows = CreateHeaderFactory(layoutSelector.GetRowHeaderNames(), showHeaderRow);

        grid.Children.Clear(); //初期化
        grid.ColumnDefinitions.Clear();
        grid.RowDefinitions.Clear(); //初期化

        // Example: ColumnCount 3 with row headers shown gives 4 columns, where column 0 is Auto
        // and columns 1 to 3 are star-sized by default.
        foreach (ColumnDefinition column in headerRows.GetHeaderColumn()
                     .Concat(Enumerable.Range(0, positionGetter.ColumnCount).Select(_ => new ColumnDefinition())))
        {
            grid.ColumnDefinitions.Add(column);
        }

        foreach (RowDefinition row in headerColumns.GetHeaderRow()
                     .Concat(Enumerable.Repeat(0, positionGetter.RowCount).Select(_ => new RowDefinition())))
        {
            grid.RowDefinitions.Add(row);
        }

        // Every entry needs a distinct position, because ToDictionary throws ArgumentException
        // when two entries share a key, such as two controls the getter places in the same cell.
        Dictionary<DataCellPosition, UIElement> dictionary =
            headerColumns.GetHeaderColumnCells(headerRows.CountOffset)
                .Concat(headerRows.GetHeaderRowCells(headerColumns.CountOffset))
                .Concat(GetRootCell(headerColumns, headerRows))
                .Concat(
                    EnumerateControls(controls, positionGetter, headerColumns, headerRows))
                .ToDictionary(p => p.Key, p => p.Value);
        // Every cell gets exactly one element, so a 4 by 3 grid ends with 12 children. Cells with
        // no entry get a new GridEmptyCellControl.
        for (int c = 0; c < grid.ColumnDefinitions.Count; c++)
        {
            for (int r = 0; r < grid.RowDefinitions.Count; r++)
            {
                DataCellPosition position = new(c, r);
                UIElement control = GetPositionControl(dictionary, position);
                Grid.SetColumn(control, position.Column);
                Grid.SetRow(control, position.Row);
                grid.Children.Add(control);
            }
        }
    }

    /// <summary>
    /// Controls the getter returns no position for are skipped, and their cell is later filled by a
    /// placeholder. Positions are shifted past the headers, so with both headers shown, (0,0)
    /// becomes (1,1).
    /// </summary>
    private static IEnumerable<KeyValuePair<DataCellPosition, UIElement>> EnumerateControls(
        ControlWithPath<string>[] controls, GridLayoutPositionGetter positionGetter,
        IColumnRowHeaderFactory headerColumns, IColumnRowHeaderFactory headerRows)
    {
        foreach (ControlWithPath<string> control in controls)
        {
            GridPosition? position = positionGetter.GetPosition(control);
            if (position != null)
                yield return new KeyValuePair<DataCellPosition, UIElement>(
                    new DataCellPosition(position.Column + headerRows.CountOffset,
                        position.Row + headerColumns.CountOffset),
                    control.UiElement);
        }
    }

    private static UIElement GetPositionControl(Dictionary<DataCellPosition, UIElement> dictionary,
        DataCellPosition position)
    {
        if (dictionary.TryGetValue(position, out var uiElement)) return uiElement;

        return new GridEmptyCellControl();
    }

    /// <summary>
    /// The top-left corner exists only when both a header row and a header column are present, and
    /// it gets an empty placeholder.
    /// </summary>
    private static IEnumerable<KeyValuePair<DataCellPosition, UIElement>> GetRootCell(
        IColumnRowHeaderFactory headerColumns, IColumnRowHeaderFactory headerRows)
    {
        if (headerColumns.CountOffset > 0 && headerRows.CountOffset > 0)
            return [new KeyValuePair<DataCellPosition, UIElement>(new DataCellPosition(0, 0), new GridEmptyCellControl())];
        return [];
    }

    /// <summary>
    /// No header is produced when headers are hidden, when names is null or empty, or when every
    /// name is null or empty. In each of these cases CountOffset is 0.
    /// </summary>
    private static IColumnRowHeaderFactory CreateHeaderFactory(string[]? names, bool showHeader)
    {
        if (!showHeader || names == null)
            return new NullColumnRowHeaderFactory();
        if (!names.Any() || names.All(string.IsNullOrEmpty))
            return new NullColumnRowHeaderFactory();
        return new ColumnRowHeaderFactory(names);
    }

    /// <summary>
    /// This value snapshot exists for DistinctUntilChanged: size is compared by width and height,
    /// and controls are compared as an ordered sequence rather than by array reference.
    /// </summary>
    private class GridAllocateStatus
    {
        private readonly Size _gridSize;
        private readonly GridLayoutSetting _layoutSetting;
        private readonly ControlWithPath<string>[] _controls;

        public GridAllocateStatus(Size gridSize, GridLayoutSetting layoutSetting, ControlWithPath<string>[] controls)
        {
            _gridSize = gridSize;
            _layoutSetting = layoutSetting;
            _controls = controls;
        }

        protected bool Equals(GridAllocateStatus other)
        {
            return _gridSize.Width.Equals(other._gridSize.Width) 
                   && _gridSize.Height.Equals(other._gridSize.Height) 
                   && _layoutSetting.Equals(other._layoutSetting)
                   && _controls.SequenceEqual(other._controls);
        }

        public override bool Equals(object? obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((GridAllocateStatus)obj);
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();
            hash.Add(_gridSize);
            hash.Add(_layoutSetting);
            // Each control is hashed in order, which keeps the hash consistent with the sequence
            // equality used in Equals.
            foreach (var control in _controls) hash.Add(control);
            return hash.ToHashCode();
        }
    }

    /// <summary>
    /// CountOffset is the number of header lines the factory adds, either 0 or 1. The offset passed
    /// to the cell methods is the other factory's CountOffset, so headers skip the corner.
    /// </summary>
    private interface IColumnRowHeaderFactory
    {
        int CountOffset { get; }
        IEnumerable<ColumnDefinition> GetHeaderColumn();
        IEnumerable<RowDefinition> GetHeaderRow();
        IEnumerable<KeyValuePair<DataCellPosition, UIElement>> GetHeaderColumnCells(int offset);
        IEnumerable<KeyValuePair<DataCellPosition, UIElement>> GetHeaderRowCells(int offset);
    }

    /// <summary>
    /// Adds no definitions and no cells, so data starts at column 0 and row 0.
    /// </summary>
    private class NullColumnRowHeaderFactory : IColumnRowHeaderFactory
    {
        public int CountOffset => 0;

        public IEnumerable<ColumnDefinition> GetHeaderColumn()
        {
            yield break;
        }

        public IEnumerable<RowDefinition> GetHeaderRow()
        {
            yield break;
        }

        public IEnumerable<KeyValuePair<DataCellPosition, UIElement>> GetHeaderColumnCells(int offset)
        {
            yield break;
        }

        public IEnumerable<KeyValuePair<DataCellPosition, UIElement>> GetHeaderRowCells(int offset)
        {
            yield break;
        }
    }

    /// <summary>
    /// Adds one Auto-sized line and places one header per name along row 0 or column 0. Example:
    /// names ["a","b"] with offset 1 puts column headers at (1,0) and (2,0).
    /// </summary>
    private class ColumnRowHeaderFactory(string[] names) : IColumnRowHeaderFactory
    {
        public int CountOffset => 1;

        public IEnumerable<ColumnDefinition> GetHeaderColumn()
        {
            yield return new ColumnDefinition { Width = GridLength.Auto };
        }

        public IEnumerable<RowDefinition> GetHeaderRow()
        {
            yield return new RowDefinition { Height = GridLength.Auto };
        }

        public IEnumerable<KeyValuePair<DataCellPosition, UIElement>> GetHeaderColumnCells(int offset)
        {
            return Enumerable.Range(0, names.Length)
                .Select(i => new KeyValuePair<DataCellPosition, UIElement>(new DataCellPosition(i + offset, 0),
                    new GridColumnHeaderControl
                    {
                        CellText = names[i]
                    }));
        }

        public IEnumerable<KeyValuePair<DataCellPosition, UIElement>> GetHeaderRowCells(int offset)
        {
            return Enumerable.Range(0, names.Length)
                .Select(i => new KeyValuePair<DataCellPosition, UIElement>(new DataCellPosition(0, i + offset),
                    new GridRowHeaderControl
                    {
                        CellText = names[i]
                    }));
        }
    }


}
