/*
 * Builds the XML elements of an exported script. BuildConnection writes a connection's name as an
 * attribute and its settings as child elements, adding readOnly and path only when they are set.
 * BuildOperation names an operation by its class name and writes the source and target connections
 * by name. It then adds one parameter element for each non-null setting of that operation type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;

namespace SollaRo.Razl.CommandLine
{
	/// <summary>
	/// The elements of an exported script, in the form that XmlParser reads back.
	/// </summary>
	internal static partial class ScriptExport
	{
		private static XElement BuildConnection(SitecoreConnectionModel connection)
		{
			var element = new XElement("connection",
				new XAttribute("name", connection.Name),
				new XElement("url", connection.Url),
				new XElement("accessGuid", connection.AccessGuid),
				new XElement("database", connection.DatabaseName),
				new XElement("readThreads", connection.ReadThreads),
				new XElement("writeThreads", connection.WriteThreads));
			// An absent readOnly attribute stands for false, and a null or empty web root leaves
			// out the path element.
			if (connection.ReadOnlyConnection)
				element.Add(new XAttribute("readOnly", "true"));
			if (!string.IsNullOrEmpty(connection.WebRootPath))
				element.Add(new XElement("path", connection.WebRootPath));
			return element;
		}

		/// <summary>
		/// One operation element with its description as a comment; null for a task that has no
		/// script form (copy with related items, copy template), which leaves it out.
		/// </summary>
		private static XElement BuildOperation(IOperation operation)
		{
			// The class name must match a SupportedOperations member exactly; any other operation
			// type yields null.
			if (!Enum.TryParse(operation.GetType().Name, out SupportedOperations name))
				return null;

			var element = new XElement("operation",
				new XAttribute("name", name),
				new XAttribute("source", operation.SourceConnectionDetails.Name),
				new XAttribute("target", operation.TargetConnectionDetails.Name),
				new XComment(ConnectionDetails(operation.Description)));
			// Null values are skipped, so an unset option leaves no parameter. A string list
			// becomes one value child per entry, so include paths /a and /b give two value
			// elements. Anything else, plain strings included, is written through ToString.
			Action<string, object> add = (parameter, value) =>
			{
				if (value != null)
					element.Add(new XElement("parameter", new XAttribute("name", parameter), value is IEnumerable<string> values ? values.Select(v => new XElement("value", v)) : value.ToString()));
			};

			add("itemId", operation.ItemId);
			switch (operation)
			{
				case CopyAll copyAll:
					add("overwrite", copyAll.Overwrite);
					add("lightningMode", copyAll.LightningMode);
					add("continueOnError", copyAll.ContinueOnError);
					break;
				case CopyHistory copyHistory:
					// Format s writes a sortable ISO 8601 timestamp; a null To becomes null and is
					// skipped.
					add("from", copyHistory.From.ToString("s"));
					add("to", copyHistory.To?.ToString("s"));
					add("recycle", copyHistory.RecycleItems);
					add("lightningMode", copyHistory.LightningMode);
					add("include", copyHistory.IncludePaths);
					add("exclude", copyHistory.ExcludePaths);
					break;
				case CopyVersion copyVersion:
					add("languageId", copyVersion.LanguageId);
					add("versionNum", copyVersion.VersionNum);
					// folderType is written only when no version number is set, so a numbered
					// version takes precedence.
					add("folderType", copyVersion.VersionNum.HasValue ? null : copyVersion.FolderType);
					add("removeVersion", copyVersion.RemoveVersion);
					add("targetVersionNum", copyVersion.TargetVersionNum);
					add("targetLanguageId", copyVersion.TargetLanguageId);
					break;
				case DeleteItem deleteItem:
					add("recycle", deleteItem.RecycleItem);
					break;
				case MoveItem moveItem:
					add("newParentId", moveItem.NewParentId);
					add("newItemPath", moveItem.ItemNewPath);
					break;
				case SetFieldValue setFieldValue:
					add("fieldId", setFieldValue.FieldId);
					add("fieldName", setFieldValue.FieldName);
					add("fieldValue", setFieldValue.FieldValue);
					add("languageId", setFieldValue.LanguageId);
					add("versionNum", setFieldValue.VersionNum);
					break;
				case SetPropertyValue setPropertyValue:
					add("propertyName", setPropertyValue.PropertyName);
					add("propertyValue", setPropertyValue.PropertyValue);
					break;
			}
			return element;
		}
	}
}
