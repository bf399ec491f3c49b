/*
 * Declares the single StatusChange event shared by status reporters.
 */
namespace SollaRo.Razl.ViewModel
{
	public interface IStatusReporter
	{
		event StatusHandler StatusChange;
	}
}
