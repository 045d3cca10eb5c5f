/*
 * Holds one value whose every read and write runs under a private lock, so a reader never sees a
 * half-finished write.
 */
namespace ReactiveUtility
{
    public class LockValue<T>
    {
        private readonly object _lock = new object();
        private T _value;

        public LockValue(T defaultValue)
        {
            _value = defaultValue;
        }

        public T Value
        {
            get
            {
                lock (_lock)
                {
                    return _value;
                }
            }
            // Each get or set is atomic on its own, but a get followed by a set is not.
            set
            {
                lock (_lock)
                {
                    _value = value;
                }
            }
        }
    }
}
