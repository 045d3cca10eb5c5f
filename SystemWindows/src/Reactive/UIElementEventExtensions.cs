/*
 * Turns UIElement keyboard, focus, mouse and drop events into Rx streams, one handler per
 * subscription. The handlers are added with plain +=, so they do not see routed events already
 * marked handled. A subscriber runs before the handler returns, so setting Handled there, as
 * ImageRenderControl does for the preview wheel, changes how the event routes on.
 */
using System.Reactive.Linq;
using System.Windows.Input;

namespace System.Windows.Reactive;

/// <summary>
/// Each method returns a cold observable: the handler is attached when a subscriber arrives and
/// detached when that subscription is disposed.
/// </summary>
public static class UIElementEventExtensions
{
    /// <summary>
    /// Bubbles up from the focused element, and controls such as a TextBox may mark some keys
    /// handled first, so PreviewKeyDown is the way to see those.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<KeyEventArgs>> KeyDownAsObservable(this UIElement source) => Observable.FromEventPattern<KeyEventHandler, KeyEventArgs>(h => source.KeyDown += h, h => source.KeyDown -= h);

    /// <summary>
    /// Tunnels down before KeyDown, and setting Handled here keeps the key from the bubbling
    /// KeyDown handlers.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<KeyEventArgs>> PreviewKeyDownAsObservable(this UIElement source) => Observable.FromEventPattern<KeyEventHandler, KeyEventArgs>(h => source.PreviewKeyDown += h, h => source.PreviewKeyDown -= h);

    /// <summary>
    /// Bubbles, so a subscription on a parent also fires when any child loses focus; the args'
    /// OriginalSource tells which one.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> LostFocusAsObservable(this UIElement source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.LostFocus += h, h => source.LostFocus -= h);

    public static IObservable<System.Reactive.EventPattern<MouseButtonEventArgs>> MouseDownAsObservable(this UIElement source) => Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => source.MouseDown += h, h => source.MouseDown -= h);

    public static IObservable<System.Reactive.EventPattern<MouseButtonEventArgs>> MouseLeftButtonDownAsObservable(this UIElement source) => Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => source.MouseLeftButtonDown += h, h => source.MouseLeftButtonDown -= h);

    public static IObservable<System.Reactive.EventPattern<MouseButtonEventArgs>> MouseUpAsObservable(this UIElement source) => Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => source.MouseUp += h, h => source.MouseUp -= h);

    public static IObservable<System.Reactive.EventPattern<MouseEventArgs>> MouseMoveAsObservable(this UIElement source) => Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(h => source.MouseMove += h, h => source.MouseMove -= h);

    /// <summary>
    /// Raised directly on the element the pointer leaves and not routed, so a parent does not get
    /// it when the pointer leaves a child.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<MouseEventArgs>> MouseLeaveAsObservable(this UIElement source) => Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(h => source.MouseLeave += h, h => source.MouseLeave -= h);

    /// <summary>
    /// Tunnels from the root first, so it sees clicks that child controls such as buttons mark
    /// handled in the bubbling MouseDown.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<MouseButtonEventArgs>> PreviewMouseDownAsObservable(this UIElement source) => Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => source.PreviewMouseDown += h, h => source.PreviewMouseDown -= h);

    public static IObservable<System.Reactive.EventPattern<MouseButtonEventArgs>> PreviewMouseLeftButtonDownAsObservable(this UIElement source) => Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => source.PreviewMouseLeftButtonDown += h, h => source.PreviewMouseLeftButtonDown -= h);

    public static IObservable<System.Reactive.EventPattern<MouseButtonEventArgs>> PreviewMouseLeftButtonUpAsObservable(this UIElement source) => Observable.FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(h => source.PreviewMouseLeftButtonUp += h, h => source.PreviewMouseLeftButtonUp -= h);

    public static IObservable<System.Reactive.EventPattern<MouseEventArgs>> PreviewMouseMoveAsObservable(this UIElement source) => Observable.FromEventPattern<MouseEventHandler, MouseEventArgs>(h => source.PreviewMouseMove += h, h => source.PreviewMouseMove -= h);

    /// <summary>
    /// Fires only over elements whose AllowDrop is true, and the dropped data is in the args' Data
    /// property.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<DragEventArgs>> DropAsObservable(this UIElement source) => Observable.FromEventPattern<DragEventHandler, DragEventArgs>(h => source.Drop += h, h => source.Drop -= h);
}
