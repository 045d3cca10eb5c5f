/*
 * Wraps the Application's lifetime, activation, session-end, unhandled-exception and navigation
 * events as Rx observables, one extension method per event. Each passes
 * Observable.FromEventPattern lambdas that add and remove a handler on the given application.
 * Handlers exist only while a subscription is open, and no stream completes by itself. Events
 * raised before subscribing are not replayed.
 */
using System.Reactive.Linq;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace System.Windows.Reactive;

public static class ApplicationEventExtensions
{
    #region [Public] Application > FromEventPattern
    #region [Events] Startup/Exit
    /// <summary>
    /// Startup is raised once, when Run begins, so a subscription made after that point receives
    /// nothing.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<StartupEventArgs>> StartupAsObservable(this Application source) => Observable.FromEventPattern<StartupEventHandler, StartupEventArgs>(h => source.Startup += h, h => source.Startup -= h);

    public static IObservable<System.Reactive.EventPattern<ExitEventArgs>> ExitAsObservable(this Application source) => Observable.FromEventPattern<ExitEventHandler, ExitEventArgs>(h => source.Exit += h, h => source.Exit -= h);
    #endregion

    #region [Events] Activated/Deactivated/SessionEnding
    public static IObservable<System.Reactive.EventPattern<EventArgs>> ActivatedAsObservable(this Application source) => Observable.FromEventPattern<EventHandler, EventArgs>(h => source.Activated += h, h => source.Activated -= h);

    public static IObservable<System.Reactive.EventPattern<EventArgs>> DeactivatedAsObservable(this Application source) => Observable.FromEventPattern<EventHandler, EventArgs>(h => source.Deactivated += h, h => source.Deactivated -= h);

    /// <summary>
    /// Setting Cancel on the args to keep the session from ending must happen synchronously in
    /// OnNext, before the event returns.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<SessionEndingCancelEventArgs>> SessionEndingAsObservable(this Application source) => Observable.FromEventPattern<SessionEndingCancelEventHandler, SessionEndingCancelEventArgs>(h => source.SessionEnding += h, h => source.SessionEnding -= h);
    #endregion

    #region [Events] DispatcherUnhandledException
    /// <summary>
    /// Marking the args Handled tells the dispatcher the exception was dealt with. This works only
    /// if done inside OnNext while the event is still being raised.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<DispatcherUnhandledExceptionEventArgs>> DispatcherUnhandledExceptionAsObservable(this Application source) => Observable.FromEventPattern<DispatcherUnhandledExceptionEventHandler, DispatcherUnhandledExceptionEventArgs>(h => source.DispatcherUnhandledException += h, h => source.DispatcherUnhandledException -= h);
    #endregion

    #region [Events] Navigating/Navigated/NavigationProgress/NavigationFailed/LoadCompleted/NavigationStopped/FragmentNavigation
    /// <summary>
    /// As with the other cancelable args here, Cancel must be set synchronously in OnNext to stop
    /// the navigation.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<NavigatingCancelEventArgs>> NavigatingAsObservable(this Application source) => Observable.FromEventPattern<NavigatingCancelEventHandler, NavigatingCancelEventArgs>(h => source.Navigating += h, h => source.Navigating -= h);

    public static IObservable<System.Reactive.EventPattern<NavigationEventArgs>> NavigatedAsObservable(this Application source) => Observable.FromEventPattern<NavigatedEventHandler, NavigationEventArgs>(h => source.Navigated += h, h => source.Navigated -= h);

    public static IObservable<System.Reactive.EventPattern<NavigationProgressEventArgs>> NavigationProgressAsObservable(this Application source) => Observable.FromEventPattern<NavigationProgressEventHandler, NavigationProgressEventArgs>(h => source.NavigationProgress += h, h => source.NavigationProgress -= h);

    /// <summary>
    /// Setting Handled on these args in OnNext stops the failure from being raised further as an
    /// exception.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<NavigationFailedEventArgs>> NavigationFailedAsObservable(this Application source) => Observable.FromEventPattern<NavigationFailedEventHandler, NavigationFailedEventArgs>(h => source.NavigationFailed += h, h => source.NavigationFailed -= h);

    public static IObservable<System.Reactive.EventPattern<NavigationEventArgs>> LoadCompletedAsObservable(this Application source) => Observable.FromEventPattern<LoadCompletedEventHandler, NavigationEventArgs>(h => source.LoadCompleted += h, h => source.LoadCompleted -= h);

    public static IObservable<System.Reactive.EventPattern<NavigationEventArgs>> NavigationStoppedAsObservable(this Application source) => Observable.FromEventPattern<NavigationStoppedEventHandler, NavigationEventArgs>(h => source.NavigationStopped += h, h => source.NavigationStopped -= h);

    public static IObservable<System.Reactive.EventPattern<FragmentNavigationEventArgs>> FragmentNavigationAsObservable(this Application source) => Observable.FromEventPattern<FragmentNavigationEventHandler, FragmentNavigationEventArgs>(h => source.FragmentNavigation += h, h => source.FragmentNavigation -= h);
    #endregion
    #endregion
}
