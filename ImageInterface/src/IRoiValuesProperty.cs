/*
 * Values of type T for the full image, the current view, and per RegionKey.
 */
namespace ImageInterface
{
    public interface IRoiValuesProperty<T>
    {
        T FullImage { get; }
        T CurrentView { get; }
        T GetRegionValues(RegionKey key);
    }
}
