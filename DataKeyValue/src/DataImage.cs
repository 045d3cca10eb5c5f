/*
 * Holds a WPF bitmap with a flag; DataValue sets the flag false for images made from a Mat and
 * true for bitmaps taken from controls.
 */
using System.Reactive.Disposables;
using System.Windows.Media.Imaging;

namespace DataKeyValue;

public class DataImage
	(
		BitmapSource image,
		bool fixMaximumSize
	)
{
	private readonly BitmapSource _image = image;
	private readonly bool _fixMaximumSize = fixMaximumSize;

	public BitmapSource Image => _image;
	public bool FixMaximumSize => _fixMaximumSize;
}
