/*
 * Exposes a read-only cancellation flag, passed to connector install and access-GUID setup.
 */
namespace SollaRo.RazlClient.Contracts
{
    public interface ICancelTracker
    {
        bool IsCancelled { get; }
    }
}
