/*
 * Adds FieldInfo objects to an ItemDetails object in memory, sorting each into shared fields,
 * per-language unversioned fields, or per-version-and-language versioned fields. ProcessRecord
 * hands the bound field array to AddFields, and AddFieldToItem routes each field by its Version
 * and Language. The ItemDetails arrays have a fixed size, so every addition builds a new array and
 * assigns it back. Language and version groups are created the first time they are needed and
 * reused after that. The ItemDetails instance and each FieldInfo are changed in place, and nothing
 * is written back out.
 */
using System;
using SollaRo.RazlClient.Services;
using System.Management.Automation;
using System.Collections.Generic;
using System.Linq;

namespace SollaRo.RazlClient.CmdLets
{

  [Cmdlet(VerbsCommon.Add, "RazlField")]
  public class AddField : LicensedCmdlet
  {
    [Parameter(
      Mandatory = true,  
      Position = 0, 
      ValueFromPipeline = false,
      ValueFromPipelineByPropertyName = false,
      HelpMessage = "Specify an item details object."
    )]
    public ItemDetails ItemDetails { get; set; }


    [Parameter(
      Mandatory = false,  
      Position = 1, 
      ValueFromPipeline = true,
      ValueFromPipelineByPropertyName = true,
      HelpMessage = "Specify a FieldInfo object."
    )]
    public FieldInfo[] FieldInfo { get; set; }

    /// <summary>
    /// FieldInfo accepts pipeline input, so when fields are piped in this runs once per pipeline
    /// record and adds them all to the same ItemDetails.
    /// </summary>
    protected override void ProcessRecord()
    {
      AddFields(this.ItemDetails, this.FieldInfo);
    }
    private void AddFields(ItemDetails itemDetails, FieldInfo[] fields)
    {
      // FieldInfo is not mandatory, so a call that binds no fields stops here with
      // ArgumentNullException before ItemDetails is touched.
      if (fields == null)
        throw new ArgumentNullException("fields");

      foreach (FieldInfo fieldInfo in fields)
      {
        // these should go into the arrays of ItemDetails
        AddFieldToItem(itemDetails, fieldInfo);
      }
    }

    private void AddFieldToItem(ItemDetails itemDetails, FieldInfo field)
    {
      if (field == null)
        throw new ArgumentNullException("field");

      // Routing example: Version null with Language "" goes to SharedFields; Version null with
      // "en" goes under "en" in Unversioned; Version 2 with "en" goes under "en" in version group
      // 2.
      if (!field.Version.HasValue) // is unversioned
      {
        if (String.IsNullOrEmpty(field.Language))
          AddSharedField(itemDetails, field);
        else
          AddUnversionedField(itemDetails, field, field.Language);
      }
      else
        // is versioned field
        AddVersionedField(itemDetails, field, field.Language, field.Version.Value);
    }

    private void AddSharedField(ItemDetails itemDetails, FieldInfo field)
    {
      if (field == null)
        throw new ArgumentNullException("field");

      // The same FieldInfo instance the caller passed in is changed, so its Language and Version
      // match the bucket it was placed in.
      field.Language = null;
      field.Version = null;
      itemDetails.SharedFields = AddElementToElementArray(itemDetails.SharedFields, field);
    }

    private void AddUnversionedField(ItemDetails itemDetails, FieldInfo field, string language)
    {
      if (field == null)
        throw new ArgumentNullException("field");

      field.Language = language;
      field.Version = null;
      itemDetails.Unversioned = AddLanguageFieldToArray(itemDetails.Unversioned, field, language);
    }

    private void AddVersionedField(ItemDetails itemDetails, FieldInfo field, string language, int version)
    {
      if (field == null)
        throw new ArgumentNullException("field");

      field.Language = language;
      field.Version = version;

      // Only the first group whose Number matches is used, so a version already in the array gets
      // the new field and no second group is made for it.
      var versionedField = itemDetails.VersionedFields.Where(v => v.Number == version).FirstOrDefault();
      if (versionedField == null)
      {
        // Languages starts as an empty array rather than null because AddLanguageFieldToArray
        // copies it into a List, which needs a non-null source.
        versionedField = new FieldInfoVersioned
        {
          Number = version,
          Languages = new FieldLanguageInfo[] { }
        };

        itemDetails.VersionedFields = AddElementToElementArray(itemDetails.VersionedFields, versionedField);
      }
      
      // This is assigned back because AddLanguageFieldToArray returns a new array when it has to
      // add a language group.
      versionedField.Languages = AddLanguageFieldToArray(versionedField.Languages, field, language);
    }

    /// <summary>
    /// Copies the array into a List, appends the element and returns a new array, leaving the
    /// passed array unchanged; callers must store the result.
    /// </summary>
    private T[] AddElementToElementArray<T>(T[] elementArray, T element)
    {
      var tmp = new List<T>(elementArray);
      tmp.Add(element);
      return tmp.ToArray();
    }

    private FieldLanguageInfo[] AddLanguageFieldToArray(FieldLanguageInfo[] fieldLanguageArray, FieldInfo field, string language)
    {
      // Language groups are matched with ordinal string equality, so "en" and "EN" end up in
      // separate groups.
      var fieldLanguageInfo = fieldLanguageArray.Where(l => l.Name == language).FirstOrDefault();
      if (fieldLanguageInfo == null)
      {
        fieldLanguageInfo = new FieldLanguageInfo
        {
          Name = language,
          Fields = new FieldInfo[] { field }
        };

        return AddElementToElementArray(fieldLanguageArray, fieldLanguageInfo);
      }
      else
      {
        // An existing group gets a new Fields array, and the outer array is returned unchanged. A
        // second field with the same Id is appended rather than replacing the first.
        fieldLanguageInfo.Fields = AddElementToElementArray(fieldLanguageInfo.Fields, field);
        return fieldLanguageArray;
  }
}
  }

}
