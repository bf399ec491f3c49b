/*
 * Runs actions on the WPF view thread, on thread-pool threads, or in per-owner queues that run one
 * action at a time on a pool thread. Every route goes through RunFunction, which counts the action
 * as busy while it runs, logs and shows any exception instead of rethrowing it, and raises
 * TaskCountChange with the new count. Pooled and queued work watch the shared CancelManager. A
 * cancel request drops an owner's queue and stops a running drain from invoking its remaining
 * actions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using SollaRo.Razl.Support;
using System.Windows;

namespace SollaRo.Razl.Services
{
    public class WpfDispatcher : IThreadDispatcher
    {
        private static readonly object _busyCountLock = new object();
        /// <summary>
        /// Static, so every WpfDispatcher instance shares one busy count, while each instance
        /// raises only its own TaskCountChange.
        /// </summary>
        private static int _busyCount = 0;
        private Dictionary<object, QueueInfo> _threadQueues = new Dictionary<object, QueueInfo>();

        public WpfDispatcher(CancelManager cancelManager)
        {
            CancelManager = cancelManager;
        }

        public CancelManager CancelManager { get; private set; }

        public event TaskCountHandler TaskCountChange;

        private void IncreaseCount()
        {
            lock (_busyCountLock)
            {
                if (_busyCount <= 0)
                {
                    _busyCount = 0;
                }

                _busyCount++;

                if (TaskCountChange != null)
                {
                    TaskCountChange(this, new TaskCountArgs { Count = _busyCount});
                }
            }
        }

        private void DecreaseCount()
        {
            lock (_busyCountLock)
            {
                _busyCount--;
                
                // Never drops below zero, so a decrease without a matching increase leaves the
                // count at 0, and the next increase reports 1.
                if (_busyCount <= 0)
                {
                    _busyCount = 0;
                }

                if (TaskCountChange != null)
                {
                    TaskCountChange(this, new TaskCountArgs{Count = _busyCount});
                }
            }
        }

        public void RunFunction(Action function)
        {
            IncreaseCount();

            try
            {
                // Exceptions stop here: they are logged and shown in a message box, never
                // rethrown, and the finally block still decreases the count.
                function();
            }
            catch (Exception ex)
            {
                Utility.Log.Error("Thread exception", ex);
                Utility.ShowMessage(Strings.ERROR_General, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                DecreaseCount();
            }
        }

        /// <summary>
        /// Executes the given task on a view thread.
        /// </summary>
        /// <param name="function">The task to execute</param>
        /// <param name="priority">The threading priority to give the execution</param>
        public void ViewDispatch(Action function, DispatcherPriority priority = DispatcherPriority.ApplicationIdle)
        {
            var dispatchFunction = new Action(() => RunFunction(function));

            if(Application.Current != null)
            {
                // Invoke blocks until the action has run on the view thread. When there is no
                // Application, the function is not run at all.
                Application.Current.Dispatcher.Invoke(dispatchFunction, priority);
            }
        }

        public void ThreadDispatch(Action function)
        {
            ThreadPool.QueueUserWorkItem((state) =>
                {
                    // The tracker subscribes to CancelOnce only when the work item starts, so the
                    // function is skipped only if a request fires between that subscription and
                    // the check.
                    using (var tracker = this.CancelManager.CreateTracker(isOnce: true))
                    {
                        if (!tracker)
                        {
                            this.RunFunction(function);
                        }
                    }
                });
        }

        public void QueuedThreadDispatch(object queueOwner, Action function)
        {
            // The owner's queue is looked up and created under the lock, so only one QueueInfo is
            // created per owner and a cancel cannot remove it during the lookup.
            QueueInfo ownerQueue;
            lock (_threadQueues)
            {
                if (!_threadQueues.ContainsKey(queueOwner))
                {
                    var queueInfo = new QueueInfo(this);
                    // On any cancel the owner's queue is forgotten and this handler unsubscribes
                    // itself. The next dispatch for that owner then creates a new queue, while a
                    // drain already running keeps its own reference to the old one.
                    queueInfo.CancelOperation = (Object sender, EventArgs args) =>
                    {
                        lock (_threadQueues)
                        {
                            _threadQueues.Remove(queueOwner);
                            this.CancelManager.Cancelling -= queueInfo.CancelOperation;
                        }
                    };
                    this.CancelManager.Cancelling += queueInfo.CancelOperation;

                    _threadQueues.Add(queueOwner, queueInfo);

                }
                ownerQueue = _threadQueues[queueOwner];
            }

            ownerQueue.AddAction(function);
        }

        public class QueueInfo
        {
            private readonly IThreadDispatcher _dispatcher;
            private Queue<Action> _queue;

            public EventHandler CancelOperation { get; set; }
            /// <summary>
            /// True while a pool thread drains the queue. It keeps a second drain from starting for
            /// the same queue.
            /// </summary>
            public bool IsRunning { get; private set; }

            public QueueInfo(IThreadDispatcher dispatcher)
            {
                _dispatcher = dispatcher;
                _queue = new Queue<Action>();
            }

            public void AddAction(Action action)
            {
                lock (_queue)
                {
                    _queue.Enqueue(action);
                }

                Run();
            }

            public void Run()
            {
                // Checked once without the lock as a quick exit, and again inside the lock, so
                // only one caller starts the drain.
                if (IsRunning) { return; }

                lock (_queue)
                {
                    if (IsRunning) { return; }
                    IsRunning = true;
                }

                _dispatcher.ThreadDispatch(() =>
                {
                    // Once a cancel request reaches this tracker, the remaining actions are still
                    // dequeued but not invoked, which empties the queue.
                    using (var tracker = _dispatcher.CancelManager.CreateTracker())
                    {
                        do
                        {
                            Action nextAction;
                            lock (_queue)
                            {
                                nextAction = _queue.Dequeue();
                            }

                            // A null action is dequeued and skipped.
                            if (!tracker.IsCancelled && nextAction != null)
                            {
                                nextAction();
                            }
                        }
                        while (_queue.Count > 0);

                        lock (_queue)
                        {
                            IsRunning = false;
                            // An action added after the last count check starts the next drain.
                            if (_queue.Count > 0) Run();
                        }
                    }
                });
            }
        }
    }
}
