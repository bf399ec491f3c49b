/*
 * Declares a runner bound to one SupportedOperations value that runs an Operation.
 */
namespace SollaRo.Razl.CommandLine.OperationRunners
{
	public interface ICommandRunner
	{
		SupportedOperations Operation
		{
			get;
		}

		void Run(Operation operation);
	}
}
