using System.Reactive.Linq;

namespace System.Windows.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class WindowEventExtensions
{
    public static IObservable<System.Reactive.EventPattern<EventArgs>> ClosedAsObservable(this Window source) => Observable.FromEventPattern<EventHandler, EventArgs>(h => source.Closed += h, h => source.Closed -= h);

    public static IObservable<System.Reactive.EventPattern<EventArgs>> DeactivatedAsObservable(this Window source) => Observable.FromEventPattern<EventHandler, EventArgs>(h => source.Deactivated += h, h => source.Deactivated -= h);
}
