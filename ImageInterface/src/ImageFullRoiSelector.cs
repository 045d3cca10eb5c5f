/*
 * Chooses the full-image value of a ROI property. Every instance is equal to every other of the
 * same type and hashes to 0.
 */
using System.Runtime.Serialization;

namespace ImageInterface;

[DataContract(Name = "ImageFullRoiSelector", Namespace = "")]
public class ImageFullRoiSelector : IImageRoiSelector
{
    public T GetRoiValue<T>(IRoiValuesProperty<T> property)
    {
        return property.FullImage;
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
