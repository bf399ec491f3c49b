/*
 * Declares the delegate shape for handlers of PopulateBitmapEventArgs.
 */
namespace SollaRo.Razl.ViewModel
{
	public delegate void PopulateBitmapEventHandler(object sender, PopulateBitmapEventArgs args);
}
