/*
 * Writable property for disposable values that disposes each value once it has been replaced, and
 * disposes the current value along with the inner ReactiveProperty on Dispose.
 */
using System;
using System.Reactive;

namespace ReactiveUtility
{
    public class ReactivePropertyForDisposable<T> : IReactiveProperty<T> where T : IDisposable
    {
        private readonly ReactiveProperty<T> _property;

        public ReactivePropertyForDisposable(T defaultValue)
        {
            _property = new ReactiveProperty<T>(defaultValue);
        }

        public void SetValue(T value)
        {
            var lastValue = _property.Value;
            _property.SetValue(value);
            // Runs after subscribers have received the new value, so they never get a disposed
            // one. Passing in the current instance disposes the value that is still stored.
            lastValue.Dispose();
        }

        public bool Changing => _property.Changing;

        public IObservable<Unit> ChangeEndAsObservable()
        {
            return _property.ChangeEndAsObservable();
        }

        public T Value => _property.Value;

        public IObservable<T> ValueChangedAsObservable()
        {
            return _property.ValueChangedAsObservable();
        }

        public void Dispose()
        {
            _property.Value.Dispose();
            _property.Dispose();
        }
    }
}
