/*
 * Serializable selection of exactly one ChartKeyId; GetChartKeyIds wraps it in a one-element array
 * so it can be used like a multiple selection.
 */
using System.Runtime.Serialization;
using ControlExtensions;

namespace Chart;

[DataContract(Name = "ChartKeySingle", Namespace = "")]
public class ChartKeySingle : ISingleSelect<ChartKeyId>, IChartKeySelector
{
    [DataMember(Name = "ChartKeyId", IsRequired = true)]
    private readonly ChartKeyId _chartKeyId;

    public ChartKeySingle(ChartKeyId chartKeyId)
    {
        _chartKeyId = chartKeyId;
    }

    public ChartKeyId Setting => _chartKeyId;

    public ChartKeyId[] GetChartKeyIds()
    {
        return new[] { _chartKeyId };
    }
}
