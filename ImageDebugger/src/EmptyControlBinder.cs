/*
 * Binder for the empty start screen: builds an EmptyImageControl, wraps its drop binding in a
 * NullMainControlBind and pairs it with a NullBinderRecoverFactory.
 */
using System.Windows;

namespace ImageDebugger;

public class EmptyControlBinder : IMainWindowControlBinder
{
	public (System.Windows.Controls.Control, IMainControlBind, IBinderRecoverFactory) CreateControlAndBind(Action<IMainWindowControlBinder> changeToNewControl, LicenseProperty licenseProperty, Window owner)
	{
		EmptyImageControl control = new EmptyImageControl();
		return (control, new NullMainControlBind(control.Bind(changeToNewControl, owner)), new NullBinderRecoverFactory());
	}
}
