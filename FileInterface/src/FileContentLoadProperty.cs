using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Runtime.ExceptionServices;
using ControlExtensions;
using FolderTree;
using ImageInterface;
using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// One file of a compared cell. Its content starts as the loading state and is replaced by what
/// the loader reads, which runs off the calling thread.
/// </summary>
public class FileContentLoadProperty : IDisposable
{
    private readonly DisplayFilePath _displayFilePath;
    private readonly FolderOrFileNodeKey _folderOrFileNodeKey;
    private readonly ReactivePropertyForDisposable<IFileContentProperty> _contentProperty;
    /// <summary>
    /// Guards _disposed against the loader's result arriving while this object is disposed.
    /// </summary>
    private readonly object _disposeLock = new();
    private bool _disposed;

    public FileContentLoadProperty(DisplayFilePath displayFilePath, Func<IFileContentProperty> load, FolderOrFileNodeKey folderOrFileNodeKey)
    {
        _displayFilePath = displayFilePath;
        _folderOrFileNodeKey = folderOrFileNodeKey;
        _contentProperty = new ReactivePropertyForDisposable<IFileContentProperty>(new LoadingFileContentProperty());
        // The result is published on the creating thread's context (the UI thread in the app), so
        // subscribers never run on the worker; without a context it is published from the worker.
        // A loader's exception is rethrown inside SubscribeWithCatch, which shows it in the error
        // window as every other handler's is.
        var context = SynchronizationContext.Current;
        var loaded = Observable.Start(load, TaskPoolScheduler.Default);
        (context is null ? loaded : loaded.ObserveOn(context))
            .Subscribe(Publish, e => Observable.Return(e).SubscribeWithCatch(ExceptionDispatchInfo.Throw));
    }

    /// <summary>
    /// A result that arrives after Dispose is released here, since nothing else owns it.
    /// </summary>
    private void Publish(IFileContentProperty content)
    {
        lock (_disposeLock)
        {
            if (_disposed) content.Dispose();
            else _contentProperty.SetValue(content);
        }
    }

    public DisplayFilePath DisplayFilePath => _displayFilePath;
    public FolderOrFileNodeKey FolderOrFileNodeKey => _folderOrFileNodeKey;
    public IReadonlyReactiveProperty<IFileContentProperty> ContentProperty => _contentProperty;

    public void Dispose()
    {
        lock (_disposeLock)
        {
            if (_disposed) return;
            _disposed = true;
            _contentProperty.Dispose();
        }
    }
}
