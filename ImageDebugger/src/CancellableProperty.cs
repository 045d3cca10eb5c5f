/*
 * Snapshots a reactive property's value once, at construction, so every BackToPrevious call
 * restores that same value, however often the property changed since.
 */
using ControlExtensions;
using ReactiveUtility;

namespace ImageDebugger
{
    public class CancellableProperty<T> : ICancellableProperty
    {
        private readonly IReactiveProperty<T> _property;
        private readonly T _previousValue;

        public CancellableProperty(IReactiveProperty<T> property)
        {
            _property = property;
            _previousValue = _property.Value;
        }
        public void BackToPrevious()
        {
            _property.SetValue(_previousValue);
        }
    }

}
