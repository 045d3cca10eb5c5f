/*
 * Builds derived read-only properties. Each builder computes a first output from the sources'
 * current values, seeds a BehaviorSubject with it, subscribes to the sources' change streams to
 * push recomputed outputs, and hands the subject and subscription to a ReadonlyReactiveProperty,
 * whose Dispose ends the subscription before disposing the subject. The ForDisposable variants
 * also dispose each replaced output, in one of two orders, and dispose the last output when the
 * property is disposed.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace ReactiveUtility
{
    public static class ReactivePropertyExtensions
    {
        /// <summary>
        /// Returns a writable ReactiveProperty, typed as read-only, so callers see a constant
        /// property.
        /// </summary>
        public static IReadonlyReactiveProperty<T> ToProperty<T>(this T value)
        {
            return new ReactiveProperty<T>(value);
        }

        public static IReadonlyReactiveProperty<TOut> ToReadonlyReactiveProperty<TSource, TOut>(
            this IReadonlyReactiveProperty<TSource> source, Func<TSource, TOut> func)
        {
            var behaviorSubject = new BehaviorSubject<TOut>(func.Invoke(source.Value));
            // When the source replays its current value on subscription, as ReactiveProperty does,
            // func runs again right away and the same output is pushed a second time;
            // DistinctUntilChanged then drops repeated source values so func is not rerun for
            // them.
            var bind = source.ValueChangedAsObservable()
                .DistinctUntilChanged()
                .Subscribe(v => { behaviorSubject.OnNext(func.Invoke(v)); });
            return new ReadonlyReactiveProperty<TOut>(behaviorSubject, bind);
        }

        public static IReadonlyReactiveProperty<TOut> ToReadonlyReactivePropertyForDisposable<TSource, TOut>(
            this IReadonlyReactiveProperty<TSource> source, Func<TSource, TOut> func) where TOut : class, IDisposable
        {
            return ToReadonlyReactivePropertyForDisposable(source,
                new ValueChangeOrderDisposeFirst<TOut, TSource>(func));
        }

        public static IReadonlyReactiveProperty<TOut> ToReadonlyReactivePropertyForDisposable<TSource, TOut>(
            this IReadonlyReactiveProperty<TSource> source, Func<TSource, TOut, TOut> func) where TOut : class, IDisposable
        {
            return ToReadonlyReactivePropertyForDisposable(source,
                new ValueChangeOrderNewValueFirst<TSource, TOut>(func));
        }

        private static IReadonlyReactiveProperty<TOut> ToReadonlyReactivePropertyForDisposable<TSource, TOut>(
            this IReadonlyReactiveProperty<TSource> source, IValueChangeOrder<TSource, TOut> valueChangeOrder) where TOut : class, IDisposable
        {
            // The first output is created here from the current source value, outside the
            // subscription.
            var behaviorSubject = new BehaviorSubject<TOut>(valueChangeOrder.CreateDefaultValue(source.Value));
            var bind = new CompositeDisposable
            {
                source.ValueChangedAsObservable()
                    .Skip(1)
                    .DistinctUntilChanged()
                    .Subscribe(v =>
                    {
                        // Once the subject is disposed, no new output is created, so none is left
                        // without an owner to dispose it.
                        if (behaviorSubject.IsDisposed)
                        {
                            return;
                        }

                        var newValue = valueChangeOrder.DisposeAndCreateNewValue(behaviorSubject, v);
                        behaviorSubject.OnNext(newValue);
                    }),
                Disposable.Create(() => { behaviorSubject.Value.Dispose(); })
            };
            return new ReadonlyReactiveProperty<TOut>(behaviorSubject, bind);
        }

        /// <summary>
        /// Chooses whether the old output is disposed before or after the new one is built.
        /// </summary>
        private interface IValueChangeOrder<TSource, TOut> where TOut : IDisposable
        {
            TOut CreateDefaultValue(TSource source);

            TOut DisposeAndCreateNewValue(BehaviorSubject<TOut> behaviorSubject, TSource source);
        }

        private class ValueChangeOrderDisposeFirst<T, TSource> : IValueChangeOrder<TSource, T> where T : IDisposable
        {
            private readonly Func<TSource, T> _createNewValue;

            public ValueChangeOrderDisposeFirst(Func<TSource, T> createNewValue)
            {
                _createNewValue = createNewValue;
            }

            public T CreateDefaultValue(TSource source)
            {
                return _createNewValue.Invoke(source);
            }
            
            /// <summary>
            /// Disposes the old output before the factory runs, so the two never exist at the same
            /// time.
            /// </summary>
            public T DisposeAndCreateNewValue(BehaviorSubject<T> behaviorSubject, TSource source)
            {
                behaviorSubject.Value.Dispose();
                return _createNewValue.Invoke(source);
            }
        }

        private class ValueChangeOrderNewValueFirst<TSource, T> : IValueChangeOrder<TSource, T> where T : class, IDisposable
        {
            private readonly Func<TSource, T, T> _createNewValue;

            public ValueChangeOrderNewValueFirst(Func<TSource, T, T> createNewValue)
            {
                _createNewValue = createNewValue;
            }

            public T CreateDefaultValue(TSource source)
            {
                // The factory receives null as the previous output on the first call.
                return _createNewValue.Invoke(source, null);
            }
            
            public T DisposeAndCreateNewValue(BehaviorSubject<T> behaviorSubject, TSource source)
            {
                // The factory sees the still-live old output and must return a different instance,
                // because the old one is disposed right after.
                var newValue = _createNewValue.Invoke(source, behaviorSubject.Value);
                behaviorSubject.Value.Dispose();
                return newValue;
            }
        }

        public static IReadonlyReactiveProperty<TOut> MergeReadonlyReactiveProperty<TSource1, TSource2, TOut>(
            this IReadonlyReactiveProperty<TSource1> source1,
            IReadonlyReactiveProperty<TSource2> source2, Func<TSource1, TSource2, TOut> func)
        {
            var behaviorSubject = new BehaviorSubject<TOut>(func.Invoke(source1.Value, source2.Value));
            // CombineLatest emits only after every source has emitted once; with replaying sources
            // that happens at subscription, recomputing the first output. Example with sum:
            // sources 2 and 3 give 5, the subscription pushes 5 again, and setting the second
            // source to 4 pushes 6.
            var bind = source1.ValueChangedAsObservable().DistinctUntilChanged()
                .CombineLatest(source2.ValueChangedAsObservable().DistinctUntilChanged(),
                    (s1, s2) => { return (s1, s2); })
                .Subscribe(v => { behaviorSubject.OnNext(func.Invoke(v.s1, v.s2)); });
            return new ReadonlyReactiveProperty<TOut>(behaviorSubject, bind);
        }

        public static IReadonlyReactiveProperty<TOut> MergeReadonlyReactiveProperty<TSource1, TSource2, TSource3, TOut>(
            this IReadonlyReactiveProperty<TSource1> source1,
            IReadonlyReactiveProperty<TSource2> source2,
            IReadonlyReactiveProperty<TSource3> source3,
            Func<TSource1, TSource2, TSource3, TOut> func)
        {
            // Same as the two-source merge, with a third source: the first combined push happens
            // once all three have emitted.
            var behaviorSubject = new BehaviorSubject<TOut>(func.Invoke(source1.Value, source2.Value, source3.Value));
            var bind = source1.ValueChangedAsObservable().DistinctUntilChanged()
                .CombineLatest(source2.ValueChangedAsObservable().DistinctUntilChanged(),
                    source3.ValueChangedAsObservable().DistinctUntilChanged(),
                    (s1, s2, s3) => { return (s1, s2, s3); })
                .Subscribe(v => { behaviorSubject.OnNext(func.Invoke(v.s1, v.s2, v.s3)); });
            return new ReadonlyReactiveProperty<TOut>(behaviorSubject, bind);
        }
    }
}
