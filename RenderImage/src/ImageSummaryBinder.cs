/*
 * Binds an image-summary control together with the histogram-range draw parameters taken from the
 * bind parameter.
 */
using ImageInterface;
using ReactiveUtility;
using System.Reactive.Disposables;

namespace RenderImage;

public static class ImageSummaryBinder
{
	public static IDisposable BindImageSummary(
		ImageInformationControl control,
		ImageSummaryBindParameter imageSummaryBindParameter,
		ImageType imageType,
		FileInterface.ImageSummaryFooterProperties footerSummaryProperty,
		FileInterface.ImageFileViewProperties fileViewProperties,
		RoiSelectProperty roiSelectProperty)
	{
		var drawParameter = imageSummaryBindParameter.GetHistogramRangeDrawParameters();
		// The draw parameter is disposed together with the control binding, so its lifetime ends
		// when the caller disposes the result.
		return new CompositeDisposable(control.Bind(imageSummaryBindParameter, drawParameter, imageType, footerSummaryProperty, fileViewProperties, roiSelectProperty), drawParameter);
	}
}
