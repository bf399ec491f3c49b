/*
 * Adapts IOperationLogger to an OperationCmdlet by turning each log call into a status entry
 * passed to the cmdlet's EnqueueOperation, instead of writing to PowerShell here. Progress entries
 * reuse the activity name and description fixed at construction. Dispose alone writes straight to
 * the cmdlet, on whatever thread disposes it.
 */
using SollaRo.RazlClient.CmdLets;
using SollaRo.RazlClient.CmdletOperationStatus;
using SollaRo.RazlClient.Contracts;
using System;
using System.Management.Automation;
using System.Threading;

namespace SollaRo.RazlClient.Support
{

    internal class CmdletLogger : IOperationLogger, IDisposable
    {
        public CmdletLogger(OperationCmdlet cmdlet, string progressActivityName, string progressDescription)
        {
            this.Cmdlet = cmdlet;
            _progressActivityName = progressActivityName;
            _progressDescription = progressDescription;
        }

        int _progress;
        string _progressActivityName;
        string _progressDescription;

        public OperationCmdlet Cmdlet { get; set; }

        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                // The value is stored before the entry is queued, so the getter returns the last
                // value set.
                _progress = value;
                Cmdlet.EnqueueOperation(new ProgressStatusEntry(_progressActivityName, _progressDescription, value));
            }
        }

        /// <summary>
        /// Logs an error
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        public void Error(string message, Exception ex)
        {
            // The entry carries the caller's exception, and the text is prefixed with thread id,
            // long time and cmdlet type name; thread 7 at 10:15:03 gives "7 10:15:03 TypeName:
            // message" in the current culture's time format.
            Cmdlet.EnqueueOperation(new WriteWarningStatusEntry(ex, string.Format("{0} {1} {2}: {3}", Thread.CurrentThread.ManagedThreadId, DateTime.Now.ToLongTimeString(), Cmdlet.GetType().Name, message)));
        }

        public void Error(string message)
        {
            // Unlike the two-argument overload, this adds no thread or time prefix, and a new
            // Exception wraps the message.
            Cmdlet.EnqueueOperation(new WriteWarningStatusEntry(new Exception(message), Cmdlet.GetType().Name + ": " + message));
        }

        public void FatalError(string message)
        {
            // Same shape as Error(string), but queued as a fatal-error entry.
            Cmdlet.EnqueueOperation(new WriteFatalErrorStatusEntry(new Exception(message), Cmdlet.GetType().Name + ": " + message));
        }

        public void ErrorFormat(string format, params object[] args)
        {
            var message = string.Format(format, args);
            Cmdlet.EnqueueOperation(new WriteWarningStatusEntry(new Exception(message), Cmdlet.GetType().Name + ": " + message));
        }

        public void Verbose(string logMessage)
        {
            // The thread id and time prefix lets queued lines from different threads be told
            // apart.
            Cmdlet.EnqueueOperation(new WriteVerboseStatusEntry(string.Format("{0} {1} {2}", Thread.CurrentThread.ManagedThreadId, DateTime.Now.ToLongTimeString(), logMessage)));
        }

        public void VerboseFormat(string format, params object[] args)
        {
            Cmdlet.EnqueueOperation(new WriteVerboseStatusEntry(string.Format("{0} {1} {2}", Thread.CurrentThread.ManagedThreadId, DateTime.Now.ToLongTimeString(), string.Format(format, args))));
        }

        public void Info(string logMessage)
        {
            Cmdlet.EnqueueOperation(new WriteInfoStatusEntry(string.Format("{0} {1} {2}", Thread.CurrentThread.ManagedThreadId, DateTime.Now.ToLongTimeString(), logMessage)));
        }

        public void Dispose()
        {
            // Marks activity 1, labelled with the cmdlet type name, as completed at 100 percent.
            Cmdlet.WriteProgress(new ProgressRecord(1, Cmdlet.GetType().Name ?? "", "Executing") { PercentComplete = 100, RecordType = ProgressRecordType.Completed });
        }
    }
}
