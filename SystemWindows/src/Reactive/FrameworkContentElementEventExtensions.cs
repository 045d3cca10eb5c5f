/*
 * Wraps FrameworkContentElement events as Rx observables: the binding transfer, lifetime, tooltip
 * and context menu events. Each method passes Observable.FromEventPattern lambdas that add and
 * remove a handler on the given element, so a handler lives only as long as a subscription. Routed
 * events arrive through their CLR wrappers, which add handlers that skip events already marked
 * handled.
 */
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace System.Windows.Reactive;

public static class FrameworkContentElementEventExtensions
{
    #region [Public] FrameworkContentElement > FromEventPattern
    #region [Events] TargetUpdated/SourceUpdated
    /// <summary>
    /// TargetUpdated and SourceUpdated are raised only for bindings with NotifyOnTargetUpdated or
    /// NotifyOnSourceUpdated set. Both events use the generic EventHandler delegate, which is why
    /// it is named as the handler type.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<DataTransferEventArgs>> TargetUpdatedAsObservable(this FrameworkContentElement source) => Observable.FromEventPattern<EventHandler<DataTransferEventArgs>, DataTransferEventArgs>(h => source.TargetUpdated += h, h => source.TargetUpdated -= h);

    public static IObservable<System.Reactive.EventPattern<DataTransferEventArgs>> SourceUpdatedAsObservable(this FrameworkContentElement source) => Observable.FromEventPattern<EventHandler<DataTransferEventArgs>, DataTransferEventArgs>(h => source.SourceUpdated += h, h => source.SourceUpdated -= h);
    #endregion

    #region [Events] Initialized/Loaded/Unloaded
    public static IObservable<System.Reactive.EventPattern<EventArgs>> InitializedAsObservable(this FrameworkContentElement source) => Observable.FromEventPattern<EventHandler, EventArgs>(h => source.Initialized += h, h => source.Initialized -= h);

    /// <summary>
    /// Loaded and Unloaded can fire more than once if the element is removed from and re-added to a
    /// tree, so the stream may yield repeated values.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> LoadedAsObservable(this FrameworkContentElement source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Loaded += h, h => source.Loaded -= h);

    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> UnloadedAsObservable(this FrameworkContentElement source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Unloaded += h, h => source.Unloaded -= h);
    #endregion

    #region [Events] ToolTipOpening/ToolTipClosing/ContextMenuOpening/ContextMenuClosing
    public static IObservable<System.Reactive.EventPattern<ToolTipEventArgs>> ToolTipOpeningAsObservable(this FrameworkContentElement source) => Observable.FromEventPattern<ToolTipEventHandler, ToolTipEventArgs>(h => source.ToolTipOpening += h, h => source.ToolTipOpening -= h);

    public static IObservable<System.Reactive.EventPattern<ToolTipEventArgs>> ToolTipClosingAsObservable(this FrameworkContentElement source) => Observable.FromEventPattern<ToolTipEventHandler, ToolTipEventArgs>(h => source.ToolTipClosing += h, h => source.ToolTipClosing -= h);

    /// <summary>
    /// Setting Handled on the args inside OnNext keeps the context menu from opening. An observer
    /// on another scheduler runs after the menu has already opened.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<ContextMenuEventArgs>> ContextMenuOpeningAsObservable(this FrameworkContentElement source) => Observable.FromEventPattern<ContextMenuEventHandler, ContextMenuEventArgs>(h => source.ContextMenuOpening += h, h => source.ContextMenuOpening -= h);

    public static IObservable<System.Reactive.EventPattern<ContextMenuEventArgs>> ContextMenuClosingAsObservable(this FrameworkContentElement source) => Observable.FromEventPattern<ContextMenuEventHandler, ContextMenuEventArgs>(h => source.ContextMenuClosing += h, h => source.ContextMenuClosing -= h);
    #endregion
    #endregion
}
