/*
 * Writes each item the service reports as referenced by the given item, one pipeline object per
 * result, and logs each path.
 */
using SollaRo.RazlClient.Services;
using System;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Get, "RazlReferencedItems")]
    [OutputType(typeof(ItemProperties[]))]
    public class GetReferencedItems : BaseRazlCmdlet
    {
        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the Item to get the referenced items for.")]
        public Guid ItemId { get; set; }

        protected override void ExecuteCmdlet()
        {
            WriteVerbose($"Looking for references to {ItemId}");
            // Results are written as the service sequence is enumerated; an empty sequence writes
            // nothing besides the first verbose line.
            foreach (var item in Connection.Service.GetReferencedItems(Connection.DatabaseName, ItemId))
            {
                WriteVerbose($"Found referenced item " + item.Path);
                WriteObject(item);
            }
        }
    }
}
