/*
 * Wraps a read-only property together with the binding that feeds it, so disposing the wrapper
 * stops the binding before it disposes the property.
 */
using ReactiveUtility;

namespace ControlExtensions;

public class ReadonlyReactivePropertyWithBind<T> : IReadonlyReactiveProperty<T>, IDisposable
{
    private readonly IReadonlyReactiveProperty<T> _inner;
    private readonly IDisposable _bind;

    public ReadonlyReactivePropertyWithBind(IReadonlyReactiveProperty<T> inner, IDisposable bind)
    {
        _inner = inner;
        _bind = bind;
    }

    public void Dispose()
    {
        _bind.Dispose();
        _inner.Dispose();
    }

    public T Value => _inner.Value;
    public IObservable<T> ValueChangedAsObservable() => _inner.ValueChangedAsObservable();
}
