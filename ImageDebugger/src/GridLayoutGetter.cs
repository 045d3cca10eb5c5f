/*
 * Maps keys to the grid cells their controls occupy, and reports the grid's size together with the
 * position and text of each header control it contains. Positions come from the Grid.Column and
 * Grid.Row attached values read at query time, so the results reflect the layout as it is when
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataGridReport;

namespace ImageDebugger;

public class GridLayoutGetter<T, TKey> : IGridLayoutGetter<TKey>
{
    private readonly Grid _grid;
    private readonly Dictionary<TKey, UIElement> _controls;

    public GridLayoutGetter(T[] controlAndKeys, Func<T, UIElement> getControl, Func<T, TKey> getKey, Grid grid)
    {
        _grid = grid;
        // Duplicate keys make ToDictionary throw, so each key must identify exactly one control.
        _controls = controlAndKeys.ToDictionary(getKey, getControl);
    }

    public DataCellPosition? GetDataCellPosition(TKey key)
    {
        // A key that was not supplied at construction gives null instead of a position.
        if (!_controls.TryGetValue(key, out var value)) return null;
        return GetDataCellPosition(value);
    }

    public DataGridHeaderAndSize GetDataGridSize()
    {
        if (_grid == null) return DataGridHeaderAndSize.Empty;

        return new DataGridHeaderAndSize(new DataGridSize(_grid.ColumnDefinitions.Count, _grid.RowDefinitions.Count),
            GetHeaderPositionAndText<GridColumnHeaderControl>(_grid, c => c.CellText),
            GetHeaderPositionAndText<GridRowHeaderControl>(_grid, c => c.CellText));
    }

    private static Dictionary<DataCellPosition, string>
        GetHeaderPositionAndText<TType>(Grid grid, Func<TType, string> getText) where TType : UIElement
    {
        // Header controls of the same type must sit in distinct cells, otherwise ToDictionary
        // throws.
        return grid.Children.OfType<TType>().Select(control =>
                new KeyValuePair<DataCellPosition, string>(GetDataCellPosition(control), getText.Invoke(control)))
            .ToDictionary(p => p.Key, p => p.Value);
    }

    private static DataCellPosition GetDataCellPosition(UIElement control)
    {
        return new DataCellPosition(Grid.GetColumn(control), Grid.GetRow(control));
    }
}
