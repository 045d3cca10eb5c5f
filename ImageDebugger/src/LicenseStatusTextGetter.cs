/*
 * Returns the expired text when remaining days are zero or less, otherwise the remaining-days text
 * with the count.
 */
using ControlExtensions;

namespace ImageDebugger;
using ImageDebuggerResource.Properties;

public static class LicenseStatusTextGetter
{
    public static string GetLicenseNotActivateMessage(int trialRemainDays) =>
        trialRemainDays <= 0
            ? Resources.Text_LicenseTrialExpired
            : string.Format(Resources.Text_LicenseIsInTrialRemainDays, trialRemainDays.ToCulturedString());
}
