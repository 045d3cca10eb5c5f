/*
 * Chooses the current-view value of a ROI property. Every instance equals every other of the same
 * type and hashes to 0, so any two instances are interchangeable.
 */
using System.Runtime.Serialization;

namespace ImageInterface;

[DataContract(Name = "ImageCurrentRoiSelector", Namespace = "")]
public class ImageCurrentRoiSelector : IImageRoiSelector
{
    public T GetRoiValue<T>(IRoiValuesProperty<T> property)
    {
        return property.CurrentView;
    }

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return true;
    }

    public override int GetHashCode()
    {
        return 0;
    }
}
