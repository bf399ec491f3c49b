/*
 * Declares the delegate shape for handlers of ChangeDetailViewOperationEventArgs.
 */
namespace SollaRo.Razl.ViewModel
{
	public delegate void ChangeDetailViewOperationEventHandler(object sender, ChangeDetailViewOperationEventArgs e);
}
