using System.Reactive.Linq;

namespace System.Windows.Controls.Primitives.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class PopupEventExtensions
{
    public static IObservable<System.Reactive.EventPattern<EventArgs>> OpenedAsObservable(this Popup source) => Observable.FromEventPattern<EventHandler, EventArgs>(h => source.Opened += h, h => source.Opened -= h);

    public static IObservable<System.Reactive.EventPattern<EventArgs>> ClosedAsObservable(this Popup source) => Observable.FromEventPattern<EventHandler, EventArgs>(h => source.Closed += h, h => source.Closed -= h);
}
