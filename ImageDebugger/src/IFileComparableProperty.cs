/*
 * Groups a file's reactive bind, its reactive content properties and its cell path for comparison.
 */
using FileInterface;
using FolderTree;
using ReactiveUtility;

namespace ImageDebugger;

public interface IFileComparableProperty
{
    ReactiveProperty<CompositeFileListPropertyBind> FileBind { get; }

    IReadonlyReactiveProperty<FileContentPropertySet> FileProperty { get; }

    CellPath Path { get; }
}
