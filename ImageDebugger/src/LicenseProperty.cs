/*
 * Keeps the license state: a trial record and registered license info, each saved in the license
 * folder, combine into a LicenseStatus published through StatusProperty. Registration, trial start
 * and UpdateStatus each recompute the status from both records after any save. The status carries
 * the license info only when its derived validity check passes.
 */
using System;
using License;
using Serializer;
using ReactiveUtility;
using System.Reactive;
using System.Reactive.Subjects;

namespace ImageDebugger;

public class LicenseProperty : IDisposable
{
    private readonly ReactiveProperty<LicenseStatus> _licenseStatus;
    private readonly SerializableProperty<LicenseTrial> _trial;
    private readonly SerializableProperty<LicenseInformation> _licenseInformation;
    private readonly IReadonlyReactiveProperty<LicenseInformationWithValid> _withValid;
    private readonly Subject<Unit> _licenseOpenRequestSubject;

    public LicenseProperty()
    {
        _trial =
            new SerializableProperty<LicenseTrial>(LocalFolders.LicenseFolder, LocalFolders.TrialFileName,
                LicenseTrial.Default);

        _licenseInformation =
            new SerializableProperty<LicenseInformation>(LocalFolders.LicenseFolder, LocalFolders.RegisterFileName,
                LicenseInformation.Default);

        _withValid = _licenseInformation.Property.ToReadonlyReactiveProperty(
            l => new LicenseInformationWithValid(l)
        );

        // Computed once here; afterwards status changes only through UpdateStatus,
        // SetLicenseInformation or StartTrial, not as time passes.
        _licenseStatus = new ReactiveProperty<LicenseStatus>(GetLicenseStatus());
        _licenseOpenRequestSubject = new Subject<Unit>();
    }

    public IReadonlyReactiveProperty<LicenseStatus> StatusProperty => _licenseStatus;

    public void UpdateStatus() => _licenseStatus.SetValue(GetLicenseStatus());

    public void SetLicenseInformation(LicenseInformationWithValid licenseInformation)
    {
        // Invalid info is neither saved nor reflected in the status.
        if (!licenseInformation.IsValid)
            return;

        _licenseInformation.Save(licenseInformation.LicenseInformation);
        _licenseStatus.SetValue(GetLicenseStatus());
    }

    public void StartTrial()
    {
        // An already started trial is never restarted, so repeated calls keep the original start.
        if (GetLicenseTrial().IsTrialNotStarted() == false)
            return;

        _trial.Save(LicenseTrial.CreateStartTrial());
        _licenseStatus.SetValue(GetLicenseStatus());
    }

    private LicenseStatus GetLicenseStatus()
    {
        // GetLicenseTrial may save a new trial record before this reads it.
        var licenseTrialInformation = GetLicenseTrial().GetTrialInformation(DateTime.Now);
        var withValid = _withValid.Value;
        return new LicenseStatus(withValid.IsValid ? withValid.LicenseInformation : null, licenseTrialInformation);
    }

    private LicenseTrial GetLicenseTrial()
    {
        var licenseTrial = _trial.Property.Value.GetTrialInformation(DateTime.Now);
        // When a started trial shows more than 30 remaining days for now, the record is replaced
        // by a freshly started one; e.g. 45 remaining saves a new start, 10 keeps the record.
        if (licenseTrial.TrialNotStarted == false && licenseTrial.RemainDays > 30)
            _trial.Save(LicenseTrial.CreateStartTrial());

        return _trial.Property.Value;
    }

    public Subject<Unit> LicenseOpenRequestSubject => _licenseOpenRequestSubject;

    /// <summary>
    /// The derived validity property is disposed before the license info it is built from.
    /// </summary>
    public void Dispose()
    {
        _withValid.Dispose();
        _licenseStatus.Dispose();
        _trial.Dispose();
        _licenseInformation.Dispose();
        _licenseOpenRequestSubject.Dispose();
    }
}
