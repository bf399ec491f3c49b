/*
 * Copies one version of each given item from a source connection to a target connection. Optional
 * parameters select the source language and version number, the target version number and
 * language, whether to remove the version, and a version type. The target is checked first. An
 * operation runner is then loaded by name from the Razl assembly, and CopyVersion is called once
 * per item ID inside Run, each call with its own logger.
 */
using System;
using System.Reflection;
using System.Management.Automation;
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Support;

namespace SollaRo.RazlClient.CmdLets
{
		[Cmdlet(VerbsCommon.Copy, "RazlItemVersion")]
		public class CopyVersion : OperationCmdlet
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
			HelpMessage = "Specify the item to copy the version."
			)]
			public Guid[] ItemId { get; set; }

			[Parameter(
			Mandatory = false,
			Position = 3,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public string LanguageId { get; set; }

			/// <summary>
			/// VersionNum and TargetVersionNum are nullable, so when they are left out the runner
			/// receives null rather than a number.
			/// </summary>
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
			public int? TargetVersionNum { get; set; }

			[Parameter(
			Mandatory = false,
			Position = 6,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public string TargetLanguageId { get; set; }

			[Parameter(
			Mandatory = false,
			Position = 7,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public SwitchParameter RemoveVersion { get; set; }

			/// <summary>
			/// VersionType is not nullable, so when it is left out it keeps the enum's default
			/// value, and that value is what the ternary below tests.
			/// </summary>
			[Parameter(
			Mandatory = false,
			Position = 8,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public FolderType VersionType { get; set; }

			[Parameter(
			Mandatory = false,
			Position = 9,
			ValueFromPipeline = false,
			ValueFromPipelineByPropertyName = false
			)]
			public string Description { get; set; }

			#endregion

			#region Command Body

			// use: COPYVERSION

			protected override void ProcessRecord()
			{
				CheckReadonly(Target);

				var assembly = Assembly.Load("Razl");
				_cmdletOperation = assembly.CreateInstance("SollaRo.Razl.Cmdlet.CmdletOperationRunner") as ICmdletOperation;

				foreach (var itemId in ItemId)
				{
					using (var logger = new CmdletLogger(this, GetType().Name + ": " + Source.Name + " -> " + Target.Name, Description))
					{
						// VersionType is passed as its enum name for every value except
						// FolderType.Final, which is passed as null. So a non-Final value X sends
						// the string "X", and Final sends nothing. The other parameters are
						// forwarded unchanged.
						Run(() => _cmdletOperation.CopyVersion(logger, Source, Target, itemId, LanguageId, VersionNum, TargetVersionNum, TargetLanguageId, RemoveVersion, VersionType != FolderType.Final ? VersionType.ToString() : null));
					}
				}
			}

			#endregion
		}
	}
