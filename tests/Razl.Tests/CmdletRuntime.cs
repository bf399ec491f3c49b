using System.Management.Automation;
using System.Management.Automation.Host;
using System.Reflection;
using Xunit;

namespace Razl.Tests
{
    /// <summary>
    /// Runs what follows a licensed cmdlet's BeginProcessing (which refuses without a licence): the
    /// cmdlet's ProcessRecord, with a command runtime that collects what it writes.
    /// </summary>
    public sealed class CmdletRuntime : ICommandRuntime
    {
        public List<object> Output { get; } = new();
        public List<ErrorRecord> Errors { get; } = new();

        /// <summary>
        /// Run skips BeginProcessing, where the licence is checked. ProcessRecord is protected on
        /// Cmdlet, so it is reached by reflection with NonPublic.
        /// </summary>
        public static CmdletRuntime Run(Cmdlet cmdlet)
        {
            var runtime = new CmdletRuntime();
            cmdlet.CommandRuntime = runtime;
            try
            {
                typeof(Cmdlet).GetMethod("ProcessRecord", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cmdlet, null);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the cmdlet's own exception instead of the reflection wrapper, so tests
                // can assert on its type and message.
                throw e.InnerException;
            }
            return runtime;
        }

        /// <summary>
        /// Fails unless exactly one object was written and it is assignable to T.
        /// </summary>
        public T Single<T>() => Assert.IsAssignableFrom<T>(Assert.Single(Output));

        public PSHost Host => null;
        public PSTransactionContext CurrentPSTransaction => null;
        public bool TransactionAvailable() => false;
        public void WriteObject(object sendToPipeline) => Output.Add(sendToPipeline);
        public void WriteObject(object sendToPipeline, bool enumerateCollection)
        {
            if (enumerateCollection && sendToPipeline is System.Collections.IEnumerable items) foreach (var item in items) Output.Add(item);
            else Output.Add(sendToPipeline);
        }
        public void WriteError(ErrorRecord errorRecord) => Errors.Add(errorRecord);
        /// <summary>
        /// Terminating errors throw out of Run as RuntimeException, carrying the record. Errors
        /// passed to WriteError are only collected in Errors, and the run goes on.
        /// </summary>
        public void ThrowTerminatingError(ErrorRecord errorRecord) => throw new RuntimeException(errorRecord.Exception.Message, errorRecord.Exception, errorRecord);
        public void WriteVerbose(string text) { }
        public void WriteWarning(string text) { }
        public void WriteDebug(string text) { }
        public void WriteProgress(ProgressRecord progressRecord) { }
        public void WriteProgress(long sourceId, ProgressRecord progressRecord) { }
        public void WriteCommandDetail(string text) { }
        /// <summary>
        /// Every ShouldProcess and ShouldContinue answers yes, so no confirmation ever stops a
        /// write under test.
        /// </summary>
        public bool ShouldProcess(string target) => true;
        public bool ShouldProcess(string target, string action) => true;
        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption) => true;
        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption, out ShouldProcessReason shouldProcessReason)
        {
            shouldProcessReason = ShouldProcessReason.None;
            return true;
        }
        public bool ShouldContinue(string query, string caption) => true;
        public bool ShouldContinue(string query, string caption, ref bool yesToAll, ref bool noToAll) => true;
    }
}
