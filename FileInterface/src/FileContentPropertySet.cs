using ControlExtensions;
using FolderTree;
using ImageInterface;

namespace FileInterface;

/// <summary>
/// The files loaded for one compared cell with their reference properties; it owns and disposes
/// both.
/// </summary>
public class FileContentPropertySet : IDisposable
{
    private readonly CellPath _cellPath;
    private readonly FileContentLoadProperty[] _fileContentProperties;
    private readonly DisposableList<FileReferenceProperty> _referenceProperties;
    private readonly CompositeBindValues _compositeBindValues;

    /// <param name="compositeBindValues">Positions saved before this set, kept for files that have
    /// none of their own yet.</param>
    public FileContentPropertySet(CellPath cellPath, FileContentLoadProperty[] fileContentProperties,
        DisposableList<FileReferenceProperty> referenceProperties, CompositeBindValues compositeBindValues)
    {
        _cellPath = cellPath;
        _fileContentProperties = fileContentProperties;
        _referenceProperties = referenceProperties;
        _compositeBindValues = compositeBindValues;
    }

    public CellPath CellPath => _cellPath;
    public FileContentLoadProperty[] FileContentProperties => _fileContentProperties;

    /// <summary>
    /// Each file's current position replaces the saved one of its content type at its index; files
    /// still loading, and indexes past the last file, keep the saved positions.
    /// </summary>
    public CompositeBindValues GetCurrentCompositeBindValues() =>
        new(Enumerable.Range(0, Math.Max(_fileContentProperties.Length, _compositeBindValues.Count)).Select(i =>
        {
            var values = new Dictionary<string, IContentPosition>(_compositeBindValues.GetBindValues(i));
            var content = i < _fileContentProperties.Length ? _fileContentProperties[i].ContentProperty.Value : null;
            if (content?.GetCurrentValue() is { } position) values[content.ContentTypeName] = position;
            return values;
        }).ToArray());

    /// <summary>
    /// The settings of the files whose content gives one, keyed by file.
    /// </summary>
    public FileAndSettings GetCurrentFileSettings() =>
        new(_fileContentProperties
            .Select(p => (p.FolderOrFileNodeKey, Setting: p.ContentProperty.Value.GetDefaultSetting()))
            .Where(p => p.Setting is not null)
            .ToDictionary(p => p.FolderOrFileNodeKey, p => p.Setting!));

    /// <summary>
    /// The contents are disposed before the references they subscribe to.
    /// </summary>
    public void Dispose()
    {
        foreach (var property in _fileContentProperties)
        {
            property.Dispose();
        }

        _referenceProperties.Dispose();
    }
}
