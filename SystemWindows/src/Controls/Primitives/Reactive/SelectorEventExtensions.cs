using System.Reactive.Linq;

namespace System.Windows.Controls.Primitives.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class SelectorEventExtensions
{
    public static IObservable<System.Reactive.EventPattern<SelectionChangedEventArgs>> SelectionChangedAsObservable(this Selector source) => Observable.FromEventPattern<SelectionChangedEventHandler, SelectionChangedEventArgs>(h => source.SelectionChanged += h, h => source.SelectionChanged -= h);
}
