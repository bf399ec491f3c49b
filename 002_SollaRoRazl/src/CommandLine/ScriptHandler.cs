/*
 * Runs a Razl script from the command line. Execute sets up file logging and TLS, picks the first
 * operations loader that accepts the arguments, then asks it for batches of operations, validates
 * each whole batch and hands every operation to the runner registered for its name. The loop
 * repeats while the loader's CallLoaderAgain is true, so an XML script runs once and a console
 * session runs until the user quits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SollaRo.Razl.CommandLine.OperationRunners;
using SollaRo.Razl.Support;
using SollaRo.Razl.Properties;
using System.Net;
using SollaRo.Razl.CommandLine.CommandParsers;
using SollaRo.RazlClient;

namespace SollaRo.Razl.CommandLine
{
	public class ScriptHandler : ArgsHandler
	{
		private const string TLS_12 = "/TLS12";

		private readonly IEnumerable<IOperationsLoader> _loaders;
		private readonly IEnumerable<ICommandRunner> _commandRunners; 

		/// <summary>
		/// The XML loader is listed first, so it wins whenever both loaders accept the same
		/// arguments.
		/// </summary>
		public ScriptHandler() : this(
				new List<IOperationsLoader>
					{
						new XmlParser(),
						new CommandLineParser()
					},
				new List<ICommandRunner>
					{
						new CopyAllRunner(),
						new CopyItemRunner(),
						new CopyHistoryRunner(),
						new CopyVersionRunner(),
						new DeleteItemRunner(),
						new MoveItemRunner(),
						new SetFieldValueRunner(),
						new SetPropertyValueRunner()
					}
			)
		{
		}

		public ScriptHandler(IEnumerable<IOperationsLoader> loaders, IEnumerable<ICommandRunner> commandRunners)
		{
			_loaders = loaders;
			_commandRunners = commandRunners;
		}

		public override string PrimarySwitch
		{
			get { return "/script"; }
		}

		private void SetupLogging()
		{
			if (Properties.Settings.Default.Razl != null
				&& Properties.Settings.Default.Razl.LoggingSettings != null && !string.IsNullOrEmpty(Properties.Settings.Default.Razl.LoggingSettings.LogFolder))
			{
				Utility.ConfigureFileLogger(Properties.Settings.Default.Razl.LoggingSettings.LogFolder,
				                            Properties.Settings.Default.Razl.LoggingSettings.CreateNewLogAtStart);
			}
		}

		protected override bool Execute(Dictionary<string, string> args)
		{
			try
			{
				SetupLogging();
				Utility.Log.Info("Starting Sitecore Razl Script Mode");
				SetupTLS12(args);
				var loader = _loaders.FirstOrDefault(x => x.CanHandle(args));
				if(loader == null) { return true; }
				do
				{
					IEnumerable<Operation> commands = null;
					commands = loader.GetCommands(args);
					if (commands != null && _commandRunners != null)
					{
						foreach(var command in commands)
						{
							// Validation runs outside the inner try, so one invalid operation ends
							// the whole script before any operation of that batch runs; run
							// failures below only end the current batch.
							command.Validate();
						}
						try
						{
							RunTasks(commands);
						}
						catch (Exception ex)
						{
							// ConsoleSafeException messages are logged as information without the
							// exception; other errors are logged with it.
							if(ex is ConsoleSafeException)
							{
								Utility.Log.Info("Console error: {0}".Formatted(ex.Message));
							}
							else
							{
								Utility.Log.Error("Console error: {0}".Formatted(ex.Message), ex);
							}
						}
					}
				} while (loader.CallLoaderAgain);
			}
			catch (Exception ex)
			{
				if (ex is ConsoleSafeException)
				{
					Utility.Log.Info("Console error: {0}".Formatted(ex.Message));
				}
				else
				{
					Utility.Log.Error("Console error: {0}".Formatted(ex.Message), ex);
				}
			}
			Utility.Log.Info("Starting Sitecore Razl Script Mode Finished");
			return true;
		}

		private static void SetupTLS12(Dictionary<string, string> args)
		{
			// Only the exact lower-case value "true" turns this on, and it makes TLS 1.2 the only
			// protocol for the whole process.
			if (args.ContainsKey(TLS_12) && args[TLS_12] == "true")
			{
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				Utility.Log.Info("Sitecore Razl is using TLS1.2");
			}
		}

		private void RunTasks(IEnumerable<Operation> commands)
		{
			foreach (var command in commands)
			{
				// Operations run in list order; one whose name has no runner is skipped without a
				// message, and an exception stops the remaining operations.
				var runner = _commandRunners.FirstOrDefault(x => x.Operation == command.Name);
				if (runner != null)
				{
					runner.Run(command);
				}
			}
		}
	}
}
