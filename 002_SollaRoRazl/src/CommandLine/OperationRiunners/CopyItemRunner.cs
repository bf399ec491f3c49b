/*
 * Declares a message-only ValidationException and the CopyItem runner. The runner requires an
 * itemId that parses as a Guid, loads that item from the source database, maps it onto the left
 * side of a pair view, and builds a CopyItem aimed at the right side.
 */
using System;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Support.Utility;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.CommandLine.OperationRiunners
{
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message)
        {

        }
    }
    public class CopyItemRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation => SupportedOperations.CopyItem;

        protected override void ValidateParameters(Operation operation)
        {
            // The indexer yields null when itemId was not supplied.
            if (operation["itemId"] == null)
            {
                throw new ConsoleSafeException("CopyItem requires an item Id - parameter name 'itemId'");
            }
            if (!Utilities.TryParse(operation["itemId"].Value, out Guid itemId))
            {
                throw new ConsoleSafeException("CopyItem itemId parameter is not a Guid");
            }
        }

        protected override OperationBase<ViewModel.SitecoreItemPairView> CreateOperationBase(Operation operation, ISitecoreConnector source,
            ISitecoreConnector target)
        {
            var itemId = operation.GetParameterGuid("itemId");
            // Reads from the source connection's Database setting, so the item must exist there.
            var item = source.GetItemProperties(operation.Source.Database, itemId);
            SitecoreItemPairView itemView = new SitecoreItemPairView();
            itemView.Map(Side.Left, item);

            // Unlike CopyAll, there is no overwrite flag.
            CopyItem copyItem = new CopyItem(itemView, itemView.LeftPath, itemId,Side.Right);
            return copyItem;
        }
    }
}
