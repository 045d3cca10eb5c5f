/*
 * Combines an optional license with trial information to decide whether use is allowed and how
 * many trial days to report. A null license means unlicensed; use then depends on the trial having
 * started and having at least one remaining day.
 */
using System;

namespace License
{
    public class LicenseStatus
    {
		public LicenseStatus(LicenseInformation licenseInformation, LicenseTrialInformation licenseTrial)
		{
			_licenseTrial = licenseTrial;
			_licenseInformation = licenseInformation;
		}

		/// <summary>
		/// Falls back to a Default with empty strings, so callers get an object even when
		/// unlicensed.
		/// </summary>
		public LicenseInformation ShowLicenseInformation => _licenseInformation ?? LicenseInformation.Default;
		public bool CanUse() => _licenseInformation != null || !_licenseTrial.TrialNotStarted && _licenseTrial.RemainDays >= 1;
		public bool CanInfiniteUse() => _licenseInformation != null;
		public int GetTrialRemainDays()
		{
			if (_licenseTrial.TrialNotStarted) return 0;
			var res = _licenseTrial.RemainDays;
			// Clamps an ended trial to zero; for example, a RemainDays of -3 reports 0.
			if (res <= 0) return 0;
			return res;
		}
		public int? GetNotifyRemainDays()
		{
			// Null tells callers to show no countdown, both for licensed users and for trials not
			// yet started.
			if (_licenseInformation != null) return null;
			if (_licenseTrial.TrialNotStarted) return null;
			return GetTrialRemainDays();
		}
		public bool IsTrialNotStarted() => _licenseTrial.TrialNotStarted;
		/// <summary>
		/// Static object.Equals treats two null licenses as equal, without calling a method on
		/// null.
		/// </summary>
		protected bool Equals(LicenseStatus other) => _licenseTrial.Equals(other._licenseTrial) && Equals(_licenseInformation, other._licenseInformation);
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((LicenseStatus)obj);
		}
		public override int GetHashCode()
		{
			unchecked
			{
				return (_licenseTrial.GetHashCode() * 397) ^ (_licenseInformation != null ? _licenseInformation.GetHashCode() : 0);
			}
		}

		private readonly LicenseTrialInformation _licenseTrial;
		private readonly LicenseInformation _licenseInformation;
	}
}
