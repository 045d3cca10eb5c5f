using System.Reactive.Linq;

namespace System.Windows.Controls.Primitives.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class ButtonBaseEventExtensions
{
    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> ClickAsObservable(this ButtonBase source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Click += h, h => source.Click -= h);
}
