/*
 * Writes each item the service reports as referred by the given item, one pipeline object per
 * result, and logs each path.
 */
using SollaRo.RazlClient.Services;
using System;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Get, "RazlReferredItems")]
    [OutputType(typeof(ItemProperties[]))]
    public class GetReferredItems : BaseRazlCmdlet
    {
        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the Item to get the referred items for.")]
        public Guid ItemId { get; set; }

        protected override void ExecuteCmdlet()
        {
            WriteVerbose($"Looking for references to {ItemId}");
            // The sequence is enumerated once, writing each item as it comes; an empty sequence
            // writes nothing besides the first verbose line.
            foreach (var item in Connection.Service.GetReferredItems(Connection.DatabaseName, ItemId))
            {
                WriteVerbose($"Found referred item " + item.Path);
                WriteObject(item);
            }
        }
    }
}
