using System.Runtime.Serialization;

namespace ImageInterface;

/// <summary>
/// Key of one region in the regions dictionary, made from the region's list index; compared by that
/// index.
/// </summary>
[DataContract(Name = "RegionKey", Namespace = "")]
public class RegionKey
{
    [DataMember(Name = "Index", IsRequired = true)]
    private readonly int _index;

    private RegionKey(int index)
    {
        _index = index;
    }

    public static RegionKey FromIndex(int index) => new(index);

    /// <summary>
    /// One-based number shown to the user, e.g. index 0 is region 1.
    /// </summary>
    public int Number => _index + 1;

    protected bool Equals(RegionKey other) => _index == other._index;

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((RegionKey)obj);
    }

    public override int GetHashCode() => _index;
}
