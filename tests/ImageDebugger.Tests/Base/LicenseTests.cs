/*
 * Exercises licence and trial rules on one fixed day: key validity, the trial states, the
 * remaining-day countdown and value equality of LicenseStatus. Each status is built from an
 * optional licence and the trial information that a LicenseTrial gives for that day.
 */
using License;
using Xunit;

namespace ImageDebugger.Tests.Base;

public class LicenseTests
{
    /// <summary>
    /// The day is fixed so that trial day counts do not depend on when the tests run.
    /// </summary>
    private static readonly DateTime Today = new(2026, 12, 13);

    /// <summary>
    /// The null-forgiving operator only silences the nullable warning, so the tests can pass no
    /// licence and leave the trial to decide.
    /// </summary>
    private static LicenseStatus Status(LicenseInformation? licence, LicenseTrial trial) =>
        new(licence!, trial.GetTrialInformation(Today));

    [Fact]
    public void KeyThatDoesNotMatchItsAddressIsNotValid()
    {
        Assert.False(new LicenseInformationWithValid(new LicenseInformation("user@example.com", "0123456789ABCDEF0123")).IsValid);
        Assert.False(new LicenseInformationWithValid(LicenseInformation.Default).IsValid);
    }

    [Fact]
    public void TrialNotStartedCannotBeUsedAndShowsNoCountdown()
    {
        var status = Status(null, new LicenseTrial(null, "H4GQ7NKY"));
        Assert.True(status.IsTrialNotStarted());
        Assert.False(status.CanUse());
        Assert.Equal(0, status.GetTrialRemainDays());
        Assert.Null(status.GetNotifyRemainDays());
    }

    [Fact]
    public void RunningTrialCountsDownToItsLastDayThenExpires()
    {
        // A trial ending 29 days after Today reports TrialDays left and notifies 30. Ending on
        // Today still notifies 1, so the end day counts as a day left. Ending the day before gives
        // 0 and use is refused.
        var running = Status(null, new LicenseTrial(Today.AddDays(29), string.Empty));
        Assert.True(running.CanUse());
        Assert.Equal(LicenseTrial.TrialDays, running.GetTrialRemainDays());
        Assert.Equal(30, running.GetNotifyRemainDays());

        var lastDay = Status(null, new LicenseTrial(Today, string.Empty));
        Assert.True(lastDay.CanUse());
        Assert.Equal(1, lastDay.GetNotifyRemainDays());

        var expired = Status(null, new LicenseTrial(Today.AddDays(-1), string.Empty));
        Assert.False(expired.CanUse());
        Assert.Equal(0, expired.GetNotifyRemainDays());
        Assert.False(Status(null, LicenseTrial.Default).CanUse());
    }

    [Fact]
    public void LicenceAllowsUseAfterTrialExpiredAndStatusComparesByValue()
    {
        // With a licence, use stays allowed and unlimited even though the trial ended ten days
        // earlier, and no countdown is given.
        var licence = new LicenseInformation("user@example.com", "KEY");
        var status = Status(licence, new LicenseTrial(Today.AddDays(-10), string.Empty));
        Assert.True(status.CanUse());
        Assert.True(status.CanInfiniteUse());
        Assert.Null(status.GetNotifyRemainDays());
        // Statuses built from equal parts are equal, while a one-day difference in the trial end
        // makes them differ.
        Assert.Equal(status, Status(new LicenseInformation("user@example.com", "KEY"), new LicenseTrial(Today.AddDays(-10), string.Empty)));
        Assert.NotEqual(status, Status(licence, new LicenseTrial(Today.AddDays(-9), string.Empty)));
    }
}
