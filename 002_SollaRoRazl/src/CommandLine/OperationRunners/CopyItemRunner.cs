/*
 * Builds a CopyItem operation for one item, aimed at Side.Right. Validation requires itemId to
 * parse as a Guid. The item's properties are read from the source database to fill the left side
 * of an item pair view, whose LeftPath is passed to the operation. No other parameters are read.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.ViewModel;
using SollaRo.Razl.Services;
using System;

namespace SollaRo.Razl.CommandLine.OperationRunners
{
    public class CopyItemRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation
        {
            get { return SupportedOperations.CopyItem; }
        }

        protected override void ValidateParameters(Operation operation)
        {
            if (operation["itemId"] == null)
            {
                throw new ConsoleSafeException("CopyItem requires an item Id - parameter name 'itemId'");
            }

            Guid temp;
            if (!Guid.TryParse(operation["itemId"].Value, out temp))
            {
                throw new ConsoleSafeException("CopyItem itemId parameter is not a Guid");
            }
        }

        protected override IOperation CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            var itemId = operation.GetParameterGuid("itemId");


            // This query goes through the source connection that Run opened, while the operation
            // is being built and before it executes.
            var sourceItemProperties = source.GetItemProperties(operation.Source.Database, itemId);
            var itemPair = new SitecoreItemPairView();
            itemPair.Map(Razl.Models.Side.Left, sourceItemProperties);

            return new CopyItem(itemPair, itemPair.LeftPath, itemId, Side.Right);
        }


    }
}
