/*
 * Disposable holder of an 8-bit three-channel display image, with per-point text and change
 * notifications.
 */
using OpenCvSharp;
using System.Reactive;

namespace ImageInterface
{
    public interface IRenderImageProperty : IDisposable
    {
        public string[] GetPointText(Point point);
        public MatWrapper U8C3DisplayImage { get; }
        public IObservable<Unit> DisplayImageChangedAsObservable();
    }
}
