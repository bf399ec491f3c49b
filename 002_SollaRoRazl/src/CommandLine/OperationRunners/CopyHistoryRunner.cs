/*
 * Builds a CopyHistory operation over a time window. Each bound, from and to, may be a date string
 * or a whole number of days before now, and to defaults to now when absent. ValidateParameters
 * checks that each bound parses and that from is not later than to. CreateOperationBase then
 * computes the window again in the same way and adds the include and exclude path lists and the
 * recycle, continueOnError and lightningMode flags.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using System;

namespace SollaRo.Razl.CommandLine.OperationRunners
{
    public class CopyHistoryRunner : BaseCommandRunner
    {
        public override SupportedOperations Operation
        {
            get { return SupportedOperations.CopyHistory; }
        }

        protected override void ValidateParameters(Operation operation)
        {
            if (operation["from"] == null)
            {
                throw new ConsoleSafeException("CopyHistory requires a from date - parameter name 'from'");
            }


            // Check if from date is parsable
            DateTime checkDate = DateTime.Now;
            int checkDaysAgo = 0;
            // The integer form is tried first, and a value accepted by either parse passes.
            // checkDate and checkDaysAgo only receive the parse outputs.
            if (!int.TryParse(operation["from"].Value, out checkDaysAgo) && !DateTime.TryParse(operation["from"].Value, out checkDate))
            {
                throw new ConsoleSafeException("CopyHistory from parameter date cannot be parsed. Value must be in the format yyyy-MM-ddThh:mm:ss or an integer.");
            }

            // Check if to date is parsable, including numeric
            if (operation["to"] != null && !DateTime.TryParse(operation["to"].Value, out checkDate) && !int.TryParse(operation["to"].Value, out checkDaysAgo))
            {
                throw new ConsoleSafeException("CopyHistory to parameter date cannot be parsed. Value must be in the format yyyy-MM-ddThh:mm:ss or an integer.");
            }

            // Check if from occurs before to, including numeric dates
            int fromDaysAgo = operation.GetParameterInt("from", -1);
            int toDaysAgo = operation.GetParameterInt("to", -1);

            DateTime fromDate;
            if (fromDaysAgo > -1)
            {
                // Example: from = 7 gives a date seven days before now, and from = 0 gives now.
                fromDate = DateTime.Now.AddDays(-fromDaysAgo);
            }
            else
            {
                fromDate = operation.GetParameterDate("from", null);
            }
            DateTime toDate;
            if (toDaysAgo > -1)
            {
                toDate = DateTime.Now.AddDays(-toDaysAgo);
            }
            else
            {
                // An absent to becomes now, so from alone covers everything from that point until
                // now.
                toDate = operation.GetParameterDate("to", DateTime.Now);
            }

            // Now, check the dates
            if (fromDate > toDate)
            {
                // Equal dates pass. Example: from = 3 and to = 10 give a from three days ago and a
                // to ten days ago, which is rejected.
                throw new ConsoleSafeException("CopyHistory to parameter date occurs before from parameter date. ");
            }
        }

        protected override IOperation CreateOperationBase(Operation operation, ISitecoreConnector source, ISitecoreConnector target)
        {
            // Repeats the window calculation from ValidateParameters. Each reads DateTime.Now at
            // its own moment, so day-count bounds here fall slightly later than the ones that were
            // checked.
            int fromDaysAgo = operation.GetParameterInt("from", -1);
            int toDaysAgo = operation.GetParameterInt("to", -1);

            DateTime fromDate;
            if (fromDaysAgo > -1)
            {
                fromDate = DateTime.Now.AddDays(-fromDaysAgo);
            }
            else
            {
                fromDate = operation.GetParameterDate("from", null);
            }
            DateTime toDate;
            if (toDaysAgo > -1)
            {
                toDate = DateTime.Now.AddDays(-toDaysAgo);
            }
            else
            {
                toDate = operation.GetParameterDate("to", DateTime.Now);
            }

            var include = operation["include"];
            var exclude = operation["exclude"];
            // recycle defaults to true, while the other two flags default to false.
            bool recycleItems = operation.GetParameterBool("recycle", true);
            bool continueOnError = operation.GetParameterBool("continueOnError", false);
            bool lightning = operation.GetParameterBool("lightningMode", false);


            // A missing include or exclude parameter leaves the matching path list null rather
            // than empty.
            return new CopyHistory(Side.Right, fromDate, toDate, continueOnError) { IncludePaths = include == null ? null : include.Values, ExcludePaths = exclude == null ? null : exclude.Values, RecycleItems = recycleItems, LightningMode = lightning };
        }
    }
}
