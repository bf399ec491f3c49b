/*
 * Copies items from a source connection to a target connection based on their change history
 * within a date range. Paths can be included or excluded, and switches control lightning mode,
 * permanent deletion and continuing after errors. After the target is checked, an operation runner
 * is loaded by name from the Razl assembly, and one CopyHistory call runs inside Run under a
 * logger that is disposed when the call ends.
 */
using System;
using System.Management.Automation;
using System.Reflection;
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Support;

namespace SollaRo.RazlClient.CmdLets
{

	[Cmdlet(VerbsCommon.Copy, "RazlItemsUsingHistory")]
	public class CopyHistory : OperationCmdlet
	{
		#region Parameters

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
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify Start date to filter history."
		)]
		public DateTime From { get; set; }

		/// <summary>
		/// To is optional and nullable, so when it is left out the runner receives null and no end
		/// date is passed.
		/// </summary>
		[Parameter(
			Mandatory = false,
			Position = 3,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public DateTime? To { get; set; }

		/// <summary>
		/// When IncludePaths or ExcludePaths is not given, null is passed through unchanged to the
		/// runner.
		/// </summary>
		[Parameter(
			Mandatory = false,
			Position = 4,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public string[] IncludePaths { get; set; }

		[Parameter(
			Mandatory = false,
			Position = 5,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public string[] ExcludePaths { get; set; }

		[Parameter(
			Mandatory = false,
			Position = 6,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public SwitchParameter LightningMode { get; set; }

		[Parameter(
			Mandatory = false,
			Position = 7,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public SwitchParameter PermanentlyDelete { get; set; }

		[Parameter(
			Mandatory = false,
			Position = 8,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
		)]
		public SwitchParameter ContinueOnError { get; set; }

		[Parameter(
			Mandatory = false,
			Position = 9,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
		public string Description { get; set; }

		#endregion

		#region Command Body

		protected override void ProcessRecord()
		{
			// The target is checked first, so nothing is loaded or logged for a run against a
			// target that this check stops.
			CheckReadonly(Target);

			var assembly = Assembly.Load("Razl");
			// The as cast leaves _cmdletOperation null if the type created by name does not
			// implement ICmdletOperation.
			_cmdletOperation = assembly.CreateInstance("SollaRo.Razl.Cmdlet.CmdletOperationRunner") as ICmdletOperation;

			// The log title takes the form "CopyHistory: source -> target", and the optional
			// Description goes with it.
			using (var logger = new CmdletLogger(this, GetType().Name + ": " + Source.Name + " -> " + Target.Name, Description))
			{
				// All parameters are passed straight through, and the switch parameters go in
				// their declared positions after the path lists.
				Run(() => _cmdletOperation.CopyHistory(logger, Source, Target, From, To, IncludePaths, ExcludePaths, LightningMode, PermanentlyDelete, ContinueOnError));
			}
		}
		#endregion
	}
}
