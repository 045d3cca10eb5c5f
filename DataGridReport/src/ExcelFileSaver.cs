/*
 * Writes a spreadsheet in one pass. It opens an OpenXmlExcelContext, sets every column width and
 * row height, and then writes the cells in row order and, within a row, column order. The context
 * is disposed when the method returns.
 */
using ImageDebuggerResource.Properties;

namespace DataGridReport;

public static class ExcelFileSaver
{
    public static void SaveExcelFile(
        string filePath,
        double[] columnWidthPixels,
        double[] rowHeightPixels,
        IEnumerable<KeyValuePair<ExcelCellPosition, IExcelCell>> cells)
    {
        using var context = new OpenXmlExcelContext(filePath, Resources.Text_Excel_ImageList, Resources.Text_Excel_DefaultFontName);
        context.SetColumnsWidth(columnWidthPixels);
        for (var i = 0; i < rowHeightPixels.Length; i++)
        {
            // The zero-based array index is passed here, whereas cell calls below pass one-based
            // numbers.
            context.SetRowHeight(i, rowHeightPixels[i]);
        }

        foreach (var dataPair in cells
                     .OrderBy(c => c.Key.RowIndex)
                     .ThenBy(c => c.Key.ColumnIndex))
        {
            var position = dataPair.Key;

            if (position.ColumnSpan > 1 || position.RowSpan > 1)
            {
                // Merges are issued only for ranges larger than one cell.
                context.MergeCells(position.RowNumber, position.ColumnNumber, position.RowSpan, position.ColumnSpan);                
            }

            // The size comes from the top-left column and row only, not from the sum across the
            // span. An index outside the arrays throws IndexOutOfRangeException.
            var cellWidth = columnWidthPixels[position.ColumnIndex];
            var cellHeight = rowHeightPixels[position.RowIndex];

            dataPair.Value.AddCellValue(context, position, new System.Windows.Size(cellWidth, cellHeight));
        }
    }
}
