/*
 * Holds the size of a grid together with its column and row header texts, keyed by cell position.
 * CellPositionCalculator treats a non-empty dictionary as one reserved header row or column.
 */
namespace DataGridReport;

public class DataGridHeaderAndSize
{
    private readonly DataGridSize _size;
    private readonly Dictionary<DataCellPosition, string> _columnHeaders;
    private readonly Dictionary<DataCellPosition, string> _rowHeaders;

    public DataGridHeaderAndSize(DataGridSize size, Dictionary<DataCellPosition, string> columnHeaders, Dictionary<DataCellPosition, string> rowHeaders)
    {
        _size = size;
        _columnHeaders = columnHeaders;
        _rowHeaders = rowHeaders;
    }

    public DataGridSize Size => _size;
    public Dictionary<DataCellPosition, string> ColumnHeaders => _columnHeaders;
    public Dictionary<DataCellPosition, string> RowHeaders => _rowHeaders;

    /// <summary>
    /// Builds a new 0 by 0 instance with no headers on every access, so that no caller can change a
    /// shared empty dictionary.
    /// </summary>
    public static DataGridHeaderAndSize Empty => new DataGridHeaderAndSize(new DataGridSize(0, 0), new Dictionary<DataCellPosition, string>(), new Dictionary<DataCellPosition, string>());
}
