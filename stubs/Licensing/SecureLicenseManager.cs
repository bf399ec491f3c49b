// Stand-in for the licensing library in the namespace DeployLX.Licensing.v5 that the desktop
// program's LicenseContext uses. It finds no licence and refuses every activation.
using System;

namespace DeployLX.Licensing.v5
{
    public class NoLicenseException : Exception
    {
        public NoLicenseException(string message) : base(message) { }
    }

    public class SecureLicenseException : Exception
    {
        public SecureLicenseException(string message) : base(message) { }
    }

    public class LicenseValidationRequestInfo
    {
        public bool DontShowForms { get; set; }
    }

    public class ActivationLimit
    {
        public bool HasActivated { get; internal set; }
    }

    public class LicenseFile
    {
        public void Delete(bool deleteFile, bool deleteRegistry) { }
    }

    public class LimitCollection
    {
        public object this[Type limitType] => null;
    }

    /// <summary>A licence as the library hands it out; this stand-in never hands one out.</summary>
    public sealed class SecureLicense : IDisposable
    {
        internal SecureLicense() { }

        public bool IsUnlocked { get; }
        public bool IsActivated { get; }
        public bool IsTrial { get; }
        public string SerialNumber { get; }
        public string Type { get; }
        public string Username { get; }
        public string Organization { get; }
        public LicenseFile LicenseFile { get; } = new LicenseFile();
        public LimitCollection Limits { get; } = new LimitCollection();

        public void Dispose() { }
    }

    public static class SecureLicenseManager
    {
        public static SecureLicense Validate(object instance, Type type, LicenseValidationRequestInfo info) =>
            throw new NoLicenseException("No licence was found.");

        public static bool Deactivate(SecureLicense license, object instance, Type type, LicenseValidationRequestInfo info) => false;

        public static SecureLicense ShowForm(ActivationLimit limit, object form, object instance, Type type, LicenseValidationRequestInfo info, object owner) =>
            throw new SecureLicenseException("Activation refused.");
    }
}
