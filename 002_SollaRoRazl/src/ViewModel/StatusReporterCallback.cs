/*
 * Declares StatusHandler, the delegate type behind the StatusChange events.
 */
namespace SollaRo.Razl.ViewModel
{
	public delegate void StatusHandler(object sender, StatusEventArgs args);
}
