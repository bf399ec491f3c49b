/*
 * Defines the in-memory model that both script loaders build and the command runners read:
 * connections, named parameters with string values, and operations tying an operation name to a
 * source and a target connection. ConsoleSafeException marks errors whose message alone is logged,
 * without the exception details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SollaRo.Razl.Support;
using SollaRo.RazlClient;
using SollaRo.RazlClient.Contracts;

namespace SollaRo.Razl.CommandLine
{
	public class ConsoleSafeException : RazlException
	{
		public ConsoleSafeException(string message) : base(message)
		{
		}
		public ConsoleSafeException(string message, Exception ex) : base(message, ex)
		{
		}
	}

	public class Connection
	{
		public string Url { get; set; }
		public Guid AccessGuid { get; set; }
		public string Database { get; set; }
		public string Path { get; set; }
		public string Name { get; set; }
		public bool ReadOnly { get; set; }
		public bool Install { get; set; }
		public string Preset { get; set; }
		public int ReadThreads { get; set; }
		public int WriteThreads { get; set; }
		/// <summary>
		/// Set only by the cmdlets, from the connection that Get-RazlConnection made.
		/// </summary>
		public IRazlCredentials Credentials { get; set; }

		public void Validate()
		{
			// A preset connection skips all checks; otherwise URL, database and a non-empty
			// AccessGuid are required.
			if (!string.IsNullOrEmpty(Preset))
			{
				return;
			}
			if(string.IsNullOrEmpty(Url))
			{
				throw new ConsoleSafeException("Connection URL is null or empty");
			}
			if (string.IsNullOrEmpty(Database))
			{
				throw new ConsoleSafeException("Connection database is null or empty");
			}
			if (AccessGuid == Guid.Empty)
			{
				throw new ConsoleSafeException("Connection AccessGuid is missing");
			}
		}
	}

	public class Parameter
	{
		public Parameter()
		{
			Values = new string[] { };
		}
		public string Name { get; set; }
		public IEnumerable<string> Values { get; set; }
		/// <summary>
		/// First value, or null when there are none.
		/// </summary>
		public string Value { get { return Values.FirstOrDefault(); } }
	}

	public class Operation
	{
		public Operation()
		{
			Parameters = new List<Parameter>();
		}

		public SupportedOperations Name { get; set; }
		public IList<Parameter> Parameters { get; private set; }
		public Connection Source { get; set; }
		public Connection Target { get; set; }

		public Parameter this[string name]
		{
			// Exact, case-sensitive name match; the first parameter with that name wins and null
			// means none.
			get { return Parameters.FirstOrDefault(x => x.Name == name); }
		}

		public void Validate()
		{
			if(Source == null)
			{
				throw new ConsoleSafeException("No source connection set on task {0}".Formatted(Name));
			}
			if (Target == null)
			{
				throw new ConsoleSafeException("No target connection set on task {0}".Formatted(Name));
			}
			Source.Validate();
			Target.Validate();
		}

		public Guid GetParameterGuid(string name)
		{
			var value = GetValue(name);
			// A missing or empty value gives Guid.Empty; malformed text throws FormatException.
			return !string.IsNullOrEmpty(value) ? new Guid(value) : Guid.Empty;
		}

		public bool GetParameterBool(string name, bool defaultValue = false)
		{
			var value = GetValue(name);
			// bool.Parse accepts "true" or "false" in any case and throws on anything else, e.g.
			// "yes".
			return !string.IsNullOrEmpty(value) ? bool.Parse(value) : defaultValue;
		}

		public DateTime GetParameterDate(string name, DateTime? defaultValue = null)
		{
			// A missing date gives DateTime.MinValue unless a default is passed; present text goes
			// to DateTime.Parse, which throws if it is not a date.
			defaultValue = defaultValue ?? DateTime.MinValue;
			var value = GetValue(name);
			return !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : defaultValue.Value;
		}

		public int GetParameterInt(string name, int defaultValue = -1)
		{
			int value;
			// Missing or non-numeric values give the default, -1 unless one is passed; e.g. "abc"
			// gives -1.
			return int.TryParse(GetValue(name), out value) ? value : defaultValue;
		}

		private string GetValue(string name)
		{
			var param = this[name];
			return param != null ? param.Value : null;
		}
	}
}
