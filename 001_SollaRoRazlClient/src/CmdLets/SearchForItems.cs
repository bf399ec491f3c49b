/*
 * Runs a text search over the connection's database and writes each matching item to the pipeline,
 * logging the total count and each path.
 */
using SollaRo.RazlClient.Services;
using System;
using System.Linq;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Search, "RazlItems")]
    [OutputType(typeof(ItemProperties[]))]
    public class SearchForItems : BaseRazlCmdlet
    {
        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the text to search for.")]
        public string SearchText { get; set; }

        protected override void ExecuteCmdlet()
        {
            var items = Connection.Service.SearchSitecoreDatabase(Connection.DatabaseName, SearchText);
            // Count() walks the result once for this message, and the loop below walks it again.
            WriteVerbose($"Search {Connection.SitecoreWebUrl} for {SearchText} in database {Connection.DatabaseName} returned {items.Count()} items");
            foreach (var item in items)
            {
                WriteVerbose("Found Item " + item.Path);
                WriteObject(item);
            }
        }
    }
}
