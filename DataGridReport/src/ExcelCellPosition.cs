/*
 * A sheet cell range with zero-based indices and one-based numbers. For example, ColumnIndex 0
 * gives ColumnNumber 1.
 */
namespace DataGridReport;

public class ExcelCellPosition
{
    private readonly int _columnIndex;
    private readonly int _rowIndex;
    private readonly int _columnSpan;
    private readonly int _rowSpan;

    public ExcelCellPosition(int columnIndex, int rowIndex, int columnSpan, int rowSpan)
    {
        _columnIndex = columnIndex;
        _rowIndex = rowIndex;
        _columnSpan = columnSpan;
        _rowSpan = rowSpan;
    }

    public int ColumnIndex => _columnIndex;
    public int RowIndex => _rowIndex;
    /// <summary>
    /// ExcelFileSaver passes the Number values to the context and uses the Index values for its
    /// width and height arrays.
    /// </summary>
    public int ColumnNumber => _columnIndex + 1;
    public int RowNumber => _rowIndex + 1;
    public int ColumnSpan => _columnSpan;
    public int RowSpan => _rowSpan;
}
