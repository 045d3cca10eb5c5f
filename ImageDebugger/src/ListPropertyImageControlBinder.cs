/*
 * Builds the per-file cells of an image list grid and hands them to a layout allocator.
 * SetFilePropertyBind tears down the previous bind and creates a fresh inner Grid. Bind makes one
 * container control per file entry and lets the allocator chosen by the layout properties place
 * them, keyed by each file's path from root. Each container rebuilds its content control whenever
 * that file's content property changes. Until real content exists, a cell shows the control that
 * sat at the same index in the previous bind, or a loading placeholder.
 */
using ControlExtensions;
using DataKeyValue;
using FileInterface;
using ImageInterface;
using ReactiveUtility;
using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;

namespace ImageDebugger;

public static class ListPropertyImageControlBinder
{
    public static void SetFilePropertyBind(
        ReactiveProperty<CompositeFileListPropertyBind> fileBind,
        CurrentPathProperty<DisplayFilePath> currentPathProperty,
        FileContentPropertySet property,
        Grid gridImageList,
        CellLayoutProperties cellLayoutProperties)
    {
        // The current controls must be read before the old bind is disposed, because they are
        // reused by index as placeholders. That way cells keep showing old content instead of
        // flashing a loading control while new content loads.
        var previousControls = (fileBind.Value?.GetCurrentControls()
            ?? Array.Empty<FileContentContainerControl>()).Select(c => c.CurrentControl)
            .ToArray();
        fileBind.Value?.Dispose();
        gridImageList.Children.Clear();
        var grid = new Grid();
        gridImageList.Children.Add(grid);
        fileBind.SetValue(Bind(
            grid,
            property,
            currentPathProperty,
            cellLayoutProperties,
            previousControls));
    }

    private static CompositeFileListPropertyBind Bind(
        Grid grid,
        FileContentPropertySet property,
        CurrentPathProperty<DisplayFilePath> currentPath,
        CellLayoutProperties cellLayoutProperties,
        UIElement[] previousControls)
    {
        // Creates one bindable control per file entry, in order, so index i here lines up with
        // previousControls[i] and FileContentProperties[i].
        var bindableControls = Enumerable.Range(0, property.FileContentProperties.Length)
            .Select(index => CreateFileControlAndBind(
                property.FileContentProperties,
                index,
                previousControls,
                cellLayoutProperties.HeaderVisible,
                cellLayoutProperties.ShowFileContentBorder)).ToArray();
        // Re-runs the allocation each time the allocator property changes. The cell set is fixed
        // for this bind, so it is wrapped in a property that never changes. Both the cell key and
        // the single-cell selection key are the display path.
        var allocate = cellLayoutProperties.AllocatorProperty.ToReadonlyReactivePropertyForDisposable(
            allocator => allocator.BindAllocate<
                    FileContentContainerControl,
                    FileLoadingBind,
                    DisplayFilePath,
                    DisplayFilePath>(
                new NullReadonlyReactiveProperty<BindableControlWithProperty<FileContentContainerControl, FileLoadingBind, DisplayFilePath>[]>(bindableControls),
                grid,
                cellLayoutProperties.LayoutProperty,
                new SingleAllocateProperties<DisplayFilePath>(
                    currentPath,
                    cellLayoutProperties.SingleSplitRatio),
                s => s.GetPathFromRoot(),
                b => b));
        return new CompositeFileListPropertyBind(
            property.CellPath,
            grid,
            allocate,
            Disposable.Empty);
    }

    /// <summary>
    /// The container and its header exist at once, but the inner content bind is built only when
    /// the allocator binds the cell.
    /// </summary>
    private static BindableControlWithProperty<FileContentContainerControl, FileLoadingBind, DisplayFilePath> CreateFileControlAndBind(
        FileContentLoadProperty[] fileContentLoadProperties,
        int index,
        UIElement[] previousControls,
        IReadonlyReactiveProperty<bool> headerVisible,
        bool showFileContentBorder)
    {
        var fileContentProperty = fileContentLoadProperties[index];
        var contentContainer = new FileContentContainerControl();
        contentContainer.SetHeader(fileContentProperty.DisplayFilePath.GetPathFromRoot());
        contentContainer.SetBorderVisible(showFileContentBorder);
        return new BindableControlWithProperty<FileContentContainerControl, FileLoadingBind, DisplayFilePath>(
            new BindableControl<FileContentContainerControl, FileLoadingBind>(
                contentContainer,
                () => new FileLoadingBind(
                    fileContentProperty.DisplayFilePath,
                    fileContentProperty.FolderOrFileNodeKey,
                    fileContentProperty.ContentProperty.ToReadonlyReactiveProperty(_ => CreateBindableControl(
                        fileContentLoadProperties,
                        index,
                        contentContainer,
                        previousControls,
                        headerVisible)))),
            fileContentProperty.DisplayFilePath);
    }

    private static BindableControl<UIElement, IFileContentPropertyBind> CreateBindableControl(
        FileContentLoadProperty[] fileContentLoadProperties,
        int index,
        FileContentContainerControl contentContainer,
        UIElement[] previousControls,
        IReadonlyReactiveProperty<bool> headerVisible)
    {
        var loadedProperty = fileContentLoadProperties[index].ContentProperty.Value;
        var bindableFactory = loadedProperty.CreateControl();
        // Index-guarded so a bind with more files than before still works. For example, with two
        // previous controls, index 3 gets null and falls back to a LoadingFileControl.
        var previousControl = previousControls.Length > index ? previousControls[index] : null;
        var bindableControl = bindableFactory
            ?? new BindableControl<UIElement, IFileContentPropertyBind>(
                previousControl ?? new LoadingFileControl(),
                () => new NullFileContentPropertyBind(loadedProperty));
        var displayControl = bindableFactory?.Control ?? previousControl ?? new LoadingFileControl();
        return new BindableControl<UIElement, IFileContentPropertyBind>(
            displayControl,
            () =>
            {
                // The control is added to the container only when bound. The disposal below
                // removes it again, so rebinding on a content change swaps the shown control.
                contentContainer.AddContentControl(displayControl);
                return new FileContentPropertyBindWrapper(
                    bindableControl.Bind(),
                    new CompositeDisposable(
                        contentContainer.Bind(headerVisible),
                        Disposable.Create(() => contentContainer.RemoveContentControl(displayControl))));
            });
    }

    /// <summary>
    /// Adds a container-side cleanup to an inner content bind while forwarding Source and
    /// GetThumbnail unchanged.
    /// </summary>
    private sealed class FileContentPropertyBindWrapper : IFileContentPropertyBind
    {
        private readonly IFileContentPropertyBind _inner;
        private readonly IDisposable _resource;

        public FileContentPropertyBindWrapper(
            IFileContentPropertyBind inner,
            IDisposable resource)
        {
            _inner = inner;
            _resource = resource;
        }

        public void Dispose()
        {
            // Disposes the inner bind first, then the container resources, which unhook the header
            // binding and remove the content control.
            _inner.Dispose();
            _resource.Dispose();
        }

        public IFileContentProperty Source => _inner.Source;

        public DataValue GetThumbnail() => _inner.GetThumbnail();
    }
}
