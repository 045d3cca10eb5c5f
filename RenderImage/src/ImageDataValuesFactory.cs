/*
 * Turns the current render state into a map from data keys to values: the display image, its size,
 * bit depth and channel count, the display range when it differs from the default, and then a
 * histogram and summary statistics for the whole image, for the current view region and for each
 * listed region. These values are built first for the original image and then, if a difference
 * image exists, for that difference image. CreateFullAndRoiValues handles one image set and shares
 * a single RegionImageFactory across all its regions. The final ToDictionary throws on a duplicate
 * key, so all of the key sets must be distinct.
 */
using ControlExtensions;
using DataKeyValue;
using ImageInterface;
using OpenCvSharp.WpfExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using OpenCvSharp;
using FileInterface;

namespace RenderImage
{
    public static class ImageDataValuesFactory
    {
        public static IEnumerable<KeyValuePair<DataKey, DataValue>> CreateDataValues(RenderImageProperty renderImageProperty, 
            DisplayImageProperty displayImageProperty, DataKeys dataKeys)
        {
            var image = renderImageProperty.U8C3DisplayImage;
            var typeInformation = renderImageProperty.ImageTypeConverter.GetImageType();
            var basicValues = new Dictionary<DataKey, DataValue>
            {
                { dataKeys.FullImage, DataValue.FromMat(image.Mat) },
                { dataKeys.Size.Width, DataValue.FromInt(image.Width) },
                { dataKeys.Size.Height, DataValue.FromInt(image.Height) },
                { dataKeys.BitLength, DataValue.FromInt(typeInformation.BitDepth) },
                { dataKeys.Channels, DataValue.FromInt(typeInformation.Channels) }
            };
            // The range entries are added only when Min or Max differs exactly from the default.
            // For example, with a default of 0–255 and a current range of 10–255, both RangeMin
            // and RangeMax are emitted.
            var range = renderImageProperty.RangeProperty.Range.Value;
            var defaultRange = renderImageProperty.RangeProperty.DefaultRange;
            var rangeValues = !range.Min.Equals(defaultRange.Min) || !range.Max.Equals(defaultRange.Max) ?
                new Dictionary<DataKey, DataValue>
                {
                    { dataKeys.RangeMin, DataValue.FromDouble(renderImageProperty.RangeProperty.Range.Value.Min) },
                    { dataKeys.RangeMax, DataValue.FromDouble(renderImageProperty.RangeProperty.Range.Value.Max) }
                } : new Dictionary<DataKey, DataValue>();
            return basicValues
                .Concat(rangeValues)
                .Concat(CreateFullAndRoiValues(ImageSummaryBindParameter.CreateOriginalImage(renderImageProperty),
                    renderImageProperty, dataKeys.OriginalSet, true))
                .Concat(CreateDifferenceValues(displayImageProperty, renderImageProperty, dataKeys))
                .ToDictionary(p => p.Key, p => p.Value);
        }

        private static IEnumerable<KeyValuePair<DataKey, DataValue>> CreateDifferenceValues(DisplayImageProperty displayImageProperty,
            RenderImageProperty renderImageProperty, DataKeys dataKeys)
        {
            var diff = displayImageProperty.DifferenceImageProperty.Value;
            // With no difference image this adds nothing. Otherwise it adds the difference
            // settings, with gradation shown as "ON" only when the gradation is a
            // ColorGradationCreator, followed by the difference image's own full and region
            // values.
            return diff is null ? [] :
                new Dictionary<DataKey, DataValue>
                {
                    { dataKeys.Difference, DataValue.FromMat(diff.U8C3DisplayImage.Mat) },
                    { dataKeys.DifferenceBlendRatio, DataValue.ForText(diff.ViewProperty.BlendingRatioProperty.Value.Ratio.PercentString) },
                    { dataKeys.DifferenceColorMapRange, DataValue.FromDouble(diff.ViewProperty.DifferenceRangeProperty.Value) },
                    { dataKeys.DifferenceGradation, DataValue.ForText(diff.ViewProperty.ColorGradation.Value is ColorGradationCreator ? "ON" : "OFF") },
                }.Concat(CreateFullAndRoiValues(ImageSummaryBindParameter.CreateDifference(diff, renderImageProperty),
                    diff, dataKeys.DifferenceSet, false));
        }

        private static IEnumerable<KeyValuePair<DataKey, DataValue>> CreateFullAndRoiValues(
            ImageSummaryBindParameter imageSummaryBindParameter, IRenderImageProperty renderImageProperty,
            DataKeyImageSet dataKeyImageSet, bool addCurrentViewSize)
        {
            // The factory is disposed when this method returns. ToArray forces the lazy SelectMany
            // over the region list to draw its images before that happens.
            using var imageFactory = new RegionImageFactory(renderImageProperty);
            return CreateSummaryValues(dataKeyImageSet.Information, new ImageFullRoiSelector(), imageSummaryBindParameter)
                .Concat(imageSummaryBindParameter.RoiProperty.IsFullSize() ?
                    new Dictionary<DataKey, DataValue>() :
                    CreateRegionValues(imageSummaryBindParameter, imageFactory, addCurrentViewSize, dataKeyImageSet.CurrentView))
                .Concat(dataKeyImageSet.RegionList.Property.Value.Values
                    .SelectMany(p => CreateRegionValues(imageSummaryBindParameter, imageFactory, addCurrentViewSize, p.Value)))
                .ToArray();
        }

        private static IEnumerable<KeyValuePair<DataKey, DataValue>> CreateRegionValues(
            ImageSummaryBindParameter imageSummaryBindParameter, RegionImageFactory regionImageFactory,
            bool addCurrentViewSize, DataKeyRegionSet dataKeyRegionSet)
        {
            var selector = dataKeyRegionSet.RoiSelector;
            var roiDecider = imageSummaryBindParameter.GetRoi(selector);
            // This is the ROI after the decider has resolved it, and it is the source of the width
            // and height entries.
            var roi = roiDecider.GetActualRoi();
            return CreateRegionImages(regionImageFactory, dataKeyRegionSet, roiDecider)
                .Concat(!addCurrentViewSize ? new Dictionary<DataKey, DataValue>() :
                    new Dictionary<DataKey, DataValue>
                    {
                        { dataKeyRegionSet.Size.Width, DataValue.FromInt(roi.Width) },
                        { dataKeyRegionSet.Size.Height, DataValue.FromInt(roi.Height) }
                    })
                .Concat(CreateSummaryValues(dataKeyRegionSet.Information, selector, imageSummaryBindParameter));
        }

        private static Dictionary<DataKey, DataValue> CreateRegionImages(
            RegionImageFactory imageFactory, DataKeyRegionSet dataKeyRegionSet,
            RegionDecider roiDecider)
        {
            var actualRoi = roiDecider.GetActualRoi();
            // A point-only region yields just the full image with the point marked, and there is
            // no cropped Image entry.
            if (roiDecider.RegionType.IsOnlyPoint)
            {
                using var image = imageFactory.CreateFullImageWithPoint(actualRoi.Location);
                return new Dictionary<DataKey, DataValue>
                {
                    { dataKeyRegionSet.ImageWithRegion, DataValue.FromMat(image.Mat) }
                };
            }
            // Both images are disposed when the method returns, after their Mats have been passed
            // to DataValue.FromMat.
            using var imageFullRegion = imageFactory.CreateFullImageWithRegion(actualRoi);
            using var imageRoi = imageFactory.CreateRoiImage(actualRoi);
            return new Dictionary<DataKey, DataValue>
            {
                { dataKeyRegionSet.ImageWithRegion, DataValue.FromMat(imageFullRegion.Mat) },
                { dataKeyRegionSet.Image, DataValue.FromMat(imageRoi.Mat) }
            };
        }

        private static IEnumerable<KeyValuePair<DataKey, DataValue>> CreateSummaryValues(
            DataKeyInformationSet keyInformationSet, IImageRoiSelector roiSelector,
            ImageSummaryBindParameter imageSummaryBindParameter)
        {
            // Both properties are disposed on return. ToDictionary reads the summary values while
            // they are still alive, so the returned sequence holds no reference to them.
            using var listProperty = roiSelector.CreateSummaryListProperty(imageSummaryBindParameter.SummariesProperty);
            using var valuesProperty = SummaryValuesGetter.CreateSummaryValuesProperty(keyInformationSet.Summary, listProperty.Value);
            return new Dictionary<DataKey, DataValue>
            {
                { keyInformationSet.Histogram, DataValue.FromControl(CreateHistogramImage(imageSummaryBindParameter, roiSelector)) }
            }.Concat(valuesProperty.Value.ToDictionary(p => p.Key, p => DataValue.FromDouble(p.Value)));
        }

        private static BitmapSource CreateHistogramImage(ImageSummaryBindParameter imageSummaryBindParameter,
            IImageRoiSelector roiSelector)
        {
            // The histogram is bound, styled and then rendered offscreen to a 225×225 bitmap at 96
            // DPI. The binding stays alive until rendering has finished.
            var render = new HistogramDrawControl();
            using var drawParameter = imageSummaryBindParameter.GetHistogramRangeDrawParameters();
            using var histogramProperty = roiSelector.CreateHistogramProperty(imageSummaryBindParameter.HistogramProperty);
            using var d = render.Bind(drawParameter, histogramProperty);
            render.ShowColorOverlay = true;
            render.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xf0, 0xf0, 0xf0));
            return OffscreenRenderer.RenderToBitmapSource(render, 225, 225, 96);
        }
    }
}
