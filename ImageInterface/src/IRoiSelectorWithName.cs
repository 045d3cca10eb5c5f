/*
 * Disposable pairing of a ROI selector with a read-only reactive name.
 */
using ReactiveUtility;

namespace ImageInterface
{
    public interface IRoiSelectorWithName : IDisposable 
    {
        public IImageRoiSelector RoiSelector { get; }
        public IReadonlyReactiveProperty<string> NameProperty { get; }
    }
}
