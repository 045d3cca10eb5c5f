/*
 * Turns listable items into controls paired with their bindings. CreateControlAndBind calls each
 * item's CreateControlAndBind once, in order, and wraps each control with its item and binding. It
 * then hands these pairs, together with the source items, to ListableItemControlAndBinds.
 * CreateCheckableControlAndBinds feeds it checkable items built from a dictionary that maps each
 * item to its initial check state.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlExtensions;

public static class ControlAndBindFactory 
{
    public static ListableItemControlAndBinds<IListableItem<T, IDisposable>, T, IDisposable> CreateCheckableControlAndBinds<T>
    (
        Dictionary<T, bool> defaultSettingsWithCheck,
        Func<T, string> getName
    ) where T : class
    {
        var itemsFactory = new CheckableItemFactory<T>();

        return CreateControlAndBind
        (
            itemsFactory.CreateItems
            (
                defaultSettingsWithCheck.Select(p => p.Key).ToArray(),
                defaultSettingsWithCheck.Select(p => new CheckWith<T>(p.Key, p.Value)).ToArray(),
                getName
            )
        );
    }
    
    public static ListableItemControlAndBinds<TListable, T, TBind> CreateControlAndBind<T, TListable, TBind>(ListableItems<T, TListable, TBind> listableItems)
        where TListable : IListableItem<T, TBind>
        where TBind : IDisposable
    {
        return new ListableItemControlAndBinds<TListable, T, TBind>(listableItems.Items.Select(item =>
        {
            var (control, bind) = item.CreateControlAndBind();
            return new ControlAndBind<Control, PropertyAndBind<TListable, TBind>>(control,
                new PropertyAndBind<TListable, TBind>(item, bind));
        }).ToArray(), listableItems);
    }
}
