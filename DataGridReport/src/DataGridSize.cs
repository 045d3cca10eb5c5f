/*
 * Column and row counts of a grid. Where headers exist, the counts include the header column and
 * row.
 */
namespace DataGridReport;

public class DataGridSize
{
    private readonly int _columnCount;
    private readonly int _rowCount;

    public DataGridSize(int columnCount, int rowCount)
    {
        _columnCount = columnCount;
        _rowCount = rowCount;
    }

    public int ColumnCount => _columnCount;
    public int RowCount => _rowCount;
}
