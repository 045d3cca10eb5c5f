/*
 * Stores a serializable map from ChartKeyId to a checked flag. GetChartKeyIds returns only the
 * checked ids, in the dictionary's enumeration order, and an empty array when none is checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ControlExtensions;

namespace Chart;

[DataContract(Name = "ChartKeyMulti", Namespace = "")]
public class ChartKeyMulti : IMultiSelect<ChartKeyId>, IChartKeySelector
{
    [DataMember(Name = "Dictionary", IsRequired = true)]
    private readonly Dictionary<ChartKeyId, bool> _dictionary;

    public ChartKeyMulti(Dictionary<ChartKeyId, bool> dictionary)
    {
        _dictionary = dictionary;
    }

    public Dictionary<ChartKeyId, bool> SettingsWithCheck => _dictionary;

    public ChartKeyId[] GetChartKeyIds()
    {
        return _dictionary.Where(s => s.Value).Select(s => s.Key).ToArray();
    }
}
