/*
 * Declares the delegate shape for handlers of AddOperationEventArgs.
 */
namespace SollaRo.Razl.Operations
{
	public delegate void AddOperationEventHandler(object sender, AddOperationEventArgs args);
}
