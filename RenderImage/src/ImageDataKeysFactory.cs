/*
 * Builds a sequence that pairs each data key with a visibility flag, based on the side bar
 * setting. It first lists file and image keys, then the original image set, then the difference
 * keys, then the difference image set. Histogram and summary visibility travel in a
 * SummaryVisibleSet, which is ANDed with the overall side bar visibility and with the kind of ROI
 * selector. Every region set and every color value set contributes its own keys.
 */
using DataKeyValue;
using FileInterface;
using ImageInterface;
using System.Collections.Generic;
using System.Linq;

namespace RenderImage
{
    public static class ImageDataKeysFactory
    {
        public static IEnumerable<KeyValuePair<DataKey, bool>> CreateDataKeys(
            ImageSideBarSetting imageSideBarSetting,
            DataKeys dataKeys)
        {
            var visibility = imageSideBarSetting.SideBarVisible;

            // The dictionary is keyed by the settings themselves, so ContainsKey only works if the
            // new instances below compare equal to the listed ones. Duplicate settings in the list
            // make ToDictionary throw.
            var settingDict = imageSideBarSetting.SelectSetting.ControlSettings.ToDictionary(c => c, c => c);

            var imageSummarySetting = new ImageSideBarControlSettingImageSummary();
            var brightnessRangeSetting = new ImageSideBarControlSettingBrightnessRange();
            var differenceColorMapSetting = new ImageSideBarControlSettingDifferenceColorMap();
            var differenceSummarySetting = new ImageSideBarControlSettingDifferenceSummary();

            var imageSummaryVisible = settingDict.ContainsKey(imageSummarySetting);
            var brightnessRangeVisible = settingDict.ContainsKey(brightnessRangeSetting);
            var differenceColorMapVisible = settingDict.ContainsKey(differenceColorMapSetting);
            var differenceSummaryVisible = settingDict.ContainsKey(differenceSummarySetting);

            var footerSetting = imageSideBarSetting.ImageFooterSetting;

            // Folder, file, full image and range keys are always visible. Size follows the
            // footer's ShowSize, and bit length and channels follow ShowImageType. Each dictionary
            // literal throws if two of its keys are equal.
            return new Dictionary<DataKey, bool>
            {
                { dataKeys.FolderName, true },
                { dataKeys.FileName, true },
                { dataKeys.FullImage, true },
                { dataKeys.Size.Width, footerSetting.OriginalFullSummarySetting.ShowSize },
                { dataKeys.Size.Height, footerSetting.OriginalFullSummarySetting.ShowSize },
                { dataKeys.BitLength, footerSetting.ShowImageType },
                { dataKeys.Channels, footerSetting.ShowImageType },
                { dataKeys.RangeMin, true },
                { dataKeys.RangeMax, true },
            }.Concat(CreateImageSetKeys(
                dataKeys.OriginalSet,
                true,
                new SummaryVisibleSet(imageSummaryVisible || brightnessRangeVisible, imageSummaryVisible).And(visibility),
                imageSideBarSetting.OriginalImageRoiSelector)
            ).Concat(new Dictionary<DataKey, bool>
            {
                { dataKeys.Difference, true },
                { dataKeys.DifferenceBlendRatio, differenceColorMapVisible && visibility },
                { dataKeys.DifferenceColorMapRange, differenceColorMapVisible && visibility },
                { dataKeys.DifferenceGradation, differenceColorMapVisible && visibility },
            }).Concat(CreateImageSetKeys(
                dataKeys.DifferenceSet,
                false,
                new SummaryVisibleSet(differenceSummaryVisible || differenceColorMapVisible, differenceSummaryVisible).And(visibility),
                imageSideBarSetting.DifferenceRoiSelector));
        }

        /// <summary>
        /// With a full-image ROI selector, only the Information summary can be visible. With any
        /// other selector, only the current-view summary can be. Region list entries keep the
        /// unmasked visibility.
        /// </summary>
        private static IEnumerable<KeyValuePair<DataKey, bool>> CreateImageSetKeys(
            DataKeyImageSet dataKeyImageSet,
            bool addCurrentViewSize,
            SummaryVisibleSet visibleSet,
            IImageRoiSelector roiSelector)
        {
            var isFullRoi = roiSelector is ImageFullRoiSelector;

            return CreateSummaryKeys(dataKeyImageSet.Information, visibleSet.And(isFullRoi))
                .Concat(CreateRegionSetKeys(dataKeyImageSet.CurrentView, addCurrentViewSize, visibleSet.And(!isFullRoi)))
                .Concat(dataKeyImageSet.RegionList.Property.Value.Values.SelectMany(p => CreateRegionSetKeys(p.Value, addCurrentViewSize, visibleSet)));
        }

        /// <summary>
        /// The image and image-with-region keys are always visible. Size keys are added only when
        /// addSize is set, which happens for the original set and not for the difference set.
        /// </summary>
        private static IEnumerable<KeyValuePair<DataKey, bool>> CreateRegionSetKeys(
            DataKeyRegionSet dataKeyRegionSet,
            bool addSize,
            SummaryVisibleSet summaryVisibleSet) => new Dictionary<DataKey, bool>
            {
                { dataKeyRegionSet.ImageWithRegion, true },
                { dataKeyRegionSet.Image, true },
            }.Concat(addSize ? new Dictionary<DataKey, bool>
            {
                { dataKeyRegionSet.Size.Width, true },
                { dataKeyRegionSet.Size.Height, true },
            } : new Dictionary<DataKey, bool>()).Concat(CreateSummaryKeys(dataKeyRegionSet.Information, summaryVisibleSet));

        /// <summary>
        /// Yields the histogram key, then five color keys for each value set in the summary.
        /// </summary>
        private static IEnumerable<KeyValuePair<DataKey, bool>> CreateSummaryKeys(
            DataKeyInformationSet informationSet,
            SummaryVisibleSet visibleSet) => new Dictionary<DataKey, bool>
            {
                { informationSet.Histogram, visibleSet.HistogramVisible },
            }.Concat(informationSet.Summary.ValueSets.Value.Values.SelectMany(k => CreateColorValueKeys(k, visibleSet.SummaryVisible)));

        /// <summary>
        /// Gray, R, G, B and A always share one flag.
        /// </summary>
        private static IEnumerable<KeyValuePair<DataKey, bool>> CreateColorValueKeys(DataKeyColorValueSet colorValueSet, bool visible) => new Dictionary<DataKey, bool>
            {
                { colorValueSet.Gray, visible },
                { colorValueSet.R, visible },
                { colorValueSet.G, visible },
                { colorValueSet.B, visible },
                { colorValueSet.A, visible },
            };

        /// <summary>
        /// An immutable pair of flags. And returns a new pair with both flags ANDed: for example,
        /// (true, false).And(false) gives (false, false).
        /// </summary>
        private class SummaryVisibleSet
        {
            private readonly bool _histogramVisible;
            private readonly bool _summaryVisible;

            public SummaryVisibleSet(bool histogramVisible, bool summaryVisible)
            {
                _histogramVisible = histogramVisible;
                _summaryVisible = summaryVisible;
            }

            public bool HistogramVisible => _histogramVisible;

            public bool SummaryVisible => _summaryVisible;

            public SummaryVisibleSet And(bool value) => new SummaryVisibleSet(_histogramVisible && value, _summaryVisible && value);
        }
    }
}
