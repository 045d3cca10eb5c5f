/*
 * Summary key contract: an Id, a Name, a double value computed from a source and a one-channel
 * Mat, and a factory; the derived interface adds a name without its parameter.
 */
using OpenCvSharp;

namespace ImageInterface
{
    public interface IImageSummaryKey
    {
        public string Id { get; }
        public string Name { get; }
        double GetValue(ImageSummarySource source, Mat oneChannel);
        IImageSummaryFactory CreateFactory();
    }

    public interface IImageSummaryKeyWithParameter : IImageSummaryKey
    {
        public string NameWithoutParameter { get; }
    }
}
