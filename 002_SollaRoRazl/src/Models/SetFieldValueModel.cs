/*
 * Groups a field's id, name, value, language id and optional version number as plain settable
 * data.
 */
using System;

namespace SollaRo.Razl.Models
{
    public class SetFieldValueModel
    {
        public Guid FieldId { get; set; }

        public string FieldName { get; set; }

        public string FieldValue { get; set; }

        public string LanguageId { get; set; }

        public int? VersionNum { get; set; }


    }
}
