/*
 * Renders a WPF element into a frozen bitmap at a requested size and DPI. It temporarily resizes
 * the element and runs layout first, then restores the original Width and Height.
 */
using System.Reactive.Disposables;
using System.Runtime;
using System.Windows;
using System.Windows.Media.Imaging;

namespace RenderImage;

public static class OffscreenRenderer
{
	public static BitmapSource RenderToBitmapSource(FrameworkElement element, double width, double height, double dpi = 96)
	{
		double originalWidth = element.Width;
		double originalHeight = element.Height;

		// The restore runs on leaving the using block, even when layout or rendering throws.
		using (Disposable.Create(() =>
		{
			element.Width = originalWidth;
			element.Height = originalHeight;
		}))
		{
			element.Width = width;
			element.Height = height;

			element.ApplyTemplate();
			element.Measure(new Size(width, height));
			element.Arrange(new Rect(0, 0, width, height));
			element.UpdateLayout();

			// Converts device-independent units to pixels, rounding up: 100.5 wide at 96 DPI gives
			// 101 pixels, and 100 wide at 144 DPI gives 150.
			int pixelW = (int)Math.Ceiling(width * dpi / 96.0);
			int pixelH = (int)Math.Ceiling(height * dpi / 96.0);

			var bitmap = new RenderTargetBitmap(pixelW, pixelH, dpi, dpi, System.Windows.Media.PixelFormats.Pbgra32);
			bitmap.Render(element);
			bitmap.Freeze();

			return bitmap;
		}
	}
}
