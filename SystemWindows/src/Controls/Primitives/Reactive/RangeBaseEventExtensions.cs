using System.Reactive.Linq;

namespace System.Windows.Controls.Primitives.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class RangeBaseEventExtensions
{
    public static IObservable<System.Reactive.EventPattern<RoutedPropertyChangedEventArgs<double>>> ValueChangedAsObservable(this RangeBase source) => Observable.FromEventPattern<RoutedPropertyChangedEventHandler<double>, RoutedPropertyChangedEventArgs<double>>(h => source.ValueChanged += h, h => source.ValueChanged -= h);
}
