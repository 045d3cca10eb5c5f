/*
 * Holds a mail address and license key as an immutable pair. DataContract serialization writes and
 * reads this pair through the private fields. Value equality makes two instances holding the same
 * strings compare and hash alike.
 */
using System.Runtime.Serialization;

namespace License
{
    [DataContract(Name = "LicenseInformation", Namespace = "")]
    public class LicenseInformation
    {
        /// <summary>
        /// IsRequired makes deserialization fail when either element is absent, instead of leaving
        /// the field null.
        /// </summary>
        [DataMember(Name = "MailAddress", IsRequired = true)]
        private readonly string _mailAddress;
        [DataMember(Name = "LicenseKey", IsRequired = true)]
        private readonly string _licenseKey;
        public LicenseInformation(string mailAddress, string licenseKey)
        {
            _mailAddress = mailAddress;
            _licenseKey = licenseKey;
        }
        public string MailAddress => _mailAddress;
        public string LicenseKey => _licenseKey;
        protected bool Equals(LicenseInformation other)
        {
            return _mailAddress == other._mailAddress && _licenseKey == other._licenseKey;
        }
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match means a subclass instance never equals a base-class instance
            // holding the same strings.
            if (obj.GetType() != GetType()) return false;
            return Equals((LicenseInformation)obj);
        }
        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing.
            unchecked
            {
                return (_mailAddress.GetHashCode() * 397) ^ _licenseKey.GetHashCode();
            }
        }
        public static LicenseInformation Default => new LicenseInformation(string.Empty, string.Empty);
    }
}
