/*
 * Builds a SetPropertyValue operation that carries a property name and value for one item,
 * wrapping the item pair view in a field pair view. Validation requires itemId to parse as a Guid
 * and both propertyName and propertyValue to be present and non-empty. The item's properties are
 * read from the source database to fill the left side of the pair.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Operations;
using SollaRo.Razl.ViewModel;
using System;

namespace SollaRo.Razl.CommandLine.OperationRunners
{
    public class SetPropertyValueRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation
        {
            get { return SupportedOperations.SetPropertyValue; }
        }

        protected override IOperation CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            var itemId = operation.GetParameterGuid("itemId");

            var sourceItemProperties = source.GetItemProperties(operation.Source.Database, itemId);
            var itemPair = new SitecoreItemPairView();
            itemPair.Map(Razl.Models.Side.Left, sourceItemProperties);

            // Both values are read without null checks, relying on ValidateParameters having
            // rejected missing or empty ones.
            return new SetPropertyValue(new SitecoreFieldPairView(itemPair), itemPair.LeftPath, itemId) { PropertyName = operation["propertyName"].Value, PropertyValue = operation["propertyValue"].Value };
        }

        protected override void ValidateParameters(Operation operation)
        {
            if (operation["itemId"] == null)
            {
                throw new ConsoleSafeException("SetPropertyValue requires an item Id - parameter name 'itemId'");
            }

            Guid temp;
            if (!Guid.TryParse(operation["itemId"].Value, out temp))
            {
                throw new ConsoleSafeException("SetPropertyValue itemId parameter is not a Guid");
            }

            if (operation["propertyName"] == null || string.IsNullOrEmpty(operation["propertyName"].Value)) 
            {
                throw new ConsoleSafeException("SetPropertyValue propertyName parameter is required");
            }

            // Unlike fieldValue in SetFieldValueRunner, an empty propertyValue is rejected here,
            // so a property cannot be set to an empty string through this runner.
            if (operation["propertyValue"] == null || string.IsNullOrEmpty(operation["propertyValue"].Value))
            {
                throw new ConsoleSafeException("SetPropertyValue propertyValue parameter is required");
            }
        }

    }
}
