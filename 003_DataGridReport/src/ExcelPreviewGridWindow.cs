#nullable disable warnings
#nullable enable annotations

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static System.Math;

namespace DataGridReport;

partial class ExcelPreviewGridWindow
{
    /// <summary>Gets empty cell positions.</summary>
    private static List<DataCellPosition> GetEmptyCells(Grid grid)
    {
        // A cell counts as empty only if no child's row/column span covers it; a child spanning
        // 2x2 at (1,1) marks (1,1),(1,2),(2,1),(2,2).
        var rowCount = grid.RowDefinitions.Count;
        var columnCount = grid.ColumnDefinitions.Count;

        var usedCells = new HashSet<(int Row, int Column)>();

        foreach (UIElement element in grid.Children)
        {
            var row = Grid.GetRow(element);
            var column = Grid.GetColumn(element);
            // Spans are clamped to at least 1 so a zero span still marks the child's own cell as
            // used.
            var rowSpan = Max(1, Grid.GetRowSpan(element));
            var columnSpan = Max(1, Grid.GetColumnSpan(element));
            var end = (R: row + rowSpan, C: column + columnSpan);
            (int rowStart, int columnStart) = (row, column);

            for (var i1 = rowStart; i1 < end.R; i1++)
            {
                for (var i2 = columnStart; i2 < end.C; i2++)
                {
                    usedCells.Add((i1, i2));
                }
            }
        }

        var emptyRows = new List<DataCellPosition>();
        for (var r = 0; r < rowCount; r++)
        {
            for (var c = 0; c < columnCount; c++)
            {
                if (usedCells.Contains((r, c)))
                {
                    continue;
                }

                // Results come back row by row, left to right; DataCellPosition takes the column
                // first.
                emptyRows.Add(new DataCellPosition(c, r));
            }
        }

        return emptyRows;
    }
}
