/*
 * Writes both connections and a list of operations into an XML script under a razl root, and
 * flattens formatted connection descriptions into plain text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Documents;
using System.Xml.Linq;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;

namespace SollaRo.Razl.CommandLine
{
	internal static partial class ScriptExport
	{
		internal static void ExportTaskScript(string fileName, IEnumerable<IOperation> operations, SitecoreConnectionModel leftConnection, SitecoreConnectionModel rightConnection)
		{
			var xdoc = new XDocument();
			var xRoot = new XElement("razl");
			xdoc.Add(xRoot);
			xRoot.Add(BuildConnection(leftConnection));
			xRoot.Add(BuildConnection(rightConnection));
			foreach (var operation in operations)
			{
				var setField = operation as SetFieldValue;
				// Field values set from the editor are left out of the exported script.
				if (setField != null && setField.FromEditor)
				{
					continue;
				}
				xRoot.Add(BuildOperation(operation));
			}
			xdoc.Save(fileName);
		}

		private static string ConnectionDetails(IEnumerable<Inline> description)
		{
			var sb = new StringBuilder();
			// Run text is copied as is and each Span's content is flattened recursively inside
			// single quotes; other inline kinds add nothing. E.g. Run "Copy " then a Span holding
			// Run "master" gives "Copy 'master'".
			foreach (var inline in description)
			{
				if (inline is Run)
				{
					sb.Append(((Run)inline).Text);
					continue;
				}
				if (inline is Span)
				{
					sb.Append("'");
					sb.Append(ConnectionDetails(((Span)inline).Inlines));
					sb.Append("'");
				}
			}
			return sb.ToString().Trim();
		}
	}
}
