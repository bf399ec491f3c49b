/*
 * Receives progress and messages from operations at verbose, info, error and fatal levels. The
 * Format variants take composite format arguments.
 */
using System;

namespace SollaRo.RazlClient.Contracts
{
    public interface IOperationLogger
    {
        int Progress { get; set; }
        void Verbose(string logMessage);
        void Info(string logMessage);
        void ErrorFormat(string format, params object[] args);
        void Error(string message, Exception ex);
        void VerboseFormat(string format, params object[] args);
        void Error(string message);
        void FatalError(string msg);
    }
}
