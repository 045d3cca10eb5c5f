/*
 * Presents a writable property of one type as another, converting with toOut on every read and
 * emission and with toIn on every write. Changing and the end-of-change signal come straight from
 * the source.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace ReactiveUtility
{
    public class ReactivePropertyWrapper<TIn, TOut> : IReactiveProperty<TOut>
    {
        private readonly IReactiveProperty<TIn> _source;
        private readonly Func<TIn, TOut> _toOut;
        private readonly Func<TOut, TIn> _toIn;

        public ReactivePropertyWrapper(IReactiveProperty<TIn> source, Func<TIn, TOut> toOut, Func<TOut, TIn> toIn)
        {
            _source = source;
            _toOut = toOut;
            _toIn = toIn;
        }

        public TOut Value => _toOut.Invoke(_source.Value);

        public IObservable<TOut> ValueChangedAsObservable()
        {
            // Each emission is converted again for each subscriber, since toOut runs inside
            // Select.
            return _source.ValueChangedAsObservable().Select(v => _toOut.Invoke(v));
        }

        public void SetValue(TOut value)
        {
            var v = _toIn.Invoke(value);
            // A null result from toIn drops the write; for a non-nullable value type TIn the check
            // always passes.
            if (v != null)
            {
                _source.SetValue(v);
            }
        }

        public bool Changing => _source.Changing;

        public IObservable<Unit> ChangeEndAsObservable()
        {
            return _source.ChangeEndAsObservable();
        }

        /// <summary>
        /// The source is not disposed here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
