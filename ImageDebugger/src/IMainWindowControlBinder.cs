/*
 * Builds the window's control, its binding and a recover factory; the callback switches to another
 * binder.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ImageDebugger;

public interface IMainWindowControlBinder
{
    (Control control, IMainControlBind main, IBinderRecoverFactory recover)
        CreateControlAndBind(Action<IMainWindowControlBinder> changeToNewControl,
            LicenseProperty licenseProperty, Window owner);
}
