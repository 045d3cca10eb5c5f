/*
 * Maps each data key and each values entry to a zero-based index. ColumnHeaderAllocator uses the
 * key index as a column and the values index as a row.
 */
using DataKeyValue;
using ImageInterface;

namespace DataGridReport;

public class DataKeyValueIndexDictionary
{
    private readonly Dictionary<DataKey, int> _keyToIndex;
    private readonly Dictionary<DataValues, int> _valueToIndex;

    public DataKeyValueIndexDictionary(Dictionary<DataKey, int> keyToIndex, Dictionary<DataValues, int> valueToIndex)
    {
        _keyToIndex = keyToIndex;
        _valueToIndex = valueToIndex;
    }

    public Dictionary<DataKey, int> KeyToIndex => _keyToIndex;
    public Dictionary<DataValues, int> ValueToIndex => _valueToIndex;

    /// <summary>
    /// The index is the array position. For example, keys [a, b, c] map to a: 0, b: 1, c: 2.
    /// ToDictionary throws ArgumentException when an array holds two equal entries.
    /// </summary>
    public static DataKeyValueIndexDictionary Create(DataKey[] allDataKeys, DataValues[] dataValuesList) =>
        new(
            allDataKeys.Select((k, i) => new KeyValuePair<DataKey, int>(k, i)).ToDictionary(p => p.Key, p => p.Value),
            dataValuesList.Select((k, i) => new KeyValuePair<DataValues, int>(k, i)).ToDictionary(p => p.Key, p => p.Value)
        );
}
