/*
 * Renders the signed difference between a target and a reference image as color blended over the
 * target's display. The difference (target minus reference) is reduced to one channel and mapped
 * to gray levels under the current range and gradation. It is then colored through a blue-to-red
 * lookup table and mixed with the target. Range or gradation changes redo the whole chain, target
 * display range changes redo the target and blend, and blending changes redo only the blend; each
 * raises DisplayImageChangedAsObservable.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ControlExtensions;
using DebugUtils;
using OpenCvSharp;

namespace ImageInterface;

public class DifferenceImageProperty : IRenderImageProperty, IDisposable
{
    private readonly MatWrapper _diffFloatImage;
    private readonly IImageTypeConverter _diffValueConverter;
    private readonly MatWrapper _diffAllZeroMask;
    private readonly MatWrapper _diffFloat1ChImage;
    private readonly MatWrapper _colorGradationMap;
    private readonly MatWrapper _differenceMappedImage;
    private readonly MatWrapper _targetColorImage;
    private readonly MatWrapper _differenceColorImage;
    private readonly Subject<System.Reactive.Unit> _displayChanged = new();

    private readonly MatWrapper _differenceTargetMergeImage;
    private readonly DifferenceImageViewProperty _viewProperty;

    private readonly Lazy<ImageHistogramProperty> _histogramProperty;
    private readonly Sharable<IRoiValueSelectProperty<ImageSummaryList>> _summariesProperty;
    private readonly IDisposable _bind;

    private readonly object _constructionStackTrace = new();

    public DifferenceImageProperty(RenderImageProperty target,  RenderImageProperty reference,  ImageFileDifferenceSetting setting, ImageSummaryKeysProperty imageSummaryKeysProperty)
    {
        // Every later image derives from this difference, so it is built first; positive values
        // mean the target is higher than the reference.
        _diffFloatImage = CreateDiffFloatImage(reference, target);
        _diffValueConverter = ImageTypeConverters.GetConverter(_diffFloatImage);
        var converter = DifferenceImageConverters.GetConverter(_diffFloatImage);
        _diffFloat1ChImage = converter.CreateDifference1ChFloatImage();
        _diffAllZeroMask = converter.CreateAllZeroMask();
        _summariesProperty = SharableFactory.CreateSharable<ImageSummaryList>(() => new ImageSummariesProperty(_diffFloatImage, target.RoiProperty,target.RegionsProperty, target.SelectableRoiProperty, imageSummaryKeysProperty));
        // The histogram is built only on first access to HistogramProperty, and Dispose releases
        // it only if it was built.
        _histogramProperty = new Lazy<ImageHistogramProperty>(() =>
            ImageHistogramProperty.FromImageTypeConverter(target.SelectableRoiProperty, _diffValueConverter,
                _diffFloatImage, target.RoiProperty, target.RegionsProperty));
        var (min, max) = ImageTypeConverters.GetMinMaxWithoutInfinity(_diffFloat1ChImage.Mat);
        // Infinite values are excluded from the extremes; min -30 and max 12 give 30, a symmetric
        // bound for both signs.
        var range = Math.Max(Math.Abs(min), Math.Abs(max));
        _viewProperty = new DifferenceImageViewProperty(range,target.ImageTypeConverter, setting);
        _colorGradationMap = ColorGradationMapCreator.CreateColorMap();
        _differenceMappedImage = new MatWrapper();
        _differenceColorImage = new MatWrapper();
        _targetColorImage = new MatWrapper();
        _differenceTargetMergeImage = new MatWrapper();

        // Each step reads the previous step's output, and the blend needs both color images, so
        // this order is required.
        UpdateDifferenceMap(_viewProperty.DifferenceRangeProperty.Value,_viewProperty.ColorGradation.Value);
        UpdateDifferenceColorImage();
        ImageTypeConverters.GetConverter(target.Source).To8Uc3Image(_targetColorImage, target.RangeProperty.Range.Value);
        SetDifferenceMergeImage(_viewProperty.BlendingRatioProperty.Value);
        // Each stream drops its first value, because the images were just rendered from the
        // current values.
        _bind = new CompositeDisposable(_viewProperty.DifferenceRangeProperty.ValueChangedAsObservable().ToUnit()
            .Skip(1).Merge(_viewProperty.ColorGradation.ValueChangedAsObservable().ToUnit().Skip(1)).SubscribeWithCatch((_)=>
        {
            UpdateDifferenceMap(_viewProperty.DifferenceRangeProperty.Value, _viewProperty.ColorGradation.Value);
            UpdateDifferenceColorImage();
            SetDifferenceMergeImage(_viewProperty.BlendingRatioProperty.Value);
            _displayChanged.OnNext(System.Reactive.Unit.Default);
        }), target.RangeProperty.Range.ValueChangedAsObservable()
            .Skip(1).SubscribeWithCatch((range)=>
            {
                // Only the target image and the blend are redone; the difference images are kept.
                ImageTypeConverters.GetConverter(target.Source).To8Uc3Image(_targetColorImage,range);
                SetDifferenceMergeImage(_viewProperty.BlendingRatioProperty.Value);
                _displayChanged.OnNext(System.Reactive.Unit.Default);
            }), _viewProperty.BlendingRatioProperty.ValueChangedAsObservable().Skip(1).SubscribeWithCatch((v)=>
        {
            SetDifferenceMergeImage(v);
            _displayChanged.OnNext(System.Reactive.Unit.Default);
        }));
    }
    private void SetDifferenceMergeImage(BlendingRatio blendingRatio)
    {
        // The output is the target weighted by OtherRatio plus the difference colors weighted by
        // Ratio, per channel; both inputs must be same-size 8-bit three-channel images.
        Cv2.AddWeighted(_targetColorImage.Mat, blendingRatio.OtherRatio.RawValue, _differenceColorImage.Mat,
            blendingRatio.Ratio.RawValue, 0, _differenceTargetMergeImage.Mat);
    }

    public string[] GetPointText(Point point)
    {
        return _diffValueConverter.GetPointText(point);
    }

    public MatWrapper U8C3DisplayImage => _differenceTargetMergeImage;

    public IObservable<System.Reactive.Unit> DisplayImageChangedAsObservable()
    {
        return _displayChanged;
    }

    public DifferenceImageViewProperty ViewProperty => _viewProperty;

    public Sharable<IRoiValueSelectProperty<ImageSummaryList>> SummariesProperty => _summariesProperty;

    public ImageHistogramProperty HistogramProperty => _histogramProperty.Value;

    private void UpdateDifferenceMap(double range,  IColorGradationCreator colorGradationCreator)
    {
        using var differenceImagePositiveMask = new Mat();
        using var differenceImageNegativeMask = new Mat();
        using var differenceImageAllZeroMask = new Mat();
        // The maps start white for positives and black for negatives. These values are kept when
        // range is 0, because the gradation step is then skipped.
        using var diffPositiveMap = new Mat(_diffFloat1ChImage.Size(), MatType.CV_8UC1, Scalar.White);
        using var diffNegativeMap = new Mat(_diffFloat1ChImage.Size(), MatType.CV_8UC1, Scalar.Black);

        Cv2.Compare(_diffFloat1ChImage.Mat, 0, differenceImagePositiveMask, CmpTypes.GT);
        Cv2.Compare(_diffFloat1ChImage.Mat, 0, differenceImageNegativeMask, CmpTypes.LT);
        Cv2.Compare(_diffFloat1ChImage.Mat, 0, differenceImageAllZeroMask, CmpTypes.EQ); // 差が0である領域のマスク

        _differenceMappedImage.Mat.SetTo(Scalar.White, differenceImagePositiveMask);
        _differenceMappedImage.Mat.SetTo(Scalar.Black, differenceImageNegativeMask);

        if (range > 0) {
            // The creator may write any pixel of either map, but below only negative pixels are
            // copied from the less map and only positive pixels from the greater map.
            colorGradationCreator.SetLessAndGreaterMap(_diffFloat1ChImage.Mat, diffNegativeMap, diffPositiveMap, range);
        }

        diffNegativeMap.CopyTo(_differenceMappedImage.Mat, differenceImageNegativeMask);
        diffPositiveMap.CopyTo(_differenceMappedImage.Mat, differenceImagePositiveMask);

        // 差が0である領域を127で塗る
        var maxValue = (byte)Math.Round(Math.Min(255, range == 0?255: 127D / range + 128D));
        _differenceMappedImage.Mat.SetTo(maxValue, differenceImageAllZeroMask);
        // This runs last, so pixels where every original channel is zero end at 127, overriding
        // the value just set for pixels whose one-channel average is zero.
        _differenceMappedImage.Mat.SetTo(127, _diffAllZeroMask.Mat);
    }

    private void UpdateDifferenceColorImage()
    {
        using var diffColor = new Mat();
        // Copying the gray level into three equal channels lets the three-channel LUT return the
        // color-map row for that level; 0 gives the blue end and 255 the red end.
        Cv2.CvtColor(_differenceMappedImage.Mat, diffColor, ColorConversionCodes.GRAY2RGB);
        Cv2.LUT(diffColor, _colorGradationMap.Mat, _differenceColorImage.Mat);
    }

    private static MatWrapper CreateDiffFloatImage(RenderImageProperty reference, RenderImageProperty target)
    {
        using var referenceFloatImage = new Mat();
        using var targetFloatImage = new Mat();
        target.ImageTypeConverter.ToFloatImage(targetFloatImage);
        reference.ImageTypeConverter.ToFloatImage(referenceFloatImage);
        var newDiffMat = new MatWrapper();
        // Subtract needs both float images to have the same size and channel count.
        Cv2.Subtract(targetFloatImage, referenceFloatImage, newDiffMat.Mat);
        return newDiffMat;
    }

    public void Dispose()
    {
        // Subscriptions are released first, so no callback writes into the Mats disposed after
        // them.
        _bind.Dispose();
        _displayChanged.Dispose();
        _viewProperty.Dispose();
        _diffFloatImage.Dispose();
        _diffFloat1ChImage.Dispose();
        _diffAllZeroMask.Dispose();
        _colorGradationMap.Dispose();
        _differenceMappedImage.Dispose();
        _targetColorImage.Dispose();
        _differenceColorImage.Dispose();
        _differenceTargetMergeImage.Dispose();
        _histogramProperty.DisposeIfCreated();
        _summariesProperty.Dispose();

        GC.SuppressFinalize(this);
    }

    ~DifferenceImageProperty()
    {
        // Runs only when Dispose was never called, since Dispose suppresses finalization, and
        // reports the missed disposal through DebugUtility.
        DebugUtility.UnexpectedFinalizeCall(typeof(DifferenceImageProperty), _constructionStackTrace);
    }
}
