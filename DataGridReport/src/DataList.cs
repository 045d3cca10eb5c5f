/*
 * Holds data keys mapped to a flag, the list of values entries and a default file name. It is
 * read-only apart from the dictionary and array, which are returned as they are.
 */
using DataKeyValue;
using ImageInterface;

namespace DataGridReport;

public class DataList
{
    private readonly Dictionary<DataKey, bool> _keys;
    private readonly DataValues[] _valuesList;
    private readonly string _defaultFileName;

    public DataList(Dictionary<DataKey, bool> keys, DataValues[] valuesList, string defaultFileName)
    {
        _keys = keys;
        _valuesList = valuesList;
        _defaultFileName = defaultFileName;
    }

    public Dictionary<DataKey, bool> Keys => _keys;
    public DataValues[] ValuesList => _valuesList;
    public string DefaultFileName => _defaultFileName;
}
