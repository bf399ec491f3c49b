using System;
using SollaRo.RazlClient.Contracts;
using SollaRo.Razl.Support;
using static SollaRo.Razl.Support.Utility;

namespace SollaRo.Razl.Cmdlet
{
    /// <summary>
    /// This component is going to be called from the Powershell CmdLets
    /// </summary>
    public class CmdletLicenseChecker : ICmdletLicenseChecker
    {

        public void CheckLicense(IOperationLogger logger)
        {
            // The null and false arguments are passed as they stand; only the returned result
            // decides whether the command may run.
            var result = RazlLicenseSupport.ValidateRazlLicense(null, false, logger);
            if (!result)
            {
                // Throws before the command starts any work.
                throw new InvalidOperationException("Could not find Razl License. Please run Razl.exe and add/update your license.");
            }
        }
    }
}
