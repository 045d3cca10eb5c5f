/*
 * Declares the read-only contract of a current value, a change stream and disposal, and the
 * writable one that adds SetValue, the Changing flag and the end-of-change signal.
 */
using System;
using System.Reactive;

namespace ReactiveUtility
{
    public interface IReactiveProperty<T> : IReadonlyReactiveProperty<T>
    {
        void SetValue(T value);
        bool Changing { get; }
        IObservable<Unit> ChangeEndAsObservable();
    }

    public interface IReadonlyReactiveProperty<T> : IDisposable
    {
        T Value { get; }

        IObservable<T> ValueChangedAsObservable();
    }
}
