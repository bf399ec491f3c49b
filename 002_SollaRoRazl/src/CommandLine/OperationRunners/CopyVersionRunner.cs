/*
 * Builds a CopyVersion operation and fills its root field-folder view with one field pair per
 * field it should act on. Parameters choose the scope: a language, either a version number or a
 * folder type, an optional removeVersion flag, and an optional target version and language. Item
 * details are read from the target database when removing a version and from the source otherwise.
 * The combination of language, version and folder type then decides which shared, unversioned and
 * versioned fields become pairs.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Support;
using SollaRo.Razl.Services;
using SollaRo.Razl.ViewModel;
using System;
using System.Linq;
using SollaRo.RazlClient.Services;
using SollaRo.Razl.Extensions;

namespace SollaRo.Razl.CommandLine.OperationRunners
{
    public class CopyVersionRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation
        {
            get { return SupportedOperations.CopyVersion; }
        }

        protected override IOperation CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            var itemId = operation.GetParameterGuid("itemId");
            var sourceItemProperties = source.GetItemProperties(operation.Source.Database, itemId);
            var itemPair = new SitecoreItemPairView();
            itemPair.Map(Razl.Models.Side.Left, sourceItemProperties);

            var rootFolderView = new SitecoreFieldFolderView(itemPair);
            var copyVersion = new CopyVersion(rootFolderView, itemPair.LeftPath, itemId);

            if (operation["languageId"] != null)
            {
                copyVersion.LanguageId = operation["languageId"].Value;
            }
            copyVersion.RemoveVersion = operation.GetParameterBool("removeVersion", false);

            if (operation["versionNum"] != null)
            {
                // versionNum and folderType exclude each other after validation, so only one of
                // VersionNum and FolderType is assigned here.
                copyVersion.VersionNum = operation.GetParameterInt("versionNum", -1);
            }
            else
            {
                FolderType folderType;
                // The TryParse result is not checked, because ValidateParameters has already
                // rejected values that do not parse.
                Enum.TryParse<FolderType>(operation["folderType"].Value, out folderType);
                copyVersion.FolderType = folderType;
            }

            // The cmdlet may ask for the version to land in another version or language.
            if (operation["targetVersionNum"] != null)
            {
                // TargetVersionNum and TargetLanguageId are assigned only when their parameters
                // are given. Otherwise CopyVersion keeps its own initial values.
                copyVersion.TargetVersionNum = operation.GetParameterInt("targetVersionNum", -1);
            }
            if (operation["targetLanguageId"] != null)
            {
                copyVersion.TargetLanguageId = operation["targetLanguageId"].Value;
            }

            // Get the details we need the source item, unless we are removing a version, in which case we need the target
            // side item
            ItemDetails itemDetails = null;
            if (copyVersion.RemoveVersion)
            {
                itemDetails = target.GetItemDetails(operation.Target.Database, itemId, false);
            }
            else
            {
                itemDetails = source.GetItemDetails(operation.Source.Database, itemId, false);
            }

            // Iterate over all the fields adding the field pairs to the view. 

            if (copyVersion.LanguageId != null)
            {
                // If the operation specifies a version and language id, then look for that specific version and language
                // and, if it's there, add the pairs to the view
                if (copyVersion.VersionNum.HasValue)
                {
                    // Can we find the version first?
                    var vFieldInfo = itemDetails.VersionedFields.Where((fvi) => fvi.Number == copyVersion.VersionNum.Value).FirstOrDefault();
                    // Example: versionNum 2 with languageId en yields pairs only for the fields of
                    // version 2 in en. If that version or language is missing, nothing is added,
                    // only a log line is written, and the operation is still returned with an
                    // empty view.
                    if (vFieldInfo != null)
                    {
                        // OK, does the version have the language we need?
                        var vLanguageInfo = vFieldInfo.Languages.Where((fli) => fli.Name == copyVersion.LanguageId).FirstOrDefault();
                        if (vLanguageInfo != null)
                        {
                            // Build the view
                            rootFolderView.Items.AddRange(GetFieldPairs(itemPair, copyVersion.VersionNum, vLanguageInfo.Name, vLanguageInfo.Fields));
                        }
                        else
                        {
                            Utility.Log.Info("CopyVersion - Can't find language for the specified version on the item");
                        }
                    }
                    else
                    {
                        Utility.Log.Info("CopyVersion - Can't find the specified version on item");
                    }
                }

                // Are we looking for unversioned?
                else if (copyVersion.FolderType == FolderType.Unversioned)
                {
                    // Just add the unversioned fields for the language
                    var language = itemDetails.Unversioned.Where((fli) => fli.Name == copyVersion.LanguageId).FirstOrDefault();
                    // Reached with a language but no version number, so VersionNum is null and
                    // these unversioned pairs carry no version.
                    if (language != null)
                    {
                        rootFolderView.Items.AddRange(GetFieldPairs(itemPair, copyVersion.VersionNum, language.Name, language.Fields));
                    }
                    else
                    {
                        Utility.Log.Info("CopyVersion - Can't find language for the unversioned fields on the item");
                    }
                }

                // Otherwise, we'll loop over all the versioned fields, adding the language for each version
                else
                {
                    // With a language and any folder type other than Unversioned, every version
                    // that has the language contributes its fields. Versions without it are
                    // skipped silently, and no shared fields are added.
                    foreach (var vFieldInfo in itemDetails.VersionedFields)
                    {
                        var vLanguageInfo = vFieldInfo.Languages.Where((fli) => fli.Name == copyVersion.LanguageId).FirstOrDefault();
                        if (vLanguageInfo != null)
                        {
                            rootFolderView.Items.AddRange(GetFieldPairs(itemPair, vFieldInfo.Number, vLanguageInfo.Name, vLanguageInfo.Fields));
                        }
                    }
                }
            }

            // If there is no language and no specific folder type, then we'll create a pair for each shared field,
            // each unversioned field and each versioned field/language pair
            else if (copyVersion.FolderType == default(FolderType))
            {
                // No language and the default folder type: shared pairs take
                // copyVersion.VersionNum, unversioned pairs take null, and versioned pairs take
                // each version's own number.
                rootFolderView.Items.AddRange(GetFieldPairs(itemPair, copyVersion.VersionNum, null, itemDetails.SharedFields));

                foreach (var language in itemDetails.Unversioned)
                {
                    rootFolderView.Items.AddRange(GetFieldPairs(itemPair, null, language.Name, language.Fields));
                }

                foreach (var vFieldInfo in itemDetails.VersionedFields)
                {
                    foreach (var vLanguageInfo in vFieldInfo.Languages)
                    {
                        rootFolderView.Items.AddRange(GetFieldPairs(itemPair, vFieldInfo.Number, vLanguageInfo.Name, vLanguageInfo.Fields));
                    }
                }
            }

            // Otherwise, just add the shared fields
            else
            {
                // A non-default folder type without a language adds only the shared fields, even
                // when that folder type is Unversioned.
                rootFolderView.Items.AddRange(GetFieldPairs(itemPair, copyVersion.VersionNum, null, itemDetails.SharedFields));
            }

            // Returned even when no field pairs were added.
            return copyVersion;
        }

        private static System.Collections.Generic.IEnumerable<SitecoreFieldPairView> GetFieldPairs(SitecoreItemPairView sitecoreItem, int? versionNum, string languageName, FieldInfo[] fieldInfos)
        {
            // Select is lazy, so the pair views are created when AddRange enumerates them. Every
            // pair shares the item, language and version, and only FieldId comes from each field
            // info. A null fieldInfos array makes Select throw.
            return fieldInfos.Select((fi) => new SitecoreFieldPairView(sitecoreItem) { FieldId = fi.Id, LanguageName = languageName, VersionNum = versionNum });
        }

        protected override void ValidateParameters(Operation operation)
        {
            if (operation["itemId"] == null)
            {
                throw new ConsoleSafeException("CopyVersion requires an item Id - parameter name 'itemId'");
            }

            Guid temp;
            if (!Guid.TryParse(operation["itemId"].Value, out temp))
            {
                throw new ConsoleSafeException("CopyVersion itemId parameter is not a Guid");
            }

            // Both versionNum and folderType present, or both absent, is rejected.
            if (operation["versionNum"] != null)
            {
                if (operation["folderType"] != null)
                {
                    throw new ConsoleSafeException("CopyVersion may only have a version number or folder type, but not both");
                }

                int versionNum;
                if (!int.TryParse(operation["versionNum"].Value, out versionNum))
                {
                    throw new ConsoleSafeException("CopyVersion version number is invalid");
                }
            }
            else
            {
                if (operation["folderType"] == null)
                {
                    throw new ConsoleSafeException("CopyVersion must have a version number or folder type");
                }
                FolderType folderType;
                // Enum.TryParse also accepts numeric strings, and by default it matches names
                // case-sensitively.
                if (!Enum.TryParse<FolderType>(operation["folderType"].Value, out folderType))
                {
                    throw new ConsoleSafeException("CopyVersion - Invalid folder type. Valid values are Shared or Unversioned");
                }
            }

            bool removeVersion;
            // removeVersion is optional. languageId, targetVersionNum and targetLanguageId are not
            // checked here.
            if (operation["removeVersion"] != null && !bool.TryParse(operation["removeVersion"].Value, out removeVersion))
            {
                throw new ConsoleSafeException("Copy Version - Invalid removeVersion. Must be true or false");
            }
        }
    }
}
