/*
 * Lists the items the service returns under each given parent in the connection's database. Each
 * parent ID is queried on its own, and each returned item is written to the pipeline as a separate
 * object.
 */
using System;
using System.Linq;
using System.Management.Automation;
using SollaRo.RazlClient.Services;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Get, "RazlChildItems")]
    [OutputType(typeof(ItemProperties[]))]
    public class GetChildItems : BaseRazlCmdlet
    {
        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Specify Item to retrieve children")]
        public Guid[] ParentItemId { get; set; }

        protected override void ExecuteCmdlet()
        {
            foreach (var parentId in ParentItemId)
            {
                var items = Connection.Service.GetItems(Connection.DatabaseName, parentId);
                // Count() walks the result once before the loop walks it again; an empty result
                // writes nothing for that parent.
                WriteVerbose($"Found {items.Count()} items under {parentId}");

                foreach (var item in items)
                {
                    WriteObject(item);
                }
            }
        }
    }
}
