/*
 * Region type that shrinks any rectangle to one pixel at its top-left corner.
 */
namespace ImageInterface;

using System.Runtime.Serialization;
using OpenCvSharp;

[DataContract(Name = "RegionTypePoint", Namespace = "")]
public class RegionTypePoint : IRegionType
{
    /// <summary>
    /// For a rectangle at (10, 20) sized 50x30, this returns (10, 20) sized 1x1.
    /// </summary>
    public Rect GetRect(Rect original)
    {
        return new Rect(original.Location, new Size(1, 1));
    }

    public bool IsOnlyPoint => true;

    /// <summary>
    /// The type has no state, so any two instances are equal, and the constant hash code stays
    /// consistent with that.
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
