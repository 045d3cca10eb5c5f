using System.Reactive.Linq;

namespace System.Windows.Controls.Primitives.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class TextBoxBaseEventExtensions
{
    public static IObservable<System.Reactive.EventPattern<TextChangedEventArgs>> TextChangedAsObservable(this TextBoxBase source) => Observable.FromEventPattern<TextChangedEventHandler, TextChangedEventArgs>(h => source.TextChanged += h, h => source.TextChanged -= h);
}
