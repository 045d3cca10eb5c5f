/*
 * Writable property backed by a BehaviorSubject, so a subscriber gets the current value at once
 * and then every value passed to SetValue. SetValue raises the Changing flag while subscribers
 * handle the new value, and signals ChangeEndAsObservable only after the flag has dropped. Dispose
 * disposes both subjects and turns off the finalizer, which otherwise reports the undisposed
 * instance through DebugUtility.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;

namespace ReactiveUtility
{
    public class ReactiveProperty<T> : IReactiveProperty<T>
    {
        private readonly BehaviorSubject<T> _subject;
        private readonly Subject<Unit> _changed;
        private readonly int _number;
        private readonly object _constructionStackTrace = new object();
        private readonly LockScope _lockScope = new LockScope();

        public ReactiveProperty(T defaultValue)
        {
            _subject = new BehaviorSubject<T>(defaultValue);
            _changed = new Subject<Unit>();
            _number = InstanceDebugNumber.GetNumber();
        }

        public T Value => _subject.Value;

        public IObservable<T> ValueChangedAsObservable()
        {
            return _subject;
        }

        public void SetValue(T value)
        {
            using (_lockScope.CreateLockScope())
            {
                // A value equal to the current one is still pushed; consumers such as the
                // extension methods filter repeats with DistinctUntilChanged.
                _subject.OnNext(value);
            }

            // Sent after the scope closes, so ChangeEnd subscribers see Changing as false.
            _changed.OnNext(Unit.Default);
        }

        public bool Changing => _lockScope.Lock;

        public IObservable<Unit> ChangeEndAsObservable()
        {
            return _changed;
        }

        public void Dispose()
        {
            _subject.Dispose();
            _changed.Dispose();
            GC.SuppressFinalize(this);
        }

        ~ReactiveProperty()
        {
            DebugUtils.DebugUtility.UnexpectedFinalizeCall(typeof(ReactiveProperty<T>), _constructionStackTrace);
        }
    }
}
