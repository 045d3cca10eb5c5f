using System.Reactive.Linq;

namespace System.Windows.Controls.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class ScrollViewerEventExtensions
{
    public static IObservable<System.Reactive.EventPattern<ScrollChangedEventArgs>> ScrollChangedAsObservable(this ScrollViewer source) => Observable.FromEventPattern<ScrollChangedEventHandler, ScrollChangedEventArgs>(h => source.ScrollChanged += h, h => source.ScrollChanged -= h);
}
