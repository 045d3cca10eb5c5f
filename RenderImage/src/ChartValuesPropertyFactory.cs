/*
 * Builds chart values from image summaries for the original data key set. It makes one value set
 * for the full image, one for the current view and one per region, then merges them into one
 * ChartValuesProperty. The merged values are rebuilt when the region list changes or when any of
 * those sets' summary value sets change. GetSummaryValues maps each summary key to a point value
 * that follows the summary list for its ROI.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ImageInterface;
using Chart;
using ControlExtensions;
using DataKeyValue;
using FileInterface;
using ReactiveUtility;

namespace RenderImage;

public static class ChartValuesPropertyFactory
{
    public static IReadonlyReactiveProperty<ChartValuesProperty> ChartOriginalSummaryProperty(
        DataKeys dataKeys,
        DisplayFilePath displayFilePath,
        Sharable<IRoiValueSelectProperty<ImageSummaryList>> imageSummariesProperty)
    {
        return CreateSummaryProperty(dataKeys.OriginalSet, displayFilePath, imageSummariesProperty);
    }

    private static IReadonlyReactiveProperty<ChartValuesProperty> CreateSummaryProperty(
        DataKeyImageSet dataKeyImageSet,
        DisplayFilePath displayFilePath,
        Sharable<IRoiValueSelectProperty<ImageSummaryList>> summariesProperty)
    {
        // Rebuilt whenever the region list or the summary keys of any of its sets change, as each
        // build reads the keys once; the property disposes the previous value.
        var regionList = dataKeyImageSet.RegionList.Property;
        var chartValues = new ReactivePropertyForDisposable<ChartValuesProperty>(CreateChartValues(regionList.Value));
        // For each region list, this watches the summary value sets of the image, the current view
        // and every region. CombineLatest re-emits the list when any of them changes, and Switch
        // drops the subscriptions to a replaced list's sets. The first combined emission is
        // skipped because the property already starts with values built from the current list.
        var bind = regionList.ValueChangedAsObservable()
            .Select(regions => new[] { dataKeyImageSet.Information, dataKeyImageSet.CurrentView.Information }
                .Concat(regions.Values.Values.Select(r => r.Information))
                .Select(information => information.Summary.ValueSets.ValueChangedAsObservable())
                .CombineLatest(_ => regions))
            .Switch()
            .Skip(1)
            .Subscribe(regions => chartValues.SetValue(CreateChartValues(regions)));
        // Wrapping ties the subscription to the returned property, so disposing it stops the
        // rebuilds.
        return new ReadonlyReactivePropertyWithBind<ChartValuesProperty>(chartValues, bind);

        // Merges in a fixed order: full image first, then current view, then each region with its
        // own ROI selector.
        ChartValuesProperty CreateChartValues(DisposableDictionary<RegionKey, DataKeyRegionSet> regions)
        {
            var imageSummaryProperty = GetSummaryValues(
                dataKeyImageSet.Information,
                new ImageFullRoiSelector(),
                displayFilePath,
                summariesProperty);

            var currentSummaryProperty = GetSummaryValues(
                dataKeyImageSet.CurrentView.Information,
                new ImageCurrentRoiSelector(),
                displayFilePath,
                summariesProperty);

            return ChartValuesProperty.MergeAll(new[] { imageSummaryProperty, currentSummaryProperty }
                .Concat(regions.Values.Select(p =>
                    GetSummaryValues(p.Value.Information, p.Value.RoiSelector, displayFilePath, summariesProperty))).ToArray());
        }
    }

    /// <summary>
    /// Keys are read once from the summary's value at creation time, so a change of keys rebuilds
    /// these values; a key that disappears reports null.
    /// </summary>
    private static ChartValuesProperty GetSummaryValues(
        DataKeyInformationSet keyInformationSet,
        IImageRoiSelector roiSelector,
        DisplayFilePath displayFilePath,
        Sharable<IRoiValueSelectProperty<ImageSummaryList>> summariesProperty)
    {
        // A derived summary list for this ROI, disposed together with the returned values.
        var summariesPropertyForImage = roiSelector.CreateSummaryListProperty(summariesProperty);

        var summaryValueProperty = summariesPropertyForImage
            .ToReadonlyReactivePropertyForDisposable(summaryList =>
                SummaryValuesGetter.CreateSummaryValuesProperty(keyInformationSet.Summary, summaryList))
            .ToSingleReadonly();
        var keys = summaryValueProperty.Value.Select(x => x.Key).ToArray();

        return new ChartValuesProperty(
            new[] { keyInformationSet },
            keys.ToDictionary(
                key => key,
                key => new ChartPointValueProperty(
                    summaryValueProperty
                        .ToReadonlyReactiveProperty(d => d.TryGetValue(key, out var d2) ? d2 : (double?)null),
                    new ChartDisplayFile(displayFilePath))),
            new CompositeDisposable(summaryValueProperty, summariesPropertyForImage));
    }
}
