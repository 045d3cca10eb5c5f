// Stand-in for OpenCvSharp.WpfExtensions.BitmapSourceConverter (OpenCvSharp4.WpfExtensions is not served here):
// only the Mat to BitmapSource conversion that the callers use, copying the pixels.
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OpenCvSharp.WpfExtensions;

public static class BitmapSourceConverter
{
    /// <summary>
    /// Copies the Mat's pixels into a new frozen 96 dpi BitmapSource. Only 8-bit BGR images are
    /// supported: the callers convert display images, which are always of that type.
    /// </summary>
    public static BitmapSource ToBitmapSource(this Mat src)
    {
        // A sub-matrix view has gaps between its rows, so it is copied into one block first.
        if (!src.IsContinuous())
        {
            using var continuous = src.Clone();
            return continuous.ToBitmapSource();
        }

        if (src.Type() != MatType.CV_8UC3) throw new ArgumentException("Not supported Mat type: " + src.Type(), nameof(src));

        // BitmapSource.Create copies the buffer, so the bitmap does not depend on the Mat.
        var stride = (int)src.Step();
        var bitmap = BitmapSource.Create(src.Width, src.Height, 96, 96, PixelFormats.Bgr24, null,
            src.Data, stride * src.Height, stride);
        bitmap.Freeze();
        return bitmap;
    }
}
