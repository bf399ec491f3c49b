/*
 * Runs copy and compare operations for script callers. Each copy method turns the source and
 * target connection descriptions into an Operation with named string parameters and passes it to a
 * newly created runner. Before running, it adds a handler to the private cancel event that
 * forwards to that runner; the runner then runs synchronously, and the handler is removed
 * afterwards. DeepCompare instead drives a compare engine directly over two new connectors and
 * gathers every difference it reports. CancelOperation raises the event and so reaches whichever
 * runs are subscribed at that moment; with none subscribed it does nothing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using SollaRo.RazlClient.Contracts;
using SollaRo.RazlClient.Models;
using SollaRo.Razl.CommandLine;
using SollaRo.Razl.CommandLine.OperationRunners;
using SollaRo.Razl.Services;
using SollaRo.Razl.Domain.Sitecore;

namespace SollaRo.Razl.Cmdlet
{
    public class CmdletOperationRunner : ICmdletOperation
    {
        /// <summary>
        /// Multicast, so one cancel request reaches every operation subscribed on this instance.
        /// </summary>
        private EventHandler CancelOperationEvent;

        public void CancelOperation()
        {
            // Sender and args are null; DeepCompare's handler passes the null sender on to
            // RequestCancel.
            CancelOperationEvent?.Invoke(null, null);
        }

        /// <summary>
        /// CopyAll command
        /// </summary>
        public void CopyAll(IOperationLogger logger, RazlConnection source, RazlConnection target, Guid itemId, bool overwrite, bool lightningMode, bool continueOnError)
        {
            var operation = new Operation();
            // A fresh runner per call, so its CancelOperation affects only this run.
            var runner = new CopyAllRunner();
            // Install is forced to false on both connections, whatever the caller passed;
            // ReadOnly, thread counts and credentials are copied as given.
            operation.Source = new Connection()
            {
                AccessGuid = source.AccessGuid,
                Database = source.DatabaseName,
                Install = false,
                Name = source.Name,
                ReadOnly = source.ReadOnly,
                Url = source.SitecoreWebUrl,
                ReadThreads = source.ReadThreads,
                WriteThreads = source.WriteThreads,
                Credentials = source.Credentials

            };
            operation.Target = new Connection()
            {
                AccessGuid = target.AccessGuid,
                Database = target.DatabaseName,
                Install = false,
                Name = target.Name,
                ReadOnly = target.ReadOnly,
                Url = target.SitecoreWebUrl,
                ReadThreads = target.ReadThreads,
                WriteThreads = target.WriteThreads,
                Credentials = target.Credentials
            };


            // All parameter values are strings: Guid and bool go through ToString, so true becomes
            // "True".
            operation.Parameters.AddParameter("itemId", itemId.ToString());
            operation.Parameters.AddParameter("overwrite", overwrite.ToString());
            operation.Parameters.AddParameter("lightningMode", lightningMode.ToString());
            operation.Parameters.AddParameter("continueOnError", continueOnError.ToString());

            // Subscribed for this run only; the runner may run several operations in turn.
            EventHandler cancelOperation = (object o, EventArgs s) =>
            {
                runner.CancelOperation();
            };
            this.CancelOperationEvent += cancelOperation;

            // The logger is set before Run, which blocks until the copy finishes, so the cancel
            // handler stays subscribed for the whole copy.
            runner.Logger = logger;
            runner.Run(operation);
            // Removing the handler keeps later cancel requests from reaching this finished runner.
            this.CancelOperationEvent -= cancelOperation;
        }

        /// <summary>
        /// Copy History Command
        /// </summary>
        public void CopyHistory(IOperationLogger logger, RazlConnection source, RazlConnection target, DateTime from, DateTime? to, string[] includePaths, string[] excludePaths, bool lightningMode, bool permanentlyDelete, bool continueOnError)
        {
            var operation = new Operation();
            var runner = new CopyHistoryRunner();

            operation.Source = new Connection()
            {
                AccessGuid = source.AccessGuid,
                Database = source.DatabaseName,
                Install = false,
                Name = source.Name,
                ReadOnly = source.ReadOnly,
                Url = source.SitecoreWebUrl,
                ReadThreads = source.ReadThreads,
                WriteThreads = source.WriteThreads,
                Credentials = source.Credentials
            };
            operation.Target = new Connection()
            {
                AccessGuid = target.AccessGuid,
                Database = target.DatabaseName,
                Install = false,
                Name = target.Name,
                ReadOnly = target.ReadOnly,
                Url = target.SitecoreWebUrl,
                ReadThreads = target.ReadThreads,
                WriteThreads = target.WriteThreads,
                Credentials = target.Credentials
            };

            // Dates are written in the current culture's default format; "to" is left out entirely
            // when no end date is given.
            operation.Parameters.AddParameter("from", from.ToString());
            if (to.HasValue)
            {
                operation.Parameters.AddParameter("to", to.Value.ToString());
            }

            // Include and exclude paths are added directly as multi-valued parameters rather than
            // through AddParameter, which wraps one value; a null array is stored as null.
            operation.Parameters.Add(new Parameter()
            {
                Name = "include",
                Values = includePaths
            });
            operation.Parameters.Add(new Parameter()
            {
                Name = "exclude",
                Values = excludePaths
            });


            operation.Parameters.AddParameter("lightningMode", lightningMode.ToString());
            operation.Parameters.AddParameter("continueOnError", continueOnError.ToString());
            // The flag is inverted: permanentlyDelete true sends recycle "False", and false sends
            // "True".
            operation.Parameters.AddParameter("recycle", (!permanentlyDelete).ToString());

            EventHandler cancelOperation = (object o, EventArgs s) =>
            {
                runner.CancelOperation();
            };
            this.CancelOperationEvent += cancelOperation;

            runner.Logger = logger;
            runner.Run(operation);
            this.CancelOperationEvent -= cancelOperation;
        }

        /// <summary>
        /// Copy one item
        /// </summary>
        public void CopyItem(IOperationLogger logger, RazlConnection source, RazlConnection target, Guid itemId)
        {
            var operation = new Operation();
            var runner = new CopyItemRunner();

            operation.Source = new Connection()
            {
                AccessGuid = source.AccessGuid,
                Database = source.DatabaseName,
                Install = false,
                Name = source.Name,
                ReadOnly = source.ReadOnly,
                Url = source.SitecoreWebUrl,
                ReadThreads = source.ReadThreads,
                WriteThreads = source.WriteThreads,
                Credentials = source.Credentials
            };
            operation.Target = new Connection()
            {
                AccessGuid = target.AccessGuid,
                Database = target.DatabaseName,
                Install = false,
                Name = target.Name,
                ReadOnly = target.ReadOnly,
                Url = target.SitecoreWebUrl,
                ReadThreads = target.ReadThreads,
                WriteThreads = target.WriteThreads,
                Credentials = target.Credentials
            };

            // Only the item id is sent; no overwrite or error-handling flags apply to a
            // single-item copy.
            operation.Parameters.AddParameter("itemId", itemId.ToString());

            EventHandler cancelOperation = (object o, EventArgs s) =>
            {
                runner.CancelOperation();
            };
            this.CancelOperationEvent += cancelOperation;

            runner.Logger = logger;
            runner.Run(operation);
            this.CancelOperationEvent -= cancelOperation;
        }

        /// <summary>
        /// Copy Version Command
        /// </summary>
        public void CopyVersion(IOperationLogger logger, RazlConnection source, RazlConnection target, Guid itemId, string languageId, int? versionNum, int? targetVersionNum, string targetLanguageId, bool removeVersion, string versionType)
        {
            var operation = new Operation();
            var runner = new CopyVersionRunner();

            operation.Source = new Connection()
            {
                AccessGuid = source.AccessGuid,
                Database = source.DatabaseName,
                Install = false,
                Name = source.Name,
                ReadOnly = source.ReadOnly,
                Url = source.SitecoreWebUrl,
                ReadThreads = source.ReadThreads,
                WriteThreads = source.WriteThreads,
                Credentials = source.Credentials
            };
            operation.Target = new Connection()
            {
                AccessGuid = target.AccessGuid,
                Database = target.DatabaseName,
                Install = false,
                Name = target.Name,
                ReadOnly = target.ReadOnly,
                Url = target.SitecoreWebUrl,
                ReadThreads = target.ReadThreads,
                WriteThreads = target.WriteThreads,
                Credentials = target.Credentials
            };

            // languageId is added even when null or empty.
            operation.Parameters.AddParameter("itemId", itemId.ToString());
            operation.Parameters.AddParameter("languageId", languageId);
            // An explicit versionNum is always sent; without it and without versionType,
            // folderType is "All"; a non-empty versionType becomes folderType. So versionNum 3
            // with a versionType sends both versionNum and that folderType, while neither sends
            // only folderType "All".
            if (versionNum.HasValue)
            {
                operation.Parameters.AddParameter("versionNum", versionNum.Value.ToString());
            }
            else if (string.IsNullOrEmpty(versionType))
            {
                operation.Parameters.AddParameter("folderType", "All");
            }
            if (targetVersionNum.HasValue)
            {
                operation.Parameters.AddParameter("targetVersionNum", targetVersionNum.Value.ToString());
            }
            // removeVersion is always sent, as "True" or "False"; targetVersionNum and
            // targetLanguageId only when given.
            operation.Parameters.AddParameter("removeVersion", removeVersion.ToString());
            if (!string.IsNullOrEmpty(versionType))
            {
                operation.Parameters.AddParameter("folderType", versionType);
            }
            if (!string.IsNullOrEmpty(targetLanguageId))
            {
                operation.Parameters.AddParameter("targetLanguageId", targetLanguageId);
            }

            EventHandler cancelOperation = (object o, EventArgs s) =>
            {
                runner.CancelOperation();
            };
            this.CancelOperationEvent += cancelOperation;
            runner.Logger = logger;
            runner.Run(operation);
            this.CancelOperationEvent -= cancelOperation;
        }

        /// <summary>
        /// Compares the item with this id in the source database against the target and returns
        /// each difference reported; an empty list means none were found.
        /// </summary>
        public IEnumerable<DeepCompareResult> DeepCompare(IOperationLogger logger, RazlConnection source, RazlConnection target, Guid itemId)
        {
            // The engine is built with this CancelManager, so the event handler turns a cancel
            // request into RequestCancel on it.
            var cancelMgr = new CancelManager();
            EventHandler cancelOperation = (object s, EventArgs a) => cancelMgr.RequestCancel(s);
            this.CancelOperationEvent += cancelOperation;
            // Each reported difference is queued as it arrives, with its id, path and state
            // translated to the public CompareState.
            var foundItems = new ConcurrentQueue<DeepCompareResult>();
            var deepCompare = new Razl.CompareEngine.DeepCompareEngine(cancelMgr, logger);

            deepCompare.DeepCompareDifferenceFound += (object sender, Razl.CompareEngine.DeepCompareDifferenceFoundEventArgs args) =>
             {
                 foundItems.Enqueue(new DeepCompareResult()
                 {
                     ItemId = args.ItemId,
                     Path = args.Path,
                     CompareState = TranslateCompareState(args.CompareState)
                 });
             };


            //Create and initialize two connectors
            var src = CreateConnectionFactory();
            // Each side gets its own connector from the factory, each with its own CancelManager,
            // so cancelling the compare goes through cancelMgr held by the engine.
            src.InitConnector(source.SitecoreWebUrl, null, source.AccessGuid, source.ReadOnly, source.Credentials);

            var tgt = CreateConnectionFactory();
            tgt.InitConnector(target.SitecoreWebUrl, null, target.AccessGuid, target.ReadOnly, target.Credentials);

            // Blocks until the compare ends; the queue is then copied to a list, so the caller
            // gets a fixed result rather than a live sequence.
            deepCompare.DeepCompareItem(itemId, src, source.DatabaseName, tgt, target.DatabaseName);
            this.CancelOperationEvent -= cancelOperation;

            return foundItems.ToList();
        }

        /// <summary>
        /// The left side is the source and the right side the target; any value with no case maps
        /// to Unknown.
        /// </summary>
        private CompareState TranslateCompareState(Razl.ViewModel.ItemCompareState compareState)
        {
            switch (compareState)
            {
                case Razl.ViewModel.ItemCompareState.Unknown:
                    return CompareState.Unknown;
                case Razl.ViewModel.ItemCompareState.LeftDisconnected:
                    return CompareState.SourceDisconnected;
                case Razl.ViewModel.ItemCompareState.RightDisconnected:
                    return CompareState.TargetDisconnected;
                case Razl.ViewModel.ItemCompareState.LeftMissing:
                    return CompareState.SourceMissing;
                case Razl.ViewModel.ItemCompareState.RightMissing:
                    return CompareState.TargetMissing;
                case Razl.ViewModel.ItemCompareState.Same:
                    return CompareState.Same;
                case Razl.ViewModel.ItemCompareState.MovedOnRight:
                    return CompareState.MovedOnTarget;
                case Razl.ViewModel.ItemCompareState.MovedOnLeft:
                    return CompareState.MovedOnSource;
                case Razl.ViewModel.ItemCompareState.Different:
                    return CompareState.Different;
                default:
                    return CompareState.Unknown;
            }
        }

        /// <summary>
        /// Internal and assignable, so code in the same assembly can replace how connectors are
        /// made; by default each call builds a new connector with its own CancelManager and
        /// ScriptingDispatcher.
        /// </summary>
        internal Func<ISitecoreConnector> CreateConnectionFactory = () => { return new DomainImpl.Sitecore.SitecoreConnectorImpl(new CancelManager(), new ScriptingDispatcher()); };

    }
}
