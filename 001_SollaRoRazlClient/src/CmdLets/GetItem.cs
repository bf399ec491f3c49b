/*
 * Fetches details for all given item IDs in one service call, then writes each result after
 * filling in its field version info.
 */
using SollaRo.RazlClient.Services;
using System;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{

	[Cmdlet(VerbsCommon.Get, "RazlItem")]
	[OutputType(typeof(ItemDetailsEx[]))]
	public class GetItem : BaseRazlCmdlet
	{
		[Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Specify an Item or Items to retrieve details for.")]
		public Guid[] ItemID { get; set; }

		protected override void ExecuteCmdlet()
		{
			var results = Connection.Service.GetMultipleItemDetails(Connection.DatabaseName, ItemID, true);
			foreach (var item in results)
			{
				WriteVerbose($"Got item for {item.Properties.Path} ({item.ItemId})");
				// This is filled in before WriteObject, so the object handed to the pipeline
				// already carries the version info.
				item.PopulateFieldVersionInfo();
				WriteObject(item);
			}
		}
	}
}
