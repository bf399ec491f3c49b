/*
 * Bridges service callbacks to the current PowerShell cmdlet: deactivation and errors go to its
 * error stream, status goes to verbose, and busy changes go to debug. InstallConnector and
 * SetAccessGuid use the Service property, which must be assigned first. Each passes a tracker that
 * never cancels.
 */
using System;
using System.Management.Automation;
using SollaRo.RazlClient.Contracts;

namespace SollaRo.RazlClient.Support
{
    internal class RazlPowershellSupportConnector : IRazlServiceSupport
    {
        public PSCmdlet CurrentCmdlet { get; set; }
        public ISitecoreRazlService Service { get; set; }

        public RazlPowershellSupportConnector(PSCmdlet currentCmdlet)
        {
            this.CurrentCmdlet = currentCmdlet;
        }

        public void HandleServiceDeactivated()
        {
            // The null-conditional call makes this do nothing when no cmdlet is attached.
            this.CurrentCmdlet?.WriteError(new ErrorRecord(new Exception("Service has been deactivated"), "Razl", ErrorCategory.ResourceUnavailable, null));
        }

        public void InstallConnector()
        {
            this.Service.InstallConnector(new PowershellCancelTracker());
        }

        public void LogError(string message, Exception ex)
        {
            // The exception goes into the record itself, and the message is attached as its
            // ErrorDetails.
            this.CurrentCmdlet?.WriteError(new ErrorRecord(ex, "Razl", ErrorCategory.NotSpecified, null) { ErrorDetails = new ErrorDetails(message) });
        }

        public void OnConnectorBusy(bool isBusy)
        {
            this.CurrentCmdlet.WriteDebug($"Razl Connector Busy ({isBusy})");
        }

        public void OnStatusChange(string message)
        {
            this.CurrentCmdlet?.WriteVerbose(message);
        }

        public void SetAccessGuid()
        {
            this.Service.SetAccessGuid(new PowershellCancelTracker());
        }
    }
}
