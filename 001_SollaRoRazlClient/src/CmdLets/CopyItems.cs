/*
 * Copies whole item trees from a source connection to a target connection, starting at each given
 * root ID. Overwrite, LightningMode and ContinueOnError are passed to the runner's CopyAll. The
 * target is checked first. An operation runner is then loaded by name from the Razl assembly, and
 * each root is handled inside Run under its own logger.
 */
using System;
using System.Reflection;
using System.Management.Automation;
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Support;

namespace SollaRo.RazlClient.CmdLets
{
		[Cmdlet(VerbsCommon.Copy, "RazlItemTree")]
		public class CopyItems : OperationCmdlet
		{
			#region Parameters

			[Parameter(
			Mandatory = true,
			Position = 0,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify the Source connection."
			)]
			public RazlConnection Source { get; set; }

			[Parameter(
			Mandatory = true,
			Position = 1,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify the Target connection."
			)]
			public RazlConnection Target { get; set; }

			/// <summary>
			/// Each GUID is the root of a tree to copy; the GUIDs can be piped in, which makes
			/// ProcessRecord run once per pipeline value.
			/// </summary>
			[Parameter(
			Mandatory = true,
			Position = 2,
			ValueFromPipeline = true,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify the Root item to start coping."
			)]
			public Guid[] ItemId { get; set; }

			[Parameter(
			Mandatory = false,
			Position = 3,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public SwitchParameter Overwrite { get; set; }

			[Parameter(
			Mandatory = false,
			Position = 4,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public SwitchParameter LightningMode { get; set; }

			[Parameter(
			Mandatory = false,
			Position = 5,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public SwitchParameter ContinueOnError { get; set; }

			[Parameter(
			Mandatory = false,
			Position = 6,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public string Description { get; set; }

			#endregion

			#region Command Body

			// use: COPYALL

			protected override void ProcessRecord()
			{
				CheckReadonly(Target);

				var assembly = Assembly.Load("Razl");
				// The as cast leaves _cmdletOperation null if the type created by name does not
				// implement ICmdletOperation.
				_cmdletOperation = assembly.CreateInstance("SollaRo.Razl.Cmdlet.CmdletOperationRunner") as ICmdletOperation;

				// Roots are copied one after another in the given order, with a new logger for
				// each, titled "CopyItems: source -> target".
				foreach (var itemId in ItemId)
				{
					using (var logger = new CmdletLogger(this, GetType().Name + ": " + Source.Name + " -> " + Target.Name, Description))
					{
					// The same switch values apply to every root in this call; a switch that is
					// not given reaches CopyAll as not set.
					Run(() => _cmdletOperation.CopyAll(logger, Source, Target, itemId, Overwrite, LightningMode, ContinueOnError));
					}
				}
			}
			#endregion

		}
	}
