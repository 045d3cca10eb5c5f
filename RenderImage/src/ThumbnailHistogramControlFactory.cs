/*
 * Builds a histogram thumbnail and binds it in two nested stages. The outer stage gets the
 * original or difference parameter selector from the display image property and takes the summary
 * bind parameter and ROI selector from it. The inner stage gets a ROI selector, creates a
 * histogram source from it and binds the control to that source along with the range draw
 * parameters.
 */
using System;
using System.Reactive.Disposables;
using System.Windows.Controls;
using FileInterface;
using ImageInterface;

namespace RenderImage
{
    public class ThumbnailHistogramControlFactory : IThumbnailControlFactory
    {
        public (Control control, IDisposable binder) CreateControlAndBind(DisplayImageProperty displayImageProperty,
            ImageFileViewProperties imageFileViewProperties)
        {
            HistogramDrawControl control = new HistogramDrawControl();

            return (control, OriginalDifferenceParameterSelectorFactory.BindFromDifference(displayImageProperty,
                selector =>
                {
                    ImageSummaryBindParameter summaryBindParameter = selector.GetImageSummaryBindParameter(displayImageProperty);
                    RoiSelectProperty roiSelectProperty = selector.GetRoiSelectorProperty(imageFileViewProperties.SideBarProperty);

                    return BindThumbnailHistogram(control, summaryBindParameter, roiSelectProperty);
                }));
        }

        private static IDisposable BindThumbnailHistogram(HistogramDrawControl control,
            ImageSummaryBindParameter imageSummaryBindParameter, RoiSelectProperty roiSelectorProperty)
        {
            // Created once per parameter selector and shared by every ROI binding under it; the
            // outer composite disposes it after those bindings.
            var rangeDrawParameters = imageSummaryBindParameter.GetHistogramRangeDrawParameters();

            return new CompositeDisposable(OriginalDifferenceParameterSelectorFactory.BindFromRoiSelector(roiSelectorProperty.RoiSelectorProperty,
                roiSelector =>
                {
                    var histogramSource = roiSelector.CreateHistogramProperty(imageSummaryBindParameter.HistogramProperty);

                    // The histogram source is owned by this binding, so it is disposed together
                    // with the control binding.
                    return new CompositeDisposable(control.Bind(rangeDrawParameters, histogramSource), histogramSource);
                }), rangeDrawParameters);
        }
    }
}
