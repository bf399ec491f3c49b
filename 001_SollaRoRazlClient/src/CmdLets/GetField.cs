/*
 * Reads one field of an item from the connection's database and writes it as a Models.FieldData
 * object. The service's field value is copied member by member into that model type.
 */
using System;
using SollaRo.RazlClient.Services;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Get, "RazlField")]
    [OutputType(typeof(FieldData))]
    public class GetField : BaseRazlCmdlet
    {
        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the Item to retrieve field information for.")]
        public Guid ItemId { get; set; }

        [Parameter(Mandatory = true, Position = 2, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the Field ID to retrieve.")]
        public Guid FieldId { get; set; }

        [Parameter(Mandatory = false, Position = 3, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false)]
        public string LanguageId { get; set; }

        [Parameter(Mandatory = false, Position = 4, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false)]
        public int? VersionNum { get; set; }

        protected override void ExecuteCmdlet()
        {
            // LanguageId and VersionNum are passed through exactly as bound, so they are null when
            // omitted.
            var field = Connection.Service.GetField(
                Connection.DatabaseName, 
                ItemId, 
                FieldId,
                LanguageId,
                VersionNum);
            WriteVerbose($"Got Field {FieldId} on item {ItemId}");
            // FieldID comes from the parameter rather than from the service result. Only these
            // five members are carried over, so anything else on the returned field is not in the
            // output.
            WriteObject(new Models.FieldData
            {
                Blob = field.Blob,
                FieldID = FieldId,
                IsShared = field.IsShared,
                IsUnversioned = field.IsUnversioned,
                ValueBytes = field.ValueBytes
            });
        }
    }
}
