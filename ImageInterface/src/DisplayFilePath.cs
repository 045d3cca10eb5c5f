/*
 * Stores a file path, the root folder it was opened under, and a flag for showing the folder part,
 * all as required data-contract members. Equality needs all three fields equal and the same
 * runtime type, and the hash is built from the same three fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace ImageInterface;

[DataContract(Name = "DisplayFilePath", Namespace = "")]
public class DisplayFilePath
{
    [DataMember(Name = "FullPath", IsRequired = true)]
    private readonly string _fullPath;

    [DataMember(Name = "RootFolder", IsRequired = true)]
    private readonly string _rootFolder;

    [DataMember(Name = "ShowFolderPath", IsRequired = true)]
    private readonly bool _showFolderPath;

    public DisplayFilePath(string fullPath, string rootFolder, bool showFolderPath)
    {
        _fullPath = fullPath;
        _rootFolder = rootFolder;
        _showFolderPath = showFolderPath;
    }

    public bool ShowFolderPath => _showFolderPath;
    /// <summary>
    /// Takes the last segment of the root folder, e.g. "b" for "a\b".
    /// </summary>
    public string FolderName => Path.GetFileName(_rootFolder);
    public string RootFolder => _rootFolder;

    public string GetPathFromRoot()
    {
        // If the path lies under the root, the root's length in characters is skipped and
        // backslashes at either end are trimmed, e.g. "img\a\b.png" under "img" gives "\a\b.png"
        // and then "a\b.png". Any other path is returned unchanged.
        if (_fullPath.StartsWith(_rootFolder))
        {
            return new string(_fullPath.Skip(_rootFolder.Length).ToArray()).Trim('\\');
        }

        return _fullPath;
    }

    protected bool Equals(DisplayFilePath other)
    {
        return _fullPath == other._fullPath && _rootFolder == other._rootFolder && _showFolderPath == other._showFolderPath;
    }

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((DisplayFilePath)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(_fullPath, _rootFolder, _showFolderPath);
    }
}
