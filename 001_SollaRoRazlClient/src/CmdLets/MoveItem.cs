/*
 * Moves an item under a new parent in the connection's database, after rejecting read-only
 * connections.
 */
using System;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
	[Cmdlet(VerbsCommon.Move, "RazlItem")]
	public class MoveItem : BaseRazlCmdlet
	{
		[Parameter(Mandatory = true, Position = 1, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the Item to move.")]
		public Guid ItemId { get; set; }

		[Parameter(Mandatory = true, Position = 2, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the Id of the new parent.")]
		public Guid NewParentId { get; set; }

		protected override void ExecuteCmdlet()
		{
			// This runs before the service call, so a read-only connection stops the cmdlet with a
			// terminating error before any change is sent.
			CheckReadonly(Connection);
			Connection.Service.MoveItem(Connection.DatabaseName, ItemId, NewParentId);
			WriteVerbose($"Moved item {ItemId} to new parent {NewParentId} in database {Connection.DatabaseName} on {Connection.SitecoreWebUrl}");
		}
	}
}
