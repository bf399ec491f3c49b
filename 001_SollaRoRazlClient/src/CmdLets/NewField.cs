/*
 * Creates a FieldInfo object from a field ID, a value and an optional language and version, and
 * writes it to the pipeline. Nothing is sent to a server. The object is meant to be passed to
 * Add-RazlField.
 */
using System;
using System.Management.Automation;
using SollaRo.RazlClient.Services;

namespace SollaRo.RazlClient.CmdLets
{
  [Cmdlet(VerbsCommon.New, "RazlField")]
  [OutputType(typeof(FieldInfo))]
  public class NewField : LicensedCmdlet
  {
    [Parameter(
      Mandatory = true,  
      Position = 0, 
      ValueFromPipeline = false,
      ValueFromPipelineByPropertyName = false,
      HelpMessage = "Specify the FieldID of the new field."
    )]
    public Guid FieldID { get; set; }

    [Parameter(
      Mandatory = false,  
      Position = 1, 
      ValueFromPipeline = false,
      ValueFromPipelineByPropertyName = false
    )]
    public string Value { get; set; }

    [Parameter(
      Mandatory = false,  
      Position = 2, 
      ValueFromPipeline = false,
      ValueFromPipelineByPropertyName = false
    )]
    public string Language { get; set; }


    [Parameter(
      Mandatory = false,  
      Position = 3, 
      ValueFromPipeline = false,
      ValueFromPipelineByPropertyName = false
    )]
    public int? Version { get; set; }

    protected override void ProcessRecord()
    {
      WriteObject(Create(FieldID, Value, Language, Version));
    }


		private FieldInfo Create(Guid fieldId, string value, string language, int? version)
		{
			// Example flags: no language and no version gives IsShared. Language "en" with no
			// version gives IsUnversioned. Any version given sets both flags to false, whether or
			// not a language is set.
			return new FieldInfo
					 {
					   Id = fieldId,
					   IsShared = String.IsNullOrEmpty(language) && !version.HasValue,
					   IsUnversioned = !String.IsNullOrEmpty(language) && !version.HasValue,
					   Value = value,
					   Language = language,
					   Version = version
					 };
		}
	}
}
