/*
 * Dialog for registering a license or starting the trial. Bind wires the controls to a
 * LicenseProperty. Each status change locks or unlocks the register grid, shows the trial button
 * only before a trial starts, updates the status text and, once unlimited use is allowed, fills in
 * the stored mail and key. The register and trial buttons validate or confirm, then call into the
 * property, whose new status flows back through the same subscription.
 */
using System;
using System.Diagnostics;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Documents.Reactive;
using ControlExtensions;
using ImageDebuggerResource.Properties;
using License;
using ReactiveUtility;
using MessageBoxWindow = ControlExtensions.MessageBoxWindow;

namespace ImageDebugger;

public partial class LicenseWindow : Window
{
    public LicenseWindow()
    {
        InitializeComponent();
        this.SetAutomationId();
    }

    public IDisposable Bind(LicenseProperty licenseProperty)
    {
        HyperlinkPurchase.NavigateUri = new Uri(ImageDebuggerResource.Properties.Resources.url_ActivateLicense);

        return
            new CompositeDisposable(
                licenseProperty.StatusProperty.ValueChangedAsObservable().SubscribeWithCatch(licenseStatus =>
                {
                    var canInfiniteUse = licenseStatus.CanInfiniteUse();

                    // Once unlimited use is allowed the register fields are disabled, so the
                    // stored values filled in below cannot be edited.
                    GridRegister.IsEnabled = !canInfiniteUse;
                    ButtonStartTrial.Visibility = (
                        !canInfiniteUse &&
                        licenseStatus.IsTrialNotStarted()
                    ).ToVisibleOrCollapse();

                    TextBlockLicenseStatus.Text = GetLicenseStatusTet(licenseStatus);

                    if (canInfiniteUse)
                    {
                        TextBoxMailAddress.Text = licenseStatus.ShowLicenseInformation.MailAddress;
                        TextBoxLicenseKey.Text = licenseStatus.ShowLicenseInformation.LicenseKey;
                    }
                }),
                HyperlinkPurchase.RequestNavigateAsObservable().Subscribe(e =>
                {
                    // UseShellExecute lets the system's default handler open the URI; the returned
                    // Process is disposed at once, and Handled stops the hyperlink's own
                    // navigation.
                    using (Process.Start(new ProcessStartInfo(e.EventArgs.Uri.AbsoluteUri)
                           {
                               UseShellExecute = true
                           }));
                    e.EventArgs.Handled = true;
                }),
                ButtonRegisterLicense.ClickAsObservable().SubscribeWithCatch(_ =>
                {
                    var info = new LicenseInformationWithValid(
                        new LicenseInformation(TextBoxMailAddress.Text, TextBoxLicenseKey.Text)
                    );

                    // On failure nothing is saved and the status stays as it was.
                    if (info.IsValid == false)
                    {
                        MessageBoxWindow.ShowOk(this, ImageDebuggerResource.Properties.Resources.Text_LicenseActivateFailure);
                        return;
                    }

                    // Success is shown before saving; SetLicenseInformation updates the status,
                    // which refreshes this window through the status subscription.
                    MessageBoxWindow.ShowOk(this, ImageDebuggerResource.Properties.Resources.Text_LicenseActivateSuccess);
                    licenseProperty.SetLicenseInformation(info);
                }),
                ButtonStartTrial.ClickAsObservable().SubscribeWithCatch(_ =>
                {
                    // Any answer but Yes, including closing the box, leaves the trial unstarted.
                    if (MessageBoxWindow.ShowYesNo(this,
                            string.Format(ImageDebuggerResource.Properties.Resources.Message_LicenseStartTrialConfirm,
                                30.ToCulturedString())) !=
                        MessageBoxResult.Yes)
                        return;

                    licenseProperty.StartTrial();
                })
            );
    }

    /// <summary>
    /// Branch order matters: unlimited use wins over trial state, and a not-started trial wins over
    /// the remaining-days text, so only a started or expired trial reaches the last line.
    /// </summary>
    private static string GetLicenseStatusTet(LicenseStatus licenseStatus)
    {
        if (licenseStatus.CanInfiniteUse())
            return ImageDebuggerResource.Properties.Resources.Text_LicenseActivated;

        if (licenseStatus.IsTrialNotStarted())
            return string.Format(ImageDebuggerResource.Properties.Resources.Text_LicenseTrialNotStarted, 30.ToCulturedString());

        return LicenseStatusTextGetter.GetLicenseNotActivateMessage(licenseStatus.GetTrialRemainDays());
    }
}
