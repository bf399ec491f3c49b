/*
 * Changes the template of one item on the connection's database to a given template ID, after
 * refusing read-only connections.
 */
using System;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
  [Cmdlet(VerbsCommon.Set, "RazlItemTemplate")]
  public class SetItemTemplate : BaseRazlCmdlet
  {
		[Parameter(
			Mandatory = true,
			Position = 1,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify the Item to update."
		)]
		public Guid ItemId { get; set; }

		[Parameter(
			Mandatory = true,
			Position = 2,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify the Template ID to set on the Item."
		)]
		public Guid TemplateId { get; set; }

		protected override void ExecuteCmdlet()
		{
			// A read-only connection raises its error here, before ChangeTemplate is called, so
			// the item on the server is left unchanged.
			CheckReadonly(Connection);

			Connection.Service.ChangeTemplate(Connection.DatabaseName, ItemId, TemplateId);

			WriteVerbose(string.Format("Changed Item {0} template to {1}", ItemId, TemplateId));
		}

  }
}
