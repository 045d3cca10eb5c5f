/*
 * Maps a BitDepth and a channel count to the matching OpenCV MatType through a fixed lookup table,
 * which CreateNew uses to build new images.
 */
using OpenCvSharp;

namespace ImageProcess;

public static class BitDepthConverter
{
    /// <summary>
    /// bit数とチャンネル数からMatTypeに変換する
    /// </summary>
    public static MatType ToMatType(this BitDepth bitDepth, int channel)
    {
        // Channel counts 1 to 4 index the array at 0 to 3. For example, CV_16U with 3 gives
        // CV_16UC3. Any other count throws IndexOutOfRangeException.
        return MatTypesMap[bitDepth][channel - 1];
    }

    private static readonly Dictionary<BitDepth, MatType[]> MatTypesMap = new()
    {
        { BitDepth.CV_8U, [MatType.CV_8UC1, MatType.CV_8UC2, MatType.CV_8UC3, MatType.CV_8UC4] },
        { BitDepth.CV_8S, [MatType.CV_8SC1, MatType.CV_8SC2, MatType.CV_8SC3, MatType.CV_8SC4] },
        { BitDepth.CV_16U, [MatType.CV_16UC1, MatType.CV_16UC2, MatType.CV_16UC3, MatType.CV_16UC4] },
        { BitDepth.CV_16S, [MatType.CV_16SC1, MatType.CV_16SC2, MatType.CV_16SC3, MatType.CV_16SC4] },
        { BitDepth.CV_32S, [MatType.CV_32SC1, MatType.CV_32SC2, MatType.CV_32SC3, MatType.CV_32SC4] },
        { BitDepth.CV_32F, [MatType.CV_32FC1, MatType.CV_32FC2, MatType.CV_32FC3, MatType.CV_32FC4] },
        { BitDepth.CV_64F, [MatType.CV_64FC1, MatType.CV_64FC2, MatType.CV_64FC3, MatType.CV_64FC4] }
    };
}
