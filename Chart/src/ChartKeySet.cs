/*
 * Groups the colored data keys of one chart line set with a reactive display name.
 */
using System.Linq;
using ReactiveUtility;

namespace Chart;

public class ChartKeySet
{
    private readonly ChartDataKey[] _dataKeys;
    private readonly IReadonlyReactiveProperty<string> _name;

    public ChartKeySet(ChartDataKey[] dataKeys, IReadonlyReactiveProperty<string> name)
    {
        _dataKeys = dataKeys;
        _name = name;
    }

    public ChartDataKey[] DataKeys => _dataKeys;

    public IReadonlyReactiveProperty<string> Name => _name;

    /// <summary>
    /// Equality compares the keys in order and ignores the name, so two sets with the same keys but
    /// different names count as equal.
    /// </summary>
    protected bool Equals(ChartKeySet other)
    {
        return _dataKeys.SequenceEqual(other._dataKeys);
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) { return false; }

        if (ReferenceEquals(this, obj)) { return true; }

        if (obj.GetType() != GetType()) { return false; }

        return Equals((ChartKeySet)obj);
    }

    public override int GetHashCode()
    {
        // Hashing only the key count stays consistent with that equality, because equal sequences
        // always have equal lengths.
        return _dataKeys.Length.GetHashCode();
    }
}
