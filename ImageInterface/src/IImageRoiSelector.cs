/*
 * Contract for picking one value of type T out of an IRoiValuesProperty.
 */
using ReactiveUtility;

namespace ImageInterface
{
    public interface IImageRoiSelector
    {
        T GetRoiValue<T>(IRoiValuesProperty<T> property);
    }
}
