/*
 * Builds a SetFieldValue operation for one field of one item. itemId and fieldId must parse as
 * Guids and fieldName must be non-empty. fieldValue, languageId and versionNum are optional and
 * stay null when absent, and a given versionNum must parse as an integer. The item's properties
 * are read from the source database into the left side of an item pair view, which is wrapped in a
 * single field pair view.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Operations;
using SollaRo.Razl.ViewModel;
using System;

namespace SollaRo.Razl.CommandLine.OperationRunners
{
    public class SetFieldValueRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation
        {
            get { return SupportedOperations.SetFieldValue; }
        }

        protected override IOperation CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            var itemId = operation.GetParameterGuid("itemId");
            var fieldName = operation["fieldName"].Value;
            // An absent fieldValue leaves FieldValue null rather than an empty string, and an
            // empty value is accepted as given.
            string fieldValue = null;
            if (operation["fieldValue"] != null)
            {
                fieldValue = operation["fieldValue"].Value;
            }
            string languageId = null;
            if (operation["languageId"] != null)
            {
                languageId = operation["languageId"].Value;
            }
            var fieldId = operation.GetParameterGuid("fieldId");
            int? versionNum = null;
            if (operation["versionNum"] != null)
            {
                // VersionNum stays null unless the parameter is given, and a given value has
                // already been checked as an integer.
                versionNum = operation.GetParameterInt("versionNum", -1);
            }

            var sourceItemProperties = source.GetItemProperties(operation.Source.Database, itemId);
            var itemPair = new SitecoreItemPairView();
            itemPair.Map(Razl.Models.Side.Left, sourceItemProperties);

            return new SetFieldValue(new SitecoreFieldPairView(itemPair), itemPair.LeftPath, itemId) { FieldId = fieldId, FieldName = fieldName, FieldValue = fieldValue, LanguageId = languageId, VersionNum = versionNum };
        }

        protected override void ValidateParameters(Operation operation)
        {
            if (operation["itemId"] == null)
            {
                throw new ConsoleSafeException("SetFieldValue requires an item Id - parameter name 'itemId'");
            }

            Guid temp;
            if (!Guid.TryParse(operation["itemId"].Value, out temp))
            {
                throw new ConsoleSafeException("SetFieldValue itemId parameter is not a Guid");
            }

            // Both fieldId and fieldName are required. Nothing here checks that they refer to the
            // same field.
            if (operation["fieldId"] == null || !Guid.TryParse(operation["fieldId"].Value, out temp))
            {
                throw new ConsoleSafeException("SetFieldValue fieldId parameter is not a Guid");
            }

            if (operation["fieldName"] == null || string.IsNullOrEmpty(operation["fieldName"].Value))
            {
                throw new ConsoleSafeException("SetFieldValue fieldName parameter is required");
            }

            // Only versionNum gets a format check. languageId and fieldValue are accepted as
            // given.
            if (operation["versionNum"] != null)
            {
                int input;
                if (!int.TryParse(operation["versionNum"].Value, out input))
                {
                    throw new ConsoleSafeException("SetFieldValue version number is invalid");
                }
            }
        }

    }
}
