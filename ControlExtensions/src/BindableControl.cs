/*
 * Pairs a control with a factory for its binding, so the binding can be created, and created
 * again, on demand. Bind runs the factory on every call, and the caller owns whatever it returns.
 * The variant with a property carries an extra value alongside and forwards Control and Bind to
 * the wrapped pair.
 */
using System.Windows;

namespace ControlExtensions;

public class BindableControl<TControl, TBind> 
    where TControl : UIElement
    where TBind : IDisposable
{
    private readonly TControl _control;
    private readonly Func<TBind> _bind;

    public BindableControl(TControl control, Func<TBind> bind)
    {
        _control = control;
        _bind = bind;
    }

    public TBind Bind()
    {
        return _bind();
    }

    public TControl Control => _control;
}

public class BindableControlWithProperty<TControl, TBind, TProperty> 
    where TControl : UIElement
    where TBind : IDisposable
    where TProperty:class
{
    private readonly BindableControl<TControl, TBind> _bindableControl;
    private readonly TProperty _property;

    public BindableControlWithProperty(BindableControl<TControl, TBind> bindableControl, TProperty property)
    {
        _bindableControl = bindableControl;
        _property = property;
    }

    public TProperty Property => _property;

    public TControl Control => _bindableControl.Control;

    public TBind Bind()
    {
        return _bindableControl.Bind();
    }
}
