/*
 * Builds a new, empty item description in memory from a name, parent ID and template ID, and
 * writes it to the pipeline. It uses the given item ID or a new GUID. The field arrays start empty
 * so fields can be appended to them later, for example through Add-RazlField.
 */
using System;
using System.Management.Automation;
using SollaRo.RazlClient.Services;

namespace SollaRo.RazlClient.CmdLets
{
  [Cmdlet(VerbsCommon.New, "RazlItem")]
  [OutputType(typeof(ItemDetailsEx))]
  public class NewItemDetails : LicensedCmdlet
  {

    [Parameter(
      Mandatory = true,  
      Position = 0, 
      ValueFromPipeline = false,
      ValueFromPipelineByPropertyName = false,
      HelpMessage = "Specify the name of the sitecore item to create."
    )]
    public string Name { get; set; }

    [Parameter(
      Mandatory = true,  
      Position = 1, 
      ValueFromPipeline = false,
      ValueFromPipelineByPropertyName = false,
      HelpMessage = "Specify the ID of the new items parent."
    )]
    public Guid ParentItemID { get; set; }

    [Parameter(
      Mandatory = true,  
      Position = 2, 
      ValueFromPipeline = false,
      ValueFromPipelineByPropertyName = false,
      HelpMessage = "Specify the items Template ID."
    )]
    public Guid TemplateID { get; set; }


    [Parameter(
      Mandatory = false,  
      Position = 3, 
      ValueFromPipeline = false,
      ValueFromPipelineByPropertyName = false
    )]
    public Guid? ItemID { get; set; }


    protected override void ProcessRecord()
    {
      // A nullable ItemID tells an explicit ID apart from one left out; only a missing ID leads to
      // a freshly generated GUID.
      if(ItemID.HasValue)
        WriteObject(Create(Name, ParentItemID, TemplateID, ItemID.Value));
      else
        WriteObject(Create(Name, ParentItemID, TemplateID));
    }


		private ItemDetailsEx Create(string name, Guid parentId, Guid templateId, Guid id)
		{
			// All three field arrays start as empty arrays, not null, because Add-RazlField copies
			// them into lists and cannot copy from null.
			return new ItemDetailsEx()
					 {
					   ItemId = id, 
					   SharedFields = new FieldInfo[] {}, 
					   Unversioned = new FieldLanguageInfo[] {}, 
					   VersionedFields = new FieldInfoVersioned[] {},
					   Properties = new ItemProperties()
									  {
					           Id = id,
										  Name = name,
										  ParentId = parentId,
										  TemplateId = templateId,
									  } 
					 };
		}

		/// <summary>
		/// A new GUID is generated on each call, so two runs with the same name and parent produce
		/// items with different IDs.
		/// </summary>
		private ItemDetailsEx Create(string name, Guid parentId, Guid templateId)
		{
			return Create(name, parentId, templateId, Guid.NewGuid());
		}
	}
}
