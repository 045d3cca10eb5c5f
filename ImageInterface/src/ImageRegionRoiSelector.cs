/*
 * Picks the ROI value stored under one region key from any IRoiValuesProperty. It is serialized by
 * DataContract with the key as a required member. Equality and hash code rest only on the key, so
 * two selectors for the same region compare equal and can share a dictionary slot.
 */
using System.Runtime.Serialization;

namespace ImageInterface;

[DataContract(Name ="ImageRegionRoiSelector", Namespace ="")]
public class ImageRegionRoiSelector : IImageRoiSelector
{
    [DataMember(Name = "RegionKey", IsRequired = true)] private readonly RegionKey _regionKey;

    public ImageRegionRoiSelector(RegionKey regionKey)
    {
        _regionKey = regionKey;
    }

    public RegionKey RegionKey
    {
        get { return _regionKey; }
    }

    public T GetRoiValue<T>(IRoiValuesProperty<T> property)
    {
        return property.GetRegionValues(_regionKey);
    }

    protected bool Equals(ImageRegionRoiSelector other)
    {
        return _regionKey.Equals(other._regionKey);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // An exact type match keeps an instance of a derived type from equalling this one.
        if (obj.GetType() != this.GetType()) return false;
        return Equals((ImageRegionRoiSelector)obj);
    }

    public override int GetHashCode()
    {
        return _regionKey.GetHashCode();
    }
}
