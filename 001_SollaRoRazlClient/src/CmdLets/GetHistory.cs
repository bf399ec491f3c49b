/*
 * Fetches change history for the connection's database as XML, parses it, and writes one
 * ChangeHistoryDetails object per item element.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Xml.Linq;

namespace SollaRo.RazlClient.CmdLets
{
	[Cmdlet(VerbsCommon.Get, "RazlHistory")]
	[OutputType(typeof(Models.ChangeHistoryDetails[]))]
	public class GetHistory : BaseRazlCmdlet
	{
		[Parameter(Mandatory = false, Position = 1, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false)]
		public DateTime? From { get; set; }

		[Parameter(Mandatory = false, Position = 2, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false)]
		public DateTime? To { get; set; }

		/// <summary>
		/// One week in seconds: 7 * 24 * 60 * 60 = 604800.
		/// </summary>
		private const int HistoryPeriod = 7 * 24 * 60 * 60;

		protected override void ExecuteCmdlet()
		{
			// Without To, the query ends at the current local time; without From, it covers one
			// history period before that.
			var xml = Connection.Service.GetHistory(Connection.DatabaseName, To ?? DateTime.Now, From, HistoryPeriod);
			var doc = XDocument.Parse(xml);
			// If action, language, path or userName is missing, that member becomes null. A
			// missing or unparsable created, id or version throws, and so does a document whose
			// root is not items.
			var resultSet = doc.Element("items").Elements("item").Select(
				item => new Models.ChangeHistoryDetails
				{
					Action = item.Attribute("action")?.Value,
					Created = DateTime.Parse(item.Attribute("created").Value),
					Id = Guid.Parse(item.Attribute("id").Value),
					Language = item.Attribute("language")?.Value,
					Path = item.Attribute("path")?.Value,
					Username = item.Attribute("userName")?.Value,
					Version = int.Parse(item.Attribute("version").Value)
				});

			// Select is lazy, so each element is parsed here as it is reached. A bad element can
			// throw after earlier results have already been written.
			foreach (var result in resultSet)
			{
				WriteVerbose($"Item: {result.Path} was {result.Action} on {result.Created}");
				WriteObject(result);
			}
		}
	}
}
