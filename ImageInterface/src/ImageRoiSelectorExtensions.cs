using System.Reactive.Disposables;
using System.Reactive.Linq;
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
        var selected = roiSelector.SelectRoiValue(roiValues.RoiValues);
        return new ReadonlyReactivePropertyWithoutDisposable<T>(selected, new CompositeDisposable(selected, roiValues));
    }

    /// <summary>
    /// Follows this selector's entry; the inner properties belong to the dictionary, so they are
    /// followed, not disposed, here. The values are rebuilt from the selectable areas before the
    /// users of a removed region (footer items, charts) are rebuilt from the region list, so a
    /// dictionary without this selector keeps the last value until the user lets go of it.
    /// </summary>
    public static IReadonlyReactiveProperty<T> SelectRoiValue<T>(this IImageRoiSelector roiSelector,
        IReadonlyReactiveProperty<DictionaryReadonlyProperty<IImageRoiSelector, T>> roiValues)
    {
        var property = new ReactiveProperty<T>(roiValues.Value.Dictionary[roiSelector].Value);
        return new ReadonlyReactivePropertyWithBind<T>(property, roiValues.ValueChangedAsObservable()
            .Where(d => d.Dictionary.ContainsKey(roiSelector))
            .BindFromObservable(d => d.Dictionary[roiSelector].ValueChangedAsObservable().SubscribeWithCatch(property.SetValue)));
    }
}
