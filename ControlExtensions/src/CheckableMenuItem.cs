/*
 * Adapts a WPF MenuItem to ICheckable by reading and writing its IsChecked and IsEnabled; the
 * change stream turns the item's check and uncheck notifications into Unit values that carry no
 * state.
 */
using System.Reactive;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Reactive;

namespace ControlExtensions;

public class CheckableMenuItem : ICheckable
{
    private readonly MenuItem _menuItem;

    public CheckableMenuItem(MenuItem menuItem)
    {
        _menuItem = menuItem;
    }

    public bool GetChecked()
    {
        return _menuItem.IsChecked;
    }

    public void SetChecked(bool v)
    {
        _menuItem.IsChecked = v;
    }

    public void SetEnable(bool v)
    {
        _menuItem.IsEnabled = v;
    }

    public IObservable<Unit> CheckChangedAsObservable()
    {
        return _menuItem.CheckOrUnCheckObservable().ToUnit();
    }
}
