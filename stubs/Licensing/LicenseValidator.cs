// Stand-in for the licensing client library whose namespaces RazlLicenseSupport.cs and
// RazlLicenseInfoStore.cs name in their using lines. Its licence server is not to be had, so it
// refuses: no activation expires later than never, and every activation is refused.
using System;

namespace Hedgehog.LicensingV3.Contracts.Models
{
    public class ActivatedLicense
    {
        public string ActivationKey { get; set; }
        public DateTime ActivationKeyExpireDate { get; set; }
        public DateTime? ExpireDate { get; set; }
        public string LicenseType { get; set; }
    }
}

namespace Hedgehog.LicensingV3.Client.Contracts
{
    /// <summary>Where the client keeps a licence key and its activation.</summary>
    public interface ILicenseInfoStore
    {
    }
}

namespace Hedgehog.LicensingV3.Client
{
    using Hedgehog.LicensingV3.Client.Contracts;

    public class LicenseFailureException : Exception
    {
        public LicenseFailureException(string message) : base(message) { }
    }

    public static class LicenseValidator
    {
        public static DateTime GetActivationExpiration(ILicenseInfoStore store) => DateTime.MinValue;

        public static bool ActivateLicense(ILicenseInfoStore store, int serviceTimeoutSeconds, bool force) =>
            throw new LicenseFailureException("The licence server refused the activation.");
    }
}
