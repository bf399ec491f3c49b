/*
 * Asks the service to remove its connector from the connection's server, then logs the site URL.
 */
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Remove, "RazlConnection")]
    public class RemoveConnection : BaseRazlCmdlet
    {
        protected override void ExecuteCmdlet()
        {
            Connection.Service.RemoveConnector();
            WriteVerbose("Removed Connector from " + Connection.SitecoreWebUrl);
        }
    }
}
