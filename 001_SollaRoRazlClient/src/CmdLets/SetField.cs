/*
 * Writes one field value on an item, after rejecting read-only connections. The caller's
 * Models.FieldData is turned into the service's FieldData type. When no FieldData is given, null
 * is sent instead.
 */
using System;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Set, "RazlField")]
    public class SetField : BaseRazlCmdlet
    {
        [Parameter(Mandatory = true, Position = 1, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the Item to set field information for.")]
        public Guid ItemId { get; set; }

        [Parameter(Mandatory = true, Position = 2, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the Field ID to set.")]
        public Guid FieldId { get; set; }

        [Parameter(Mandatory = false, Position = 3, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false)]
        public string LanguageId { get; set; }

        [Parameter(Mandatory = false, Position = 4, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false)]
        public int? VersionNum { get; set; }

        [Parameter(Mandatory = false, Position = 5, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false)]
        public Models.FieldData FieldData { get; set; }

        protected override void ExecuteCmdlet()
        {
            CheckReadonly(Connection);

            // Only ValueBytes is copied from the supplied object, and FieldID is taken from the
            // FieldId parameter, so a FieldID, Blob, IsShared or IsUnversioned in the object is
            // not sent.
            Connection.Service.SetField(
                Connection.DatabaseName,
                ItemId,
                FieldId,
                LanguageId,
                VersionNum,
                FieldData == null ? null :
                new Services.FieldData
                {
                    FieldID = FieldId,
                    ValueBytes = FieldData.ValueBytes
                });
            WriteVerbose($"Set Field {FieldId} on item {ItemId}");
        }
    }
}
