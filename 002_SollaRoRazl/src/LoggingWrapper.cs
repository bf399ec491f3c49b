/*
 * Writes a start line to the log when constructed and a finish line when disposed, so a using
 * block around an operation brackets it in the log. The key text is built by reflection from the
 * public instance properties of args. For example, new { Id = 5, Name = "x" } gives "Id: 5, Name:
 * x".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static SollaRo.Razl.Support.Utility;
using SollaRo.Razl.Support;
using System.Reflection;

namespace SollaRo.Razl
{
	public class LoggingWrapper : IDisposable
	{
		private readonly string _title;
		private readonly string _key;

		public LoggingWrapper(string title, object args)
		{
			// Any failure, such as a property whose value is null or args with no public
			// properties (Aggregate throws on an empty sequence), is swallowed. No start line is
			// then logged, yet Dispose still logs a finish line.
			try
			{
				_title = title;

				Dictionary<string, string> keyValues = new Dictionary<string, string>();
				var properties = args.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

				foreach (var propInfo in properties)
					keyValues.Add(propInfo.Name, propInfo.GetValue(args, null).ToString());

				_key = keyValues.Select(x => String.Format("{0}: {1}", x.Key, x.Value))
					.Aggregate((x, y) => String.Format("{0}, {1}", x, y));

				Log.Info(String.Format("{0} Started {1}", _title, _key));
			}
			catch (Exception) { } // Nothing to do here.
		}

		public void Dispose()
		{
			Log.Info(String.Format("{0} Finish {1}", _title, _key));
		}
	}
}
