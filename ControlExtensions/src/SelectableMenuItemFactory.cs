/*
 * Creates a checkable menu item and ties its header and checked state to reactive properties.
 * Changes to the properties update the item. Any check or uncheck made through the menu writes
 * true back to the property, not the item's new state.
 */
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUtility;

namespace ControlExtensions;

public class SelectableMenuItemFactory : IMenuItemFactory
{
    private readonly IReadonlyReactiveProperty<string> _header;
    private readonly IReactiveProperty<bool> _isChecked;

    public SelectableMenuItemFactory(IReadonlyReactiveProperty<string> header, IReactiveProperty<bool> isChecked)
    {
        _header = header;
        _isChecked = isChecked;
    }

    public MenuItem CreateMenuItem()
    {
        return new MenuItem
        {
            IsCheckable = true,
            HorizontalContentAlignment = HorizontalAlignment.Left,
            VerticalContentAlignment = VerticalAlignment.Center,
        };
    }

    public IDisposable BindMenu(MenuItem menu)
    {
        return new CompositeDisposable(
            _header.ValueChangedAsObservable().SubscribeWithCatch(name => menu.Header = name),
            _isChecked.ValueChangedAsObservable().SubscribeWithCatch(v =>
            {
                // The item is updated only when its state differs, and only then is the enclosing
                // context menu closed.
                if (menu.IsChecked != v)
                {
                    menu.IsChecked = v;
                    ItemsControl? mayBeParentItem = menu.Parent as ItemsControl;
                    while (mayBeParentItem is MenuItem mi) mayBeParentItem = mi.Parent as ItemsControl;

                    if (mayBeParentItem is ContextMenu contextMenu) contextMenu.IsOpen = false;
                }
            }),
            menu.CheckOrUnCheckObservable().SubscribeWithCatch(_ => _isChecked.SetValue(true))
        );
    }
}
