/*
 * Reactive helpers for view code: a subscription that reports failures in a modal error window, a
 * projection to Unit, and a throttle that delivers on the caller's synchronization context.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;

namespace ControlExtensions;

public static class ObservableViewExtensions
{
    public static IDisposable SubscribeWithCatch<T>(this IObservable<T> observable, Action<T> action)
    {
        return observable.Subscribe(p =>
        {
            // Catching here keeps the subscription alive, so the error text is shown and later
            // values are still handled.
            try
            {
                action(p);
            }
            catch (Exception e)
            {
                var window = new UnExpectedErrorWindow();
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                using (window.Bind(e.ToString()))
                {
                    window.ShowDialog();
                }
            }
        });
    }

    public static IObservable<Unit> ToUnit<T>(this IObservable<T> observable)
    {
        return observable.Select(_ => Unit.Default);
    }

    public static IObservable<T> ThrottleWithCurrent<T>(this IObservable<T> observable, TimeSpan timeSpan)
    {
        return observable
            .Throttle(timeSpan)
            .ObserveOn(SynchronizationContext.Current ?? throw new InvalidOperationException());
    }
}
