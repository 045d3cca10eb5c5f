/*
 * Flattens a property whose value is itself a property into one read-only property that follows
 * whichever inner property is current. Each new inner property gets a subscription that copies its
 * values across. Disposing the result disposes that binding and the outer source.
 */
using System.Reactive.Disposables;
using ReactiveUtility;

namespace ControlExtensions;

public static class ReactivePropertyExtensions
{
    public static IReadonlyReactiveProperty<T> ToSingleReadonly<T>(
        this IReadonlyReactiveProperty<IReadonlyReactiveProperty<T>> source)
    {
        // Starts from the current inner value, so the result has a value before any change
        // arrives.
        var property = new ReactiveProperty<T>(source.Value.Value);
        var bind = source.ValueChangedAsObservable()
            .BindFromObservable(v => v.ValueChangedAsObservable().SubscribeWithCatch(property.SetValue));
        return new ReadonlyReactivePropertyWithBind<T>(property,
            new CompositeDisposable(bind, source));
    }

    public static IReadonlyReactiveProperty<T> ToSingleReadonlyNullable<T>(
        this IReadonlyReactiveProperty<IReadonlyReactiveProperty<T>?> source) where T : class
    {
        var property = new ReactiveProperty<T?>(source.Value?.Value);
        var bind = source.ValueChangedAsObservable().BindFromObservable(v =>
        {
            // A null inner property sets the value to null and binds nothing.
            if (v == null) property.SetValue(null);
            return v?.ValueChangedAsObservable().SubscribeWithCatch(property.SetValue) ?? Disposable.Empty;
        });
        return new ReadonlyReactivePropertyWithBind<T>(property,
            new CompositeDisposable(bind, source));
    }
}
