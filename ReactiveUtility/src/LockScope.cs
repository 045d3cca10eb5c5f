/*
 * Raises a flag while a scope is open, and disposing the returned scope clears it; no thread lock
 * is taken.
 */
using System;
using System.Reactive.Disposables;
using System.Threading;

namespace ReactiveUtility
{
    public class LockScope
    {
        public bool Lock => _lock;
        private bool _lock;

        public IDisposable CreateLockScope()
        {
            _lock = true;
            return Disposable.Create(() => _lock = false);
        }
    }
}
