/*
 * Walks the item tree below one starting item on two connections at once, one thread per side, and
 * reports items that differ or exist on only one side. Both walks share one dictionary keyed by
 * item id: the first walk to see an id records its details, and the second compares against them
 * and removes the entry. Whatever is left after both threads end was seen by one side only and is
 * reported as missing on the other. Cancellation, a failed walk or Dispose set a shared abort flag
 * that each walk checks between requests. DeepCompareItem blocks until both threads end and
 * rethrows a walk's exception, but Different results and status updates are raised on the walk
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using SollaRo.RazlClient;
using SollaRo.RazlClient.Contracts;

namespace SollaRo.Razl.CompareEngine
{
    class DeepCompareEngine : IDisposable
    {
        /// <summary>
        /// Items seen by exactly one walk so far; the walks touch it only under
        /// _foundCompareItemDetailsLock, and DeepCompareItem reads it only after both threads have
        /// joined.
        /// </summary>
        private Dictionary<Guid, CompareItemDetails> _foundCompareItemDetails = new Dictionary<Guid, CompareItemDetails>();

        /// <summary>
        /// The fields the two sides are matched on, plus the side that recorded the entry and the
        /// path used when it is reported.
        /// </summary>
        class CompareItemDetails
        {
            public Side Side { get; set; }
            public Guid ParentId { get; set; }
            public string Name { get; set; }
            public string Path { get; set; }
            public uint? ItemCrc { get; set; }
            public Guid TemplateId { get; set; }
        }

        private object _foundCompareItemDetailsLock = new object();
        private System.Threading.Thread _leftSearchThread;
        private System.Threading.Thread _rightSearchThread;
        /// <summary>
        /// Shared stop flag, written by the cancel handler, a failing walk or Dispose, and read by
        /// both walks before and after each fetch.
        /// </summary>
        private bool _abortSearch = false;
        private CancelManager _cancelManager;
        /// <summary>
        /// Visits by both walks together, incremented atomically; an item present on both sides
        /// counts twice.
        /// </summary>
        private int _itemCompareCount = 0;
        /// <summary>
        /// Set by a failing walk; if both walks fail, the value written last is the one rethrown.
        /// </summary>
        private Exception _walkException;

        private readonly IOperationLogger _logger;

        public DeepCompareEngine(CancelManager cancelManager)
        {
            _cancelManager = cancelManager;
        }

        /// <summary>
        /// As above, also telling the logger (a cmdlet's) which items the walks descend into.
        /// </summary>
        public DeepCompareEngine(CancelManager cancelManager, IOperationLogger logger) : this(cancelManager)
        {
            _logger = logger;
        }

        /// <summary>
        /// Starts both walks, waits for them, then raises LeftMissing or RightMissing for every
        /// entry still in the dictionary; Different results have already been raised during the
        /// walks.
        /// </summary>
        public void DeepCompareItem(Guid startingItemId, ISitecoreConnector leftConnector, string leftDatabase, ISitecoreConnector rightConnector, string rightDatabase)
        {
            EventHandler cancelHandler = (sender, args) =>
            {
                _abortSearch = true;
            };

            _cancelManager.Cancelling += cancelHandler;

            _leftSearchThread = new System.Threading.Thread(() =>
            {
                DeepCompareWorker(startingItemId, Side.Left, leftConnector, leftDatabase);
            });


            _rightSearchThread = new System.Threading.Thread(() =>
            {
                DeepCompareWorker(startingItemId, Side.Right, rightConnector, rightDatabase);
            });

            _leftSearchThread.Name = "Left Deep Compare Thread";
            _rightSearchThread.Name = "Right Deep Compare Thread";

            _leftSearchThread.Start();
            _rightSearchThread.Start();

            // The cancel handler is removed only after both threads end, so cancelling stops the
            // walks for their whole run.
            WaitForCompletion();
            _cancelManager.Cancelling -= cancelHandler;

            // A walk that failed fails the compare on the calling thread.
            if (_walkException != null)
                ExceptionDispatchInfo.Capture(_walkException).Throw();

            // After an abort the dictionary also holds items the other walk simply had not reached
            // yet, so missing items are reported only for a finished compare.
            if (!_abortSearch)
            {
                foreach (var foundItemDetail in _foundCompareItemDetails)
                {
                    // An entry recorded only by the left walk is missing on the right, and one
                    // recorded only by the right walk is missing on the left.
                    OnDifferenceFound(foundItemDetail.Key, foundItemDetail.Value.Path, foundItemDetail.Value.Side == Side.Left ? ItemCompareState.RightMissing : ItemCompareState.LeftMissing);
                }
            }
        }

        /// <summary>
        /// Thread body; catching here keeps a walk's exception from going unhandled on its own
        /// thread and hands it to DeepCompareItem instead.
        /// </summary>
        private void DeepCompareWorker(Guid startingItemId, Side side, ISitecoreConnector connector, string database)
        {
            Utility.Log.Info("Deep Compare Start " + side);

            try
            {
                CompareChildItemDetails(startingItemId, side, connector, database);
            }
            catch (Exception ex)
            {
                // Kept for the calling thread, and the other walk is stopped.
                _walkException = ex;
                _abortSearch = true;
            }

            Utility.Log.Info("Deep Compare end" + side);
        }

        /// <summary>
        /// Depth first: fetches the direct children of itemId on one side, matches them against the
        /// other walk under the lock, then descends into each child with children. Example: the
        /// left walk records X named "A"; the right walk later gets X named "B", raises Different
        /// with the stored left path and removes X.
        /// </summary>
        private void CompareChildItemDetails(Guid itemId, Side side, ISitecoreConnector connector, string database)
        {
            if (_abortSearch) { return; }

            var items = connector.GetItems(database, itemId);

            // Checked again because the fetch can take long and the abort may have been set
            // meanwhile; a null result ends just this branch.
            if (_abortSearch || items == null) { return; }

            lock (_foundCompareItemDetailsLock)
            {
                foreach (var item in items)
                {
                    if (_foundCompareItemDetails.ContainsKey(item.Id))
                    {
                        var foundItem = _foundCompareItemDetails[item.Id];

                        // Name, parent, template and CRC are compared; a change in any one is
                        // reported as Different.
                        if (item.Name != foundItem.Name || item.ParentId != foundItem.ParentId || item.TemplateId != foundItem.TemplateId || item.ItemCrc != foundItem.ItemCrc)
                        {
                            // Either way the path reported is the left side's.
                            OnDifferenceFound(item.Id, (side == Side.Left) ? item.Path : foundItem.Path, ItemCompareState.Different);
                        }

                        // Removed once both sides have seen the id, matched or not, so only
                        // one-sided items remain at the end.
                        _foundCompareItemDetails.Remove(item.Id);
                    }
                    else
                    {
                        _foundCompareItemDetails.Add(item.Id, new CompareItemDetails
                        {
                            ItemCrc = item.ItemCrc,
                            Name = item.Name,
                            ParentId = item.ParentId,
                            Path = item.Path,
                            Side = side,
                            TemplateId = item.TemplateId
                        });
                    }
                }
            }

            // Descending happens outside the lock, so the other walk can record its items while
            // this one waits on its connector.
            foreach (var item in items)
            {
                if (_abortSearch) { return; }

                var itemCompareCount = Interlocked.Increment(ref _itemCompareCount);
                // Reported every 20 visits and halved to count pairs once, e.g. count 40 shows
                // "Deep Compared 20 items".
                if (itemCompareCount % 20 == 0)
                {
                    OnStatusChange("Deep Compared {0} items".Formatted(itemCompareCount / 2));
                }

                if (item.HasChildren)
                {
                    Utility.Log.InfoFormat("Descending into {0} on {1}", item.Path, side);
                    _logger?.VerboseFormat("Descending into {0} on {1}", item.Path, side);
                    CompareChildItemDetails(item.Id, side, connector, database);
                }
            }
        }

        #region StatusChange
        /// <summary>
        /// Handler to raise when the engine needs to update a status line in the UI.
        /// </summary>
        public event SollaRo.Razl.ViewModel.StatusHandler StatusChange;

        /// <summary>
        /// Handle raising the StatusChange Event Handler
        /// </summary>
        /// <param name="message">The status message to raise</param>
        protected void OnStatusChange(string message)
        {
            // Copied to a local so a handler removed between the null check and the call is not
            // invoked through a null field.
            SollaRo.Razl.ViewModel.StatusHandler evl = StatusChange;
            if (evl != null)
                evl(this, new SollaRo.Razl.ViewModel.StatusEventArgs(message));
        }
        #endregion

        #region DeepCompareDifferenceFound
        /// <summary>
        /// Handler to raise when the deep compare finds a difference between the two sides.
        /// </summary>
        public event DeepCompareDifferenceFoundHandler DeepCompareDifferenceFound;

        /// <summary>
        /// Handle raising the DeepCompareDifferenceFound Event Handler
        /// </summary>
        /// <param name="itemId">The id of the item that differs</param>
        /// <param name="path">The path of the item that differs</param>
        /// <param name="compareState">The kind of difference found</param>
        protected void OnDifferenceFound(Guid itemId, string path, ItemCompareState compareState)
        {
            DeepCompareDifferenceFoundHandler evl = DeepCompareDifferenceFound;
            if (evl != null)
                evl(this, new DeepCompareDifferenceFoundEventArgs { CompareState = compareState, Path = path, ItemId = itemId});
        }
        #endregion
        /// <summary>
        /// Stops both walks and waits for them; threads not yet created are skipped.
        /// </summary>
        public void Dispose()
        {
            _abortSearch = true;
            WaitForCompletion();
        }

        /// <summary>
        /// Joins left, then right; a compare that never started has null threads and returns at
        /// once.
        /// </summary>
        private void WaitForCompletion()
        {
            if (_leftSearchThread != null)
            {
                _leftSearchThread.Join();
            }

            if (_rightSearchThread != null)
            {
                _rightSearchThread.Join();
            }
        }
    }
}
