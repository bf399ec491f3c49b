/*
 * Lists the names of the databases that the connection's service reports, writing each name to the
 * pipeline as a string and echoing it as a verbose message.
 */
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
		[Cmdlet(VerbsCommon.Get, "RazlDatabaseNames")]
		[OutputType(typeof(string[]))]
		public class DatabaseNames : BaseRazlCmdlet
		{

			protected override void ExecuteCmdlet()
			{
				var databaseInfo = Connection.Service.GetDatabases();
				foreach (var info in databaseInfo)
				{
					WriteVerbose("Found database " + info.Name);
					WriteObject(info.Name);
				}
			}
		}
	}
