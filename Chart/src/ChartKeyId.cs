/*
 * Identifies a chart key by a string id, serialized by DataContractSerializer with a required Id
 * member. Instances come only from FromDataColorValueSet, which takes the Gray key's Id, and
 * equality and hashing compare that string alone.
 */
using System.Runtime.Serialization;
using ImageInterface;

namespace Chart;

[DataContract(Name = "ChartKeyId", Namespace = "")]
public class ChartKeyId
{
    [DataMember(Name = "Id", IsRequired = true)]
    private readonly string _id;

    private ChartKeyId(string id)
    {
        _id = id;
    }

    protected bool Equals(ChartKeyId other)
    {
        return _id == other._id;
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) { return false; }

        if (ReferenceEquals(this, obj)) { return true; }

        if (obj.GetType() != GetType()) { return false; }

        return Equals((ChartKeyId)obj);
    }

    public override int GetHashCode()
    {
        return _id.GetHashCode();
    }

    public static ChartKeyId FromDataColorValueSet(DataKeyColorValueSet set)
    {
        return new(set.Gray.Id);
    }
}
