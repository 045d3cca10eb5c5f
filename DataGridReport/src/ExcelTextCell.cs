/*
 * Writes text as a plain worksheet value, subtracting one from the row and column numbers before
 * calling SetCellValue.
 */
#nullable disable warnings
#nullable enable annotations

using System.Windows;

namespace DataGridReport;

public class ExcelTextCell : IExcelCell
{
    private readonly string _text;

    /// <summary>Initializes a new instance of the <see cref="ExcelTextCell" /> class.</summary>
    public ExcelTextCell(string text) { this._text = text; }

    public void AddCellValue(OpenXmlExcelContext context, ExcelCellPosition position, Size cellPixelSize)
        => context.SetCellValue(position.RowNumber - 1, position.ColumnNumber - 1, this._text);
}
