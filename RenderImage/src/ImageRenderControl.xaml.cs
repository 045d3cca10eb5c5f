using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Reactive;
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ReactiveUtility;

namespace RenderImage;

/// <summary>
/// The view of one image: the zoomable, pannable image with pixel values and regions drawn over
/// it, the thumbnails beside it and the footer below it.
/// </summary>
public partial class ImageRenderControl : UserControl
{
    /// <summary>
    /// Each wheel notch zooms by this factor; zoom 1 fits the whole image in the view.
    /// </summary>
    private const double ZoomStep = 1.25;

    public ImageRenderControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Everything that reads the image is rebound each time processing publishes new core
    /// properties; the menus stay bound for the whole lifetime of the returned bind.
    /// </summary>
    public IFileContentPropertyBind Bind(ImageFileProperty imageFileProperty)
    {
        var viewProperties = imageFileProperty.ImageFileViewProperties;
        var sideBarProperty = viewProperties.SideBarProperty;
        return new ImageRenderViewPropertyWithBind(imageFileProperty, GetThumbnail, new CompositeDisposable(
            ScalingModeBinder.BindScalingMode(viewProperties.DisplaySettingProperty.ScalingModeProperty,
                ContextMenuScalingNearestNeighbor, ContextMenuScalingLinear, ImageControl),
            ImageFooterAndThumbnailBinder.BindImageFooterContextMenu(sideBarProperty.ImageFooterProperty,
                ContextMenuImageFooterSetting, ContextMenuFooterUnCheckAll),
            ImageFooterAndThumbnailBinder.BindThumbnailContextMenu(sideBarProperty.ImageThumbnailProperty,
                ContextMenuThumbnailFullImageWithRegion, ContextMenuThumbnailHistogram, ContextMenuThumbnailStatistics),
            imageFileProperty.ImageCoreProperties.ValueChangedAsObservable()
                .BindFromObservable(core => BindCore(imageFileProperty, core))));
    }

    private IDisposable BindCore(ImageFileProperty imageFileProperty, ImageCoreProperties core)
    {
        var viewProperties = imageFileProperty.ImageFileViewProperties;
        var renderImageProperty = core.RenderImageProperty;
        var synchronizeProperty = core.ImageRenderSynchronizeProperty;
        var imageSize = renderImageProperty.Size;
        var zoom = synchronizeProperty.GetCurrentPosition().DisplayZoom;
        var scrollOffset = new ScrollOffsetProperty(ScrollViewerImage, synchronizeProperty.GetCurrentPosition().ScrollOffset);
        var positionGetter = new ControlImagePositionGetter(imageSize, CanvasPixelValue);
        var controlImagePosition = new ReactiveProperty<ControlImagePosition>(positionGetter.GetCurrentControlImagePosition());

        // The zoomed area is the view's size times the zoom; the region canvas covers exactly the
        // image fitted into it, as the region shapes are placed in image-proportional units.
        void ApplyZoom()
        {
            GridZoom.Width = ScrollViewerImage.ActualWidth * zoom.Zoom;
            GridZoom.Height = ScrollViewerImage.ActualHeight * zoom.Zoom;
            var scale = Math.Min(GridZoom.Width / imageSize.Width, GridZoom.Height / imageSize.Height);
            CanvasRegions.Width = imageSize.Width * scale;
            CanvasRegions.Height = imageSize.Height * scale;
            ScrollViewerImage.UpdateLayout();
        }

        // The current view is the visible part of the zoomed area in image pixels, clipped to the
        // image.
        void UpdateCurrentView()
        {
            controlImagePosition.SetValue(positionGetter.GetCurrentControlImagePosition());
            var visible = new Rect(scrollOffset.Value, new Size(ScrollViewerImage.ViewportWidth, ScrollViewerImage.ViewportHeight));
            renderImageProperty.RoiProperty.RoiProperty.SetValue(controlImagePosition.Value.GetInnerRoi(visible)
                .Intersect(new OpenCvSharp.Rect(new OpenCvSharp.Point(0, 0), imageSize)));
        }

        void PublishPosition() => synchronizeProperty.UpdateOwnPosition(new ImageRenderPosition(zoom, scrollOffset.Value));

        return new CompositeDisposable(
            ImageControl.BindDisplayImage(core.DisplayImageProperty),
            ImageControl.BindMouseDrag(ScrollViewerImage, new ScrollDragActionGetter(scrollOffset)),
            // Positions set by a synchronized view are shown without being sent back. The stored
            // one replayed on subscribe is skipped: the view starts from its own position, applied
            // here too in case its size does not change.
            synchronizeProperty.FromOtherPositionProperty.Skip(1).StartWith(synchronizeProperty.GetCurrentPosition()).SubscribeWithCatch(position =>
            {
                zoom = position.DisplayZoom;
                ApplyZoom();
                scrollOffset.SetValue(position.ScrollOffset, true);
                UpdateCurrentView();
            }),
            ScrollViewerImage.SizeChangedAsObservable().SubscribeWithCatch(_ =>
            {
                ApplyZoom();
                scrollOffset.SetValue(scrollOffset.Value, true);
                UpdateCurrentView();
            }),
            // The wheel zooms about the mouse point, never below fitting the whole image.
            Observable.FromEventPattern<MouseWheelEventHandler, MouseWheelEventArgs>(
                    h => ScrollViewerImage.PreviewMouseWheel += h, h => ScrollViewerImage.PreviewMouseWheel -= h)
                .SubscribeWithCatch(e =>
                {
                    e.EventArgs.Handled = true;
                    var mouse = e.EventArgs.GetPosition(ScrollViewerImage);
                    var previousZoom = zoom.Zoom;
                    zoom = new DisplayZoom(Math.Max(1, e.EventArgs.Delta > 0 ? previousZoom * ZoomStep : previousZoom / ZoomStep));
                    ApplyZoom();
                    var ratio = zoom.Zoom / previousZoom;
                    scrollOffset.SetValue(new Point(
                        Math.Clamp((scrollOffset.Value.X + mouse.X) * ratio - mouse.X, 0, ScrollViewerImage.ScrollableWidth),
                        Math.Clamp((scrollOffset.Value.Y + mouse.Y) * ratio - mouse.Y, 0, ScrollViewerImage.ScrollableHeight)), false);
                }),
            scrollOffset.ScrolledFromValueAsObservable().Skip(1).SubscribeWithCatch(_ =>
            {
                UpdateCurrentView();
                PublishPosition();
            }),
            scrollOffset.ScrolledFromScrollBarAsObservable().SubscribeWithCatch(offset =>
            {
                scrollOffset.SetValue(offset, true);
                UpdateCurrentView();
                PublishPosition();
            }),
            BrightnessTextBinder.BindBrightnessText(core.DisplayImageProperty, viewProperties.DisplaySettingProperty,
                renderImageProperty.RoiProperty, controlImagePosition, GridEntire,
                ContextMenuCopyPixelValues, ContextMenuShowPixelValues, CanvasPixelValue),
            RegionsDrawingBinder.BindRegionsDrawing(renderImageProperty, viewProperties.SideBarProperty.ImageRegionsProperty,
                CanvasRegions.SizeChangedAsObservable().ToUnit(), CanvasRegions),
            SideBarContextMenuBinder.BindSideBarMenu(imageFileProperty.ImageSideBarShowRequestSubject, core.DisplayImageProperty,
                ContextMenuBrightnessRange, ContextMenuDifferenceColorMap),
            ImageFooterAndThumbnailBinder.BindImageFooterDisplay(viewProperties.SideBarProperty.ImageFooterProperty,
                core.DisplayImageProperty, RowImageFooter, StackPanelImageFooter, GridLength.Auto),
            ImageFooterAndThumbnailBinder.BindThumbnailDisplay(viewProperties, core.DisplayImageProperty,
                StackPanelThumbnail, GridColumnSplit, GridImage,
                new ThumbnailStatusListControlFactory(GridEntire, [ContextMenuSeparatorStatusList, ContextMenuCopyStatusList], ContextMenuCopyStatusList)),
            scrollOffset,
            controlImagePosition);
    }

    /// <summary>
    /// A picture of the thumbnails as shown, or null while none is shown.
    /// </summary>
    private BitmapSource? GetThumbnail()
    {
        var width = StackPanelThumbnail.ActualWidth;
        var height = StackPanelThumbnail.ActualHeight;
        if (StackPanelThumbnail.Children.Count == 0 || width < 1 || height < 1) return null;
        var visual = new DrawingVisual();
        using (var context = visual.RenderOpen())
        {
            context.DrawRectangle(new VisualBrush(StackPanelThumbnail), null, new Rect(0, 0, width, height));
        }

        var bitmap = new RenderTargetBitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height), 96, 96, PixelFormats.Pbgra32);
        bitmap.Render(visual);
        bitmap.Freeze();
        return bitmap;
    }
}
