/*
 * Uploads binary content into an item's field as a blob, taken either from a file or from a byte
 * array. After the read-only check, the service supplies a prepared request. ContentLength is set
 * from the file size or the array length, and the bytes are copied into the request stream before
 * the response is read and disposed.
 */
using System;
using System.IO;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Set, "RazlFieldBlob")]
    public class SetFieldBlob : BaseRazlCmdlet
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
        public string Filename { get; set; }

        [Parameter(Mandatory = false, Position = 6, ValueFromPipeline = true, ValueFromPipelineByPropertyName = false)]
        public byte[] FieldBytes { get; set; }

        protected override void ExecuteCmdlet()
        {
            CheckReadonly(Connection);
            // VersionNum falls back to 0 when omitted, and Guid.Empty is always passed as the
            // fourth argument.
            var request = Connection.Service.SetBlobRequest(
                Connection.DatabaseName,
                ItemId,
                FieldId,
                Guid.Empty,
                VersionNum.HasValue ? VersionNum.Value : 0,
                LanguageId);

            // Filename wins when both are given, and FieldBytes is then ignored. If neither is
            // given, FieldBytes.Length throws on the null array.
            if (string.IsNullOrEmpty(Filename))
            {
                request.ContentLength = FieldBytes.Length;
            }
            else
            {
                // The length is taken from the file before it is opened, so the copied bytes match
                // the declared ContentLength only if the file does not change in between.
                request.ContentLength = new FileInfo(Filename).Length;
            }

            using (var outputStream = request.GetRequestStream())
            {
                if (!string.IsNullOrEmpty(Filename))
                {
                    // FileShare.ReadWrite lets the file be opened even while other processes hold
                    // it open for reading or writing.
                    using (var inputStream = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        WriteVerbose($"Uploading {request.ContentLength} from {Filename}");
                        inputStream.CopyTo(outputStream);
                    }
                }
                else
                {
                    using (var inputStream = new MemoryStream(FieldBytes))
                    {
                        inputStream.CopyTo(outputStream);
                        outputStream.Flush();
                        WriteVerbose($"Uploaded {request.ContentLength} bytes");
                    }
                }
            }
            // Getting the response completes the upload.
            request.GetResponse().Dispose();
        }
    }
}
