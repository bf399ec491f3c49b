/*
 * Removes fields from an ItemDetails object held in memory, for the PowerShell cmdlet
 * Remove-RazlField. The object is changed in place and nothing is written to the pipeline.
 * ProcessRecord takes fields either as FieldInfo objects, which narrow removal to their language
 * and version, or as ID strings, which remove the field in every language and version. Both routes
 * end in one RemoveFieldFromItemDetails overload. It filters the shared, unversioned and versioned
 * field arrays, then prunes language and version groups left empty.
 */
using SollaRo.RazlClient.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;

namespace SollaRo.RazlClient.CmdLets
{
    [Cmdlet(VerbsCommon.Remove, "RazlField")]
    public class RemoveField : LicensedCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, HelpMessage = "Specify the ItemDetails object to remove the field from.")]
        public ItemDetails ItemDetails { get; set; }

        [Parameter(Mandatory = false, Position = 1, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public FieldInfo[] FieldInfo { get; set; }

        [Parameter(Mandatory = false, Position = 2, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string[] FieldID { get; set; }

        protected override void ProcessRecord()
        {
            if (FieldInfo != null && FieldInfo.Any())
            {
                RemoveFields(ItemDetails, FieldInfo);
            }

            // Strings that are not valid GUIDs are skipped without any error or warning. Valid
            // ones are removed with no language or version filter.
            if (FieldID != null && FieldID.Any())
            {
                foreach (var fieldId in FieldID)
                {
                    if (Guid.TryParse(fieldId, out Guid fieldGuid))
                    {
                        RemoveFieldFromItemDetails(ItemDetails, fieldGuid);
                    }
                }
            }
        }

        private void RemoveFields(ItemDetails itemDetails, FieldInfo[] fields)
        {
            if (fields == null)
            {
                throw new ArgumentNullException(nameof(fields));
            }

            foreach (var field in fields)
            {
                RemoveFieldFromItemDetails(itemDetails, field);
            }
        }

        /// <summary>
        /// A null element throws ArgumentNullException before later elements are handled, while
        /// fields removed for earlier elements stay removed.
        /// </summary>
        private void RemoveFieldFromItemDetails(ItemDetails itemDetails, FieldInfo field)
        {
            if (field == null)
            {
                throw new ArgumentNullException(nameof(field));
            }

            RemoveFieldFromItemDetails(itemDetails, field.Id, field.Language, field.Version);
        }

        /// <summary>
        /// SharedFields, Unversioned and VersionedFields must be non-null arrays, since each is
        /// enumerated directly. Shared fields are matched by ID only, so a FieldInfo with a
        /// language still removes the shared copy.
        /// </summary>
        private void RemoveFieldFromItemDetails(ItemDetails itemDetails, Guid fieldId, string language = null, int? version = null)
        {
            itemDetails.SharedFields = RemoveFieldFromArray(itemDetails.SharedFields, fieldId);

            foreach (var languageFields in itemDetails.Unversioned)
            {
                // No version is passed here, so unversioned fields match on ID and, if given,
                // language.
                languageFields.Fields = new List<FieldInfo>(
                    from f in languageFields.Fields
                    where !IsMatchingField(f, fieldId, language)
                    select f).ToArray();
            }

            // Drops language groups whose last field was just removed, so no empty group remains.
            itemDetails.Unversioned = (
                from lf in itemDetails.Unversioned
                where lf.Fields.Length > 0
                select lf).ToArray();

            foreach (var versionedField in itemDetails.VersionedFields)
            {
                foreach (var languageFields in versionedField.Languages)
                {
                    languageFields.Fields = new List<FieldInfo>(
                        from f in languageFields.Fields
                        where !IsMatchingField(f, fieldId, language, version)
                        select f).ToArray();
                }

                versionedField.Languages = (
                    from lf in versionedField.Languages
                    where lf.Fields.Length > 0
                    select lf).ToArray();
            }

            // Runs after the inner pruning, so a version entry whose languages all became empty is
            // removed entirely.
            itemDetails.VersionedFields = (
                from vf in itemDetails.VersionedFields
                where vf.Languages.Length > 0
                select vf).ToArray();
        }

        /// <summary>
        /// A null or empty language matches any language, and a null version matches any version.
        /// Example: a field with ID G, language en and version 2 matches (G, en, null) and (G,
        /// null, 2), but not (G, de, 2).
        /// </summary>
        private bool IsMatchingField(FieldInfo field, Guid fieldId, string language = null, int? version = null)
        {
            bool isMatch = field.Id == fieldId;
            if (!string.IsNullOrEmpty(language))
            {
                isMatch = isMatch && field.Language == language;
            }

            if (version != null)
            {
                isMatch = isMatch && field.Version == version;
            }

            return isMatch;
        }

        private FieldInfo[] RemoveFieldFromArray(FieldInfo[] fieldArray, Guid fieldId)
        {
            return new List<FieldInfo>(
                from fi in fieldArray
                where fi.Id != fieldId
                select fi).ToArray();
        }
    }
}
