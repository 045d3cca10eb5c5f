/*
 * Pairs an image file property with a thumbnail getter and a binding handle. Dispose releases only
 * the binding and leaves the file property untouched.
 */
using DataKeyValue;
using FileInterface;
using System;
using System.Windows.Media.Imaging;

namespace RenderImage
{
	public class ImageRenderViewPropertyWithBind : IFileContentPropertyBind
	{
		private readonly ImageFileProperty _imageFileProperty;
		private readonly Func<BitmapSource> _getThumbnail;
		private readonly IDisposable _bind;

		public ImageRenderViewPropertyWithBind(ImageFileProperty imageFileProperty, Func<BitmapSource> getThumbnail, IDisposable bind)
		{
			_imageFileProperty = imageFileProperty;
			_getThumbnail = getThumbnail;
			_bind = bind;
		}

		public DataValue? GetThumbnail()
		{
			var thumbnail = _getThumbnail.Invoke();
			// A null bitmap from the getter gives a null result instead of an empty value.
			return thumbnail is null ? null : DataValue.FromControl(thumbnail);
		}

		public IFileContentProperty Source => _imageFileProperty;
		public void Dispose() => _bind.Dispose();
	}
}
