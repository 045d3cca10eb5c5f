/*
 * Read-only property built by the extension methods from a BehaviorSubject plus the subscription
 * that feeds it. Value and the change stream come from the subject; Dispose ends the feeding
 * subscription and then the subject. A finalizer reports any instance that was never disposed.
 */
using System;
using System.Reactive.Subjects;

namespace ReactiveUtility
{
    public class ReadonlyReactiveProperty<TOut> : IReadonlyReactiveProperty<TOut>
    {
        private readonly BehaviorSubject<TOut> _subject;
        private readonly IDisposable _bind;
        private readonly int _number;
        private readonly object _constructionStackTrace = new object();

        public ReadonlyReactiveProperty(BehaviorSubject<TOut> subject, IDisposable bind)
        {
            _subject = subject;
            _bind = bind;
            _number = InstanceDebugNumber.GetNumber();
        }

        public TOut Value => _subject.Value;

        public IObservable<TOut> ValueChangedAsObservable()
        {
            return _subject;
        }

        public void Dispose()
        {
            // Stopped first so upstream callbacks cannot push into a disposed subject.
            _bind.Dispose();
            _subject.Dispose();
            GC.SuppressFinalize(this);
        }

        ~ReadonlyReactiveProperty()
        {
            // Runs only when Dispose was skipped, since Dispose suppresses finalization.
            DebugUtils.DebugUtility.UnexpectedFinalizeCall(typeof(ReadonlyReactiveProperty<TOut>),
                _constructionStackTrace);
        }
    }
}
