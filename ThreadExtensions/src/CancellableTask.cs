/*
 * Runs a computation on a thread-pool thread with a cancellation token, then queues a callback on
 * the WPF application dispatcher. The callback passes the result to the UI action, or disposes it
 * (if IDisposable) when cancellation was requested in the meantime. Dispose cancels the token,
 * waits for the background work and rethrows any failure unwrapped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DebugUtils;

namespace ThreadExtensions;

public class CancellableTask<T> : IDisposable
{
    private readonly Task _task;
    private readonly CancellationTokenSource _cancellationTokenSource;
    private bool _isDisposed;
    private readonly object _constructionStackTrace = new();

    public CancellableTask(Func<CancellationToken, T> getResult, Action<T> uiUpdateAction)
    {
        _cancellationTokenSource = new CancellationTokenSource();
        _task = Task.Run(() =>
        {
            try
            {
                // Get the result on a background thread
                var result = getResult(_cancellationTokenSource.Token);

                try
                {
                    // Call uiUpdateAction on the UI thread
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        // Checked on the UI thread, so cancelling after the result is computed but
                        // before this callback runs still keeps uiUpdateAction from receiving it.
                        if (_cancellationTokenSource.IsCancellationRequested)
                        {
                            // If cancelled, dispose the object returned by getResult
                            (result as IDisposable)?.Dispose();
                        }

                        else
                        {
                            // Handle the result
                            uiUpdateAction(result);
                        }

                    });
                }
                catch(Exception)
                {
                    (result as IDisposable)?.Dispose();
                    // The result never reached the dispatcher, so it is disposed here; the
                    // rethrown exception faults the task and reappears in Dispose.
                    throw;
                }
            }
            catch (OperationCanceledException)
            {
                // Task was canceled, do nothing
            }
        });
    }

    public void Dispose()
    {
        // Later calls stop here, so cancelling, waiting and disposing happen at most once.
        if (_isDisposed)
        {
            return;
        }

        _isDisposed = true;
       
        // Cancel before the task completes
        _cancellationTokenSource.Cancel();
        
        // Wait for task and handle exceptions
        TaskExceptionExtension.ConvertAggregateException(() => _task.Wait());

        // Dispose resources
        _task.Dispose();
        _cancellationTokenSource.Dispose();
        
        GC.SuppressFinalize(this);
    }
    
    ~CancellableTask()
    {
        DebugUtility.UnexpectedFinalizeCall(typeof(CancellableTask<T>),
            _constructionStackTrace);
    }
}
