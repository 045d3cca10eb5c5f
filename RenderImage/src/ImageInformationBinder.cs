/*
 * Draws the histogram of whatever region an ROI selector picks, returning one disposable that
 * releases both the drawing binding and the derived histogram property.
 */
using ImageInterface;
using FileInterface;
using ReactiveUtility;
using System;
using System.Reactive.Disposables;

namespace RenderImage
{
    public static class ImageInformationBinder
    {
        public static IDisposable BindHistogram(
            this IImageRoiSelector roiSelector,
            ImageHistogramProperty histogramProperty,
            HistogramRangeDrawParameters histogramRangeDrawParameters,
            HistogramDrawControl histogramDrawControl) {

            var histogramPropertyReadonly = roiSelector.CreateHistogramProperty( histogramProperty );
            // The derived read-only property is built here, so it is disposed together with the
            // binding and the caller owns only the returned composite.
            return new CompositeDisposable(
                histogramDrawControl.Bind( histogramRangeDrawParameters, histogramPropertyReadonly ),
                histogramPropertyReadonly
                );
        }
    }
}
