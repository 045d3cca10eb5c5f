/*
 * Holds the two methods of the first category (order 0). AlignPosition searches matchTarget for a
 * region of the reference template. It then shifts source by the offset that would move that match
 * to the centre of matchTarget, using the geometry helper TranslateCore. NormalizeBrightness takes
 * a percentile brightness from each colour channel, picks the highest, and multiplies the colour
 * channels so that this value reaches the target brightness.
 */
using System.Reactive.Disposables;
using ImageInterface;
using OpenCvSharp;

namespace ImageProcess;

[ImageProcessCategory("ImageProcess_Category_Normalize",
    0)]
public static class ImageProcessNormalizeFunctions
{
    [ImageProcessAttribute(
        "ImageProcess_Method_AlignPosition")]
    public static MatWrapper AlignPosition(
        MatWrapper source,
        MatWrapper matchTarget,
        [ImageReference] MatWrapper template,
        IImageProcessParameterRoiDecider templateRoi,
        [ImageEnumParameter(TemplateMatchModes.CCoeffNormed)]
        TemplateMatchModes method,
        Scalar backgroundValue)
    {
        var roiOfTemplate = templateRoi.GetRoi(template.Size());
        // Clips the decider's ROI to the template bounds so that indexing the template cannot go
        // outside it.
        roiOfTemplate = roiOfTemplate.Intersect(new Rect(0, 0, template.Width, template.Height));
        var checkRegion = template.Mat[roiOfTemplate];
        using var result = new Mat();
        Cv2.MatchTemplate(matchTarget.Mat, checkRegion, result, method, null);
        // The best match is the minimum location for the SqDiff modes and the maximum for the others.
        Cv2.MinMaxLoc(result, out Point minLocation, out var maxLocation);
        var location = method is TemplateMatchModes.SqDiff or TemplateMatchModes.SqDiffNormed ? minLocation : maxLocation;
        // Centre placement of the region in matchTarget. For example, a width of 640 and a region
        // width of 100 give 270; a match found at X 300 gives destMoveX -30, which shifts the
        // source 30 pixels left.
        var targetCheckRegionLeft = (matchTarget.Width - checkRegion.Width) / 2;
        var targetCheckRegionTop = (matchTarget.Height - checkRegion.Height) / 2;
        var destMoveX = targetCheckRegionLeft - location.X;
        var destMoveY = targetCheckRegionTop - location.Y;
        return ImageProcessGeometryFunctions.TranslateCore(source, destMoveX, destMoveY, backgroundValue);
    }

    [ImageProcessAttribute(
        "ImageProcess_Method_NormalizeBrightness")]
    public static MatWrapper NormalizeBrightness(
        MatWrapper source,
        [ImageNumericParameter(97, 1, 0, 100)]
        double sourcePercentile,
        [ImageNumericParameter(255)] double targetBrightness
    )
    {
        var channels = source.Mat.Split();
        // Split returns new Mats, one per channel; the CompositeDisposable frees all of them when
        // the method ends.
        using var disposables = new CompositeDisposable(channels);
        // Only the colour channels are measured, so the alpha of a BGRA image does not decide.
        var maxBrightness = channels.Take(3).Select(oneChannel =>
        {
            var range = ImageTypeConverters.GetConverter(oneChannel.Type(), oneChannel)
                .ImageBitsConverter.AvailableHistogramRanges.First();

            // Counts are taken over the first histogram range the channel's converter offers, and
            // the percentile is read against the channel's full pixel count.
            var values = oneChannel.GetHistogramStepValues(range);
            return ImagePercentileValueGetter.GetPercentileValue(
                new ImagePercentileValues(values, oneChannel.Width * oneChannel.Height),
                sourcePercentile);
        }).Max();

        // Because of the Min, the scale never drops below 1: a maximum of 200 with a target of 255
        // gives a scale of 1.275, and a maximum of 300 gives a scale of 1.
        var normalizeK = Math.Min(targetBrightness, maxBrightness);
        // A percentile of 0 leaves the image as it is.
        var scale = maxBrightness == 0 ? 1 : targetBrightness / normalizeK;

        var dest = new Mat();
        // The fourth factor 1 leaves alpha unchanged. The depth -1 keeps the source depth, and
        // OpenCV saturates integer results, so bright 8-bit pixels clip at 255.
        Cv2.Multiply(source.Mat, new Scalar(scale, scale, scale, 1), dest, 1, -1);

        return new MatWrapper(dest);
    }
}
