using System.Reactive.Linq;

namespace System.Windows.Controls.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class MenuItemEventExtensions
{
    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> ClickAsObservable(this MenuItem source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Click += h, h => source.Click -= h);

    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> CheckedAsObservable(this MenuItem source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Checked += h, h => source.Checked -= h);

    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> UncheckedAsObservable(this MenuItem source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Unchecked += h, h => source.Unchecked -= h);
}
