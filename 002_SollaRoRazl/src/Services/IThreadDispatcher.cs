/*
 * Declares ways to run an Action: on the view dispatcher, on a thread, directly, or on a per-owner
 * queue. ViewDispatch defaults to ApplicationIdle priority.
 */
using System;
using System.Windows.Threading;

namespace SollaRo.Razl.Services
{
	public interface IThreadDispatcher
	{
		event TaskCountHandler TaskCountChange;

		CancelManager CancelManager { get; }

		void ViewDispatch(Action function, DispatcherPriority priority = DispatcherPriority.ApplicationIdle);

		void ThreadDispatch(Action function);

		void RunFunction(Action function);

		void QueuedThreadDispatch(object queueOwner, Action function);
	}
}
