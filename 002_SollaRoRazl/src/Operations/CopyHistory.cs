using System;
using SollaRo.Razl.Support;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Documents;
using SollaRo.Razl.ViewModel;
using log4net;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.RazlClient;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.Operations {
    /// <summary>
    ///     Operation to copy missing items from history to the other database.
    /// </summary>
    /// <remarks>
    ///     This operation will get all the history items and copy the missing parents from the source database to the target
    ///     The data in the target will not be changed.
    /// </remarks>
    public class CopyHistory : ItemOperationBase {
        /// <summary>
        ///     True to continue on error
        /// </summary>
        private readonly bool _continueOnError;

        /// <summary>
        ///     Description of the command.
        /// </summary>
        private ObservableCollection<Inline> _description;


        /// <summary>
        ///     <see cref="DateTime" /> format string
        /// </summary>
        private const string DataFormat = "yyyy-MMM-dd HH:mm:ss";

        /// <summary>
        ///     The date of the first history entry to copy
        /// </summary>
        public DateTime From { get; private set; }

        /// <summary>
        ///     The date of the last history entry to copy.  If this is null, then all changes to the target will be copied
        /// </summary>
        public DateTime? To { get; private set; }

        /// <summary>
        ///     The operation will recycle items, not actually delete them
        /// </summary>
        public bool RecycleItems { get; set; }

        /// <summary>
        ///     The paths to include when copying items from history
        /// </summary>
        public IEnumerable<string> IncludePaths { get; set; }

        /// <summary>
        ///     The paths to exclude rom the history copy
        /// </summary>
        public IEnumerable<string> ExcludePaths { get; set; }

        /// <summary>
        ///     <see cref="CopyHistory" />
        /// </summary>
        /// <param name="side">
        ///     <see cref="Side" />
        /// </param>
        /// <param name="from">
        ///     <see cref="DateTime" /> start date.  Get history from this date and copy missing items to target database.
        /// </param>
        /// <param name="to">
        ///     <see cref="DateTime" /> end date (optional).  Get history to this date and copy missing items to target database.  If
        ///     this is null, then all changes
        ///     to the target will be copied.
        /// </param>
        /// <param name="continueOnError"></param>
        public CopyHistory(Side side, DateTime from, DateTime? to = null, bool continueOnError = false)
            : base(null, string.Empty, Guid.Empty, side) {
            // Deletions replayed from history go to the recycle bin by default; callers can switch
            // this off after construction.
            _continueOnError = continueOnError;
            From = from;
            To = to;
            RecycleItems = true;
        }

        /// <summary>
        ///     Command's description
        /// </summary>
        public override ObservableCollection<Inline> Description {
            get {
                // Built on first read and cached. Execute fills a missing To with the current
                // time, so a description first read after Execute also shows that end date.
                if (_description == null) {
                    _description = new ObservableCollection<Inline>();

                    _description.Add(new Run("Copy History  and all missing parents in "));
                    _description.Add(new Run(SourceConnectionDetails.Name));
                    _description.Add(new Run(" from "));
                    _description.Add(new Bold(new Run(From.ToString(DataFormat))));

                    if (To.HasValue) {
                        _description.Add(new Run(" to "));
                        _description.Add(new Bold(new Run(To.Value.ToString(DataFormat))));
                    }
                }
                return _description;
            }
        }

        /// <summary>
        ///     Execute the copy history command
        /// </summary>
        /// <param name="dispatcher">
        ///     <see cref="IThreadDispatcher" />
        /// </param>
        public override void Execute(IThreadDispatcher dispatcher) {
            using (
                LoggingWrapper lw = new LoggingWrapper("CopyHistory", new {
                    From = From.ToString(DataFormat),
                    To = !To.HasValue ? string.Empty : To.Value.ToString(DataFormat),
                    SourceDb = SourceConnectionDetails.Name,
                    TargetDb = TargetConnectionDetails.Name
                })) {
                // Entries are lower-cased and empty ones dropped, so the prefix tests below
                // compare against the lower-cased item path. An empty prefix would match every
                // path. ToList fixes the filtered list so it is not rebuilt for every history
                // entry.
                if (IncludePaths != null) {
                    IncludePaths = IncludePaths.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }

                if (ExcludePaths != null) {
                    ExcludePaths = ExcludePaths.Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToLower()).ToList();
                }

                // An open end date becomes the current time. This overwrites To, so later reads
                // and reruns use this fixed moment.
                if (!To.HasValue) {
                    To = DateTime.Now;
                }

                OnStatusChange(Strings.STATUS_Operation_HistoryStarted.Formatted(From.ToString("dd-MMM-yyyy HH:mm:ss")));

                // The end date is passed before the start date.
                IEnumerable<IHistoryChangeDetail> res = SourceConnection.GetHistory(SourceConnectionDetails.DatabaseName, To.Value, From);

                Dictionary<Guid, ItemProperties> properties = new Dictionary<Guid, ItemProperties>();

                // In LightningMode the target properties of every item in the history are fetched
                // in one call, keyed by id. Distinct is needed because one item can appear in many
                // history entries.
                if (LightningMode) {
                    properties = TargetConnection.GetMultipleItemProperties(TargetConnectionDetails.DatabaseName, res.Select(chd => chd.Id).Distinct()
                        .ToArray()).ToDictionary(ip => ip.Id, ip => ip);
                }

                List<Guid> processedItems = new List<Guid>();

                // Entries are replayed oldest first, so a later action on an item runs after an
                // earlier one. For example, a save followed by a delete ends with the delete.
                foreach (IHistoryChangeDetail item in res.OrderBy(x => x.Date)) {
                    // Only include items that match the include path
                    if (IncludePaths == null || IncludePaths.Any(x => item.Path.ToLower().StartsWith(x))) {
                        // Only exclude items that don't match the exclude paths
                        if (ExcludePaths == null || !ExcludePaths.Any(x => item.Path.ToLower().StartsWith(x))) {
                            ItemOperationBase op = null;
                            // Check to see if we need to copy the parents of this item
                            ItemProperties ownerItemProperties = SourceConnection.GetItemProperties(SourceConnectionDetails.DatabaseName, item.Id);

                            if (Cancelled) {
                                return;
                            }

                            // The exclude paths are checked again against the item's current
                            // source path. The item may have moved into an excluded path after the
                            // entry was recorded.
                            if (ExcludePaths != null) {
                                if (ownerItemProperties != null && ownerItemProperties.Path != null) {
                                    if (ExcludePaths.Any(x => ownerItemProperties.Path.ToLower().StartsWith(x))) {
                                        continue;
                                    }
                                }
                            }


                            // Only Saved entries are skipped, and only when the target already
                            // holds the item with the same CRC and the same path.
                            if (item.Action == "Saved" && LightningMode) {
                                if (ownerItemProperties != null) {
                                    if (properties.ContainsKey(item.Id)) {
                                        ItemProperties targetProperties = properties[item.Id];

                                        if (item.ItemCrc == targetProperties.ItemCrc && item.Path == targetProperties.Path) {
                                            Utility.Log.Info("Skipped item " + item.Path);
                                            continue;
                                        }
                                    }
                                }
                            }

                            SitecoreItemPairView id = new SitecoreItemPairView();

                            // The source properties are mapped onto the side opposite Side.
                            id.Map(Side == Side.Left ? Side.Right : Side.Left, ownerItemProperties);

                            switch (item.Action) {
                                case "Deleted": {
                                    // Forgetting the id lets a later save of the same item copy it
                                    // again after the delete.
                                    processedItems.RemoveAll(x => x == item.Id);
                                    op = new DeleteItem(id, item.Path, item.Id, Side) { RecycleItem = RecycleItems };

                                }
                                break;

                                case "Moved":
                                    // Check to make sure that this item wasn't deleted later
                                    if (ownerItemProperties != null && ownerItemProperties.ParentId != Guid.Empty) {
                                        op = new MoveItem(id, item.Path, item.Path, item.Id, ownerItemProperties.ParentId, Side);
                                    }
                                    break;

                                default:
                                    // Every other action copies the item's current source state.
                                    // One copy per id therefore covers all of its saves, and
                                    // repeats are skipped until a Deleted entry clears the id.
                                    // This continue goes on to the next history entry.
                                    if (processedItems.Contains(item.Id)) {
                                        continue;
                                    }
                                    processedItems.Add(item.Id);

                                    // Check to make sure that this item wasn't deleted later
                                    if (ownerItemProperties != null && ownerItemProperties.ParentId != Guid.Empty) {
                                        op = new CopyItem(id, item.Path, item.Id, Side);
                                    }
                                    break;
                            }

                            if (op != null) {
                                op.SourceConnection = SourceConnection;
                                op.TargetConnection = TargetConnection;
                                op.SourceConnectionDetails = SourceConnectionDetails;
                                op.TargetConnectionDetails = TargetConnectionDetails;
                                op.StatusChange += (sender, args) => OnStatusChange(args.Message);

                                // With continue-on-error the failure is logged and the replay goes
                                // on. Otherwise the exception ends the replay and no later entries
                                // are applied.
                                try {
                                    op.Execute(dispatcher);
                                } catch (Exception ex) {
                                    // Continue on error
                                    if (_continueOnError) {
                                        Utility.Log.Error("Operation error, continuing.", ex);
                                    } else {
                                        throw ex;
                                    }
                                }
                                // The item is queued for refresh even when its operation failed
                                // and the error was logged.
                                AdditionalItemsToRefresh.Add(op.ItemId);
                                AdditionalItemsToRefresh.AddRange(op.AdditionalItemsToRefresh);
                            }
                        }
                    }

                    // Cancellation is checked after every entry, including entries filtered out by
                    // path.
                    if (Cancelled) {
                        return;
                    }
                }

                OnStatusChange(Strings.STATUS_Operation_HistoryFinished.Formatted(From.ToString("dd-MMM-yyyy HH:mm:ss")));
            }
        }
    }
}
