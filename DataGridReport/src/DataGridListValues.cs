/*
 * Gathers the full input for a grid layout. It holds each item with its outer and inner positions,
 * the folder headers and the outer grid size with headers. It also holds the inner cell size with
 * headers and a default file name. CellPositionCalculator sizes the sheet from GridHeaderAndSize
 * and InnerCellHeaderAndSize.
 */
namespace DataGridReport;

public class DataGridListValues
{
    private readonly DataValuesWithPosition[] _valuesList;
    private readonly DataGridHeaders _dataGridHeaders;
    private readonly DataGridHeaderAndSize _gridHeaderAndSize;
    private readonly DataGridHeaderAndSize _innerCellHeaderAndSize;
    private readonly string _defaultFileName;

    public DataGridListValues(DataValuesWithPosition[] valuesList, DataGridHeaders dataGridHeaders, DataGridHeaderAndSize gridHeaderAndSize, DataGridHeaderAndSize innerCellHeaderAndSize, string defaultFileName)
    {
        _valuesList = valuesList;
        _dataGridHeaders = dataGridHeaders;
        _gridHeaderAndSize = gridHeaderAndSize;
        _innerCellHeaderAndSize = innerCellHeaderAndSize;
        _defaultFileName = defaultFileName;
    }

    /// <summary>
    /// The array itself is returned, so changes made by a caller affect this instance.
    /// </summary>
    public DataValuesWithPosition[] ValuesList => _valuesList;
    public DataGridHeaders DataGridHeaders => _dataGridHeaders;
    public DataGridHeaderAndSize GridHeaderAndSize => _gridHeaderAndSize;
    public DataGridHeaderAndSize InnerCellHeaderAndSize => _innerCellHeaderAndSize;
    public string DefaultFileName => _defaultFileName;
}
