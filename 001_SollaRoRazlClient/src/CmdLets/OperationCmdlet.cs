using SollaRo.RazlClient.CmdletOperationStatus;
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management.Automation;
using System.Threading;
using System.Threading.Tasks;

namespace SollaRo.RazlClient.CmdLets
{
    /// <summary>
    /// Cmdlet for executing any operation that requires writing back to the host cmdlet
    /// This will launch a new task to execute the operation, and then sit in a loop waiting for it to EnqueueOperation(Update) the 
    /// queue or signal the queue is completed
    /// </summary>
    public class OperationCmdlet : LicensedCmdlet
    {
        /// <summary>
        /// The lock guards the queue between the worker task that enqueues and the cmdlet thread
        /// that drains it.
        /// </summary>
        private object _operationStatusQueueLock = new object();
        private Queue<OperationStatusQueueEntry> _operationStatusQueue = new Queue<OperationStatusQueueEntry>();
        /// <summary>
        /// The event starts signalled, so the first loop pass drains immediately without waiting.
        /// </summary>
        private ManualResetEventSlim _operationAdded = new ManualResetEventSlim(true);
        protected ICmdletOperation _cmdletOperation;

        protected override void StopProcessing()
        {
            base.StopProcessing();

            // Cancellation is forwarded to the running operation; _cmdletOperation must be set
            // before Stop is possible.
            _cmdletOperation.CancelOperation();
        }

        /// <summary>
        /// Kicks of the Razl operation while processing status updates on the calling thread
        /// </summary>
        /// <param name="actionToRun">The operation to execute</param>
        public void Run(Action actionToRun)
        {
            using (var taskComplete = new CancellationTokenSource())
            {
                // Cmdlet Write methods may only be called on the pipeline thread, so the action
                // runs on a worker. Its output is queued and replayed here.
                Task.Run(
                    () =>
                    {
                        try
                        {
                            actionToRun();
                        }
                        catch (Exception e)
                        {
                            // Failures are not thrown across threads; they become a queued
                            // fatal-error entry that is executed on the cmdlet thread.
                            EnqueueOperation(
                                new WriteFatalErrorStatusEntry(
                                    e, 
                                    "Operation failed: " + e.Message));
                            // Allow interruption
                            System.Threading.Thread.Sleep(1);
                        }
                    })
                .ContinueWith(
                    (t) =>
                    {
                        // Fires on completion, failure or fault, and ends the wait loop below.
                        taskComplete.Cancel();
                    });

                try
                {
                    while (!taskComplete.IsCancellationRequested)
                    {
                        // Wait throws OperationCanceledException once the task finishes; entries
                        // queued after the last drain are processed below.
                        _operationAdded.Wait(taskComplete.Token);
                        // Reset before the drain, so a Set from an enqueue during or after the
                        // drain wakes the next pass.
                        _operationAdded.Reset();
                        ProcessQueuedEntries();
                    }
                }
                catch (OperationCanceledException)
                {
                }

                ProcessQueuedEntries();
            }
        }

        /// <summary>
        /// Executes the queued entries on the calling (cmdlet) thread.
        /// </summary>
        private void ProcessQueuedEntries()
        {
            lock (_operationStatusQueueLock)
            {
                while (_operationStatusQueue.Any())
                {
                    var queueItem = _operationStatusQueue.Dequeue();
                    queueItem.Execute(this);
                }
            }
        }

        /// <summary>
        /// Adds a status queue entry for the calling thread to process
        /// </summary>
        /// <param name="entry">The queue entry to add</param>
        public void EnqueueOperation(OperationStatusQueueEntry entry)
        {
            lock (_operationStatusQueueLock)
            {
                _operationStatusQueue.Enqueue(entry);
            }
            // Signalled after releasing the lock, so the waiting thread can take the lock at once.
            _operationAdded.Set();
        }

        /// <summary>
        /// Checks a connection for readonly status and throws a readonly exception if so
        /// </summary>
        /// <param name="connection"></param>
        protected void CheckReadonly(RazlConnection connection)
        {
            if (connection.ReadOnly)
            {
                // Terminates the whole pipeline, not just the current record, with the connection
                // attached as the target object.
                ThrowTerminatingError(
                    new ErrorRecord(new ReadOnlyException("Connection " + connection.Name + " is ReadOnly"),
                    "Razl",
                    ErrorCategory.InvalidOperation,
                    connection));
            }
        }
    }
}
