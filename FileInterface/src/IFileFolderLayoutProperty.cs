using DataGridReport;

namespace FileInterface;

/// <summary>
/// Layout of the file or folder compare view, as far as the exported grid needs it.
/// </summary>
public interface IFileFolderLayoutProperty : IDisposable
{
    DataHeaderDefaultValues GetDataHeaderDefaultValues();
}
