/*
 * Makes Enter and Escape on a control act as clicks on its OK and Cancel buttons.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Reactive;
using System.Windows.Input;
using Key = System.Windows.Input.Key;

namespace ControlExtensions;

public static class KeyReturnEscapeBinder
{
	public static IDisposable CreateKeyReturnEscapeEvent(
		Control control,
		Button buttonOk,
		Button buttonCancel)
	{
		return control.KeyDownAsObservable()
			.SubscribeWithCatch(pattern =>
			{
				var args = pattern.EventArgs;
				var button = args.Key switch
				{
					Key.Enter => buttonOk,
					Key.Escape => buttonCancel,
					_ => null
				};
				if (button != null)
				{
					// Raising ClickEvent runs the button's click handlers. Marking the key handled
					// makes later routed handlers normally skip it, and other keys pass through
					// untouched.
					button.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Button.ClickEvent));
					args.Handled = true;
				}
			});
	}
}
