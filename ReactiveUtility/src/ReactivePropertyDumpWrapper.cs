/*
 * Decorates another writable property, forwarding every member to it; when dump is set, each
 * SetValue call is logged with the given text and this wrapper's number before being forwarded.
 * Disposing the wrapper disposes the inner property.
 */
using System;
using System.Reactive;
using DebugUtils;

namespace ReactiveUtility
{
    public class ReactivePropertyDumpWrapper<T> : IReactiveProperty<T>
    {
        private readonly IReactiveProperty<T> _inner;
        private readonly string _debugString;
        private readonly bool _dump;
        private readonly int _number;

        public ReactivePropertyDumpWrapper(IReactiveProperty<T> inner, string debugString, bool dump)
        {
            _inner = inner;
            _debugString = debugString;
            _dump = dump;
            // Comes from the counter shared with the other property types, so log lines from
            // different wrappers can be told apart.
            _number = InstanceDebugNumber.GetNumber();
        }

        public void Dispose()
        {
            _inner.Dispose();
        }

        public T Value => _inner.Value;

        public IObservable<T> ValueChangedAsObservable()
        {
            return _inner.ValueChangedAsObservable();
        }

        public void SetValue(T value)
        {
            if (_dump)
            {
                DebugUtility.DebugLog($"{_debugString}/SetValue/{_number}");
            }

            _inner.SetValue(value);
        }

        public bool Changing => _inner.Changing;

        public IObservable<Unit> ChangeEndAsObservable()
        {
            return _inner.ChangeEndAsObservable();
        }
    }
}
