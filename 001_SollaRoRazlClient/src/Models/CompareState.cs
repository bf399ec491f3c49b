/*
 * Outcome of comparing one item between source and target, including missing, disconnected and
 * moved cases.
 */
namespace SollaRo.RazlClient.Models
{
    public enum CompareState
    {
        Unknown,
        Same,
        Different,
        SourceMissing,
        TargetMissing,
        SourceDisconnected,
        TargetDisconnected,
        MovedOnTarget,
        MovedOnSource
    }
}
