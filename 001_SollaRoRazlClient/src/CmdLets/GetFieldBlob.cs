/*
 * Downloads a single field's binary value for an item from the connection's service. It either
 * saves the bytes to a file or writes them to the pipeline as one byte array. The item and field
 * IDs are required, and the language, version and target file name are optional.
 */
using System;
using System.IO;
using System.Management.Automation;
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Services;

namespace SollaRo.RazlClient.CmdLets
{
	[Cmdlet(VerbsCommon.Get, "RazlFieldBlob")]
	[OutputType(typeof(byte[]))]
	public class GetFieldBlob : BaseRazlCmdlet
	{
		[Parameter(
			Mandatory = true,
			Position = 1,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify the Item to retrieve field information for."
		)]
		public Guid ItemId { get; set; }

		[Parameter(
			Mandatory = true,
			Position = 2,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify the Field ID to retrieve."
		)]
		public Guid FieldId { get; set; }

		[Parameter(
			Mandatory = false,
			Position = 3,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public string LanguageId { get; set; }


		[Parameter(
			Mandatory = false,
			Position = 4,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public int? VersionNum { get; set; }

		[Parameter(
			Mandatory = false,
			Position = 5,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public string Filename { get; set; }


		protected override void ExecuteCmdlet()
		{
			// A missing VersionNum is sent as 0. The response and its stream are both disposed by
			// the nested using blocks, even when the copy fails.
			using (var response = Connection.Service.GetBlobRequest(Connection.DatabaseName, ItemId, FieldId, VersionNum.HasValue ? VersionNum.Value : 0, LanguageId).GetResponse())
			{
				using (var readStream = response.GetResponseStream())
				{
					if (!string.IsNullOrEmpty(Filename))
					{
						// FileMode.Create overwrites an existing file of the same name or creates
						// a new one. The bytes are streamed straight to disk without being held in
						// memory.
						using (FileStream writeStream = File.Open(Filename, FileMode.Create))
						{
							WriteVerbose($"Writing {response.ContentLength} to {Filename}");
							readStream.CopyTo(writeStream);
						}
					}
					else
					{
						using (MemoryStream writeStream = new MemoryStream())
						{
							readStream.CopyTo(writeStream);
							writeStream.Flush();
							WriteVerbose($"Downloaded {response.ContentLength} bytes");
							// WriteObject without enumeration sends the whole byte array as a
							// single pipeline object rather than one object per byte.
							WriteObject(writeStream.ToArray());
						}
					}
				}
			}
		}
	}
}
