/*
 * Shows the whole image and dims everything outside the region of interest. The control recomputes
 * an opacity mask on the overlay whenever the overlay is resized or the ROI changes. The ROI is
 * turned from pixel coordinates into fractions of the original image size, then scaled to the
 * overlay's current rendered size.
 */
using ControlExtensions;
using ImageInterface;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Reactive;

namespace RenderImage;


public partial class FullImageWithRegionControl  {
    public FullImageWithRegionControl() {
        InitializeComponent();
    }
    public IDisposable Bind(DisplayImageProperty displayImageProperty) {

        return new CompositeDisposable(
            ImageControl.BindDisplayImage(displayImageProperty),
            RectangleOverlay.SizeChangedAsObservable()
            .ToUnit()
            .Merge(displayImageProperty.OriginalRenderImageProperty.RoiProperty.RoiProperty.ValueChangedAsObservable().ToUnit())
            .SubscribeWithCatch(_ => {
                // Normalising by image size makes the rectangle independent of display scale. For
                // example, an ROI at X=100 with Width=200 in a 1000-pixel-wide image gives 0.1 and
                // 0.2. On a 500-wide overlay that becomes X=50 and Width=100.
                var roi = displayImageProperty.OriginalRenderImageProperty.RoiProperty.RoiProperty.Value;
                var size = displayImageProperty.OriginalRenderImageProperty.Size;
                SetOverlayRoi(new Rect((double)roi.X / size.Width, (double)roi.Y / size.Height, (double)roi.Width / size.Width, (double)roi.Height / size.Height));

            })
        );
    }
    public void SetOverlayRoi(Rect ratioRoi) {
        var calculatedWidth = RectangleOverlay.ActualWidth;
        var calculatedHeight = RectangleOverlay.ActualHeight;
        var rectWhole = new RectangleGeometry(new(0, 0, calculatedWidth, calculatedHeight));
        var rect1 = new RectangleGeometry(new(ratioRoi.X * calculatedWidth, ratioRoi.Y * calculatedHeight, ratioRoi.Width* calculatedWidth,ratioRoi.Height* calculatedHeight));
        // Exclude takes the ROI away from the full rectangle, so the white, opaque part of the
        // mask covers only the area outside the ROI. The overlay therefore shows only around the
        // region.
        var combinedGeometry = new CombinedGeometry(GeometryCombineMode.Exclude, rectWhole, rect1);
        // Stretch.None keeps the geometry at its computed pixel size instead of scaling it to the
        // brush target.
        var drawingBrush = new DrawingBrush(new GeometryDrawing(Brushes.White, null, combinedGeometry)) {
            Stretch = Stretch.None,
            TileMode = TileMode.None,
        };
        RectangleOverlay.OpacityMask = drawingBrush;
    }
}
