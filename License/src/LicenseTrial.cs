/*
 * Stores trial state as a status string plus the expiry date's ticks in bytes, and turns it into
 * remaining whole days for a given moment. CreateStartTrial sets the expiry 29 days ahead, so the
 * start day reports 30.
 */
using System;
using System.Runtime.Serialization;

namespace License
{
    [DataContract(Name = "LicenseTrial", Namespace = "")]
    public class LicenseTrial
    {
        public const int TrialDays = 30;
        [DataMember(Name = "TrialStatus", IsRequired = true)]
        private readonly string _trialStatus;
        [DataMember(Name = "TrialExpiredDate", IsRequired = true)]
        private readonly byte[] _trialExpiredDate;
        public LicenseTrial(DateTime? trialExpiredDate, string trialStatus)
        {
            _trialStatus = trialStatus;
            // Ticks are kept as BitConverter bytes; null means no expiry date was recorded.
            _trialExpiredDate = trialExpiredDate.HasValue ? BitConverter.GetBytes(trialExpiredDate.Value.Ticks) : null;
        }
        /// <summary>
        /// Not started requires both the exact status value and no stored date; Default stores a
        /// date, so it reports a started trial.
        /// </summary>
        public bool IsTrialNotStarted() => _trialStatus == "H4GQ7NKY" && _trialExpiredDate == null;
        private DateTime GetTrialExpiredDate()
        {
            if (_trialExpiredDate == null) return DateTime.MinValue;
            return new DateTime(BitConverter.ToInt64(_trialExpiredDate, 0));
        }
        public LicenseTrialInformation GetTrialInformation(DateTime now)
        {
            var date = GetTrialExpiredDate().Date;
            var dateTime = now.Date;
            // Dates are compared without time, and one is added so the expiry day still counts:
            // expiry today gives 1, expiry yesterday gives 0.
            return new LicenseTrialInformation((int) Math.Round((date - dateTime).TotalDays) + 1, IsTrialNotStarted());
        }
        public static LicenseTrial CreateStartTrial() => new LicenseTrial(DateTime.Now.AddDays(29.0), string.Empty);
        public static LicenseTrial Default => new LicenseTrial(DateTime.MinValue, string.Empty);
    }
}
