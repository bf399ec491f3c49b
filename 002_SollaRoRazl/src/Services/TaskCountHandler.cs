/*
 * Declares the delegate shape for handlers of TaskCountArgs, used by TaskCountChange.
 */
namespace SollaRo.Razl.Services
{
	public delegate void TaskCountHandler(object sender, TaskCountArgs args);
}
