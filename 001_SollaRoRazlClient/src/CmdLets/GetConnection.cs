/*
 * Builds a Razl connection from the cmdlet parameters, checks that it works, and writes it out. A
 * support connector bound to this cmdlet, a service that uses it, and a connection that wraps both
 * are created, and the connector's Service is pointed back at the service. The endpoint, database
 * and thread settings are applied next, then credentials and a connector install when those
 * parameters are given. Then the connector status is read. A connection is written only when that
 * status is Ready. The finally block detaches the cmdlet from the connector in every case.
 */
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Impl;
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Support;
using System;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Get, "RazlConnection")]
    [OutputType(typeof(RazlConnection))]
    public class GetConnection : PSCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, HelpMessage = "Specify the URL to the Sitecore instance.")]
        public string SitecoreWebUrl { get; set; }

        [Parameter(Mandatory = true, Position = 1, HelpMessage = "Specify the name of the Sitecore database.")]
        public string DatabaseName { get; set; }

        [Parameter(Mandatory = true, Position = 2, HelpMessage = "Specify the access guid used to access the server.")]
        public Guid AccessGuid { get; set; }

        [Parameter(Mandatory = false, Position = 3)]
        public string SitecoreServerRoot { get; set; }

        [Parameter(Mandatory = false, Position = 4)]
        public SwitchParameter ReadOnly { get; set; }

        [Parameter(Mandatory = false, Position = 5)]
        public string Name { get; set; }

        [Parameter(Mandatory = false, Position = 6)]
        public string Username { get; set; }

        [Parameter(Mandatory = false, Position = 7)]
        public string Password { get; set; }

        [Parameter(Mandatory = false, Position = 8)]
        public int? ReadThreads { get; set; }

        [Parameter(Mandatory = false, Position = 9)]
        public int? WriteThreads { get; set; }

        protected override void ProcessRecord()
        {
            WriteVerbose("Creating a RAZL connection to server '" + SitecoreWebUrl);

            // Order matters here: the host needs this cmdlet, the service needs the host, and only
            // then can the host's Service be set to close the loop.
            var powershellHost = new RazlPowershellSupportConnector(this);
            var service = new SitecoreRazlService(powershellHost);
            powershellHost.Service = service;
            var connection = new RazlConnection(service, powershellHost);

            try
            {
                service.AccessGuid = AccessGuid;
                service.WebServerRoot = SitecoreServerRoot;
                service.WebServerUrl = SitecoreWebUrl;

                connection.DatabaseName = DatabaseName;
                connection.ReadOnly = ReadOnly.IsPresent;
                connection.Name = Name ?? "";
                // Each thread count defaults to 4 on its own. For example, -ReadThreads 8 alone
                // gives 8 read threads and 4 write threads.
                connection.ReadThreads = ReadThreads ?? 4;
                connection.WriteThreads = WriteThreads ?? 4;

                // Credentials are set only when a username is present. Password is passed as
                // given, so it may be null or empty.
                if (!string.IsNullOrEmpty(Username))
                {
                    service.Credentials = new CmdletCredentials { Username = Username, Password = Password };
                }

                // The connector is installed only when a server root is given. Without one, no
                // install happens before the status check.
                if (!string.IsNullOrEmpty(SitecoreServerRoot))
                {
                    service.InstallConnector(new PowershellCancelTracker());
                }

                var retVal = service.GetConnectorStatus();
                WriteVerbose($"Razl Connector status: {retVal}");

                // Any status other than Ready stops the pipeline, so no unusable connection object is
                // ever written.
                if (retVal != ConnectorStatus.Ready)
                {
                    ThrowTerminatingError(
                        new ErrorRecord(
                            new InvalidOperationException(
                                $"Could not initialise connection to {SitecoreWebUrl}. Status = {retVal}"),
                            "RazlCmdlet",
                            ErrorCategory.InvalidOperation,
                            null));
                }
                WriteObject(connection);
            }
            finally
            {
                // This runs even when ThrowTerminatingError leaves the try block, so the connector
                // keeps no reference to this finished cmdlet.
                powershellHost.CurrentCmdlet = null;
            }
        }
    }
}
