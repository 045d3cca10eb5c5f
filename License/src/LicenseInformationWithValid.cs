/*
 * Checks a license by recomputing the expected key from the mail address and comparing it with the
 * stored key. The work is done once, on the first read of IsValid.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace License
{
    public class LicenseInformationWithValid
    {
        private readonly LicenseInformation _licenseInformation;
        private readonly Lazy<bool> _isValid;
        private static readonly string Secret = "LICENSE_KEY_SALT_PLACEHOLDER";
        public LicenseInformationWithValid(LicenseInformation licenseInformation)
        {
            _licenseInformation = licenseInformation;
            _isValid = new Lazy<bool>(() =>
            {
                // The string comparison is ordinal and case-sensitive, so a stored key must match
                // the uppercase hex form exactly.
                return _licenseInformation.LicenseKey.Equals(GenerateLicenseKey(_licenseInformation.MailAddress));
            });
        }
        public LicenseInformation LicenseInformation => _licenseInformation;
        public bool IsValid => _isValid.Value;
        private static string GenerateLicenseKey(string mailAddress)
        {
            // Lowercasing makes the mail address case-insensitive. The key is the first 20 hex
            // characters of the SHA-256 digest of the UTF-8 address plus salt, with dashes
            // removed.
            var original = mailAddress.ToLower() + Secret;
            using (var shA256 = SHA256.Create())
            {
                return BitConverter.ToString(shA256.ComputeHash(Encoding.UTF8.GetBytes(original))).Replace("-", "").Substring(0, 20).ToUpper();
            }
        }
    }
}
