/*
 * Disposable contract exposing a read-only reactive dictionary keyed by ROI selector with values
 * of type T.
 */
using ReactiveUtility;
using System.Reactive;

namespace ImageInterface
{
    public interface IRoiValueSelectProperty<T> : IDisposable
    {
        IReadonlyReactiveProperty<DictionaryReadonlyProperty<IImageRoiSelector, T>> RoiValues { get; }
    }
}
