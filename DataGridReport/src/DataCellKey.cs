/*
 * Combines a data key and its values into a key with value equality, so that it can index
 * dictionaries and hash sets.
 */
using DataKeyValue;
using ImageInterface;

namespace DataGridReport;

public class DataCellKey
{
    private readonly DataKey _dataKey;
    private readonly DataValues _dataValues;

    public DataCellKey(DataKey dataKey, DataValues dataValues)
    {
        _dataKey = dataKey;
        _dataValues = dataValues;
    }

    public DataKey DataKey => _dataKey;
    public DataValues DataValues => _dataValues;

    protected bool Equals(DataCellKey other) =>
        _dataKey.Equals(other._dataKey) && _dataValues.Equals(other._dataValues);

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Requiring the exact runtime type means that an instance of a derived type never equals a
        // base instance, which keeps Equals symmetric.
        if (obj.GetType() != GetType()) return false;
        return Equals((DataCellKey)obj);
    }

    /// <summary>
    /// Built from the same two fields as Equals, so that equal keys hash alike.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(_dataKey, _dataValues);
}
