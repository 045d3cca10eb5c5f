/*
 * Creates a checkable MenuItem, aligned left and centred vertically, and binds it to a header
 * property and a checked property. CreateMenuItem only builds the item, so BindMenu must follow to
 * keep the header updated from the header property and to link the check state with isChecked
 * through BindCheckable. Disposing the value that BindMenu returns ends both bindings. The string
 * constructor wraps the header text in a NullReadonlyReactiveProperty.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using ReactiveUtility;

namespace ControlExtensions;

public class CheckableMenuItemFactory : IMenuItemFactory
{
    private readonly IReadonlyReactiveProperty<string> _header;
    private readonly IReactiveProperty<bool> _isChecked;

    public CheckableMenuItemFactory(string header, IReactiveProperty<bool> isChecked) : this(
        new NullReadonlyReactiveProperty<string>(header), isChecked)
    {
    }

    public CheckableMenuItemFactory(IReadonlyReactiveProperty<string> header, IReactiveProperty<bool> isChecked)
    {
        _header = header;
        _isChecked = isChecked;
    }

    public MenuItem CreateMenuItem()
    {
        return new MenuItem()
        {
            IsCheckable = true,
            HorizontalContentAlignment = HorizontalAlignment.Left,
            VerticalContentAlignment = VerticalAlignment.Center
        };
    }

    public IDisposable BindMenu(MenuItem menu)
    {
        return new CompositeDisposable(
            _header.ValueChangedAsObservable().SubscribeWithCatch(name => { menu.Header = name; }),
            menu.ToCheckable().BindCheckable(_isChecked)
        );
    }
}
