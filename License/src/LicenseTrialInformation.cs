namespace License
{
    /// <summary>
    /// The trial state on one day: days left (the expiry day counts as 1) and whether the trial
    /// has begun. Compared by value, so LicenseStatus can tell when the state changed.
    /// </summary>
    public class LicenseTrialInformation
    {
        public LicenseTrialInformation(int remainDays, bool trialNotStarted)
        {
            RemainDays = remainDays;
            TrialNotStarted = trialNotStarted;
        }

        public int RemainDays { get; }
        public bool TrialNotStarted { get; }

        protected bool Equals(LicenseTrialInformation other) => RemainDays == other.RemainDays && TrialNotStarted == other.TrialNotStarted;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((LicenseTrialInformation)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (RemainDays * 397) ^ TrialNotStarted.GetHashCode();
            }
        }
    }
}
