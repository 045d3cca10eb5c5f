/*
 * Two file selectors. One accepts every image, and the other accepts only images whose difference
 * value is set. Both report that a file selection is needed.
 */
using FileInterface;

namespace RenderImage
{
	public class ImageSideBarControlFileSelectorAll : IImageSideBarControlFileSelector
	{
		public bool CanSelect(ImageCoreProperties imageBind) => true;

		public bool ShouldSelect() => true;
	}

	public class ImageSideBarControlFileSelectorOnlyDifference : IImageSideBarControlFileSelector
	{
		/// <summary>
		/// An image is selectable only while its CanShowDifference value is non-null.
		/// </summary>
		public bool CanSelect(ImageCoreProperties imageBind) => imageBind.DisplayImageProperty.CanShowDifference.Value != null;

		public bool ShouldSelect() => true;

	}
}
