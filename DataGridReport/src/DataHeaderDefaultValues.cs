/*
 * Two read-only flags for whether folder headers and file headers are shown.
 */
namespace DataGridReport;

public class DataHeaderDefaultValues
{
    private readonly bool _showFolderHeader;
    private readonly bool _showFileHeader;

    public DataHeaderDefaultValues(bool showFolderHeader, bool showFileHeader)
    {
        _showFolderHeader = showFolderHeader;
        _showFileHeader = showFileHeader;
    }

    public bool ShowFolderHeader => _showFolderHeader;
    public bool ShowFileHeader => _showFileHeader;
}
