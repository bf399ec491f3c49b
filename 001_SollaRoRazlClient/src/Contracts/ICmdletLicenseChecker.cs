/*
 * Checks licensing for a cmdlet and reports through the supplied operation logger.
 */
namespace SollaRo.RazlClient.Contracts
{
    public interface ICmdletLicenseChecker
    {
        void CheckLicense(IOperationLogger logger);
    }
}
