/*
 * Runs every dispatched action at once on the caller's thread, with no queueing or thread switch.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace SollaRo.Razl.Services
{
  internal class ScriptingDispatcher : IThreadDispatcher
  {
    private static object _viewDispatchLock = new object();

    public CancelManager CancelManager
    {
      get { throw new NotImplementedException(); }
    }

    public void QueuedThreadDispatch(object queueOwner, Action function)
    {
      function();
    }

    public void RunFunction(Action function)
    {
      function();
    }

    public void ThreadDispatch(Action function)
    {
      function();
    }

    public void ViewDispatch(Action function, DispatcherPriority priority = DispatcherPriority.ApplicationIdle)
    {
      // The lock is static, so view actions from all instances run one at a time; the priority
      // argument is ignored.
      lock (_viewDispatchLock)
      {
        function();
      }
    }

    public event TaskCountHandler TaskCountChange;
  }
}
