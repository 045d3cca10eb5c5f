namespace FileInterface;

/// <summary>
/// Per-file setting saved with a comparison and given back to the file when it is loaded again.
/// </summary>
public interface IFileDefaultSetting
{
}
