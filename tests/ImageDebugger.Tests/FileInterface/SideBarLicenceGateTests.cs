/*
 * Checks the licence gate on each side bar panel kind, and checks that panel settings compare by
 * kind, so a newly made instance matches one held in a selection.
 */
using FileInterface;
using License;
using Xunit;

namespace ImageDebugger.Tests.FileInterface;

public class SideBarLicenceGateTests
{
    /// <summary>
    /// One instance of each of the seven panel kinds.
    /// </summary>
    private static readonly IImageSideBarControlSetting[] Panels =
    [
        new ImageSideBarControlSettingImageSummary(), new ImageSideBarControlSettingBrightnessRange(),
        new ImageSideBarControlSettingDifferenceSummary(), new ImageSideBarControlSettingDifferenceColorMap(),
        new ImageSideBarControlSettingImageChart(), new ImageSideBarControlSettingRegions(),
        new ImageSideBarControlSettingImageProcess()
    ];

    [Fact]
    public void EveryPanelNeedsALicenceOrARunningTrial()
    {
        // Statuses built straight from trial information: -3 remaining days, not started, 12 days
        // left, and a licence with -3 trial days.
        var expired = new LicenseStatus(null!, new LicenseTrialInformation(-3, false));
        var notStarted = new LicenseStatus(null!, new LicenseTrialInformation(0, true));
        var running = new LicenseStatus(null!, new LicenseTrialInformation(12, false));
        var licensed = new LicenseStatus(new LicenseInformation("user@example.com", "KEY"), new LicenseTrialInformation(-3, false));

        // For every panel only the running trial and the licence allow use.
        Assert.All(Panels, panel =>
        {
            Assert.False(panel.CanUse(expired));
            Assert.False(panel.CanUse(notStarted));
            Assert.True(panel.CanUse(running));
            Assert.True(panel.CanUse(licensed));
        });
    }

    [Fact]
    public void PanelsAreEqualByKindSoAFreshOneIsFoundInTheSelection()
    {
        var multi = new ImageSideBarSelectSettingMulti(new Dictionary<IImageSideBarControlSetting, bool>
        {
            { new ImageSideBarControlSettingRegions(), true },
            { new ImageSideBarControlSettingImageSummary(), false },
            { new ImageSideBarControlSettingImageChart(), true },
        });

        // Seven kinds give seven distinct values, so no two kinds are equal.
        Assert.Equal(7, Panels.Distinct().Count());
        // ControlSettings keeps only the checked panels, in the order the dictionary gives them.
        // The unchecked summary panel is absent.
        Assert.Equal([new ImageSideBarControlSettingRegions(), new ImageSideBarControlSettingImageChart()], multi.ControlSettings);
        Assert.DoesNotContain(new ImageSideBarControlSettingImageSummary(), multi.ControlSettings);
        Assert.True(multi.IsMultiUnit);
        // The factory wraps one panel as a single selection, and GetSingleItem gives null for a
        // multi selection.
        var single = new ImageSideBarItemFactory().CreateSingle(new ImageSideBarControlSettingBrightnessRange());
        Assert.Equal([new ImageSideBarControlSettingBrightnessRange()], single.ControlSettings);
        Assert.Null(new ImageSideBarItemFactory().GetSingleItem(multi));
    }
}
