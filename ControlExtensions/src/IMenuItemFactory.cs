using System;
using System.Windows.Controls;

namespace ControlExtensions;

public interface IMenuItemFactory
{
    MenuItem CreateMenuItem();

    IDisposable BindMenu(MenuItem menu);
}
