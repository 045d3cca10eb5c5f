using System.Reactive.Disposables;
using ControlExtensions;
using ReactiveUtility;

namespace ImageInterface;

public static class ImageRoiSelectorExtensions
{
    /// <summary>
    /// Takes a share of the summaries and follows this selector's entry; disposing the result
    /// releases the share.
    /// </summary>
    public static IReadonlyReactiveProperty<ImageSummaryList> CreateSummaryListProperty(this IImageRoiSelector roiSelector,
        Sharable<IRoiValueSelectProperty<ImageSummaryList>> summariesProperty)
        => roiSelector.CreateSelectedProperty(summariesProperty.CreateProperty());

    /// <summary>
    /// Takes a share of the histogram values and follows this selector's entry.
    /// </summary>
    public static IReadonlyReactiveProperty<HistogramValues> CreateHistogramProperty(this IImageRoiSelector roiSelector,
        ImageHistogramProperty histogramProperty)
        => roiSelector.CreateSelectedProperty(histogramProperty.CreateHistogramValues());

    private static IReadonlyReactiveProperty<T> CreateSelectedProperty<T>(this IImageRoiSelector roiSelector,
        IRoiValueSelectProperty<T> roiValues)
    {
        // The inner properties belong to the dictionary, so they are followed, not disposed, here.
        var selected = roiValues.RoiValues.ToReadonlyReactiveProperty(d => d.Dictionary[roiSelector]).ToSingleReadonly();
        return new ReadonlyReactivePropertyWithoutDisposable<T>(selected, new CompositeDisposable(selected, roiValues));
    }
}
