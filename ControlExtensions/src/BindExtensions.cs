/*
 * Keeps one live binding per observable value: each new value disposes the previous binding before
 * creating the next, and disposing the result ends the subscription and then disposes the last
 * binding.
 */
using System.Reactive.Disposables;

namespace ControlExtensions;

public static class BindExtensions
{
    public static IDisposable BindFromObservable<T>(this IObservable<T> observable, Func<T, IDisposable> createBind)
    {
        var bind = Disposable.Empty;

        return new CompositeDisposable
        (
            observable.SubscribeWithCatch(value =>
            {
                bind.Dispose();
                bind = createBind.Invoke(value);
            }),
            Disposable.Create(() =>
            {
                bind.Dispose();
            })
        );
    }
}
