/*
 * Pairs a binding subscription with the cancellable properties it touches. Disposing ends only the
 * binding, and the property list stays readable so a caller can roll values back separately.
 */
using System;
using ControlExtensions;

namespace ImageDebugger
{
    public class CancellableBind : IDisposable
    {
        private readonly IDisposable _bind;
        private readonly ICancellableProperty[] _cancellableProperties;

        public CancellableBind(IDisposable bind, params ICancellableProperty[] cancellableProperties)
        {
            _bind = bind;
            _cancellableProperties = cancellableProperties;
        }

        public ICancellableProperty[] CancellableProperties => _cancellableProperties;
        public void Dispose()
        {
            _bind.Dispose();
        }
    }

}
