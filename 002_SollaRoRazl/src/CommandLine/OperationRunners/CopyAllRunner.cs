/*
 * Builds a CopyAll operation for one item, aimed at Side.Right, with optional overwrite,
 * lightningMode and continueOnError flags. Validation requires itemId to parse as a Guid. The
 * item's properties are then read from the source database to fill the left side of an item pair
 * view.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.ViewModel;
using SollaRo.Razl.Services;
using System;

namespace SollaRo.Razl.CommandLine.OperationRunners
{
    public class CopyAllRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation
        {
            get { return SupportedOperations.CopyAll; }
        }

        protected override void ValidateParameters(Operation operation)
        {
            if (operation["itemId"] == null)
            {
                throw new ConsoleSafeException("CopyAll requires an item Id - parameter name 'itemId'");
            }

            Guid temp;
            if (!Guid.TryParse(operation["itemId"].Value, out temp))
            {
                throw new ConsoleSafeException("CopyAll itemId parameter is not a Guid");
            }

            bool overWrite;
            // overwrite is optional, and only a present value that does not parse as a boolean is
            // rejected. lightningMode and continueOnError are not checked here.
            if (operation["overwrite"] != null && !bool.TryParse(operation["overwrite"].Value, out overWrite))
            {
                throw new ConsoleSafeException("CopyAll Overwrite parameter has invalid value - parameter name 'overwrite'");
            }
        }

        protected override IOperation CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            var itemId = operation.GetParameterGuid("itemId");
            // A missing overwrite, lightningMode or continueOnError flag defaults to false.
            var overwrite = operation.GetParameterBool("overwrite", false);
            var lightning = operation.GetParameterBool("lightningMode", false);
            var continueOnError = operation.GetParameterBool("continueOnError", false);


            var sourceItemProperties = source.GetItemProperties(operation.Source.Database, itemId);
            var itemPair = new SitecoreItemPairView();
            // Only the left side of the pair is filled, and its LeftPath becomes the path passed
            // to CopyAll.
            itemPair.Map(Razl.Models.Side.Left, sourceItemProperties);

            return new CopyAll(itemPair, itemPair.LeftPath, itemId, Side.Right, overwrite) { LightningMode = lightning, ContinueOnError = continueOnError };
        }
    }
}
