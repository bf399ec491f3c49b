/*
 * Deletes or recycles each given item in the connection's database, after rejecting read-only
 * connections.
 */
using System;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
	[Cmdlet(VerbsCommon.Remove, "RazlItem")]
	public class RemoveItem : BaseRazlCmdlet
	{
		[Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Specify the item to remove")]
		public Guid[] ItemID { get; set; }

		[Parameter(Mandatory = false, Position = 2)]
		public SwitchParameter DoNotRecycle { get; set; }

		protected override void ExecuteCmdlet()
		{
			CheckReadonly(Connection);
			foreach (var item in ItemID)
			{
				WriteVerbose($"{((bool)DoNotRecycle ? "Deleted" : "Recycled")} item {item}");
				// The service flag is the inverse of the switch. Without -DoNotRecycle it receives
				// true and the item is recycled.
				Connection.Service.RemoveItem(Connection.DatabaseName, item, !(bool) DoNotRecycle);
			}
		}
	}
}
