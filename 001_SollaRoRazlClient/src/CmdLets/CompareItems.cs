/*
 * Deep-compares item trees between a source and a target connection, starting from each given root
 * item ID. It writes the differences it finds to the pipeline as DeepCompareResult objects. The
 * comparison itself runs in an operation runner that is loaded by name from the Razl assembly and
 * driven through Run.
 */
using System.Linq;
using System.Management.Automation;
using System.Reflection;
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Support;
using System;

namespace SollaRo.RazlClient.CmdLets
{
	#region Get-RazlDeepCompareResults

	[Cmdlet(VerbsCommon.Get, "RazlDeepCompareResults")]
	[OutputType(typeof(DeepCompareResult[]))]
	public class CompareItems : OperationCmdlet
	{
		[Parameter(
			Mandatory = true,
			Position = 0,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify a Source connection"
		)]
		public RazlConnection Source { get; set; }

		[Parameter(
			Mandatory = true,
			Position = 1,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify a Target connection"
		)]
		public RazlConnection Target { get; set; }

		[Parameter(
			Mandatory = true,
			Position = 2,
			ValueFromPipeline = true,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify a Root item to start the compare"
		)]
		public Guid[] RootItemId { get; set; }
		
		[Parameter(
			Mandatory = false,
			Position = 6,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public string Description { get; set; }

		#region Process

		protected override void ProcessRecord()
		{
			// init
			var assembly = Assembly.Load("Razl");
			// The runner is created by its type name at run time. The as cast leaves
			// _cmdletOperation null if the created object does not implement ICmdletOperation.
			_cmdletOperation = assembly.CreateInstance("SollaRo.Razl.Cmdlet.CmdletOperationRunner") as ICmdletOperation;

			foreach (var itemId in RootItemId) {
			  // Each root ID gets its own logger, which is disposed before the next root starts;
			  // the log title takes the form "CompareItems: source <-> target".
			  using (var logger = new CmdletLogger(this, GetType().Name + ": " + Source.Name + " <-> " + Target.Name, Description))
			  {
					// This starts empty so that, if the assignment inside the lambda does not take
					// place, the loop below writes nothing instead of failing on null.
					var differentItems = Enumerable.Empty<DeepCompareResult>();

				Run(() => differentItems = _cmdletOperation.DeepCompare(logger, Source, Target, itemId));

					foreach (var item in differentItems)
						WriteObject(item);
				}
			}
		}

		#endregion

	}

	#endregion
}
