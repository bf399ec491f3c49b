/*
 * Clears the server caches for the connection's database, then writes a verbose message naming the
 * server's web URL.
 */
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
  [Cmdlet(VerbsCommon.Clear, "RazlCache")]
  public class ClearCache : BaseRazlCmdlet
  {
		protected override void ExecuteCmdlet()
		{
			Connection.Service.CacheClear(Connection.DatabaseName);
			WriteVerbose("All caches have been cleared on server " + Connection.SitecoreWebUrl);
		}
  }
}
