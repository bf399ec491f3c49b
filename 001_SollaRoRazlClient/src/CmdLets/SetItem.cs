/*
 * Sends all given item details to the service in one call, after rejecting read-only connections,
 * then logs each item's path and ID.
 */
using SollaRo.RazlClient.Services;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
	[Cmdlet(VerbsCommon.Set, "RazlItem")]
	public class SetItem : BaseRazlCmdlet
	{
		[Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Specify the ItemDetails to send to Sitecore")]
		public ItemDetailsEx[] ItemDetails { get; set; }

		protected override void ExecuteCmdlet()
		{
			CheckReadonly(Connection);
			Connection.Service.SetMultipleItemDetails(Connection.DatabaseName, ItemDetails);

			// Logging happens only after the service call returns without throwing, so listed
			// items are ones that were sent.
			foreach (var item in ItemDetails)
			{
				WriteVerbose($"Set item for {item.Properties.Path} ({item.ItemId})");
			}
		}
	}
}
