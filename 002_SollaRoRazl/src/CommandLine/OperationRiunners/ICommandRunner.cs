/*
 * Contract for runners: the operation kind handled, and Run executing one.
 */
namespace SollaRo.Razl.CommandLine.OperationRiunners
{
    public interface ICommandRunner
    {
        SupportedOperations Operation { get; }
        void Run(Operation operation);
    }
}
