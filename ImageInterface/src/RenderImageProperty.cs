/*
 * Owns one source image and the reactive state derived from it: the display range, the view ROI,
 * the named regions, and histogram, size-text and summary properties. When the range changes, the
 * source is converted into an 8-bit three-channel display buffer, and then the display-changed
 * signal fires. When the set of selectable ROIs changes, the region collection is rebuilt:
 * existing regions keep their deciders, and new keys get a default centered rectangle. Dispose
 * ends the subscriptions first and then releases every owned resource, including the source image.
 */
namespace ImageInterface;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using ControlExtensions;
using DebugUtils;
using OpenCvSharp;
using ReactiveUtility;

public class RenderImageProperty : IRenderImageProperty, IDisposable
{
    private readonly MatWrapper _source;
    private readonly IReadonlyReactiveProperty<SelectableRoiProperty> _selectableRoiProperty;
    private readonly MatWrapper _u8C3DisplayImage;
    private readonly IImageTypeConverter _imageTypeConverter;
    private readonly ImageRangeProperty _rangeProperty;
    private readonly ImageRoiProperty _roiProperty;
    private readonly Lazy<ImageHistogramProperty> _histogramProperty;
    private readonly Sharable<IRoiValueSelectProperty<ImageSummaryList>> _imageSummariesProperty;
    private readonly CompositeReactiveProperty<RegionKey, RegionDecider> _regionsProperty;
    private readonly Lazy<RoiValueSelectProperty<string>> _sizeTextProperty;
    private readonly Subject<Unit> _displayChanged = new();
    /// <summary>
    /// Serves only as the argument to the finalizer's debug report. Dispose suppresses
    /// finalization, so that report runs only for instances that were never disposed.
    /// </summary>
    private readonly object _constructionStackTrace = new();
    private readonly IDisposable _bind;

    public RenderImageProperty(MatWrapper source, ImageFileRangeSetting previousRange, Dictionary<RegionKey, RegionSetting> regions, IReadonlyReactiveProperty<SelectableRoiProperty> selectableRoiProperty, ImageSummaryKeysProperty imageSummaryKeysProperty, DisplayFilePath displayFilePath)
    {
        _source = source;
        _selectableRoiProperty = selectableRoiProperty;
        // Each saved region setting becomes a decider held in its own reactive property, under the
        // same region key.
        _regionsProperty = new CompositeReactiveProperty<RegionKey, RegionDecider>(regions.ToDictionary(p => p.Key, p => p.Value.ToRegionDecider()), r => new ReactiveProperty<RegionDecider>(r));
        _imageTypeConverter = ImageTypeConverters.GetConverter(_source);
        _u8C3DisplayImage = new MatWrapper();

        _rangeProperty = new ImageRangeProperty(_imageTypeConverter, previousRange);
        _roiProperty = new ImageRoiProperty(source.Size(), displayFilePath);
        // The histogram and size text are built on first access only, and Dispose calls
        // DisposeIfCreated for them.
        _histogramProperty = new Lazy<ImageHistogramProperty>(() => ImageHistogramProperty.FromImageTypeConverter(selectableRoiProperty, _imageTypeConverter, source, _roiProperty, _regionsProperty));
        _sizeTextProperty = new Lazy<RoiValueSelectProperty<string>>(() => new RoiValueSelectProperty<string>(selectableRoiProperty, _regionsProperty, _roiProperty, source.Size(), r => r.ToReadonlyReactiveProperty(s => SizeTextGetter.GetSizeText(s.GetActualRoi().Size))));

        _bind = new CompositeDisposable(
            _rangeProperty.Range.ValueChangedAsObservable().SubscribeWithCatch(range =>
            {
                // The buffer is converted with the new range before listeners are notified,
                // because they redraw from this buffer.
                _imageTypeConverter.To8Uc3Image(_u8C3DisplayImage, range);
                _displayChanged.OnNext(Unit.Default);
            }),

            selectableRoiProperty.ValueChangedAsObservable().SubscribeWithCatch(selectableRoiNames =>
            {
                // Takes a snapshot of the current deciders by key, so regions that are still
                // selectable keep their rectangles.
                var currentValue = _regionsProperty.Value.ToDictionary(p => p.Key, p => p.Value);
                // Only the new key list is mapped, so keys that are no longer selectable are
                // dropped. Kept keys get a new reactive property holding the old decider. Unknown
                // keys get a centered ROI decider.
                var nextValue = selectableRoiNames.RegionKeys
                    .Select(key => new KeyValuePair<RegionKey, IReactiveProperty<RegionDecider>>(key, currentValue.TryGetValue(key, out var r) ? new ReactiveProperty<RegionDecider>(r.Value) : new ReactiveProperty<RegionDecider>(new RegionDecider(new RegionTypeRoi(), GetDefaultRegionRoi(_source.Size()))))).ToArray();
                _regionsProperty.SetValue(nextValue);
            })
        );

        // Built after the subscriptions through SharableFactory's ROI-value overload, whose
        // wrapper forwards RoiValues.
        _imageSummariesProperty = SharableFactory.CreateSharable(() => new ImageSummariesProperty(source, _roiProperty, _regionsProperty, selectableRoiProperty, imageSummaryKeysProperty));
    }

    /// <summary>
    /// Centered half-size rectangle. For 640x480 this gives x=160, y=120 with size 320x240. Integer
    /// division truncates, so a width of 5 gives x=1 and width 2.
    /// </summary>
    private static Rect GetDefaultRegionRoi(Size size)
    {
        return new Rect(size.Width / 4, size.Height / 4, size.Width / 2, size.Height / 2);
    }

    public IImageTypeConverter ImageTypeConverter => _imageTypeConverter;
    public ImageRangeProperty RangeProperty => _rangeProperty;
    public ImageRoiProperty RoiProperty => _roiProperty;
    public Sharable<IRoiValueSelectProperty<ImageSummaryList>> ImageSummariesProperty => _imageSummariesProperty;
    public ImageHistogramProperty HistogramProperty => _histogramProperty.Value;
    public CompositeReactiveProperty<RegionKey, RegionDecider> RegionsProperty => _regionsProperty;
    public IReadonlyReactiveProperty<SelectableRoiProperty> SelectableRoiProperty => _selectableRoiProperty;
    public RoiValueSelectProperty<string> SizeTextProperty => _sizeTextProperty.Value;
    public Size Size => _source.Size();
    public string[] GetPointText(Point point) => _imageTypeConverter.GetPointText(point);

    public IObservable<Unit> DisplayImageChangedAsObservable()
    {
        return _displayChanged;
    }

    public MatWrapper Source => _source;

    public MatWrapper U8C3DisplayImage
    {
        get
        {
            // Throws unless the buffer currently has type CV_8UC3, so it must not be read before a
            // conversion has produced that type.
            if (_u8C3DisplayImage.Type() != MatType.CV_8UC3)
                throw new InvalidOperationException();

            return _u8C3DisplayImage;
        }
    }

    public void Dispose()
    {
        // The subscriptions go first so that no range or selection change can write into buffers
        // that are being released.
        _bind.Dispose();
        _source.Dispose();
        _u8C3DisplayImage.Dispose();
        _rangeProperty.Dispose();
        _histogramProperty.DisposeIfCreated();
        _imageSummariesProperty.Dispose();
        _sizeTextProperty.DisposeIfCreated();
        _displayChanged.Dispose();
        _roiProperty.Dispose();
        _regionsProperty.Dispose();

        GC.SuppressFinalize(this);
    }

    ~RenderImageProperty()
    {
        DebugUtility.UnexpectedFinalizeCall(typeof(RenderImageProperty), _constructionStackTrace);
    }
}
