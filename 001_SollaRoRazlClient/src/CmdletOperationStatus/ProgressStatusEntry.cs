/*
 * Defines deferred output actions for cmdlets. Each entry stores a message, an error or a progress
 * value at construction. When Execute is given an OperationCmdlet, the entry writes that value
 * through the cmdlet's PowerShell streams. Subclasses cover progress, a terminating error,
 * warnings, information and verbose text.
 */
using SollaRo.RazlClient.CmdLets;
using System;

namespace SollaRo.RazlClient.CmdletOperationStatus
{
    public abstract class OperationStatusQueueEntry
    {
        public abstract void Execute(OperationCmdlet operationCmdlet);
    }

    internal class ProgressStatusEntry : OperationStatusQueueEntry
    {
        int _progress;
        string _activityName;
        string _description;

        public ProgressStatusEntry(string activityName, string description, int progress)
        {
            _progress = progress;
            _activityName = activityName;
            _description = description;
        }

        public override void Execute(OperationCmdlet operationCmdlet)
        {
            // Always uses activity id 1, so successive entries update one progress bar. A null
            // activity becomes an empty string, and a null description becomes Executing. Values
            // over 100 are capped, since PercentComplete accepts no more than 100; for example 130
            // becomes 100, while lower values pass unchanged.
            operationCmdlet.WriteProgress(new System.Management.Automation.ProgressRecord(1, _activityName ?? "", _description ?? "Executing")
            {
                RecordType = System.Management.Automation.ProgressRecordType.Processing,
                PercentComplete = _progress < 100 ? _progress : 100
            });
        }
    }

    internal class WriteFatalErrorStatusEntry : OperationStatusQueueEntry
    {
        Exception _ex;
        string _message;

        public WriteFatalErrorStatusEntry(Exception ex, string message)
        {
            _ex = ex;
            _message = message;
        }

        public override void Execute(OperationCmdlet operationCmdlet)
        {
            // ThrowTerminatingError ends the running cmdlet, so later entries are not executed in
            // that call. The error id is the cmdlet's type name, a colon and the stored message.
            operationCmdlet.ThrowTerminatingError(
                new System.Management.Automation.ErrorRecord(
                    _ex,
                    operationCmdlet.GetType().Name + ": " + _message,
                    System.Management.Automation.ErrorCategory.InvalidOperation,
                    null
                ));
        }
    }

    internal class WriteWarningStatusEntry : OperationStatusQueueEntry
    {
        Exception _ex;
        string _message;

        public WriteWarningStatusEntry(Exception ex, string message)
        {
            _ex = ex;
            _message = message;
        }

        public override void Execute(OperationCmdlet operationCmdlet)
        {
            // Writes two separate warnings: the stored message, then the exception's message. The
            // exception must be non-null, because its Message is read.
            operationCmdlet.WriteWarning(_message);
            operationCmdlet.WriteWarning(_ex.Message);
        }
    }

    public class WriteInfoStatusEntry : OperationStatusQueueEntry
    {
        string _message;

        public WriteInfoStatusEntry(string message)
        {
            _message = message;
        }

        public override void Execute(OperationCmdlet operationCmdlet)
        {
            // Every information record is tagged with the source RazlCmdlet.
            operationCmdlet.WriteInformation(new System.Management.Automation.InformationRecord(_message, "RazlCmdlet"));
        }
    }

    public class WriteVerboseStatusEntry : OperationStatusQueueEntry
    {
        string _message;

        public WriteVerboseStatusEntry(string message)
        {
            _message = message;
        }

        public override void Execute(OperationCmdlet operationCmdlet)
        {
            operationCmdlet.WriteVerbose(_message);
        }
    }
}
