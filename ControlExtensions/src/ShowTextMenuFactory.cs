/*
 * Inserts menu items or separators into an items control and returns disposables that remove them
 * again. Each factory's item goes at the start index plus the factory's position, so a start index
 * of 2 with three factories fills positions 2, 3 and 4.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;

namespace ControlExtensions;

public static class ShowTextMenuFactory
{
    public static IDisposable CreateMenuAndBind(this ItemsControl parentMenu,
        IMenuItemFactory[] menuFactoryProperties,
        int startIndex, Action<MenuItem> setMenuItemProperty)
    {
        return new CompositeDisposable(menuFactoryProperties.Select((p, i) =>
            parentMenu.CreateMenuAndBind(p, startIndex + i, setMenuItemProperty)));
    }

    private static IDisposable CreateMenuAndBind(this ItemsControl parentMenu, IMenuItemFactory menuItemFactory,
        int index,
        Action<MenuItem> setMenuItemProperty)
    {
        var menu = menuItemFactory.CreateMenuItem();
        // The caller's setup runs before the item is inserted and before the factory binds it.
        setMenuItemProperty(menu);
        parentMenu.Items.Insert(index, menu);
        return new CompositeDisposable(
            menuItemFactory.BindMenu(menu),
            Disposable.Create(() => parentMenu.Items.Remove(menu))
        );
    }

    public static IDisposable CreateSeparator(this ItemsControl parentMenu, int insertIndex)
    {
        var separator = new Separator();
        parentMenu.Items.Insert(insertIndex, separator);
        return Disposable.Create(() => parentMenu.Items.Remove(separator));
    }
}
