/*
 * Wraps the Navigating, Navigated and LoadCompleted events of a WebBrowser as Rx observables
 * through Observable.FromEventPattern. A handler is attached only when a subscription starts and
 * is removed when it is disposed.
 */
using System.Reactive.Linq;
using System.Windows.Navigation;

namespace System.Windows.Controls.Reactive;

public static class WebBrowserEventExtensions
{
    #region [Public] WebBrowser > FromEventPattern
    #region [Events] Navigating/Navigated/LoadCompleted
    /// <summary>
    /// Setting Cancel on the args only stops navigation if it happens inside OnNext while the event
    /// is being raised; an observer moved to another scheduler acts too late.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<NavigatingCancelEventArgs>> NavigatingAsObservable(this WebBrowser source) => Observable.FromEventPattern<NavigatingCancelEventHandler, NavigatingCancelEventArgs>(h => source.Navigating += h, h => source.Navigating -= h);

    public static IObservable<System.Reactive.EventPattern<NavigationEventArgs>> NavigatedAsObservable(this WebBrowser source) => Observable.FromEventPattern<NavigatedEventHandler, NavigationEventArgs>(h => source.Navigated += h, h => source.Navigated -= h);

    public static IObservable<System.Reactive.EventPattern<NavigationEventArgs>> LoadCompletedAsObservable(this WebBrowser source) => Observable.FromEventPattern<LoadCompletedEventHandler, NavigationEventArgs>(h => source.LoadCompleted += h, h => source.LoadCompleted -= h);
    #endregion
    #endregion
}
