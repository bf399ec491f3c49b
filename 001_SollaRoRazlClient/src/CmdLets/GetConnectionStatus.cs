/*
 * Reads the connector status of the current connection and writes that single value to the
 * pipeline, logging it with the site URL.
 */
using SollaRo.RazlClient.Contracts;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Get, "RazlConnectionStatus")]
    [OutputType(typeof(ConnectorStatus))]
    public class GetConnectionStatus : BaseRazlCmdlet
    {
        protected override void ExecuteCmdlet()
        {
            var ret = Connection.Service.GetConnectorStatus();
            WriteVerbose($"Connection Status for {Connection.SitecoreWebUrl} is {ret}");
            WriteObject(ret);
        }
    }
}
