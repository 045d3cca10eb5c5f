/*
 * Exposes a DispatcherTimer's Tick as an observable; subscribing attaches a handler and disposing
 * the subscription detaches it.
 */
using System.Reactive.Linq;
using System.Windows.Threading;

namespace ImageDebugger;

public static class DispatcherTimerExtensions
{
	public static IObservable<System.Reactive.EventPattern<EventArgs>> TickAsObservable(this DispatcherTimer source) =>
		Observable.FromEventPattern<EventHandler, EventArgs>(h => source.Tick += h, h => source.Tick -= h);
}
