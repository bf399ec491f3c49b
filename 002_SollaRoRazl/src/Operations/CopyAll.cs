/*
 * Copies an item and its whole subtree from a source connection to a target connection, and when
 * overwriting also removes target items that the source lacks. Execute runs the base operation and
 * then feeds the root into three producer–consumer pipelines. Read workers list each item's
 * children and route each one to the write queue (copy), the delete queue (remove from target) or
 * back to the read queue (descend). Write workers hold back any item whose parent ID is not yet in
 * the shared processed set, so parents reach the target before their children, and they mark each
 * finished item as processed. Each queue starts workers on demand up to a cap, and workers exit
 * after a second without work; the caller waits for the read, write and delete pools in that
 * order, then reports the first recorded worker error.
 */
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using SollaRo.RazlClient.Services;
using SollaRo.RazlClient;

namespace SollaRo.Razl.Operations
{
    /// <summary>
    /// One instance holds the queues, locks and shared counters for a run; the queues and processed
    /// set are recreated at the start of each concurrent copy.
    /// </summary>
    class CopyAll : ItemOperationBase
    {
        /// <summary>
        /// Base retry budget: the read and write retry counters are refilled to this times the
        /// pool's thread cap, e.g. 2 × 4 read threads = 8.
        /// </summary>
        const int NUM_RETRIES = 2;
        ObservableCollection<Inline> _description;
        /// <summary>
        /// Running total of progress points, kept as a float so fractional shares from deep trees
        /// accumulate; it is rounded up only when pushed to Progress.
        /// </summary>
        float _currentProgress = 0;
        /// <summary>
        /// Fixed cap on concurrent delete workers; the read and write caps come from the connection
        /// details instead.
        /// </summary>
        const int DELETE_QUEUE_THREADS = 2;
        /// <summary>
        /// Adding to queue event
        /// </summary>
        private AutoResetEvent _addToReadQueueEvent = new AutoResetEvent(false);
        //Add threadpool of single thread tasks
        private ConcurrentQueue<QueueItemProperties> _readQueue;
        /// <summary>
        /// Worker tasks started for the read queue; finished ones stay listed until
        /// WaitForCompletion prunes them, which is why AddToReadQueue counts only unfinished tasks.
        /// </summary>
        private IList<Task> _readQueueTasks = new List<Task>();
        /// <summary>
        /// Guards _readQueueTasks, which adders append to and the waiter snapshots and prunes from
        /// different threads.
        /// </summary>
        private object _readQueueListLock = new object();
        /// <summary>
        /// First fatal read-worker error when ContinueOnError is off; it is shown to the user after
        /// all pools finish.
        /// </summary>
        private Exception _readQueueException;
        /// <summary>
        /// Shared by all read workers: each loop pass refills it and each caught failure decrements
        /// it.
        /// </summary>
        private int _readQueueRetryErrorCount = NUM_RETRIES;

        /// <summary>
        /// Adding to queue event
        /// </summary>  
        private AutoResetEvent _addToWriteQueueEvent = new AutoResetEvent(false);
        /// <summary>
        /// Items whose children have been listed and that now need copying to the target.
        /// </summary>
        private ConcurrentQueue<QueueItemProperties> _writeQueue;
        private IList<Task> _writeQueueTasks = new List<Task>();
        /// <summary>
        /// Holds IDs already written or skipped as unchanged, plus the root's parent; a write
        /// worker holds back any item whose parent is missing here. Guarded by _writeQueueListLock.
        /// </summary>
        private HashSet<Guid> _processedItemIds;
        /// <summary>
        /// Guards _writeQueueTasks, _processedItemIds and _preventDuplicateItems; because C# locks
        /// are reentrant, write workers can call AddToWriteQueue while holding it.
        /// </summary>
        private object _writeQueueListLock = new object();
        private Exception _writeQueueException;
        /// <summary>
        /// Shared by all write workers and handled like _readQueueRetryErrorCount, scaled by
        /// WriteThreads.
        /// </summary>
        private int _writeQueueRetryErrorCount = NUM_RETRIES;

        /// <summary>
        /// Protect against duplicate processed items
        /// </summary>
        private HashSet<Guid> _preventDuplicateItems = new HashSet<Guid>();
        /// <summary>
        /// Target items to remove; filled by read workers, and only when Overwrite is set.
        /// </summary>
        private ConcurrentQueue<QueueItemProperties> _deleteQueue;
        /// <summary>
        /// Adding to queue event
        /// </summary>  
        private AutoResetEvent _addToDeleteQueueEvent = new AutoResetEvent(false);
        private IList<Task> _deleteQueueTasks = new List<Task>();
        private object _deleteQueueListLock = new object();
        private Exception _deleteQueueException;

        /// <summary>
        /// Serializes changes to _currentProgress and _lastReadQueueCount coming from read and
        /// write workers.
        /// </summary>
        private object _progressLock = new object();

        /// <summary>
        /// Read-queue length seen by the previous UpdateProgress call; starting at -1 means the
        /// first call never triggers the catch-up boost, since a queue count is never below zero.
        /// </summary>
        private int _lastReadQueueCount = -1;

        public CopyAll(ISitecoreItemPair owner, string itemPath, Guid itemId, Side side, bool overwrite)
            : base(owner, itemPath, itemId, side)
        {
            this.Overwrite = overwrite;
        }

        /// <summary>
        /// True removes target children that are absent from the source; false merges, leaving
        /// extra target items in place.
        /// </summary>
        public bool Overwrite { get; private set; }

        /// <summary>
        /// When set, per-item failures are logged and skipped; when clear, they propagate or cancel
        /// the run.
        /// </summary>
        public bool ContinueOnError { get; internal set; }

        public override ObservableCollection<Inline> Description
        {
            get
            {
                // Built on first read and cached, e.g. "Copy with merge /a/b, all missing parents
                // and all child items from X to Y", with the path and both connection names in
                // bold.
                if (_description == null)
                {
                    _description = new ObservableCollection<Inline>();
                    _description.Add(new Run(string.Format("Copy with {0} ", this.Overwrite ? "overwrite" : "merge")));
                    _description.Add(new Bold(new Run(this.ItemPath)));
                    _description.Add(new Run(", all missing parents"));
                    _description.Add(new Run(" and all child items from "));
                    _description.Add(new Bold(new Run(this.SourceConnectionDetails.Name)));
                    _description.Add(new Run(" to "));
                    _description.Add(new Bold(new Run(this.TargetConnectionDetails.Name)));
                }

                return _description;
            }
        }

        public override void Execute(IThreadDispatcher dispatcher)
        {
            try
            {
                // The base step runs before any copying; if it fails, the whole subtree copy is
                // abandoned, silently apart from a log entry when ContinueOnError is set.
                base.Execute(dispatcher);
            }
            catch (Exception ex)
            {
                if (this.ContinueOnError)
                {
                    Utility.Log.ErrorFormat("CopyAll encountered error {0} copying item {1}.", ex.Message, ItemPath);
                    return;
                }
                else
                    throw;
            }

            // Every log line written during the copy falls inside this wrapper's scope, which is
            // tagged with the item, both connections and the mode.
            using (new LoggingWrapper("CopyAll", new { ItemId, ItemPath, Source = SourceConnectionDetails.Name, Target = TargetConnectionDetails.Name, Overwrite }))
            {
                OnStatusChange(Strings.STATUS_Operation_CopyAll_Started.Formatted(ItemId, ItemPath, SourceConnectionDetails.Name, TargetConnectionDetails.Name, Overwrite));

                Stopwatch s = new Stopwatch();
                s.Start();

                // Blocks until the read, write and delete pools drain or the run is cancelled, so
                // the timing below covers the whole concurrent copy.
                ConcurrentCopyItemAndChildren(dispatcher, ItemId);

                s.Stop();
                Utility.Log.Info("CopyAll TIME TAKEN {0} milliseconds".Formatted(s.ElapsedMilliseconds));
                OnStatusChange(Strings.STATUS_Operation_CopyAll_Finished.Formatted(ItemId, ItemPath, SourceConnectionDetails.Name, TargetConnectionDetails.Name, Overwrite));
            }
        }

        /// <summary>
        /// Depth-first, single-threaded variant: copies this item unless skipItemCopy is set,
        /// recurses into each source child with an equal slice of [startRange, endRange), and then,
        /// with Overwrite, deletes target children absent from the source. hasChildren comes from
        /// the target's copy of the item and lets the delete pass be skipped; children get false
        /// for it when LightningMode is off or the target lacks them.
        /// </summary>
        private void CopyItemAndChildren(IThreadDispatcher dispatcher, Guid parentId, Guid itemId, string path, float startRange, float endRange, bool skipItemCopy = false, bool hasChildren = true)
        {
            if (this.Cancelled)
                return;

            if (!skipItemCopy)
            {
                Utility.Log.Info("CopyAll Processing {0}".Formatted(path));
                OnStatusChange(Strings.STATUS_Operation_CopyAll_Moving.Formatted(path));

                // The pair view and CopyItem are built through ViewDispatch at idle priority; both
                // sides of the pair use the same parent ID and path.
                ItemOperationBase copyItem = null;
                dispatcher.ViewDispatch(() =>
                {
                    ISitecoreItemPair itemPair = new SitecoreItemPairView()
                    {
                        LeftParentId = parentId,
                        LeftPath = path,
                        ItemId = itemId,
                        RightParentId = parentId,
                        RightPath = path
                    };

                    copyItem = new CopyItem(itemPair, path, itemId, this.Side);
                }, DispatcherPriority.ApplicationIdle);
                if (this.Cancelled)
                    return;


                (copyItem as CopyItem).SkipParentCheck = true;
                // The child operation reuses this operation's connections and their details
                // instead of receiving its own.
                copyItem.SourceConnection = this.SourceConnection;
                copyItem.TargetConnection = this.TargetConnection;
                copyItem.SourceConnectionDetails = this.SourceConnectionDetails;
                copyItem.TargetConnectionDetails = this.TargetConnectionDetails;

                // Status messages from each child copy are re-raised as this operation's own
                // status.
                copyItem.StatusChange += (sender, args) =>
                {
                    OnStatusChange(args.Message);
                };

                try
                {
                    ExecuteOperation(copyItem, dispatcher);
                }
                catch (Exception ex)
                {
                    if (this.ContinueOnError)
                        Utility.Log.ErrorFormat("CopyAll encountered error {0} copying item {1}.", ex.Message, path);
                    else
                        throw;
                }
                
                if (this.Cancelled)
                    return;
            }
            else
            {
                Utility.Log.Info("Skipping {0}".Formatted(path));
                OnStatusChange(Strings.STATUS_Operation_CopyAll_Skipping.Formatted(path));
            }

            // hasErrored blocks the delete pass when listing the children failed, so an empty
            // child list is not read as "delete every target child".
            bool hasErrored = false;
            IEnumerable<ItemProperties> sourceItemProperties = new List<ItemProperties>();
            try
            {
                sourceItemProperties = SourceConnection.GetItems(SourceConnectionDetails.DatabaseName, itemId);
            }
            catch (Exception ex)
            {
                if (this.ContinueOnError)
                {
                    hasErrored = true;
                    Utility.Log.ErrorFormat("CopyAll encountered error {0} copying item {1}.", ex.Message, path);
                }
                else
                    throw;
            }
            // With no children, count is 0 and delta is not a finite number, but the loop below
            // then never runs, so delta goes unused.
            var count = sourceItemProperties.Count();
            // Each child gets an equal slice of the range: with 0–100 and 4 children, delta is 25
            // and the third child (index 2) covers 50–75.
            float delta = (endRange - startRange) / count;
            int index = 0;
            List<Guid> sourceIds = new List<Guid>();

            Dictionary<Guid, ItemProperties> targetItemProperties = null;
            // In LightningMode the target copies of all children are fetched in a single call and
            // keyed by ID, so each child can be compared without its own request; after a
            // swallowed error the map is empty and every child is copied.
            if (LightningMode)
            {
                if (!sourceItemProperties.Any())
                {
                    targetItemProperties = new Dictionary<Guid, ItemProperties>();
                }
                else
                {
                    Utility.Log.Info("CopyAll processing children of {0}".Formatted(path));
                    var properties = new List<ItemProperties>();
                    try
                    {
                        properties =
                            TargetConnection.GetMultipleItemProperties(
                                TargetConnectionDetails.DatabaseName,
                                sourceItemProperties.Select(i => i.Id).ToArray()).ToList();
                    }
                    catch (Exception ex)
                    {
                        if (this.ContinueOnError)
                        {
                            Utility.Log.ErrorFormat("CopyAll encountered error {0} copying item {1}.", ex.Message, path);
                        }
                        else throw;
                    }
                    targetItemProperties = properties.ToDictionary(ip => ip.Id, ip => ip);
                }
            }
            else
                Utility.Log.Info("CopyAll processing children of {0}".Formatted(path));

            foreach (var child in sourceItemProperties)
            {
                if (this.Cancelled)
                    return;

                sourceIds.Add(child.Id);

                float start = startRange + index * delta;
                float end = start + delta;
                base.Progress = (int)start;
                
                bool skipCopy = false;
                bool currentHasChildren = false;

                // 7.1 Update - if item is the same, skip the copy so that we do not have to check children on targets
                if (LightningMode && targetItemProperties.ContainsKey(child.Id))
                {
                    // A child is skipped only when CRC, name, template and parent all match; the
                    // target's HasChildren flag still decides whether its recursion runs a delete
                    // pass.
                    var targetItemProps = targetItemProperties[child.Id];
                    if (targetItemProps.ItemCrc == child.ItemCrc &&
                        targetItemProps.Name == child.Name &&
                        targetItemProps.TemplateId == child.TemplateId &&
                        targetItemProps.ParentId == child.ParentId)
                        skipCopy = true;
                    currentHasChildren = targetItemProps.HasChildren;
                }

                // The recursion carries the child's slice, so progress moves forward through the
                // tree as children finish.
                CopyItemAndChildren(dispatcher, itemId, child.Id, path + "/" + child.Name, start, end, skipCopy, currentHasChildren);

                if (this.Cancelled)
                    return;

                base.Progress = (int)end;
                index++;
            }

            if (this.Overwrite && hasChildren && !hasErrored)
            {
                // Target children are listed again, and any whose ID was not among the source
                // children is removed; the removals run in parallel, and each one checks Cancelled
                // first.
                var src = TargetConnection.GetItems(TargetConnectionDetails.DatabaseName, itemId);
                // Parallelize deletes
                Parallel.ForEach(src,
                (childItem) =>
                {
                    if (this.Cancelled)
                        return;

                    if (!sourceIds.Contains(childItem.Id))
                    {
                        Utility.Log.Info("CopyAll Processing {0} Deleting".Formatted(childItem.Path));
                        OnStatusChange(Strings.STATUS_Operation_CopyAll_Deleting_Item.Formatted(childItem.Name, path));

                        TargetConnection.RemoveItem(TargetConnectionDetails.DatabaseName, childItem.Id, true);
                    }
                });
            }
        }

        #region Threaded Copy operations

        /// <summary>
        /// Enqueuing before the worker check means a worker started here has an item waiting; Set
        /// then wakes one worker blocked in its 500 ms wait.
        /// </summary>
        private void AddToReadQueue(IThreadDispatcher dispatcher, QueueItemProperties item)
        {
            _readQueue.Enqueue(item);

            // The count is taken under the lock, so two callers cannot both start a worker past
            // the ReadThreads cap and no caller reads the list while another adds to it. Only
            // tasks not yet completed count toward the cap.
            lock (_readQueueListLock)
            {
                if (_readQueueTasks.Where(t => !t.IsCompleted).Count() < SourceConnectionDetails.ReadThreads)
                {
                    _readQueueTasks.Add(Task.Factory.StartNew(() => ProcessReadQueue(dispatcher)));
                }
            }

            _addToReadQueueEvent.Set();
        }

        /// <summary>
        /// Read worker: keeps dequeuing while the queue has items or an item was taken within the
        /// last second, then exits; AddToReadQueue starts new workers when work arrives later.
        /// </summary>
        private void ProcessReadQueue(IThreadDispatcher dispatcher)
        {
            DateTime lastEntryChange = DateTime.Now;
            QueueItemProperties item = null;
            try
            {
                while (DateTime.Now.Subtract(lastEntryChange).TotalSeconds < 1 || _readQueue.Any())
                {
                    if (this.Cancelled)
                        break;

                    if (_readQueue.TryDequeue(out item))
                    {
                        Utility.Log.Info("CopyAll READ Processing {0}".Formatted(item.ItemProperties.Path));
                        ProcessItemChildren(dispatcher, item);
                        lastEntryChange = DateTime.Now;
                    }
                    // Refilled on every pass of any read worker, so the budget only runs out when
                    // failures pile up with no passes between them.
                    _readQueueRetryErrorCount = NUM_RETRIES * SourceConnectionDetails.ReadThreads;
                    // The wait also happens after a successful dequeue, so each pass may pause up
                    // to half a second unless a new item signals the event.
                    _addToReadQueueEvent.WaitOne(500);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends this worker's loop; the held item is requeued for another
                // try, or the run is cancelled unless ContinueOnError is set.
                Utility.Log.Error(Strings.ERROR_ProcessingReadQueue, ex);
                // Post-decrement compares the value before subtracting, so giving up happens on a
                // failure that finds the counter already at 0, or when no item was dequeued.
                if (_readQueueRetryErrorCount-- == 0 || item == null)
                {
                    if (!ContinueOnError)
                    {
                        _readQueueException = ex;
                        Cancelled = true;
                    }
                }
                else
                {
                    Utility.Log.Info(Strings.STATUS_RetryingCopyOperation);
                    // Requeueing can start a fresh worker in place of this one, which exits after
                    // the catch.
                    AddToReadQueue(dispatcher, item);
                }
            }
        }

        /// <summary>
        /// Lists an item's source children and routes each one: to the write queue if it must be
        /// copied, to the read queue if it has children of its own, and, with Overwrite,
        /// target-only items to the delete queue.
        /// </summary>
        private void ProcessItemChildren(IThreadDispatcher dispatcher, QueueItemProperties item)
        {
            try
            {
                var sourceChildren = SourceConnection.GetItems(SourceConnectionDetails.DatabaseName, item.ItemProperties.Id).ToList();

                // A childless item ends here with no progress credit and no deletes.
                if (!sourceChildren.Any())
                    return;

                // Splits the item's share among its children plus one: 100 points with 3 children
                // gives 25, so each child carries 25 as its read share and 12.5 as its write
                // share, and this call credits 12.5 itself.
                var percentCompletion = item.ItemCompletePercent / (sourceChildren.Count() + 1);

                IEnumerable<ItemProperties> targetItems = null;
                // Target children are needed for the Overwrite delete diff and for LightningMode
                // CRC checks; when neither mode applies, targetItems stays null and nothing below
                // reads it.
                if (Overwrite || LightningMode) // 7.1 Update - get target items to prevent copy
                {
                    targetItems = TargetConnection.GetItems(TargetConnectionDetails.DatabaseName, item.ItemProperties.Id).ToList();
                }

                if (this.Overwrite)
                {
                    // IDs present on the target but not under this source item are queued for
                    // removal; the delete worker still checks the source before removing.
                    foreach (var deleteId in targetItems.Select(x => x.Id).Except(sourceChildren.Select(x => x.Id)))
                    {
                        AddToDeleteQueue(dispatcher,
                            new QueueItemProperties()
                            {
                                ItemProperties = targetItems.FirstOrDefault(x => x.Id == deleteId),
                                ItemCompletePercent = 0
                            });
                    }
                }

                // 7.1 Update - lightning mode pre parse children
                Dictionary<Guid, ItemProperties> targetItemsById = null;
                if (this.LightningMode)
                {   
                    targetItemsById = targetItems.ToDictionary(k => k.Id, v => v);
                }

                // An item that lists itself among its own children is excluded, so it is not
                // queued under itself.
                foreach (var child in sourceChildren.Where(i => i.Id != item.ItemProperties.Id))
                {
                    ItemProperties targetItem = null;
                    if (targetItemsById != null)
                        targetItemsById.TryGetValue(child.Id, out targetItem);

                    if (!LightningMode)
                    {
                        AddToWriteQueue(dispatcher,
                            new QueueItemProperties() { ItemProperties = child, ItemCompletePercent = percentCompletion / 2 });
                    }
                    else if (targetItem == null || targetItem.ItemCrc != child.ItemCrc)
                    {
                        // In LightningMode a child is written when the target lacks it or its CRC
                        // differs; only the CRC is compared here.
                        AddToWriteQueue(dispatcher,
                            new QueueItemProperties() { ItemProperties = child, ItemCompletePercent = percentCompletion / 2 });
                    }
                    else
                    {
                        // Cascade upwards
                        AddToProcessedIds(child.Id);                        
                        // The unchanged child has just been marked processed without being
                        // written, so its own children can still pass the parent gate in
                        // ProcessWriteQueue.
                        Utility.Log.Info("CopyAll lightning mode skipped {0}".Formatted(child.Path));
                        OnStatusChange(Strings.STATUS_Operation_CopyAll_Skipping.Formatted(child.Path));
                    }

                    //PARENT CHECK
                    if (child.HasChildren)
                    {
                        // Children with children of their own go back to the read queue carrying
                        // the full share, which is split again when they are read.
                        AddToReadQueue(dispatcher,
                            new QueueItemProperties() { ItemProperties = child, ItemCompletePercent = percentCompletion });
                    }
                    else
                    {
                        // With Overwrite, a source leaf whose target copy has children gets all
                        // of those target children queued for deletion; a merge keeps them.
                        if (Overwrite && targetItem != null && targetItem.HasChildren)
                            TargetConnection.GetItems(TargetConnectionDetails.DatabaseName, targetItem.Id).ToList()
                                .ForEach(i =>
                                {
                                    AddToDeleteQueue(dispatcher,
                                        new QueueItemProperties() { ItemProperties = i, ItemCompletePercent = 0 });
                                });
                    }
                }

                // Half of one share is credited for listing the children; each child's write later
                // adds its own part.
                UpdateProgress(dispatcher, percentCompletion / 2);
            }
            catch (Exception ex)
            {
                // With ContinueOnError, the failure is logged and any children not yet queued are
                // dropped; otherwise it reaches the retry logic in ProcessReadQueue.
                if (this.ContinueOnError)
                    Utility.Log.ErrorFormat("CopyAll encountered error {0} copying item {1}.", ex.Message, item.ItemProperties.Path);
                else
                    throw;
            }
        }

        /// <summary>
        /// Same start-on-demand pattern as AddToReadQueue, capped by the target's WriteThreads.
        /// </summary>
        private void AddToWriteQueue(IThreadDispatcher dispatcher, QueueItemProperties item)
        {
            _writeQueue.Enqueue(item);

            lock (_writeQueueListLock)
            {
                if (_writeQueueTasks.Where(t => !t.IsCompleted).Count() < TargetConnectionDetails.WriteThreads)
                {
                    _writeQueueTasks.Add(Task.Factory.StartNew(() => ProcessWriteQueue(dispatcher)));
                }
            }

            _addToWriteQueueEvent.Set();
        }

        /// <summary>
        /// Uses the write-list lock because write workers read _processedItemIds under that same
        /// lock.
        /// </summary>
        private void AddToProcessedIds(Guid itemId)
        {
            lock (_writeQueueListLock)
            {
                _processedItemIds.Add(itemId);
            }
        }

        /// <summary>
        /// Write worker: copies dequeued items to the target once their parent is processed,
        /// credits progress, and marks each item processed so its children can follow; it exits
        /// after a second without work, like the read worker.
        /// </summary>
        private void ProcessWriteQueue(IThreadDispatcher dispatcher)
        {
            DateTime lastEntryChange = DateTime.Now;
            QueueItemProperties item = null;
            try
            {
                while (DateTime.Now.Subtract(lastEntryChange).TotalSeconds < 1 || _writeQueue.Any())
                {
                    if (this.Cancelled)
                        break;

                    // item is null whenever no dequeue succeeded, and the catch treats that as
                    // nothing to retry.
                    item = null;
                    if (_writeQueue.TryDequeue(out item))
                    {
                        lock (_writeQueueListLock)
                        {
                            // Parent gate: an item whose parent is not yet processed goes back to
                            // the tail, and the worker pauses 20 ms, still holding the lock;
                            // continue skips the timestamp update and the wait.
                            if (!_processedItemIds.Contains(item.ItemProperties.ParentId))
                            {
                                AddToWriteQueue(dispatcher, item); 
                                Thread.Sleep(20);
                                continue;
                            }
                            else if (_preventDuplicateItems.Add(item.ItemProperties.Id) == false)
                            {
                                // The duplicate check runs only after the parent gate passes, so
                                // an item requeued at the gate is not counted as a duplicate.
                                Utility.Log.Info("Duplicate item found '{0}' in write queue.".Formatted(item.ItemProperties.Path));
                                continue;
                            }
                        }
                        OnStatusChange(Strings.STATUS_Operation_CopyAll_Moving.Formatted(item.ItemProperties.Path));

                        ItemOperationBase copyItem = null;
                        // The pair view and CopyItem are built at idle priority through
                        // ViewDispatch, as in the sequential path.
                        dispatcher.ViewDispatch(() =>
                        {
                            ISitecoreItemPair itemPair = new SitecoreItemPairView()
                            {
                                LeftParentId = item.ItemProperties.ParentId,
                                LeftPath = item.ItemProperties.Path,
                                ItemId = item.ItemProperties.Id,
                                RightParentId = item.ItemProperties.ParentId,
                                RightPath = item.ItemProperties.Path
                            };

                            copyItem = new CopyItem(itemPair, item.ItemProperties.Path, item.ItemProperties.Id, this.Side);
                        }, DispatcherPriority.ApplicationIdle);
                        // A cancel that happens during the dispatch ends the worker before the
                        // copy starts.
                        if (this.Cancelled)
                            return;

                        ProcessCopyItem(dispatcher, copyItem as CopyItem, item.ItemProperties);

                        // Once reading is done, the remaining points are spread over this item and
                        // the rest of the write queue: at 60 points with 3 items queued, it adds
                        // 40/4 = 10. While reading continues, the item's own share also caps the
                        // step.
                        if (_readQueue.Count == 0)
                        {
                            UpdateProgress(dispatcher, (100 - _currentProgress) / (_writeQueue.Count + 1));
                        }
                        else
                        {
                            UpdateProgress(dispatcher, Math.Min(item.ItemCompletePercent, 
                                (100 - _currentProgress) / (_writeQueue.Count + 1)));
                        }
                        // Marked processed only after the copy returns, which releases its
                        // children held at the parent gate; a copy error swallowed under
                        // ContinueOnError still marks it.
                        AddToProcessedIds(item.ItemProperties.Id);

                        lastEntryChange = DateTime.Now;
                    }
                    // Refilled on every pass, like the read counter, using NUM_RETRIES ×
                    // WriteThreads.
                    _writeQueueRetryErrorCount = NUM_RETRIES * TargetConnectionDetails.WriteThreads;
                    _addToWriteQueueEvent.WaitOne(500);
                }
            }
            catch (Exception ex)
            {
                Utility.Log.Error(Strings.ERROR_ProcessingWriteQueue, ex);
                // Same give-up rule as the read worker: fail when the counter already reads 0 or
                // no item was held, otherwise requeue the item.
                if (_writeQueueRetryErrorCount-- == 0 || item == null)
                {
                    if (!ContinueOnError)
                    {
                        _writeQueueException = ex;
                        Cancelled = true;
                    }
                }
                else
                {
                    Utility.Log.Info(Strings.STATUS_RetryingCopyOperation);
                    AddToWriteQueue(dispatcher, item);
                }
            }
        }

        /// <summary>
        /// Configures and runs one CopyItem with this operation's connections and status
        /// forwarding.
        /// </summary>
        private void ProcessCopyItem(IThreadDispatcher dispatcher, CopyItem copyItem, ItemProperties item)
        {
            // Parent ordering is enforced by the processed-ID gate, so the copy's own parent check
            // is turned off.
            copyItem.SkipParentCheck = true;
            copyItem.SourceConnection = this.SourceConnection;
            copyItem.TargetConnection = this.TargetConnection;
            copyItem.SourceConnectionDetails = this.SourceConnectionDetails;
            copyItem.TargetConnectionDetails = this.TargetConnectionDetails;

            copyItem.StatusChange += (sender, args) =>
            {
                OnStatusChange(args.Message);
            };

            try
            {
                ExecuteOperation(copyItem, dispatcher);
            }
            catch (Exception ex)
            {
                // Errors raised after cancellation are swallowed even without ContinueOnError, so
                // a cancel does not surface as this item's failure.
                if (this.ContinueOnError)
                    Utility.Log.ErrorFormat("CopyAll encountered error {0} copying item {1}.", ex.Message, item.Path);
                else if (!this.Cancelled)
                    throw;
            }
        }

        /// <summary>
        /// Same start-on-demand pattern as the other queues, capped at DELETE_QUEUE_THREADS
        /// workers.
        /// </summary>
        private void AddToDeleteQueue(IThreadDispatcher dispatcher, QueueItemProperties item)
        {
            _deleteQueue.Enqueue(item);

            lock (_deleteQueueListLock)
            {
                if (_deleteQueueTasks.Where(t => !t.IsCompleted).Count() < DELETE_QUEUE_THREADS)
                {
                    _deleteQueueTasks.Add(Task.Factory.StartNew(() => ProcessDeleteQueue(dispatcher)));
                }
            }

            _addToDeleteQueueEvent.Set();
        }

        /// <summary>
        /// Delete worker: removes queued items from the target unless the source still has them,
        /// and exits after a second without work.
        /// </summary>
        private void ProcessDeleteQueue(IThreadDispatcher dispatcher)
        {
            DateTime lastEntryChange = DateTime.Now;
            try
            {
                while (DateTime.Now.Subtract(lastEntryChange).TotalSeconds < 1 || _deleteQueue.Any())
                {
                    if (this.Cancelled)
                        break;

                    QueueItemProperties item;
                    if (_deleteQueue.TryDequeue(out item))
                    {
                        Utility.Log.Info("CopyAll Deleting item {0}".Formatted(item.ItemProperties.Path));
                        OnStatusChange(Strings.STATUS_Operation_CopyAll_Deleting_Item.Formatted(item.ItemProperties.Name, item.ItemProperties.Path));

                        // Check if item was dropped
                        var currentTargetItem = SourceConnection.GetItemDetails(SourceConnectionDetails.DatabaseName, item.ItemProperties.Id, true);
                        // The lookup is by ID on the source; if the source still has the item
                        // anywhere, the target copy is kept instead of removed.
                        if (currentTargetItem != null)
                        {
                            Utility.Log.Info("Skipping delete because item has been re-parented to {0}".Formatted(currentTargetItem.Properties.Path));
                        } else
                            TargetConnection.RemoveItem(TargetConnectionDetails.DatabaseName, item.ItemProperties.Id, true);

                        lastEntryChange = DateTime.Now;
                    }

                    _addToDeleteQueueEvent.WaitOne(500);
                }
            }
            catch (Exception ex)
            {
                // No retry here: one failure ends this worker and, without ContinueOnError,
                // cancels the whole run.
                Utility.Log.Error("Error processing delete queue", ex);
                if (!ContinueOnError)
                {
                    _deleteQueueException = ex;
                    Cancelled = true;
                }
            }
        }

        /// <summary>
        /// Seeds the pipelines with the root, waits for all three pools, and then reports the first
        /// recorded error.
        /// </summary>
        private void ConcurrentCopyItemAndChildren(IThreadDispatcher dispatcher, Guid parentId)
        {
            // Errors from a previous run are cleared so they are not reported again.
            this._readQueueException = null;
            this._writeQueueException = null;
            this._deleteQueueException = null;

            this._readQueue = new ConcurrentQueue<QueueItemProperties>();
            this._writeQueue = new ConcurrentQueue<QueueItemProperties>();
            this._deleteQueue = new ConcurrentQueue<QueueItemProperties>();
            this._processedItemIds = new HashSet<Guid>();

            // The root carries the whole 100-point budget on the read side and 0 for its own
            // write.
            QueueItemProperties queueItem = new QueueItemProperties() { ItemProperties = SourceConnection.GetItemProperties(SourceConnectionDetails.DatabaseName, parentId), ItemCompletePercent = 100 };

            AddToReadQueue(dispatcher, queueItem);
            AddToWriteQueue(dispatcher, new QueueItemProperties() { ItemProperties = queueItem.ItemProperties, ItemCompletePercent = 0 });
            // Marking the root's parent as processed lets the root pass the parent gate; without
            // it, the root would be requeued endlessly and nothing below it would be written.
            AddToProcessedIds(queueItem.ItemProperties.ParentId);

            // Reading must finish first because read workers fill the write and delete queues; the
            // write pool only requeues its own items, and the delete pool feeds nothing.
            WaitForCompletion(_readQueue, _readQueueTasks, _readQueueListLock);

            WaitForCompletion(_writeQueue, _writeQueueTasks, _writeQueueListLock);

            WaitForCompletion(_deleteQueue, _deleteQueueTasks, _deleteQueueListLock);

            // Only the first error is shown, checked in read, write, delete order, through the UI
            // dispatcher.
            dispatcher.ViewDispatch(() =>
            {

                if (_readQueueException != null)
                {
                    Utility.ShowMessage(string.Format(Strings.ERROR_ReadQueueError,
                        _readQueueException.Message), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (_writeQueueException != null)
                {
                    Utility.ShowMessage(string.Format(Strings.ERROR_WriteQueueError,
    _writeQueueException.Message), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (_deleteQueueException != null)
                {
                    Utility.ShowMessage(string.Format(Strings.ERROR_DeleteQueueError,
                        _deleteQueueException.Message), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }, DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Polls until the queue is empty and no tracked task remains, or the run is cancelled,
        /// pruning finished tasks as it goes.
        /// </summary>
        private void WaitForCompletion(ConcurrentQueue<QueueItemProperties> queue, IList<Task> taskList, object listLock)
        {
            while ((queue.Any() || taskList.Count > 0) && !Cancelled)
            {
                if (queue.Any())
                    Thread.Sleep(500);

                Task[] tasks;
                lock (listLock)
                {
                    tasks = taskList.ToArray();
                }

                // True once every task in the snapshot has finished; an empty snapshot returns
                // true at once.
                if (Task.WaitAll(tasks, 500))
                    break;
                             
                // Finished tasks are removed under the lock so the list shrinks as workers exit,
                // which lets the loop condition end and frees slots under the worker cap.
                if (tasks.Where(t => t.IsCompleted).Any())
                {
                    lock (listLock)
                    {
                        foreach (var task in taskList.ToList().Where(t => t.IsCompleted))
                        {
                            taskList.Remove(task);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A queued item plus the progress points it carries: read entries split theirs among
        /// children, write entries add theirs when written, and delete entries carry 0.
        /// </summary>
        private class QueueItemProperties
        {
            public float ItemCompletePercent { get; set; }
            public ItemProperties ItemProperties { get; set; }
        }

        private void UpdateProgress(IThreadDispatcher dispatcher, float progressChange)
        {
            // Move through early % quickly
            if (progressChange > 5 && _currentProgress < 30)
            {
                // A step is capped at 5 points while below 30 and at 2 from 30 up, so a 25-point
                // share counts as 5 early and 2 later.
                progressChange = 5;
            }
            else if (progressChange > 2 && _currentProgress >= 30)
            {
                progressChange = 2;
            }

            lock (_progressLock)
            {
                // If we have deeper levels and not enough children to cause writes
                if (_writeQueue.Count == 0 && progressChange < 1 && progressChange != 0 && _lastReadQueueCount > _readQueue.Count)
                {
                    progressChange = (100 - _currentProgress) / (_readQueue.Count + 1);
                }
                // Recorded on every call so the next call can tell whether the read queue shrank.
                _lastReadQueueCount = _readQueue.Count;
                _currentProgress += progressChange;
            }
            
            // Rounded up, so 40.2 shows as 41; the UI is updated only when that integer changes.
            int possibleNewProgressValue = (int)Math.Ceiling(_currentProgress);
            if (this.Progress != possibleNewProgressValue)
            {
                dispatcher.ViewDispatch(() =>
                {                    
                    Progress = possibleNewProgressValue;
                }, DispatcherPriority.ApplicationIdle);
            }
        }
        #endregion
    }
}
