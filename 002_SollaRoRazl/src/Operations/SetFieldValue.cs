/*
 * Copies one field value to the target, taking it either from the source connection or from text
 * typed into an editor. Execute runs the base Execute, builds or fetches a FieldData, and writes
 * it with SetField. For a blob field it then streams the binary content from a source blob request
 * to a target blob request, reporting byte counts through status messages. Cancellation is checked
 * between network steps and inside the copy loop, which closes both streams and returns early.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Documents;
using SollaRo.Razl.Properties;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using SollaRo.RazlClient;
using SollaRo.RazlClient.Services;
using Utility = SollaRo.Razl.Support.Utility;

namespace SollaRo.Razl.Operations
{
	public class SetFieldValue : FieldOperationBase<SitecoreFieldPairView>
	{
		ObservableCollection<Inline> _description;

		public Guid FieldId { get; set; }
		public string FieldName { get; set; }
		public string FieldValue { get; set; }
		public string LanguageId { get; set; }
		public int? VersionNum { get; set; }

		public bool FromEditor { get; set; }

		public SetFieldValue(SitecoreFieldPairView owner, string itemPath, Guid itemId)
			: base(owner, itemPath, itemId)
		{
		}

        public override ObservableCollection<Inline> Description
        {
			get
			{
				if (_description == null)
				{
					_description = new ObservableCollection<Inline>();
					//if value is null, means the control has been removed 
					if (string.IsNullOrEmpty(FieldValue))
						_description.Add(new Run("Remove the field "));
					else
						_description.Add(new Run("Update the field "));

					_description.Add(new Bold(new Run(FieldName)));
					_description.Add(new Run(" on item "));
					_description.Add(new Bold(new Run(ItemPath)));
					_description.Add(new Run(" in "));
					_description.Add(new Bold(new Run(TargetConnectionDetails.Name)));
					// An editor change says "with the updated value" and names no source;
					// otherwise the source connection name follows.
					if (!string.IsNullOrEmpty(FieldValue))
					{
						if (!FromEditor)
							_description.Add(new Run(" with the value from "));
						else
							_description.Add(new Run(" with the updated value"));
						if (!FromEditor)
							_description.Add(new Bold(new Run(SourceConnectionDetails.Name)));
					}
				}

				return _description;
			}
		}

		public override void Execute(IThreadDispatcher dispatcher)
		{
			if (Cancelled)
				return;
			base.Execute(dispatcher);
			using (new LoggingWrapper("SetFieldValue", new { ItemId, ItemPath, FieldName, Source = SourceConnectionDetails.Name, Target = TargetConnectionDetails.Name }))
			{
                OnStatusChange(Strings.STATUS_Operation_SetFieldValue_Started.Formatted(ItemId, ItemPath, FieldName, TargetConnectionDetails.Name));

				// From the editor, no version number marks the field unversioned and no language
				// marks it shared; for example, LanguageId null with VersionNum 3 gives IsShared
				// true and IsUnversioned false. FieldValue must not be null here, because
				// Encoding.UTF8.GetBytes throws on null.
				var fld = FromEditor ? new FieldData()
				{
					Blob = false,
					FieldID = FieldId,
					IsUnversioned = !VersionNum.HasValue,
					IsShared = string.IsNullOrEmpty(LanguageId),
					ValueBytes = Encoding.UTF8.GetBytes(FieldValue)
				}
					: SourceConnection.GetField(SourceConnectionDetails.DatabaseName, ItemId, FieldId, LanguageId, VersionNum);
				// A null from GetField skips the write, but the finished status is still reported.
				if (fld != null)
				{
					TargetConnection.SetField(TargetConnectionDetails.DatabaseName, ItemId, FieldId, LanguageId, VersionNum, fld);
					// SetField writes the field data, while blob content is sent separately
					// through the two web requests; a missing version is passed to both as -1.
					if (fld.Blob)
					{
						var read =
							SourceConnection.GetBlobRequest(SourceConnectionDetails.DatabaseName, ItemId, FieldId,
															VersionNum == null ? -1 : VersionNum.Value, LanguageId);
						if (Cancelled)
							return;
						var write = TargetConnection.SetBlobRequest(TargetConnectionDetails.DatabaseName, ItemId, FieldId,
																	Guid.Empty, VersionNum == null ? -1 : VersionNum.Value, LanguageId);
						if (Cancelled)
							return;
						// The same configured Razl.Timeout value is used for both timeouts on both
						// requests.
						read.Timeout = Properties.Settings.Default.Razl.Timeout;
						read.ReadWriteTimeout = Properties.Settings.Default.Razl.Timeout;
						write.Timeout = Properties.Settings.Default.Razl.Timeout;
						write.ReadWriteTimeout = Properties.Settings.Default.Razl.Timeout;
						using (var input = read.GetResponse())
						{
							// A negative ContentLength means the length is unknown; the write
							// length is then left unset and CopyStream receives that negative
							// total.
							if (input.ContentLength >= 0)
								write.ContentLength = input.ContentLength;
							using (var o = write.GetRequestStream())
							{
								using (var i = input.GetResponseStream())
								{
									CopyStream(i, o, input.ContentLength);
								}
							}
							// A cancelled copy is not completed.
							if (Cancelled)
								return;
							// Getting the write response completes the upload; its body is read to
							// the end in 1024-byte chunks and thrown away.
							using (var wr = write.GetResponse())
							{
								using (var o = wr.GetResponseStream())
								{
									var buff = new byte[1024];
									while (o.Read(buff, 0, buff.Length) != 0)
									{
									}
								}
							}
						}
					}
					if (Cancelled)
						return;
				}
                OnStatusChange(Strings.STATUS_Operation_SetFieldValue_Finished.Formatted(ItemId, ItemPath, FieldName, TargetConnectionDetails.Name));
			}
		}

	

		/// <summary>
		/// Copies in 32768-byte chunks, adding each chunk to size and sending a status message with
		/// the running and total counts. For example, a 70000-byte blob read in full chunks reports
		/// 32768, 65536, then 70000. On cancel it closes both streams, logging instead of throwing
		/// when closing raises a WebException, and returns with the copy incomplete.
		/// </summary>
		public void CopyStream(Stream input, Stream output, long total)
		{
			long size = 0;

			byte[] buffer = new byte[32768];
			int read;
			while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				if (Cancelled)
				{
					try
					{
						input.Close();
						output.Close();
					}
					catch (WebException)
					{
						Utility.Log.Error("Blog copy cancelled - blob move incomplete.");
					}
					return;
				}
				size += read;
				output.Write(buffer, 0, read);
                OnStatusChange(Strings.STATUS_Operation_SetFieldValue_Blob.Formatted(ItemId, ItemPath, FieldName, TargetConnectionDetails.Name, size, total));
			}

		}

	}
}
