/*
 * Wraps the expand, collapse, select and unselect events of a TreeViewItem as Rx observables
 * through Observable.FromEventPattern. A handler is added to the item when a subscription starts
 * and removed when it is disposed, so the lambdas keep the item referenced while the subscription
 * lasts.
 */
using System.Reactive.Linq;

namespace System.Windows.Controls.Reactive;

public static class TreeViewItemEventExtensions
{
    #region [Public] TreeViewItem > FromEventPattern
    #region [Events] Expanded/Collapsed
    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> ExpandedAsObservable(this TreeViewItem source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Expanded += h, h => source.Expanded -= h);

    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> CollapsedAsObservable(this TreeViewItem source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Collapsed += h, h => source.Collapsed -= h);
    #endregion

    #region [Events] Selected/Unselected
    /// <summary>
    /// Selected and Unselected are routed events that bubble, so a parent item's stream also sees
    /// its descendants. The EventPattern sender is the item subscribed to, while the args'
    /// OriginalSource identifies the item whose state changed.
    /// </summary>
    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> SelectedAsObservable(this TreeViewItem source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Selected += h, h => source.Selected -= h);

    public static IObservable<System.Reactive.EventPattern<RoutedEventArgs>> UnselectedAsObservable(this TreeViewItem source) => Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => source.Unselected += h, h => source.Unselected -= h);
    #endregion
    #endregion
}
