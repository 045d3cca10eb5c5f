/*
 * Round-trips per-file image settings and the image side bar setting through SerializableProperty:
 * a value is saved to a JSON file, read back by a new instance and compared member by member. The
 * per-file setting holds a brightness range, numbered regions and a two-line image process. The
 * side bar setting holds panel checks, ROI selectors, summary keys, footer, thumbnail, chart and
 * region options.
 */
using Chart;
using FileInterface;
using FolderTree;
using ImageInterface;
using ImageProcess;
using OpenCvSharp;
using Serializer;
using Xunit;

namespace ImageDebugger.Tests.FileInterface;

public class HistorySettingsTests
{
    /// <summary>
    /// One temp folder per run. Each type gets a file named after it, so the two round trips do not
    /// overwrite each other.
    /// </summary>
    private static readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The saving instance is disposed before a new instance opens the same file, so the returned
    /// value is the one read from the file.
    /// </summary>
    private static T SaveAndLoad<T>(T value, T defaultValue)
    {
        using (var property = new SerializableProperty<T>(Folder, typeof(T).Name + ".json", defaultValue))
        {
            property.Save(value);
        }

        using var reloaded = new SerializableProperty<T>(Folder, typeof(T).Name + ".json", defaultValue);
        return reloaded.Property.Value;
    }

    [Fact]
    public void FileSettingsAndSideBarSettingAreSavedAndLoadedBack()
    {
        var file = new FolderOrFileNodeKey("/images/a.png", false, "a.png");
        // A fresh id names the Crop result. The line and the whole process both refer to it, and
        // it must come back unchanged.
        var resultId = ImageProcessVariableId.CreateNew();
        var process = new ImageProcessSetting(
            new ImageProcessVariableListSetting([new ImageProcessVariableSetting(resultId, "MatWrapper", "Cropped")]),
            [new ImageProcessLineSetting(new ImageProcessMethodKey("Crop"), resultId,
            [
                new ImageProcessParameterSetting("source", new ImageProcessParameterValueSettingReference(ImageProcessVariableId.OriginalImage)),
                new ImageProcessParameterSetting("roi", new ImageProcessParameterValueSettingRoiDecider(new ImageProcessParameterRoiDeciderLTWH(1, 2, 3, 4)))
            ])],
            resultId);
        // Maps a file key to its setting; after loading, the setting is looked up again with a
        // newly made key.
        var saved = new FileAndSettings(new Dictionary<FolderOrFileNodeKey, IFileDefaultSetting>
        {
            {
                // No difference: its colour creators return WPF colours, which this runtime cannot
                // load, and the serializer reads every member of a known type.
                file, new ImageFileSetting(new ImageFileRangeSetting(new(10, 200)), null,
                    new Dictionary<RegionKey, RegionSetting>
                    {
                        { RegionKey.FromIndex(0), new RegionSetting(new RegionTypeRoi(), new RectangleSetting(new Rect(1, 2, 3, 4))) },
                        { RegionKey.FromIndex(1), new RegionSetting(new RegionTypePoint(), new RectangleSetting(new Rect(5, 6, 1, 1))) },
                    },
                    process)
            }
        });

        // A new but equal key finds the setting, so keys must still compare by value after
        // loading.
        var loaded = Assert.IsType<ImageFileSetting>(SaveAndLoad(saved, FileAndSettings.Empty).GetFileSetting(new FolderOrFileNodeKey("/images/a.png", false, "a.png")));
        // The range 10 to 200 comes back as the two doubles that were saved.
        Assert.Equal((10d, 200d), (loaded.Range!.Range.Min, loaded.Range.Range.Max));
        Assert.Null(loaded.Difference);
        // Both rectangles come back in the order they were saved, and the second region keeps its
        // point type.
        Assert.Equal([new Rect(1, 2, 3, 4), new Rect(5, 6, 1, 1)], loaded.Regions.Values.Select(r => r.Rectangle.GetRect()));
        Assert.IsType<RegionTypePoint>(loaded.Regions[RegionKey.FromIndex(1)].RegionType);
        var line = Assert.Single(loaded.ImageProcessSetting.LineSettings);
        Assert.Equal((new ImageProcessMethodKey("Crop"), resultId), (line.MethodKey, line.ReturnVariableId));
        // The second parameter keeps the type of its ROI value as well as its name.
        Assert.IsType<ImageProcessParameterValueSettingRoiDecider>(line.Parameters[1].ValueSetting);
        Assert.Equal(resultId, loaded.ImageProcessSetting.ReturnVariableId);

        // Fills each part of the side bar setting: checked panels, ROI selectors, summary keys, a
        // footer with a per-region entry, thumbnail options, chart keys and a region name.
        var sideBar = new ImageSideBarSetting(true, 250,
            new ImageSideBarSelectSettingMulti(new Dictionary<IImageSideBarControlSetting, bool>
                { { new ImageSideBarControlSettingImageChart(), true }, { new ImageSideBarControlSettingRegions(), false } }),
            new ImageRegionRoiSelector(RegionKey.FromIndex(1)), new ImageCurrentRoiSelector(),
            [new ImageSummaryKeyMax(), new ImageSummaryKeyPercentile(90)],
            new ImageFooterSetting(false, new ImageSummaryFooterSetting(true, [new ImageSummaryKeyMax()]), ImageSummaryFooterSetting.Empty,
                new Dictionary<RegionKey, ImageSummaryFooterSetting> { { RegionKey.FromIndex(1), new ImageSummaryFooterSetting(false, [new ImageSummaryKeyPercentile(90)]) } }),
            new ImageThumbnailSetting(true, false, true, new(0.4)),
            [new ChartKeyMulti(new Dictionary<ChartKeyId, bool>()), new ChartKeySingle(ChartKeyId.FromDataColorValueSet(DataKeyColorValueSet.Create(new ImageSummaryKeyMax())))],
            new ImageRegionsSetting(new Dictionary<RegionKey, RegionName> { { RegionKey.FromIndex(1), new RegionName("Spot") } }, false, true));

        var back = SaveAndLoad(sideBar, ImageSideBarSetting.Default);
        Assert.Equal((true, 250d), (back.SideBarVisible, back.SideBarWidth));
        // The two dictionaries compare equal only if the reloaded panel keys equal the saved ones
        // by value.
        Assert.Equal(((ImageSideBarSelectSettingMulti)sideBar.SelectSetting).SettingsWithCheck, ((ImageSideBarSelectSettingMulti)back.SelectSetting).SettingsWithCheck);
        Assert.Equal((sideBar.OriginalImageRoiSelector, sideBar.DifferenceRoiSelector), (back.OriginalImageRoiSelector, back.DifferenceRoiSelector));
        Assert.Equal(sideBar.SummaryKeys, back.SummaryKeys);
        Assert.Equal((false, true), (back.ImageFooterSetting.ShowImageType, back.ImageFooterSetting.OriginalFullSummarySetting.ShowSize));
        Assert.Equal([new ImageSummaryKeyMax()], back.ImageFooterSetting.OriginalFullSummarySetting.ShowSummaryKeys);
        Assert.Equal([new ImageSummaryKeyPercentile(90)], back.ImageFooterSetting.OriginalRegionSummarySettings[RegionKey.FromIndex(1)].ShowSummaryKeys);
        // The thumbnail ratio is compared as a GridSplitRatio, so 0.4 must come back exactly.
        Assert.Equal((true, false, true, new ControlExtensions.GridSplitRatio(0.4)),
            (back.ThumbnailSetting.ShowImageWithCurrentRoi, back.ThumbnailSetting.ShowHistogram, back.ThumbnailSetting.ShowStatusList, back.ThumbnailSetting.ThumbnailRatio));
        // Chart selectors are compared by the ids they yield, which covers both the empty multi
        // selector and the single Max key.
        Assert.Equal(sideBar.ChartKeySelectors.Select(s => s.GetChartKeyIds()), back.ChartKeySelectors.Select(s => s.GetChartKeyIds()));
        // The region keyed 1 keeps its name, and the synchronize and show-in-image flags keep
        // their values.
        Assert.Equal(("Spot", false, true), (back.RegionsSetting.Regions[RegionKey.FromIndex(1)].Name, back.RegionsSetting.Synchronize, back.RegionsSetting.ShowInImage));
    }
}
