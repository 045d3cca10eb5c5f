/*
 * Writes text as a text box sized from the cell's pixel size rather than as a cell value; null or
 * empty text adds nothing.
 */
#nullable disable warnings
#nullable enable annotations

using System.Windows;

namespace DataGridReport;

public class ExcelTextObjectCell : IExcelCell
{
    private readonly string _text;

    /// <summary>Initializes a new instance of the <see cref="ExcelTextObjectCell" /> class.</summary>
    public ExcelTextObjectCell(string text) { this._text = text; }

    public void AddCellValue(OpenXmlExcelContext context, ExcelCellPosition position, Size cellPixelSize)
    {
        if (string.IsNullOrEmpty(this._text))
        {
            return;
        }

        // Unlike ExcelTextCell, the row and column numbers are passed unchanged.
        context.AddTextBox(this._text, position.RowNumber, position.ColumnNumber, cellPixelSize);
    }
}
