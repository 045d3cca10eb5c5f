/*
 * Holds the folder header texts, keyed by position, together with the default header display
 * flags.
 */
namespace DataGridReport;

public class DataGridHeaders
{
    private readonly Dictionary<DataCellPosition, string> _folderHeaders;
    private readonly DataHeaderDefaultValues _defaultValues;

    public DataGridHeaders(Dictionary<DataCellPosition, string> folderHeaders, DataHeaderDefaultValues defaultValues)
    {
        _folderHeaders = folderHeaders;
        _defaultValues = defaultValues;
    }

    public Dictionary<DataCellPosition, string> FolderHeaders => _folderHeaders;

    public DataHeaderDefaultValues DefaultValues => _defaultValues;
}
