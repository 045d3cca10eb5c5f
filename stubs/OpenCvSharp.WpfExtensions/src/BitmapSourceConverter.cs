// Stand-in for OpenCvSharp.WpfExtensions.BitmapSourceConverter (OpenCvSharp4.WpfExtensions is not served here):
// only the Mat to BitmapSource conversion that the callers use, copying the pixels.
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OpenCvSharp.WpfExtensions;

public static class BitmapSourceConverter
{
    /// <summary>
    /// Copies the Mat's pixels into a new frozen 96 dpi BitmapSource. 8-bit images with 1, 3 (BGR)
    /// or 4 (BGRA) channels and 16-bit one-channel images are supported.
    /// </summary>
    public static BitmapSource ToBitmapSource(this Mat src)
    {
        // A sub-matrix view has gaps between its rows, so it is copied into one block first.
        if (!src.IsContinuous())
        {
            using var continuous = src.Clone();
            return continuous.ToBitmapSource();
        }

        // BitmapSource.Create copies the buffer, so the bitmap does not depend on the Mat.
        var stride = (int)src.Step();
        var bitmap = BitmapSource.Create(src.Width, src.Height, 96, 96, GetPixelFormat(src.Type()), null,
            src.Data, stride * src.Height, stride);
        bitmap.Freeze();
        return bitmap;
    }

    private static PixelFormat GetPixelFormat(MatType type)
    {
        if (type == MatType.CV_8UC1) return PixelFormats.Gray8;
        if (type == MatType.CV_8UC3) return PixelFormats.Bgr24;
        if (type == MatType.CV_8UC4) return PixelFormats.Bgra32;
        if (type == MatType.CV_16UC1) return PixelFormats.Gray16;
        throw new ArgumentException("Not supported Mat type: " + type, nameof(type));
    }
}
