/*
 * Loads Razl operations from an XML script file named by the /script argument. The file text first
 * has $(name) placeholders replaced from the /p argument, and is then parsed: every connection
 * element under the razl root is read before any operation element, so an operation may refer to a
 * connection declared later in the file. Each operation's source and target are matched to those
 * connections by name, and each parameter element becomes a Parameter with its values. Errors
 * reach the caller as ConsoleSafeException, with any other error wrapped together with the file
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using SollaRo.Razl.Support;
using SollaRo.RazlClient;

namespace SollaRo.Razl.CommandLine.CommandParsers
{
	public class XmlParser : IOperationsLoader
	{
		public bool CanHandle(Dictionary<string, string> args)
		{
			// Matches when the script path ends in "xml" in any letter case.
			return args.ContainsKey("/script") && args["/script"].ToString().ToLower().EndsWith("xml");
		}

		public IEnumerable<Operation> GetCommands(Dictionary<string, string> args)
		{
			// The path is lower-cased before it is checked, read and quoted in messages.
			var file = args["/script"].ToLower();
			if (FileExists(file))
			{
				try
				{
					var xml = FileReadAllText(file);
					if (args.ContainsKey("/p"))
					{
						xml = ProcessCommands(xml, args["/p"]);
					}
					return GetCommands(xml);
				}
				catch (Exception ex)
				{
					// A ConsoleSafeException already carries a readable message and is passed on;
					// anything else, such as a malformed GUID or invalid XML, is wrapped with the
					// file name.
					if(ex is ConsoleSafeException)
					{
						throw ex;
					}
					throw new ConsoleSafeException(string.Format("Failed to read from file {0}. {1} ", file, ex.Message), ex);
				}
			}
			throw new ConsoleSafeException(string.Format("Can not find file {0}", file));
		}

		/// <summary>
		/// Code in the same assembly can replace these delegates to change how files are found and
		/// read.
		/// </summary>
		internal Func<string, bool> FileExists = file => File.Exists(file);
		internal Func<string, string> FileReadAllText = file => File.ReadAllText(file);

		public string ProcessCommands(string xml, string parameters)
		{
			// Parameters are semicolon-separated name=value pairs split at the first '='; e.g.
			// "env=dev;key=a=b" replaces every "$(env)" with dev and "$(key)" with a=b. Pairs with
			// no '=' or an empty name are skipped, and the replacement is plain text done before
			// the XML is parsed.
			var pairs = parameters.Split(';');
			foreach (var pair in pairs)
			{
				var position = pair.IndexOf('=');
				if (position > 0)
				{
					var name = pair.Substring(0, position);
					var value = pair.Substring(position + 1);
					xml = xml.Replace(string.Format("$({0})", name), value);
				}
			}
			return xml;
		}

		public bool CallLoaderAgain { get { return false; } }

		public IEnumerable<Operation> GetCommands(string xml)
		{
			var doc = XDocument.Parse(xml);
			var connectionElements = doc.XPathSelectElements("/razl/connection");  
			var connections = new List<Connection>();
			foreach (var element in connectionElements)
			{
				var connection = ProcessConnection(element);
				Utility.Log.Info("Read XML connection {0} {1}. Read threads {2}, Write threads {3}.".Formatted(connection.Name, (connection.Url ?? "Preset " + connection.Preset), connection.ReadThreads , connection.WriteThreads));
				connections.Add(connection);
			}
			var operationsElements = doc.XPathSelectElements("/razl/operation");
			var commands = new List<Operation>();
			foreach (var element in operationsElements)
			{
				var command = ProcessCommand(element, connections);
				Utility.Log.Info("Read XML command '{0}'".Formatted(command.Name));
				foreach(var param in command.Parameters)
				{
					Utility.Log.Info("\t With param '{0}' ".Formatted(param.Name));
					foreach(var value in param.Values)
					{
						Utility.Log.Info("\t\t With value '{0}' ".Formatted(string.IsNullOrEmpty(value) ? "NullOrEmpty" : value));
					}
				}
				commands.Add(command);
			}
			return commands;
		}

		private Connection ProcessConnection(XElement connectionXml)
		{
			var connection = new Connection();
			var name = connectionXml.Attribute("name");
			var preset = connectionXml.Attribute("preset");
			if(name == null)
			{
				throw new ConsoleSafeException("Connection definition is missing name");
			}
			connection.Name = name.Value;
			if (preset != null)
			{
				// A preset connection needs a non-empty value and returns at once, ignoring all
				// other child elements and attributes.
				if(string.IsNullOrEmpty(preset.Value))
				{
					throw new ConsoleSafeException("Connection {0} missing preset value".Formatted(connection.Name));
				}
				connection.Preset = preset.Value;
				return connection;
			}
			var urlElement = connectionXml.XPathSelectElement("url");
			var accessGuidElement = connectionXml.XPathSelectElement("accessGuid");
			var databaseElement = connectionXml.XPathSelectElement("database");
			var path = connectionXml.XPathSelectElement("path");
			var readThreads = connectionXml.XPathSelectElement("readThreads");
			var writeThreads = connectionXml.XPathSelectElement("writeThreads");
			var readOnly = connectionXml.Attribute("readOnly");
			var install = connectionXml.Attribute("install");
			// Without a preset, database, accessGuid and url are required; path is only required
			// later, when install is true.
			if(databaseElement == null)
			{
				throw new ConsoleSafeException("Connection {0} missing database element".Formatted(connection.Name));
			}
			if (accessGuidElement == null)
			{
				throw new ConsoleSafeException("Connection {0} missing accessGuid element".Formatted(connection.Name));
			}
			if (urlElement == null)
			{
				throw new ConsoleSafeException("Connection {0} missing url element".Formatted(connection.Name));
			}
			connection.AccessGuid = new Guid(accessGuidElement.Value);
			connection.Database = databaseElement.Value;
			connection.Path = path == null ? string.Empty : path.Value;
			connection.Url = urlElement.Value;
			// The flags are true only for the text "true" in any letter case; any other value or a
			// missing attribute gives false.
			connection.ReadOnly = readOnly != null && readOnly.Value.ToLower() == "true";
			connection.Install = install != null && install.Value.ToLower() == "true";
			connection.ReadThreads = GetIntFromElement(readThreads, 4);
			connection.WriteThreads = GetIntFromElement(writeThreads, 4);
			if(connection.Install)
			{
				if(path == null)
				{
					throw new ConsoleSafeException("Connection {0} missing path element for installable connection".Formatted(connection.Name));
				}
			}
			return connection;
		}

		private int GetIntFromElement(XElement element, int defaultValue)
		{
			// Returns the default, 4 for both thread counts, when the element is missing or its
			// text is not a whole number, e.g. "<readThreads>x</readThreads>" gives 4.
			if(element == null) { return defaultValue; }
			var result = defaultValue;
			if (!int.TryParse(element.Value, out result))
			{
				result = defaultValue;
			}
			return result;
		}

		private Operation ProcessCommand(XElement commandXml, IEnumerable<Connection> connections)
		{
			var command = new Operation();
			var name = commandXml.Attribute("name");
			var sourceXml = commandXml.Attribute("source");
			var targetXml = commandXml.Attribute("target");
			if(name == null)
			{
				throw new ConsoleSafeException("Command definition is missing name");
			}
			if(sourceXml == null)
			{
				throw new ConsoleSafeException("Command definition is missing source");
			}
			if(targetXml == null)
			{
				throw new ConsoleSafeException("Command definition is missing target");
			}
			try
			{
				// Operation names ignore case; an unknown name is rethrown with the name in the
				// message.
				command.Name = (SupportedOperations)Enum.Parse(typeof(SupportedOperations), name.Value, true);
			}
			catch (Exception ex)
			{
				throw new ConsoleSafeException("Could not parse command called {0}".Formatted(name.Value), ex);
			}
			if(sourceXml != null)
			{
				// Names are compared with exact, case-sensitive equality, and the first matching
				// connection wins.
				command.Source = connections.FirstOrDefault(x => x.Name == sourceXml.Value);
			}
			if (targetXml != null)
			{
				command.Target = connections.FirstOrDefault(x => x.Name == targetXml.Value);
			}
			if(command.Source == null)
			{
				throw new ConsoleSafeException("Cannot find source connection {0} for operation {1}".Formatted(sourceXml.Value, command.Name));
			}
			if (command.Target == null)
			{
				throw new ConsoleSafeException("Cannot find target connection {0} for operation {1}".Formatted(targetXml.Value, command.Name));
			}
			var xParameters = commandXml.XPathSelectElements("parameter");
			foreach (var xParameter in xParameters)
			{
				var parameter = ProcessParameter(xParameter);
				command.Parameters.Add(parameter);
			}
			return command;
		}

		private Parameter ProcessParameter(XElement parameterXml)
		{
			var parameter = new Parameter();
			var nameElement = parameterXml.Attribute("name");
			if (nameElement == null)
			{
				throw new ConsoleSafeException("Parameter definition is missing name");
			}
			var values = parameterXml.XPathSelectElements("value");
			if (values.Any())
			{
				// Child value elements take precedence; only when there are none does the
				// parameter's own text become its single value.
				parameter.Values = values.Select(ProcessValues);
			}
			else
			{
				parameter.Values = new [] { parameterXml.Value };
			}
			parameter.Name = nameElement.Value;
			parameter.Values = parameter.Values.Where(x => !string.IsNullOrEmpty(x));
			return parameter;
		}

		private string ProcessValues(XElement value)
		{
			return value != null ? value.Value : null;
		}
	}
}
