/*
 * Turns FrameworkElement events into Rx streams of sender and args. Each subscription adds its own
 * handler, and no scheduler is given, so each value reaches the subscriber inside the WPF handler
 * on the element's own thread, in the order WPF raises the events.
 */
using System.Reactive.Linq;
using System.Windows.Controls;

namespace System.Windows.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class FrameworkElementEventExtensions
{
    /// <summary>
    /// ImageRenderControl subscribes to this on the scroll viewer and on the region canvas, to
    /// refit the zoom and to redraw the regions after layout changes their size.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<SizeChangedEventArgs>> SizeChangedAsObservable(this FrameworkElement source) => Observable.FromEventPattern<SizeChangedEventHandler, SizeChangedEventArgs>(h => source.SizeChanged += h, h => source.SizeChanged -= h);

    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> LoadedAsObservable(this FrameworkElement source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Loaded += h, h => source.Loaded -= h);

    /// <summary>
    /// The subscriber runs inside the handler, so setting Handled on the args there stops the
    /// context menu from opening.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<ContextMenuEventArgs>> ContextMenuOpeningAsObservable(this FrameworkElement source) => Observable.FromEventPattern<ContextMenuEventHandler, ContextMenuEventArgs>(h => source.ContextMenuOpening += h, h => source.ContextMenuOpening -= h);

    public static IObservable<System.Reactive.EventPattern<ContextMenuEventArgs>> ContextMenuClosingAsObservable(this FrameworkElement source) => Observable.FromEventPattern<ContextMenuEventHandler, ContextMenuEventArgs>(h => source.ContextMenuClosing += h, h => source.ContextMenuClosing -= h);
}
