/*
 * Supplies Sharable with a factory plus a wrapping function, for reactive properties and for
 * ROI-value properties. Each wrapping function puts the inner instance and a disposable handle
 * into a wrapper that forwards reads to the inner instance.
 */
namespace ImageInterface;

using System;
using ReactiveUtility;

public static class SharableFactory
{
    public static Sharable<IReadonlyReactiveProperty<T>> CreateSharable<T>(Func<IReadonlyReactiveProperty<T>> createProperty)
    {
        return new Sharable<IReadonlyReactiveProperty<T>>(createProperty, (inner, disposable) => new ReadonlyReactivePropertyWithoutDisposable<T>(inner, disposable));
    }

    public static Sharable<IRoiValueSelectProperty<T>> CreateSharable<T>(Func<IRoiValueSelectProperty<T>> createProperty)
    {
        return new Sharable<IRoiValueSelectProperty<T>>(createProperty, (inner, disposable) => new RoiValueSelectPropertyWrapper<T>(inner, disposable));
    }

    private class RoiValueSelectPropertyWrapper<T> : IRoiValueSelectProperty<T>, IDisposable
    {
        private readonly IRoiValueSelectProperty<T> _inner;
        private readonly IDisposable _disposeAction;

        public RoiValueSelectPropertyWrapper(IRoiValueSelectProperty<T> inner, IDisposable disposeAction)
        {
            _inner = inner;
            _disposeAction = disposeAction;
        }

        /// <summary>
        /// Disposing the wrapper releases only the supplied handle; _inner is never disposed here.
        /// </summary>
        public void Dispose()
        {
            _disposeAction.Dispose();
        }

        public IReadonlyReactiveProperty<DictionaryReadonlyProperty<IImageRoiSelector, T>> RoiValues => _inner.RoiValues;
    }
}
