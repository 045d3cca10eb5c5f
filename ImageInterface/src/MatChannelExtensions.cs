using System.Reactive.Disposables;
using OpenCvSharp;

namespace ImageInterface;

public static class MatChannelExtensions
{
    /// <summary>
    /// One value per channel, in R, G, B, A order: OpenCV keeps colour images as BGR(A), so the
    /// first and third channels are swapped for images of three or more channels. The split Mats
    /// are disposed before returning.
    /// </summary>
    public static T[] GetChannelsValue<T>(this Mat source, Func<Mat, T> getValue)
    {
        var channels = Cv2.Split(source);
        using var composite = new CompositeDisposable(channels.Cast<IDisposable>());
        if (channels.Length >= 3)
        {
            (channels[0], channels[2]) = (channels[2], channels[0]);
        }

        return channels.Select(getValue).ToArray();
    }
}
