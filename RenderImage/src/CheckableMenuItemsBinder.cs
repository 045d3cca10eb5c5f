/*
 * Binds a property to a set of menu items in both directions. A value change checks only the item
 * whose value equals it and unchecks the rest. Checking or unchecking an item by hand sets the
 * property to that item's value.
 */
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using ControlExtensions;
using ReactiveUtility;

namespace RenderImage;

public static class CheckableMenuItemsBinder
{
    public static IDisposable BindCheckableMenuItems<T>(
        this IReactiveProperty<T> property,
        params IEnumerable<(MenuItem, T)> items)
        where T : class
    {
        var lockScope = new LockScope();
        
        return new System.Reactive.Disposables.CompositeDisposable(
            property.ValueChangedAsObservable().SubscribeWithCatch(v =>
            {
                // The lock marks these programmatic IsChecked changes, so the item observables
                // below ignore them and don't write back into the property.
                using var _ = lockScope.CreateLockScope();
                foreach (var (m, i) in items)
                {
                    m.IsChecked = v.Equals(i);
                }
            }),
            items.Select(t => t.Item1.CheckOrUnCheckObservable().Where(_ => !lockScope.Lock).Select(_ => t.Item2))
                .Merge()
                .SubscribeWithCatch(property.SetValue));
    }
}
