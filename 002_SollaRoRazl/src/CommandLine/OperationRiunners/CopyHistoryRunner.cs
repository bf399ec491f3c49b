/*
 * Runs CopyHistory over a date window. The required 'from' and optional 'to' parameters each take
 * either an integer number of days before now or a date string. ValidateParameters checks that
 * both parse and that from is not after to, and CreateOperationBase repeats the same conversion to
 * build the operation. Optional include/exclude path lists, recycle (default true) and
 * continueOnError (default false) are passed through.
 */
using System;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.CommandLine.OperationRiunners
{
    public class CopyHistoryRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation => SupportedOperations.CopyHistory;

        protected override void ValidateParameters(Operation operation)
        {
            if (operation["from"] == null)
            {
                throw new ConsoleSafeException("CopyHistory requires a from date - parameter name 'from'");
            }

            DateTime fromDate = DateTime.Now;
            int fromNum = 0;
            // An integer is tried first, so "7" means seven days ago rather than a date.
            if (!int.TryParse(operation["from"].Value, out fromNum))
            {
                if (!DateTime.TryParse(operation["from"].Value, out fromDate))
                {
                    throw new ConsoleSafeException("CopyHistory from parameter date cannot be parsed. Value must be in the format yyyy-MM-ddThh:mm:ss or an integer.");
                }
            }
                

            DateTime toDate = DateTime.Now;
            int toNum = 0;
            if (operation["to"] != null)
            {
                if (!DateTime.TryParse(operation["to"].Value, out toDate))
                {
                    if (!int.TryParse(operation["to"].Value, out toNum))
                    {
                        throw new ConsoleSafeException("CopyHistory to parameter date cannot be parsed. Value must be in the format yyyy-MM-ddThh:mm:ss or an integer.");

                    }
                }

            }
            // After the parse checks, both bounds are recomputed through the Operation helpers,
            // where -1 marks a non-integer value. Example: from=7 and to=1 give now minus 7 days
            // through now minus 1 day, which passes; from=1 and to=7 reverse that and throw.
            fromNum = operation.GetParameterInt("from", -1);
            toNum = operation.GetParameterInt("to", -1);
            if (fromNum > -1)
            {
                fromDate = DateTime.Now.AddDays(fromNum * -1);
            }
            else
            {
                fromDate = operation.GetParameterDate("from");
            }
            if (toNum > -1)
            {
                toDate = DateTime.Now.AddDays(toNum * -1);
            }
            else
            {
                // Without 'to', the window ends at the current time.
                toDate = operation.GetParameterDate("to", DateTime.Now);
            }
            

            // Equal bounds are allowed, since only a strictly later from is rejected.
            if (fromDate > toDate)
            {
                throw new ConsoleSafeException("CopyHistory to parameter date occurs before from parameter date. ");
            }
        }

        protected override OperationBase<ViewModel.SitecoreItemPairView> CreateOperationBase(Operation operation, ISitecoreConnector source,
            ISitecoreConnector target)
        {
            DateTime fromDate;
            DateTime toDate;
            // Same conversion as in validation, but DateTime.Now is read again, so the window is
            // relative to this call.
            int fromNum = operation.GetParameterInt("from",-1);
            int toNum = operation.GetParameterInt("to",-1);
            if (fromNum > -1)
            {
                fromDate = DateTime.Now.AddDays(fromNum * -1);
            }
            else
            {
                fromDate = operation.GetParameterDate("from");
            }
            if (toNum > -1)
            {
                toDate = DateTime.Now.AddDays(toNum * -1);
            }
            else
            {
                toDate = operation.GetParameterDate("to", DateTime.Now);
            }

            // Each is null when absent, and the null-conditional then passes null path lists to
            // the operation.
            var include = operation["include"];
            var exclude = operation["exclude"];
            var recycle = operation.GetParameterBool("recycle", true);
            var continueOnError = operation.GetParameterBool("continueOnError", false);
            return new CopyHistory(Side.Right, fromDate, toDate, continueOnError)
            {
                IncludePaths = include?.Values,
                ExcludePaths = exclude?.Values,
                RecycleItems = recycle
            };
        }
    }
}
