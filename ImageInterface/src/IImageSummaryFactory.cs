/*
 * Contract for feeding a summary source and a one-channel Mat into a factory.
 */
using OpenCvSharp;

namespace ImageInterface
{
    public interface IImageSummaryFactory
    {
        void SetSource(ImageSummarySource source, Mat oneChannel);
    }
}
