/*
 * Builds a MoveItem operation for one item on Side.Right, carrying the new parent's Guid and the
 * new item path. Validation requires itemId and newParentId to parse as Guids and newItemPath to
 * be non-empty. Item properties come from the source database, as in the other item runners.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.ViewModel;
using System;

namespace SollaRo.Razl.CommandLine.OperationRunners
{
    public class MoveItemRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation
        {
            get { return SupportedOperations.MoveItem; }
        }

        protected override IOperation CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            var itemId = operation.GetParameterGuid("itemId");
            var newParentId = operation.GetParameterGuid("newParentId");
            // Read without a null check. This relies on Run having called ValidateParameters
            // first, which rejects a missing or empty newItemPath.
            var newItemPath = operation["newItemPath"].Value;


            var sourceItemProperties = source.GetItemProperties(operation.Source.Database, itemId);
            var itemPair = new SitecoreItemPairView();
            itemPair.Map(Razl.Models.Side.Left, sourceItemProperties);

            return new MoveItem(itemPair, itemPair.LeftPath, newItemPath, itemId, newParentId, Side.Right);
        }

        protected override void ValidateParameters(Operation operation)
        {
            if (operation["itemId"] == null)
            {
                throw new ConsoleSafeException("MoveItem requires an item Id - parameter name 'itemId'");
            }

            Guid temp;
            if (!Guid.TryParse(operation["itemId"].Value, out temp))
            {
                throw new ConsoleSafeException("MoveItem itemId parameter is not a Guid");
            }

            // temp is reused, since only whether the parse succeeds matters, not the parsed value.
            if (operation["newParentId"] == null || !Guid.TryParse(operation["newParentId"].Value, out temp))
            {
                throw new ConsoleSafeException("MoveItem newParentId parameter is not a Guid");
            }

            if (operation["newItemPath"] == null || string.IsNullOrEmpty(operation["newItemPath"].Value))
            {
                throw new ConsoleSafeException("MoveItem newItemPath must not be blank");
            }

        }
    }
}
