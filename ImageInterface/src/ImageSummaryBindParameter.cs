/*
 * Gathers what a summary and histogram view binds to for one image: the summaries, histogram and
 * ROI properties, plus a deferred builder for histogram range drawing parameters. One factory
 * method serves the original image and one serves a difference image. Both take size, ROI and
 * regions from the render image, while the difference variant takes summaries, histogram and range
 * data from the difference image. GetRoi turns a selector into a concrete region by snapshotting
 * the current ROI and region values into a RoiRectProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlExtensions;
using OpenCvSharp;
using ReactiveUtility;

namespace ImageInterface;

public class ImageSummaryBindParameter
{
    private readonly Size _imageSize;
    private readonly CompositeReactiveProperty<RegionKey, RegionDecider> _regionsProperty;

    private ImageSummaryBindParameter(Size imageSize,
        Sharable<IRoiValueSelectProperty<ImageSummaryList>> summariesProperty, ImageHistogramProperty histogramProperty, ImageRoiProperty roiProperty,
        CompositeReactiveProperty<RegionKey, RegionDecider> regionsProperty,
        Func<HistogramRangeDrawParameters> getHistogramRangeDrawParameters)
    {
        _imageSize = imageSize;
        _regionsProperty = regionsProperty;
        SummariesProperty = summariesProperty;
        HistogramProperty = histogramProperty;
        RoiProperty = roiProperty;
        GetHistogramRangeDrawParameters = getHistogramRangeDrawParameters;
    }

    public Sharable<IRoiValueSelectProperty<ImageSummaryList>> SummariesProperty { get; }

    public ImageHistogramProperty HistogramProperty { get; }
    public ImageRoiProperty RoiProperty { get; }
    public Func<HistogramRangeDrawParameters> GetHistogramRangeDrawParameters { get; }

    /// <summary>
    /// The snapshot is taken at call time, so later ROI or region changes do not alter the returned
    /// value. The selector decides which snapshot value to return; ImageRegionRoiSelector, for
    /// instance, looks up its region key.
    /// </summary>
    public RegionDecider GetRoi(IImageRoiSelector roiSelector)
    {
        var roiRect = new RoiRectProperty(_imageSize, RoiProperty.RoiProperty.Value, _regionsProperty.Value.ToDictionary(p => p.Key, p => p.Value.Value));
        return roiSelector.GetRoiValue(roiRect);
    }

    /// <summary>
    /// The lambda runs on each call, so the drawing parameters are built from the range property as
    /// it is at that moment.
    /// </summary>
    public static ImageSummaryBindParameter CreateOriginalImage(RenderImageProperty renderImageProperty) =>
        new(renderImageProperty.Size, renderImageProperty.ImageSummariesProperty,
            renderImageProperty.HistogramProperty, renderImageProperty.RoiProperty, renderImageProperty.RegionsProperty,
            () => HistogramRangeDrawParameters.ForOriginalImage(renderImageProperty.RangeProperty.Range));

    /// <summary>
    /// The lambda reads the difference view's range and color gradation on each call rather than at
    /// creation.
    /// </summary>
    public static ImageSummaryBindParameter CreateDifference(DifferenceImageProperty differenceImageProperty,
        RenderImageProperty renderImageProperty)
        => new (renderImageProperty.Size, differenceImageProperty.SummariesProperty,
            differenceImageProperty.HistogramProperty,
            renderImageProperty.RoiProperty, renderImageProperty.RegionsProperty,
            () => HistogramRangeDrawParameters.ForDifferenceImage(
                differenceImageProperty.ViewProperty.DifferenceRangeProperty,
                differenceImageProperty.ViewProperty.ColorGradation));

    /// <summary>
    /// Immutable snapshot that answers ROI requests for one image: the full image, the current
    /// view, or a named region.
    /// </summary>
    private class RoiRectProperty : IRoiValuesProperty<RegionDecider>
    {
        private readonly Size _fullImageSize;
        private readonly Rect _currentViewRoi;
        private readonly Dictionary<RegionKey, RegionDecider> _regionValues;

        public RoiRectProperty(Size fullImageSize, Rect currentViewRoi,
            Dictionary<RegionKey, RegionDecider> regionValues)
        {
            _fullImageSize = fullImageSize;
            _currentViewRoi = currentViewRoi;
            _regionValues = regionValues;
        }

        public RegionDecider FullImage
        {
            get { return new RegionDecider(new RegionTypeRoi(), new Rect(new Point(0, 0), _fullImageSize)); }
        }

        public RegionDecider CurrentView
        {
            get { return new RegionDecider(new RegionTypeRoi(), _currentViewRoi); }
        }

        public RegionDecider GetRegionValues(RegionKey key)
        {
            if (_regionValues.TryGetValue(key, out var regionValue))
                return regionValue;

            // An unknown key yields a 1x1 rect at the origin instead of throwing, so a selector
            // whose region no longer exists still gets a usable ROI.
            return new RegionDecider(new RegionTypeRoi(), new Rect(0, 0, 1, 1));
        }
    }
}
