using ControlExtensions;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// The content a compared file is measured against: the file at the same index of the reference
/// set, or null when the reference set is missing or has no file at that index.
/// </summary>
public class FileReferenceProperty : IDisposable
{
    private readonly IReadonlyReactiveProperty<IFileContentProperty?> _contentProperty;

    private FileReferenceProperty(IReadonlyReactiveProperty<FileContentPropertySet?> referenceFileProperty, int index)
    {
        // Follows the reference set and, inside it, the content of the file at this index, which
        // changes again when that file finishes loading.
        _contentProperty = referenceFileProperty
            .ToReadonlyReactiveProperty(set => set?.FileContentProperties.ElementAtOrDefault(index)?.ContentProperty)
            .ToSingleReadonlyNullable();
    }

    public IReadonlyReactiveProperty<IFileContentProperty?> ContentProperty => _contentProperty;

    /// <summary>
    /// One reference property per compared file, in index order.
    /// </summary>
    public static DisposableList<FileReferenceProperty> CreateReferenceProperties(
        IReadonlyReactiveProperty<FileContentPropertySet?> referenceFileProperty, int count) =>
        new(Enumerable.Range(0, count).Select(i => new FileReferenceProperty(referenceFileProperty, i)));

    public void Dispose() => _contentProperty.Dispose();
}
