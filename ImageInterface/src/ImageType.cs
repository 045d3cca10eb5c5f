/*
 * Describes an image's bit depth and channel count, and formats them for display as the depth
 * followed by "bit", then the channel count followed by "ch", e.g. "8bit 3ch".
 */
using ControlExtensions;

namespace ImageInterface;

public class ImageType
{
    private readonly int _bitDepth;
    private readonly int _channels;

    public ImageType(int bitDepth, int channels)
    {
        _bitDepth = bitDepth;
        _channels = channels;
    }

    public int BitDepth
    {
        get { return _bitDepth; }
    }

    public int Channels
    {
        get { return _channels; }
    }

    public string GetTypeDisplayString() => _bitDepth.ToCulturedString() + "bit " + _channels.ToCulturedString()+"ch";
}
