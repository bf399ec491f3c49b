/*
 * Copies single items from a source connection to a target connection by ID. The target is checked
 * first. An operation runner is then loaded by name from the Razl assembly, and CopyItem is called
 * once per ID inside Run, each call with its own logger.
 */
using System;
using System.Management.Automation;
using System.Reflection;
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Support;

namespace SollaRo.RazlClient.CmdLets
{
		/// <summary>
		/// CopyItem: attempts to copy the specified item from a source database to the target database, overwriting existing items if they exist (i.e. no sub-items, just the specific item).
		/// </summary>
		[Cmdlet(VerbsCommon.Copy, "RazlItem")]
		public class CopyItem : OperationCmdlet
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

			[Parameter(
			Mandatory = true,
			Position = 2,
			ValueFromPipeline = true,
			ValueFromPipelineByPropertyName = false,
			HelpMessage = "Specify the ID of the item to copy."
			)]
			public Guid[] ItemId { get; set; }

			[Parameter(
			Mandatory = false,
			Position = 3,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public string Description { get; set; }

			#endregion

			#region Command Body

			// use: COPY

			protected override void ProcessRecord()
			{
				// The target is checked before the Razl assembly is loaded, so a run this check
				// stops does no copying.
				CheckReadonly(Target);

				var assembly = Assembly.Load("Razl");
				_cmdletOperation = assembly.CreateInstance("SollaRo.Razl.Cmdlet.CmdletOperationRunner") as ICmdletOperation;

				// ItemId accepts pipeline input, so piped GUIDs each trigger a separate
				// ProcessRecord. A GUID array given as an argument is handled in one pass here.
				foreach (var itemId in ItemId)
				{
					using (var logger = new CmdletLogger(this, GetType().Name + ": " + Source.Name + " -> " + Target.Name, Description))
					{
						// The logger created for this ID is disposed when the using block ends, so
						// each copy logs on its own under "CopyItem: source -> target".
						Run(() => _cmdletOperation.CopyItem(logger, Source, Target, itemId));
					}
				}
			}

			#endregion

		}
	}
