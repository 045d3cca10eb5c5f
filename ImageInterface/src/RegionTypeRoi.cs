/*
 * Region type that keeps the given rectangle unchanged, unlike the single-pixel point type.
 */
namespace ImageInterface;

using System.Runtime.Serialization;
using OpenCvSharp;

[DataContract(Name = "RegionTypeRoi", Namespace = "")]
public class RegionTypeRoi : IRegionType
{
    public Rect GetRect(Rect original)
    {
        return original;
    }

    public bool IsOnlyPoint => false;

    /// <summary>
    /// The type has no state, so any two instances are equal, and GetHashCode returns a constant to
    /// match.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != this.GetType())
            return false;

        return true;
    }

    public override int GetHashCode()
    {
        return 0;
    }
}
