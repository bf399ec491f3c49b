/*
 * Builds a DeleteItem operation for one item on Side.Right, with RecycleItem taken from the
 * optional recycle flag. Validation requires itemId to parse as a Guid and rejects a recycle value
 * that is not a boolean. The item's properties are read from the source database to fill the left
 * side of the item pair view, whose LeftPath goes to the operation.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.ViewModel;
using System;

namespace SollaRo.Razl.CommandLine.OperationRunners
{
    public class DeleteItemRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation
        {
            get { return SupportedOperations.DeleteItem; }
        }

        protected override IOperation CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            var itemId = operation.GetParameterGuid("itemId");
            // A missing recycle flag gives false here, whereas CopyHistoryRunner defaults it to
            // true.
            var recycle = operation.GetParameterBool("recycle", false);

            // The item is looked up through the source connection, not through the target side
            // that the operation is aimed at.
            var sourceItemProperties = source.GetItemProperties(operation.Source.Database, itemId);
            var itemPair = new SitecoreItemPairView();
            itemPair.Map(Razl.Models.Side.Left, sourceItemProperties);

            return new DeleteItem(itemPair, itemPair.LeftPath, itemId, Side.Right) { RecycleItem = recycle };
        }

        protected override void ValidateParameters(Operation operation)
        {
            if (operation["itemId"] == null)
            {
                throw new ConsoleSafeException("DeleteItem requires an item Id - parameter name 'itemId'");
            }

            Guid temp;
            if (!Guid.TryParse(operation["itemId"].Value, out temp))
            {
                throw new ConsoleSafeException("DeleteItem itemId parameter is not a Guid");
            }

            bool recycle;
            if (operation["recycle"] != null && !bool.TryParse(operation["recycle"].Value, out recycle))
            {
                throw new ConsoleSafeException("DeleteItem - Invalid recycle parameter. Must be true or false");
            }
        }
    }
}
