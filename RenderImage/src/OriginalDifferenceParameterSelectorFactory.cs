using ControlExtensions;
using FileInterface;
using ImageInterface;
using ReactiveUtility;

namespace RenderImage;

/// <summary>
/// Picks what a summary view of one image shows: the original image, or the difference image
/// while one is shown, each with its own area selector from the side bar.
/// </summary>
public static class OriginalDifferenceParameterSelectorFactory
{
    /// <summary>
    /// Rebinds with the original selector while there is no difference image and with the
    /// difference selector while there is one; the previous binding is disposed on each change.
    /// </summary>
    public static IDisposable BindFromDifference(DisplayImageProperty displayImageProperty,
        Func<IOriginalDifferenceParameterSelector, IDisposable> bind) =>
        displayImageProperty.DifferenceImageProperty.ValueChangedAsObservable().BindFromObservable(difference =>
            bind(difference is null ? new OriginalParameterSelector() : new DifferenceParameterSelector(difference)));

    /// <summary>
    /// Rebinds for each area selector chosen; the previous binding is disposed on each change.
    /// </summary>
    public static IDisposable BindFromRoiSelector(IReadonlyReactiveProperty<IImageRoiSelector> roiSelectorProperty,
        Func<IImageRoiSelector, IDisposable> bind) =>
        roiSelectorProperty.ValueChangedAsObservable().BindFromObservable(bind);

    public interface IOriginalDifferenceParameterSelector
    {
        Sharable<IRoiValueSelectProperty<ImageSummaryList>> GetImageSummariesProperty(DisplayImageProperty displayImageProperty);
        RoiSelectProperty GetRoiSelectorProperty(ImageSideBarProperty sideBarProperty);
        ImageSummaryBindParameter GetImageSummaryBindParameter(DisplayImageProperty displayImageProperty);
    }

    private class OriginalParameterSelector : IOriginalDifferenceParameterSelector
    {
        public Sharable<IRoiValueSelectProperty<ImageSummaryList>> GetImageSummariesProperty(DisplayImageProperty displayImageProperty) =>
            displayImageProperty.OriginalRenderImageProperty.ImageSummariesProperty;

        public RoiSelectProperty GetRoiSelectorProperty(ImageSideBarProperty sideBarProperty) => sideBarProperty.OriginalImageRoiSelector;

        public ImageSummaryBindParameter GetImageSummaryBindParameter(DisplayImageProperty displayImageProperty) =>
            ImageSummaryBindParameter.CreateOriginalImage(displayImageProperty.OriginalRenderImageProperty);
    }

    private class DifferenceParameterSelector(DifferenceImageProperty differenceImageProperty) : IOriginalDifferenceParameterSelector
    {
        public Sharable<IRoiValueSelectProperty<ImageSummaryList>> GetImageSummariesProperty(DisplayImageProperty displayImageProperty) =>
            differenceImageProperty.SummariesProperty;

        public RoiSelectProperty GetRoiSelectorProperty(ImageSideBarProperty sideBarProperty) => sideBarProperty.DifferenceRoiSelector;

        public ImageSummaryBindParameter GetImageSummaryBindParameter(DisplayImageProperty displayImageProperty) =>
            ImageSummaryBindParameter.CreateDifference(differenceImageProperty, displayImageProperty.OriginalRenderImageProperty);
    }
}
