/*
 * Holds an array of pairs, each a key with its own reactive property, and exposes the array as one
 * reactive property. The array is built from a dictionary of default values through a
 * caller-supplied property factory. GetSetting flattens it back to a plain dictionary of current
 * values. Replacing the array disposes the old per-key properties, Changing reports true while
 * that happens, and ChangeEndAsObservable fires once the replacement completes.
 */
using System.Reactive;
using System.Reactive.Subjects;
using ReactiveUtility;

namespace ControlExtensions;

public class CompositeReactiveProperty<TKey, TValue> : IReactiveProperty<KeyValuePair<TKey, IReactiveProperty<TValue>>[]>
    where TKey : class
{
    private readonly IReactiveProperty<KeyValuePair<TKey, IReactiveProperty<TValue>>[]> _regions;
    private readonly LockScope _lockScope;
    private readonly Subject<Unit> _changed;

    public CompositeReactiveProperty(Dictionary<TKey, TValue> defaultValue, Func<TValue, IReactiveProperty<TValue>> createReactiveProperty)
    {
        _lockScope = new LockScope();
        _regions = new ReactiveProperty<KeyValuePair<TKey, IReactiveProperty<TValue>>[]>
        (
            defaultValue
                .Select(p => new KeyValuePair<TKey, IReactiveProperty<TValue>>(p.Key, createReactiveProperty(p.Value)))
                .ToArray()
        );
        _changed = new Subject<Unit>();
    }

    public Dictionary<TKey, TValue> GetSetting()
    {
        return _regions.Value.ToDictionary(p => p.Key, p => p.Value.Value);
    }

    public KeyValuePair<TKey, IReactiveProperty<TValue>>[] Value
    {
        get => _regions.Value;
    }

    public IObservable<KeyValuePair<TKey, IReactiveProperty<TValue>>[]> ValueChangedAsObservable()
    {
        return _regions.ValueChangedAsObservable();
    }

    /// <summary>
    /// Each old per-key property is disposed before the new array is stored, so the new array must
    /// not contain any of them.
    /// </summary>
    public void SetValue(KeyValuePair<TKey, IReactiveProperty<TValue>>[] value)
    {
        using (_lockScope.CreateLockScope())
        {
            foreach (var v in _regions.Value)
            {
                v.Value.Dispose();
            }

            _regions.SetValue(value);
        }

        // Raised after the lock is released, so listeners see Changing as false.
        _changed.OnNext(Unit.Default);
    }

    public bool Changing => _lockScope.Lock;

    public IObservable<Unit> ChangeEndAsObservable()
    {
        return _changed;
    }

    public void Dispose()
    {
        foreach (var v in _regions.Value)
        {
            v.Value.Dispose();
        }

        _regions.Dispose();
        _changed.Dispose();
    }
}
