/*
 * Holds the controls a popup needs for keyboard handling. On each opening it focuses the start
 * control and attaches a Return and Escape binding over the inner control and the OK and Cancel
 * buttons. That binding is disposed when the popup closes and when the whole binding is disposed.
 */
using System.Reactive.Disposables;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Reactive;

namespace ControlExtensions;

public class PopUpKeyBindControls
{
    private readonly Control _popUpInnerControl;
    private readonly Button _buttonOk;
    private readonly Button _buttonCancel;
    private readonly Control _startFocusControl;


    public PopUpKeyBindControls(Control popUpInnerControl, Button buttonOk, Button buttonCancel,
        Control startFocusControl)
    {
        _popUpInnerControl = popUpInnerControl;
        _buttonOk = buttonOk;
        _buttonCancel = buttonCancel;
        _startFocusControl = startFocusControl;
    }

    public IDisposable BindPopUpKeyEvent(Popup popUp)
    {
        var keyEvent = Disposable.Empty;
        return new CompositeDisposable(
            popUp.OpenedAsObservable().SubscribeWithCatch(_ =>
            {
                _startFocusControl.Focus();
                // The previous key binding is disposed before it is replaced, so only the newest
                // one is held.
                keyEvent.Dispose();
                keyEvent = KeyReturnEscapeBinder.CreateKeyReturnEscapeEvent(_popUpInnerControl, _buttonOk,
                    _buttonCancel);
            }),
            popUp.ClosedAsObservable().SubscribeWithCatch(_ => keyEvent.Dispose()),
            Disposable.Create(() => keyEvent.Dispose()));
    }
}
