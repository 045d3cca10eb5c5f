/*
 * Keeps exactly one inner binding alive for a reactive DifferenceImageProperty, rebuilding it on
 * each value change. A null value leaves nothing bound until a non-null value arrives.
 */
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using System;
using System.Reactive.Disposables;

namespace RenderImage;

public static class DifferenceImagePropertyBinder {
    public static IDisposable Bind(IReadonlyReactiveProperty<DifferenceImageProperty?> differenceProperty, Func<DifferenceImageProperty, IDisposable> createBind) {
        var bind = Disposable.Empty;
        return new CompositeDisposable(
            differenceProperty.ValueChangedAsObservable().SubscribeWithCatch(differenceImageProperty => {
                // The earlier binding is disposed before a new one is created. Because the closure
                // reassigns the captured local, the final Disposable.Create always disposes the
                // current binding.
                bind.Dispose();
                if (differenceImageProperty is not null) {
                    bind = createBind(differenceImageProperty);
                }
            }),
            Disposable.Create(() => bind.Dispose())
        );
    }

}
