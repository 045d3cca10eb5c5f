/*
 * Provides histograms of one image for the chosen ROI. The histogram range is held in a reactive
 * property and starts at the last option offered by the image's bits converter, which is the
 * coarsest option of each list in HistogramRange. A sharable factory builds ROI-select properties
 * whose values are recomputed whenever the ROI or the range changes. Clone reuses the same image,
 * ROI and region inputs but gets its own range property.
 */
using System;
using System.Linq;
using ControlExtensions;
using OpenCvSharp;
using ReactiveUtility;

namespace ImageInterface;

public class ImageHistogramProperty : IDisposable
{
    private readonly IReadonlyReactiveProperty<SelectableRoiProperty> _selectableRoiProperty;
    private readonly IImageTypeConverter _imageTypeConverter;
    private readonly ImageRoiProperty _roiProperty;
    private readonly CompositeReactiveProperty<RegionKey, RegionDecider> _regionsProperty;
    private readonly MatWrapper _source;
    private readonly ReactiveProperty<HistogramRange> _histogramRangeProperty;
    private readonly HistogramRange[] _availableHistogramRanges;
    private readonly Sharable<IRoiValueSelectProperty<HistogramValues>> _histogramValues;

    public static ImageHistogramProperty FromImageTypeConverter(IReadonlyReactiveProperty<SelectableRoiProperty> selectableRoiProperty,
        IImageTypeConverter imageTypeConverter, MatWrapper source, ImageRoiProperty roiProperty,
        CompositeReactiveProperty<RegionKey, RegionDecider> regionsProperty)
    {
        // Last() picks the coarsest step, e.g. width 256 for 16-bit images.
        return new ImageHistogramProperty(selectableRoiProperty, source, imageTypeConverter, imageTypeConverter.ImageBitsConverter.AvailableHistogramRanges.Last(),
            roiProperty, regionsProperty);
    }

    private ImageHistogramProperty(IReadonlyReactiveProperty<SelectableRoiProperty> selectableRoiProperty, MatWrapper source, IImageTypeConverter imageTypeConverter,
        HistogramRange defaultHistogramRange, ImageRoiProperty roiProperty, CompositeReactiveProperty<RegionKey, RegionDecider> regionsProperty)
    {
        _selectableRoiProperty = selectableRoiProperty;
        _imageTypeConverter = imageTypeConverter;
        _roiProperty = roiProperty;
        _regionsProperty = regionsProperty;
        _source = source;
        _availableHistogramRanges = imageTypeConverter.ImageBitsConverter.AvailableHistogramRanges;
        _histogramRangeProperty = new ReactiveProperty<HistogramRange>(defaultHistogramRange);
        _histogramValues = SharableFactory.CreateSharable(() =>
            new RoiValueSelectProperty<HistogramValues>(selectableRoiProperty, regionsProperty, roiProperty, source.Size(),
                r => r.MergeReadonlyReactiveProperty(_histogramRangeProperty, (roi, range) =>
                {
                    // The sub-image is disposed once the histogram is computed; the result keeps
                    // only counts.
                    using var subMat = roi.GetSubMat(source);
                    return HistogramValueGetter.GetHistogramValues(subMat, range);
                })));
    }

    public ImageHistogramProperty Clone()
    {
        // Starts from the current range, so a later range change in the clone does not reach this
        // instance.
        return new ImageHistogramProperty(_selectableRoiProperty, _source, _imageTypeConverter, _histogramRangeProperty.Value, _roiProperty, _regionsProperty);
    }

    public IRoiValueSelectProperty<HistogramValues> CreateHistogramValues()
    {
        return _histogramValues.CreateProperty();
    }

    public ReactiveProperty<HistogramRange> HistogramRangeProperty => _histogramRangeProperty;
    public HistogramRange[] AvailableHistogramRanges => _availableHistogramRanges;

    /// <summary>
    /// Only the range property and the sharable are disposed; the image, ROI and region inputs are
    /// left alone.
    /// </summary>
    public void Dispose()
    {
        _histogramRangeProperty.Dispose();
        _histogramValues.Dispose();
    }
}
