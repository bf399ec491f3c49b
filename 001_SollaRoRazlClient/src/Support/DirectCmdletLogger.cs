/*
 * Sends IOperationLogger calls straight to a Cmdlet's PowerShell streams on the calling thread,
 * with no queue. Progress is only stored and is never reported.
 */
using SollaRo.RazlClient.Contracts;
using System;
using System.Management.Automation;

namespace SollaRo.RazlClient.Support
{

    public class DirectCmdletLogger : IOperationLogger
    {
        private Cmdlet _cmdlet;
        public DirectCmdletLogger(Cmdlet cmdlet)
        {
            _cmdlet = cmdlet;
        }

        public int Progress { get; set; }

        public void Error(string message, Exception ex)
        {
            _cmdlet.WriteError(new ErrorRecord(ex, _cmdlet.GetType().Name + ": " + message, ErrorCategory.InvalidOperation, null));
        }

        public void Error(string message)
        {
            // Wraps the message in a new Exception so the ErrorRecord has one; ErrorFormat also
            // ends up here.
            Error(message, new Exception(message));
        }

        public void ErrorFormat(string format, params object[] args)
        {
            Error(string.Format(format, args));
        }

        public void FatalError(string message)
        {
            // ThrowTerminatingError throws, so FatalError does not return and the cmdlet stops.
            _cmdlet.ThrowTerminatingError(new ErrorRecord(new Exception(), _cmdlet.GetType().Name + ": " + message, ErrorCategory.InvalidOperation, null));
        }

        public void Info(string logMessage)
        {
            // Goes to the information stream, tagged with the source "RazlCmdlet".
            _cmdlet.WriteInformation(new InformationRecord(logMessage, "RazlCmdlet"));
        }

        public void Verbose(string logMessage)
        {
            _cmdlet.WriteVerbose(logMessage);
        }

        public void VerboseFormat(string format, params object[] args)
        {
            Verbose(string.Format(format, args));
        }
    }
}
