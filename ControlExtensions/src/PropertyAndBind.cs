/*
 * Pairs a property with the subscription that feeds it; disposing ends only the subscription, not
 * the property.
 */
namespace ControlExtensions;

public class PropertyAndBind<TProperty, TBind> : IDisposable where TBind : IDisposable
{
    public PropertyAndBind(TProperty property, TBind bind)
    {
        Property = property;
        Bind = bind;
    }

    public TProperty Property { get; }
    public TBind Bind { get; }


    public void Dispose()
    {
        Bind.Dispose();
    }
}
