/*
 * Read-only property with a fixed value: each subscriber gets that value once and then completion,
 * and Dispose has nothing to release.
 */
using System;
using System.Reactive.Linq;

namespace ReactiveUtility
{
    public class NullReadonlyReactiveProperty<T> : IReadonlyReactiveProperty<T>
    {
        private readonly T _value;

        public NullReadonlyReactiveProperty(T value)
        {
            _value = value;
        }

        public T Value => _value;

        public IObservable<T> ValueChangedAsObservable()
        {
            return Observable.Return(_value);
        }

        public void Dispose()
        {
        }
    }
}
