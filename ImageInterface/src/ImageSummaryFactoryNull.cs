/*
 * A summary factory whose SetSource ignores its input and does nothing.
 */
using OpenCvSharp;

namespace ImageInterface;

public class ImageSummaryFactoryNull : IImageSummaryFactory
{
    public void SetSource(ImageSummarySource source, Mat oneChannel)
    {
    }
}
