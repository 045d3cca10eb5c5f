/*
 * Pairs a control with the binding that drives it; disposing the pair disposes only the binding
 * and leaves the control to its owner.
 */
using System.Windows;

namespace ControlExtensions;

public class ControlAndBind<TControl, TBind>: IDisposable
    where TControl : UIElement
    where TBind : IDisposable
{
    private readonly TControl _control;
    private readonly TBind _bind;

    public ControlAndBind(TControl control, TBind bind)
    {
        _control = control;
        _bind = bind;
    }

    public TBind Bind => _bind;

    public TControl Control => _control;

    public void Dispose()
    {
        _bind.Dispose();
    }
}
