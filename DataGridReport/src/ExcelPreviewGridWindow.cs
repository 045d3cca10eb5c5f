/*
 * Builds the preview grid from a DataGridListValues and wires the window's controls to it. Bind
 * lays the cells out once with SetGridCells. It then ties the reset button, the numeric control
 * and the image cells to one shared image row height property, and hooks up Excel output. It
 * returns every subscription and the property in one disposable. SetGridCells positions all
 * controls through CellPositionCalculator and ImageCellLayout and hands them to
 * ExcelPreviewGridFactory.SetGrid. It then fills every slot no child covers with a blank text
 * cell, and that scan must run after SetGrid.
 */
#nullable disable warnings
#nullable enable annotations

using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using static System.Math;

namespace DataGridReport;

partial class ExcelPreviewGridWindow
{
    /// <summary>
    /// Lays the grid out once from the values and wires the image height, reset and output
    /// controls; dispose the result when the window closes.
    /// </summary>
    public IDisposable Bind(DataGridListValues dataList)
    {
        // Serves both as the property's starting value and as the target of the reset button, so
        // resetting restores the height the window opened with.
        const int defaultImageHeight = 300;

        var imageRowHeight = new ReactiveProperty<double>(defaultImageHeight);

        // Runs before the subscriptions: the height handler finds image cells by scanning
        // GridContents children, which exist only after this call.
        this.SetGridCells(dataList);

        // Disposing the result ends the button and height subscriptions and the height property
        // together.
        return new CompositeDisposable
        {
            this.ButtonResetToInitialValue.ClickAsObservable().SubscribeWithCatch(_ => imageRowHeight.SetValue(defaultImageHeight)),
            this.NumericPlusMinusControlRowHeight.Bind(imageRowHeight, NumericalDecimalStyle.Zero, 10, new Range<double>(0, 1000)),
            imageRowHeight.ValueChangedAsObservable().SubscribeWithCatch(height =>
            {
                // Only image cells are resized; text, header and blank cells keep their height. An
                // image with a fixed maximum size is capped at its own height, so a fixed
                // 200-pixel image stays 200 when the value is 300.
                foreach (var control in this.GridContents.Children.OfType<GridImageCellControl>().ToArray())
                {
                    control.ChangeCellHeight(height);
                }
            }),
            ExcelSaveBinder.BindOutputExcel(this.GridContents, this.ButtonOutputExcel, dataList.DefaultFileName,
                                            () => this.CheckBoxTextOutputAsObject.IsChecked == true, this),
            imageRowHeight
        };
    }

    /// <summary>
    /// Places the grid headers, the folder headers (when shown), the inner headers of every folder
    /// cell holding a file and each file's cells, then fills the cells left over with empty text
    /// cells.
    /// </summary>
    private void SetGridCells(DataGridListValues dataList)
    {
        var defaultValues = dataList.DataGridHeaders.DefaultValues;
        // A count of 0 or 1 that is handed to the calculator alongside the layout.
        var folderHeaderCount = defaultValues.ShowFolderHeader ? 1 : 0;
        // Footer and thumbnail slots are switched on if any single value has one, so every image
        // block gets the same shape. A value without a footer then gets an empty footer cell.
        var layout = new ImageCellLayout(defaultValues.ShowFileHeader,
                                         dataList.ValuesList.Any(v => v.FooterText != null),
                                         dataList.ValuesList.Any(v => v.Thumbnail != null));
        var calculator = new CellPositionCalculator(dataList, layout, folderHeaderCount);
        // Inner headers are emitted once per distinct grid cell that holds values, not once per
        // value.
        var gridCells = dataList.ValuesList.Select(v => v.GridCellPosition).Distinct().ToArray();
        var inner = dataList.InnerCellHeaderAndSize;

        // When folder headers are hidden an empty dictionary is used, so no folder header cells
        // are produced.
        var folderHeaders = defaultValues.ShowFolderHeader ? dataList.DataGridHeaders.FolderHeaders : new Dictionary<DataCellPosition, string>();
        // The order is column headers, row headers, folder headers (one row high, as wide as their
        // column header), inner headers per grid cell, then each value's block. A value with no
        // image data gets a blank text cell in the image slot, and a missing thumbnail passes
        // null.
        var cells = dataList.GridHeaderAndSize.ColumnHeaders
                            .Select(p => CreateTextCell(calculator.GetCellColumnHeaderPosition(p.Key), p.Value))
                            .Concat(dataList.GridHeaderAndSize.RowHeaders
                                            .Select(p => CreateTextCell(calculator.GetCellRowHeaderPosition(p.Key), p.Value)))
                            .Concat(folderHeaders.Select(p => CreateTextCell(
                                                             new DataCellRectangle(calculator.GetFolderCellPosition(p.Key),
                                                                                   calculator.GetCellColumnHeaderPosition(p.Key).ColumnSpan,
                                                                                   1),
                                                             p.Value)))
                            .Concat(gridCells.SelectMany(g => inner.ColumnHeaders
                                                                   .Select(p => CreateTextCell(calculator.GetImageHeaderColumnPosition(g, p.Key), p.Value))
                                                                   .Concat(inner.RowHeaders.Select(p => CreateTextCell(calculator.GetImageHeaderRowPosition(g, p.Key), p.Value)))))
                            .Concat(dataList.ValuesList.SelectMany(v => layout.CreateCells(
                                                                       calculator.GetImageCellPosition(v.GridCellPosition, v.InnerCellPosition),
                                                                       v.ImageData == null ? new GridTextCellControl() : ExcelPreviewGridFactory.CreateCellControl(v.ImageData),
                                                                       v.FileName?.Text ?? string.Empty,
                                                                       v.FooterText?.Text ?? string.Empty,
                                                                       v.Thumbnail == null ? null : ExcelPreviewGridFactory.CreateCellControl(v.Thumbnail))))
                            .ToArray();

        ExcelPreviewGridFactory.SetGrid(this.GridContents, cells, calculator.GetTotalColumnCount(), calculator.GetTotalRowCount());

        // The blank cells take the default span of one, so each fills exactly one uncovered slot.
        foreach (var position in GetEmptyCells(this.GridContents))
        {
            var emptyCell = new GridTextCellControl();
            Grid.SetColumn(emptyCell, position.Column);
            Grid.SetRow(emptyCell, position.Row);
            this.GridContents.Children.Add(emptyCell);
        }
    }

    /// <summary>
    /// Wraps text in a new text control at the given rectangle.
    /// </summary>
    private static DataCellPositionAndControl CreateTextCell(DataCellRectangle rectangle, string text)
        => new(rectangle, new GridTextCellControl { CellText = text });

    /// <summary>Gets empty cell positions.</summary>
    private static List<DataCellPosition> GetEmptyCells(Grid grid)
    {
        var rowCount = grid.RowDefinitions.Count;
        var columnCount = grid.ColumnDefinitions.Count;

        var usedCells = new HashSet<(int Row, int Column)>();

        foreach (UIElement element in grid.Children)
        {
            var row = Grid.GetRow(element);
            var column = Grid.GetColumn(element);
            // A span below one still marks the child's own slot.
            var rowSpan = Max(1, Grid.GetRowSpan(element));
            var columnSpan = Max(1, Grid.GetColumnSpan(element));
            // End bounds are exclusive. A child at row 2, column 1 with a column span of 2 marks
            // (2,1) and (2,2).
            var end = (R: row + rowSpan, C: column + columnSpan);

            for (var r = row; r < end.R; r++)
            {
                for (var c = column; c < end.C; c++)
                {
                    usedCells.Add((r, c));
                }
            }
        }

        var emptyCells = new List<DataCellPosition>();
        // The scan is row-major, so positions come out ordered by row, then column. Covered slots
        // beyond the grid's definitions are never visited.
        for (var r = 0; r < rowCount; r++)
        {
            for (var c = 0; c < columnCount; c++)
            {
                if (usedCells.Contains((r, c)))
                {
                    continue;
                }

                // DataCellPosition takes the column first, then the row.
                emptyCells.Add(new DataCellPosition(c, r));
            }
        }

        return emptyCells;
    }
}
