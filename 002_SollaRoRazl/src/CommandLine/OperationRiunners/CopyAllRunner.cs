/*
 * Runs CopyAll from the command line. Validation requires an itemId that parses as a Guid and
 * rejects an overwrite value that is not a boolean. It then reads the item's properties from the
 * source database, maps them onto the left side of a pair view, and builds a CopyAll aimed at the
 * right side.
 */
using System;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Support.Utility;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.CommandLine.OperationRiunners
{
    public class CopyAllRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation => SupportedOperations.CopyAll;

        protected override void ValidateParameters(Operation operation)
        {
            // The indexer yields null when the parameter was not supplied.
            if (operation["itemId"] == null)
            {
                throw new ConsoleSafeException("CopyAll requires an item Id - parameter name 'itemId'");
            }
            if (!Utilities.TryParse(operation["itemId"].Value, out Guid itemId))
            {
                throw new ConsoleSafeException("CopyAll itemId parameter is not a Guid");
            }
            if (operation["overwrite"] != null)
            {
                // Parsed only to check it. CreateOperationBase reads it again through
                // GetParameterBool.
                if (!bool.TryParse(operation["overwrite"].Value, out bool overwrite))
                {
                    throw new ConsoleSafeException("CopyAll Overwrite parameter has invalid value - parameter name 'overwrite'");
                }
            }
        }

        protected override OperationBase<ViewModel.SitecoreItemPairView> CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            var itemId = operation.GetParameterGuid("itemId");
            // Omitting overwrite means false.
            var overwrite = operation.GetParameterBool("overwrite", false);
            // The item is looked up in the source connection's Database setting.
            var item = source.GetItemProperties(operation.Source.Database, itemId);
            SitecoreItemPairView itemView = new SitecoreItemPairView();
            itemView.Map(Side.Left, item);

            // The path comes from the freshly mapped left side, and Side.Right is passed as the
            // side to act on.
            CopyAll copyAll = new CopyAll(itemView, itemView.LeftPath, itemId, Side.Right, overwrite);
            return copyAll;
        }
    }
}
