/*
 * Reads Razl commands typed at a console prompt and turns them into Operation objects. Each line
 * is split on spaces into name:value tokens, and the first entry decides whether the line defines
 * a connection, adds a command, runs the collected commands or quits. Connections stay in a list
 * across calls to GetCommands, so later sessions can refer to them by name, while each call starts
 * with an empty command list. CallLoaderAgain tells the caller whether to prompt for another batch
 * after running the current one.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using System.Linq;
using SollaRo.Razl.Support;
using SollaRo.RazlClient;

namespace SollaRo.Razl.CommandLine.CommandParsers
{
	public class CommandLineParser : IOperationsLoader
	{
		/// <summary>
		/// Holds every connection defined so far; CreateCommand finds source and target here by
		/// exact name, and the list is never cleared between calls.
		/// </summary>
		private IList<Connection> Connections { get; set; }

		public CommandLineParser()
		{
			Connections = new List<Connection>();
			CallLoaderAgain = true;
		}

		public bool CanHandle(Dictionary<string, string> args)
		{
			return args.ContainsKey("/console");
		}

		internal static Dictionary<string, string> ParseCommandLineArgs(string[] args)
		{
			var d = new Dictionary<string, string>();

			if (args.Length > 0)
			{
				// Each token must be a word, a colon and at least one more character; e.g.
				// "conn:dev" gives the pair conn and dev, while a bare "run" fails and throws, so
				// it has to be typed as "run:x".
				string pattern = @"(?<argname>\w+):(?<argvalue>(?!\s[^:]+:).+)";
				foreach (string s in args)
				{
					Match m = Regex.Match(s, pattern);
					if (!m.Success)
					{
						throw new ArgumentException("The command line arguments are improperly formed. Use argname:argvalue.");
					}
					d[m.Groups["argname"].Value] = m.Groups["argvalue"].Value;
				}
			}
			return d;
		}

		public IEnumerable<Operation> GetCommands(Dictionary<string, string> args)
		{
			Console.WriteLine("Enter Sitecore Razl Commands");
			var commands = new List<Operation>();
			bool doLoop = false;
			do
			{
				Console.Write("Razl> ");
				var commandLine = Console.ReadLine();
				// The end of standard input ends the session, as "quit" does.
				if (commandLine == null)
				{
					CallLoaderAgain = false;
					break;
				}
				try
				{
					var cmdArgs = ParseCommandLineArgs(commandLine.Split(' '));
					Action createConnection = () =>
						{
							CreateConnection(cmdArgs);
							doLoop = true;
						};
					Action createCommand = () =>
						{
							var command = CreateCommand(cmdArgs);
							commands.Add(command);
							doLoop = true;
						};
					if (cmdArgs.Any())
					{
						var first = cmdArgs.First();
						switch (first.Key)
						{
							case "conn":
							case "co":
								createConnection();
								break;
							case "cmd":
							case "cm":
								createCommand();
								break;
							// Returns this session's commands with CallLoaderAgain still true, so
							// the caller runs them and then prompts again with an empty list.
							case "run":
								doLoop = false;
								break;
							case "quit":
								doLoop = false;
								CallLoaderAgain = false;
								break;
							default:
								MessageRed("Command not understood");
								break;
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure, such as an unknown operation name or a malformed access GUID,
					// only reports the message and keeps prompting.
					MessageRed("Command not understood: {0}".Formatted(ex.Message));
					doLoop = true;
				}
			} while (doLoop);
			return commands;
		}

		public bool CallLoaderAgain { get; private set; }

		private Operation CreateCommand(Dictionary<string, string> args)
		{
			var command = new Operation();
			// Enum.Parse ignores case and throws on an empty or unknown name; a source or target
			// that matches no connection is left null, and Operation.Validate rejects it later.
			command.Name = (SupportedOperations)Enum.Parse(typeof(SupportedOperations), GetParameter("cmd", args), true);
			command.Source = Connections.FirstOrDefault(x => x.Name == GetParameter("source", args));
			command.Target = Connections.FirstOrDefault(x => x.Name == GetParameter("target", args));
			args.Remove("cmd");
			args.Remove("cm");
			args.Remove("source");
			args.Remove("so");
			args.Remove("target");
			args.Remove("ta");
			// Whatever is left after removing the long and short names becomes a parameter; e.g.
			// "items:a|b" gives one parameter items with the values a and b.
			foreach (var pair in args)
			{
				var parameter = new Parameter();
				parameter.Name = pair.Key;
				parameter.Values = pair.Value.Split('|');
				command.Parameters.Add(parameter);
			}
			MessageGreen("Command {0} created.".Formatted(command.Name));
			return command;
		}


		private void CreateConnection(Dictionary<string, string> args)
		{
			var connection = new Connection();
			connection.Name = GetParameter("conn", args);
			if(args.ContainsKey("pre") || args.ContainsKey("pr"))
			{
				connection.Preset = GetParameter("pre", args);
			}
			else
			{
				connection.AccessGuid = new Guid(GetParameter("accessGuid", args));
				connection.Database = GetParameter("database", args);
				connection.Url = GetParameter("url", args);
				if(args.ContainsKey("install") || args.ContainsKey("in"))
				{
					connection.Path = GetParameter("path", args);
					connection.Install = true;
				}
				connection.ReadOnly = args.ContainsKey("readOnly") || args.ContainsKey("re");
				connection.ReadThreads = GetIntParameter("readThreads", 4, args);
				connection.WriteThreads = GetIntParameter("writeThreads", 4, args);
			}
			Connections.Add(connection);
			MessageGreen("Connection {0} created.".Formatted(connection.Name));
		}

		private int GetIntParameter(string parameterName, int defaultValue, Dictionary<string, string> args)
		{
			int value;
			if (!int.TryParse(GetParameter(parameterName, args), out value))
			{
				value = defaultValue;
			}
			return value;
		}

		private void MessageGreen(string message)
		{
			Console.ForegroundColor = ConsoleColor.DarkGreen;
			Console.WriteLine("     " + message);
			Console.ResetColor();
		}

		private void MessageRed(string message)
		{
			Console.ForegroundColor = ConsoleColor.Red;
			Console.WriteLine("     " + message);
			Console.ResetColor();
		}

		/// <summary>
		/// Tries the full name first, then its first two letters as a short form, e.g. "database"
		/// then "da", and returns an empty string when neither is present; the name needs at least
		/// two characters.
		/// </summary>
		public string GetParameter(string longName, Dictionary<string, string> args)
		{
			if (args.ContainsKey(longName))
			{
				return args[longName];
			}
			if (args.ContainsKey(longName.Substring(0, 2)))
			{
				return args[longName.Substring(0, 2)];
			}
			return string.Empty;
		}
	}
}
