/*
 * Cancel tracker whose IsCancelled is always false, so it never cancels.
 */
using SollaRo.RazlClient.Contracts;

namespace SollaRo.RazlClient.Support
{
    class PowershellCancelTracker : ICancelTracker
    {
        public bool IsCancelled => false;
    }
}
