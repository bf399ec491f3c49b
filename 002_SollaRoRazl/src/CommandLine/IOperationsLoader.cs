/*
 * Declares a loader that tests parsed arguments, yields operations from them, and says whether to
 * call it again.
 */
using System.Collections.Generic;

namespace SollaRo.Razl.CommandLine
{
	public interface IOperationsLoader
	{
		bool CanHandle(Dictionary<string, string> args);

		IEnumerable<Operation> GetCommands(Dictionary<string, string> args);

		bool CallLoaderAgain
		{
			get;
		}
	}
}
