using System.Runtime.Serialization;
using FolderTree;

namespace FileInterface;

/// <summary>
/// Saved per-file settings, keyed by file, handed back to a file when it is loaded again.
/// </summary>
[DataContract(Name = "FileAndSettings", Namespace = "")]
[KnownType(typeof(ImageFileSetting))]
public class FileAndSettings
{
    [DataMember(Name = "Settings", IsRequired = true)]
    private readonly Dictionary<FolderOrFileNodeKey, IFileDefaultSetting> _settings;

    public FileAndSettings(Dictionary<FolderOrFileNodeKey, IFileDefaultSetting> settings)
    {
        _settings = settings;
    }

    /// <summary>
    /// Null when nothing is saved for the file.
    /// </summary>
    public IFileDefaultSetting? GetFileSetting(FolderOrFileNodeKey key) => _settings.TryGetValue(key, out var setting) ? setting : null;

    /// <summary>
    /// A new set holding both; where both hold a file, the other's (newer) setting wins.
    /// </summary>
    public FileAndSettings Merge(FileAndSettings other)
    {
        var merged = new Dictionary<FolderOrFileNodeKey, IFileDefaultSetting>(_settings);
        foreach (var (key, setting) in other._settings)
        {
            merged[key] = setting;
        }

        return new FileAndSettings(merged);
    }

    public static FileAndSettings Empty => new([]);
}
