/*
 * Holds the command-line switch strings and the named parameter keys as compile-time constants.
 * The parameter keys are grouped into one nested static class per operation, and every value is a
 * plain string.
 */
namespace SollaRo.Razl.CommandLine
{
	internal static class Constants
	{
		/// <summary>
		/// The top-level switches begin with a slash, while none of the parameter keys below do.
		/// </summary>
		public const string ScriptArg = "/script";

		public const string Params = "/p";

		public const string ConsoleArg = "/console";

		public const string LicenseArg = "/licensing";

		public const string Pause = "/pause";

		public static class Parameters
		{
			/// <summary>
			/// ItemId sits directly under Parameters, outside any operation group, so every group
			/// shares the one key.
			/// </summary>
			public const string ItemId = "itemId";

			public static class CopyAll
			{
				public const string Overwrite = "overwrite";

				public const string LightningMode = "lightningMode";

				/// <summary>
				/// Several keys repeat across groups with identical text: continueOnError,
				/// lightningMode, languageId, versionNum and recycle. A dictionary keyed by that
				/// text therefore cannot tell which group a key was meant for.
				/// </summary>
				public const string ContinueOnError = "continueOnError";
			}

			public static class CopyHistory
			{
				public const string From = "from";

				public const string To = "to";

				public const string Recycle = "recycle";

				public const string Include = "include";

				public const string Exclude = "exclude";

				public const string ContinueOnError = "continueOnError";

				public const string LightningMode = "lightningMode";
			}

			public static class CopyVersion
			{
				public const string LanguageId = "languageId";

				public const string VersionNum = "versionNum";

				public const string FolderType = "folderType";

				public const string RemoveVersion = "removeVersion";
			}

			public static class DeleteItem
			{
				public const string Recycle = "recycle";
			}

			public static class MoveItem
			{
				public const string NewParentId = "newParentId";

				public const string NewItemPath = "newItemPath";
			}

			public static class SetFieldValue
			{
				public const string FieldId = "fieldId";

				public const string FieldName = "fieldName";

				public const string FieldValue = "fieldValue";

				public const string LanguageId = "languageId";

				public const string VersionNum = "versionNum";
			}

			public static class SetPropertyValue
			{
				public const string PropertyName = "propertyName";

				public const string PropertyValue = "propertyValue";
			}
		}
	}
}
