/*
 * Operation logger that forwards every message to the shared Log from Utility. Fatal errors go out
 * at error level and verbose messages at info level, so neither has a level of its own. Format
 * variants pass format and arguments through unchanged, and Progress is only stored, never logged.
 */
using System;
using SollaRo.RazlClient.Contracts;
using static SollaRo.Razl.Support.Utility;

namespace SollaRo.Razl.CommandLine
{
    class RazlCommandLineLogger : IOperationLogger
    {

        public int Progress { get; set; }


        public void Error(string message, Exception ex)
        {
            Log.Error(message, ex);
        }

        public void Error(string message)
        {
            Log.Error(message);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            Log.ErrorFormat(format, args);
        }

        public void FatalError(string message)
        {
            Log.Error(message);
        }

        public void Info(string logMessage)
        {
            Log.Info(logMessage);
        }

        public void Verbose(string logMessage)
        {
            Log.Info(logMessage);
        }

        public void VerboseFormat(string format, params object[] args)
        {
            Log.InfoFormat(format, args);
        }
    }
}
