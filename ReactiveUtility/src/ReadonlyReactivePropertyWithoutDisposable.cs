/*
 * Passes Value and the change stream through from a source property, but on Dispose disposes only
 * the separately given disposable.
 */
using System;

namespace ReactiveUtility
{
    public class ReadonlyReactivePropertyWithoutDisposable<T> : IReadonlyReactiveProperty<T>
    {
        private readonly IReadonlyReactiveProperty<T> _source;
        private readonly IDisposable _disposable;

        public ReadonlyReactivePropertyWithoutDisposable(IReadonlyReactiveProperty<T> source, IDisposable disposable)
        {
            _source = source;
            _disposable = disposable;
        }

        public void Dispose()
        {
            // The source is left undisposed, so it stays usable after this object is disposed.
            _disposable.Dispose();
        }

        public T Value => _source.Value;

        public IObservable<T> ValueChangedAsObservable()
        {
            return _source.ValueChangedAsObservable();
        }
    }
}
