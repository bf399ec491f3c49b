    /*
     * Builds the controller's change-details list in two ways: a history scan of one side's
     * connection, and a deep compare of one item pair across both connections. History is fetched
     * backward in time until at least 50 differing entries are gathered or a fetch returns
     * nothing. Each entry is checked against the other side and dropped when both sides match, and
     * the rest go into the view's collection under per-day separator rows. Deep compare runs an
     * engine on a worker thread whose difference events add entries, after which the list is
     * sorted by path and ancestors of changed paths are flagged on the item pairs. Both kinds of
     * entry share handlers for selection, operations, opening and CSV export, and the shared
     * selection list decides whether an operation targets one entry or all selected ones.
     */
    using SollaRo.Controls.FieldEditor.Contracts;
    using SollaRo.Razl.CompareEngine;
    using SollaRo.Razl.Domain.Sitecore;
    using SollaRo.Razl.Services;
    using SollaRo.Razl.Support;
    using SollaRo.Razl.ViewModel;
    using log4net;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Net.Security;
    using System.Windows;
    using System.Windows.Threading;
    using System.Xml.Linq;

namespace SollaRo.Razl.Controllers
{
    using Models;
    using SollaRo.RazlClient.Services;
    using SollaRo.Razl.Extensions;

    public partial class RazlController : IGuidResolver
	{
		#region History

		/// <summary>
		/// Loads history entries of one side into collection, reading backward from to; from is
		/// passed unchanged to GetHistory, and only when it is null does the scan move
		/// _lastHistoryDate.
		/// </summary>
		private void PopulateHistory(string database, DateTime to, ObservableCollection<IChangeDetail> collection, Side side, DateTime? from = null, bool prepend = false)
		{
            UpdateProcessingMessage(Strings.STATUS_History_Started);
			// With no connection on the chosen side the method returns, after the status message
			// has already been set.
			var sitecoreConnection = (side == Side.Left ? _leftSideConnection : _rightSideConnection);
			if (sitecoreConnection == null)
				return;

            // The tracker is tested as a boolean at each step; when it reads true the method
            // returns and anything gathered so far is dropped.
            using (var cancellationToken = _cancelManager.CreateTracker())
			{
				var historyEntries = new List<HistoryChangeDetailView>();
				IEnumerable<IHistoryChangeDetail> results;
				// Each pass asks for entries older than to; the loop ends once 50 or more entries
				// survive comparison or a fetch comes back empty, so a fetch whose entries all
				// match the other side still leads to another one.
				do
				{
				    if (cancellationToken)
				        return;

					try
					{
						results = sitecoreConnection.GetHistory(database, to, from);
					}
					catch (Exception ex)
					{
						// The error names the connection of the side that failed, and the view
						// returns to Compare.
						var message = string.Format(Strings.ERROR_HistoryEngine, new[] { (side == Side.Left ? _model.LeftSitecoreConnection.Name : _model.RightSitecoreConnection.Name), database });
						Utility.ShowMessage(message, MessageBoxButton.OK, MessageBoxImage.Hand);
						Utility.Log.Error(message, ex);
						Model.RazlView = RazlViews.Compare;
						return;
					}

					var newEntryList = new List<HistoryChangeDetailView>();
                    // Only HistoryChangeDetailView results are used; other IHistoryChangeDetail
                    // kinds are ignored.
                    foreach (var changeEntry in results.OfType<HistoryChangeDetailView>())
					{
                        if (cancellationToken)
                            return;

                        // After the loop, to is 5 ms before the last entry read, e.g. an entry at
                        // 12:00:00.000 leaves to at 11:59:59.995, so the next fetch starts just
                        // past it.
                        to = changeEntry.Date.AddMilliseconds(-5);
						// _idsInHistory persists across calls, so an entry seen in an earlier pass
						// or scan is neither wired up nor listed twice.
						if (!_idsInHistory.Contains(changeEntry.Id))
						{
							changeEntry.Side = side;
							changeEntry.SelectedEvent += ChangeDetailView_SelectedEvent;
							changeEntry.DoOperation += ChangeDetailView_DoOperation;
							changeEntry.OpenItem += ChangeDetailView_OpenItem;
							changeEntry.ExportChanges += ChangeDetailView_ExportChanges;
							newEntryList.Add(changeEntry);
							_idsInHistory.Add(changeEntry.Id);
						}
					}
					if (!from.HasValue)
						_lastHistoryDate = to;

					// CompareHistoryItems drops entries that match the other side, so
					// historyEntries counts only differences toward the limit of 50.
					historyEntries.AddRange(CompareHistoryItems(side, newEntryList));
				}
				while (historyEntries.Count < 50 && results != null && results.Any());

				// When nothing differs, one completion message is appended; checking the last row
				// keeps repeated scans from stacking the same message.
				if (!historyEntries.Any())
				{
				    var lastMessage = Model.ChangeDetails.LastOrDefault() as ChangeDetailMessageView;
				    if (lastMessage == null || lastMessage.Message != Strings.HISTORY_SCAN_COMPLETE)
				    {
				        this._threadDispatcher.ViewDispatch(() =>
				        {
				            Model.ChangeDetails.Add(new ChangeDetailMessageView
				            {
				                Message = Strings.HISTORY_SCAN_COMPLETE
				            });
				        }, DispatcherPriority.ApplicationIdle);
				    }
					return;
				}

				// An open-ended scan overrides the cursor set above with the oldest listed entry,
				// taken before the conversion to local time below.
				if (!from.HasValue)
					_lastHistoryDate = historyEntries.OrderBy(x => x.Date).First().Date;

				if (cancellationToken)
					return;

				if (historyEntries.Any())
				{
					// Appending goes newest first: a separator is added whenever the day falls below
					// that of the last entry. Prepending goes oldest first, each entry going on top
					// of the older ones under its day's separator.
					foreach (var item in prepend ? historyEntries.OrderBy(x => x.Date) : historyEntries.OrderByDescending(x => x.Date))
					{
                        if (cancellationToken)
                            return;

                        // ToLocalTime rewrites the entry's own Date, so the day separators and the
                        // CSV export both use local time.
                        item.Date = item.Date.ToLocalTime();
						// Refresh redraws the current view, Close returns to Compare, and the
						// latest-history request runs DoHistoryFutureRetrieve.
						item.RefreshChangeDetails += delegate(object sender, EventArgs args)
							{
								SwitchView(_model.RazlView);
							};
						item.CloseChangeDetail += delegate(object sender, EventArgs args)
							{
								SwitchView(RazlViews.Compare);
							};
						item.GetLatestChangeHistory += delegate(object sender, EventArgs args)
							{
								DoHistoryFutureRetrieve();
							};
                        // Read-only flags copy the connection settings; when a connection is
                        // absent, the entry keeps its own default.
                        if (Model.LeftSitecoreConnection != null)
							item.LeftReadOnly = Model.LeftSitecoreConnection.ReadOnlyConnection;
                        if (Model.RightSitecoreConnection != null)
							item.RightReadOnly = Model.RightSitecoreConnection.ReadOnlyConnection;
						if (prepend)
						{
							// The separator is matched on the calendar day of the converted date;
							// when that day has none yet, the entry is inserted at the top with a
							// new separator above it.
							var separator = collection.OfType<IHistoryChangeDetail>().FirstOrDefault(x => x is HistoryItemDateSeparator && item.Date.Date == x.Date.Date);
							this._threadDispatcher.ViewDispatch(() =>
							{
								if (separator == null)
								{
									var dateSeparator = new HistoryItemDateSeparator();
									dateSeparator.Date = item.Date.Date;
									collection.Insert(0, item);
									collection.Insert(0, dateSeparator);
								}
								else
								{
									var indexOf = collection.IndexOf(separator);
									collection.Insert(indexOf + 1, item);
								}
							}, DispatcherPriority.ApplicationIdle);
						}
						else
						{
							// A separator is added when the list is empty or the last row falls on
							// a later day, e.g. a last row on day 3 followed by an entry on day 2;
							// entries of the same day follow without one.
							var previous = collection.OfType<IHistoryChangeDetail>().LastOrDefault();
                            this._threadDispatcher.ViewDispatch(() =>
							{
								if (previous == null || previous.Date.Date > item.Date.Date)
									collection.Add(new HistoryItemDateSeparator { Date = item.Date.Date });
								UpdateProcessingMessage(string.Format(Strings.STATUS_History_NewEntry, item.Path));
								collection.Add(item);
							}, DispatcherPriority.ApplicationIdle);
						}
					}
				}
			}
		}

		/// <summary>
		/// Asks for a target file and exports only when the dialog returns true; cancelling writes
		/// nothing.
		/// </summary>
		void ChangeDetailView_ExportChanges(object sender, EventArgs e)
		{
		    var sfd = new SaveFileDialog();
			sfd.AddExtension = true;
			sfd.DefaultExt = "csv";
			sfd.Filter = "CSV File|*.csv|All Files|*.*";
			sfd.OverwritePrompt = true;
			sfd.Title = "Export changes to csv file";
			sfd.ValidateNames = true;
			var result = sfd.ShowDialog();
			if (result.HasValue && result.Value)
				ExportChangeDetails(sfd.FileName);
		}

	    /// <summary>
	    /// Writes the current change-details list as CSV, overwriting fileName. The eight-column
	    /// header is chosen when any history entry is present, and rows of plain change views then
	    /// carry only the first five fields.
	    /// </summary>
	    private void ExportChangeDetails(string fileName)
	    {
            using (var fileStream = File.Create(fileName))
            using (var writer = new StreamWriter(fileStream))
            {
                if (_model.ChangeDetails.OfType<HistoryChangeDetailView>().Any())
                    writer.WriteLine("Item Path, Compare State, Item Id, Left Server, Right Server, Language, Version, Change Date");
                else
                    writer.WriteLine("Item Path, Compare State, Item Id, Left Server, Right Server");

                foreach (var item in _model.ChangeDetails)
                {
                    // Rows of any other type are skipped.
                    if (item is HistoryChangeDetailView || item is ChangeDetailView)
                    {
                        // The path is wrapped in single quotes, the id uses the B format (braces
                        // and hyphens), and both connection names repeat on every row.
                        var line = string.Format("'{0}',{1},{2:B},{3},{4}",
                            item.Path, item.CompareState, item.Id, Model.LeftSitecoreConnection.Name,
                            Model.RightSitecoreConnection.Name);
                        if (item is HistoryChangeDetailView)
                            line += string.Format(",{0},{1},{2}", item.Language, item.Version,
                                ((HistoryChangeDetailView) item).Date);
                        writer.WriteLine(line);
                    }
                }
            }
        }

	    /// <summary>
	    /// Property reads against both connections run on a worker thread; only the
	    /// DoChangeDetailOperation calls and the list update are sent to the view thread.
	    /// </summary>
	    private void ChangeDetailView_DoOperation(object sender, ChangeDetailViewOperationEventArgs e)
		{
			_threadDispatcher.ThreadDispatch(() =>
												 {
													 _model.LoadingMessage = "Adding operations";
													 // With zero or one entry selected, the operation
													 // applies to the entry that raised it, selected or
													 // not; with two or more, it applies to every
													 // selected entry and the sender counts only if
													 // selected.
													 if (_selectedChangeDetails.Count == 0 || _selectedChangeDetails.Count == 1)
													 {
														 var item = (ChangeDetailView)sender;
                                                         var leftItemProperties = GetItemProperties(_leftSideConnection,_model.LeftSitecoreConnection.DatabaseName,new []{item.Id});
                                                         var rightItemProperties = GetItemProperties(_rightSideConnection, _model.RightSitecoreConnection.DatabaseName, new[] { item.Id });

														 _threadDispatcher.ViewDispatch(() => DoChangeDetailOperation(item, leftItemProperties, rightItemProperties, e.SelectedSide), DispatcherPriority.ApplicationIdle);
													 }
													 else
													 {
														 // ids is a lazy query over _selectedChangeDetails;
														 // each GetItemProperties call reads it again through
														 // ToArray.
														 var ids = _selectedChangeDetails.Select(i => i.Id);
                                                         var leftItemProperties = GetItemProperties(_leftSideConnection, _model.LeftSitecoreConnection.DatabaseName, ids);
                                                         var rightItemProperties = GetItemProperties(_rightSideConnection, _model.RightSitecoreConnection.DatabaseName, ids);

														 _threadDispatcher.ViewDispatch(() =>
																						   {
																							   foreach (var item in _selectedChangeDetails)
																								   DoChangeDetailOperation(item, leftItemProperties, rightItemProperties, e.SelectedSide);
																						   }, DispatcherPriority.ApplicationIdle);
													 }
													 // The operation list is refreshed once per request,
													 // after the operation dispatches above have been
													 // queued.
													 _threadDispatcher.ViewDispatch(() => UpdateItemsInOperationList(), DispatcherPriority.ApplicationIdle);
												 });

		}

        /// <summary>
        /// Returns properties keyed by item id, and a null connection gives an empty dictionary
        /// instead of an error; ToDictionary throws if the connection returns the same id twice.
        /// </summary>
        private Dictionary<Guid, ItemProperties> GetItemProperties(ISitecoreConnector connection, string databaseName, IEnumerable<Guid> itemIds)
        {
            return connection?.GetMultipleItemProperties(databaseName, itemIds.ToArray()).ToDictionary(i => i.Id, i => i) ??
                   new Dictionary<Guid, ItemProperties>();
        }

	    /// <summary>
	    /// Mirrors each entry's IsSelected into _selectedChangeDetails, adding at most once and
	    /// removing only when present.
	    /// </summary>
	    void ChangeDetailView_SelectedEvent(object sender, EventArgs e)
		{
			var item = sender as ChangeDetailView;
			if (item.IsSelected)
			{
			    if (!_selectedChangeDetails.Contains(item))
			        _selectedChangeDetails.Add(item);
			}
			else
			{
				if (_selectedChangeDetails.Contains(item))
					_selectedChangeDetails.Remove(item);
			}
		}

		/// <summary>
		/// Keeps only the entries that differ from the other side and sets their CompareState. An
		/// empty input is returned as is, and a cancellation part way returns a new empty list.
		/// </summary>
		private List<HistoryChangeDetailView> CompareHistoryItems(Side side, List<HistoryChangeDetailView> newHistoryItems)
		{
		    if (!newHistoryItems.Any())
				return newHistoryItems;

            // Stays empty when the other side has no connection, which sends every entry to the
            // not-found branch below unless a Model connection is missing.
            var otherChildItems = new Dictionary<Guid, ItemProperties>();
            using (var cancellationToken = _cancelManager.CreateTracker())
			{
                if (side == Side.Left)
                {
                    if (_rightSideConnection != null)
                        otherChildItems = GetOtherSideChildren(_rightSideConnection,Model.RightSitecoreConnection.DatabaseName,
                            newHistoryItems.Select(hi => hi.Id));
                }
                else
                {
                    if (_leftSideConnection != null)
                        otherChildItems = GetOtherSideChildren(_leftSideConnection, Model.LeftSitecoreConnection.DatabaseName,
                        newHistoryItems.Select(hi => hi.Id));
                }

                if (cancellationToken)
					return new List<HistoryChangeDetailView>();

				var historyItems = new List<HistoryChangeDetailView>();
                foreach (var historyItem in newHistoryItems)
				{
                    if (cancellationToken)
						return new List<HistoryChangeDetailView>();

                    UpdateProcessingMessage(string.Format(Strings.STATUS_History_NewEntry, historyItem.Path));
                    ItemProperties item = null;
					// A missing Model connection marks the entry disconnected, with the left side
					// checked first, and such an entry is always kept.
					if (Model.LeftSitecoreConnection == null)
						historyItem.CompareState = ItemCompareState.LeftDisconnected;
					else if (Model.RightSitecoreConnection == null)
						historyItem.CompareState = ItemCompareState.RightDisconnected;
                    else if (otherChildItems.ContainsKey(historyItem.Id))
                    {
                        item = otherChildItems[historyItem.Id];
                        // Lightning mode compares only CRC and path; an entry matching on both is
                        // dropped without any detail fetch.
                        if (Model.IsLightningMode)
                        {
                            if (historyItem.ItemCrc == item.ItemCrc && historyItem.Path == item.Path)
                                continue;
                        }
                        else
                        {
                            // Full details are read from the left connection and then the right,
                            // whatever side the history came from, and side is passed on to the
                            // compare engine.
                            var rightItemDetails = _leftSideConnection.GetItemDetails(Model.LeftSitecoreConnection.DatabaseName, historyItem.Id);
						    if (cancellationToken)
							    return new List<HistoryChangeDetailView>();

						    var otherItemDetails = _rightSideConnection.GetItemDetails(Model.RightSitecoreConnection.DatabaseName, historyItem.Id);
						    if (cancellationToken)
							    return new List<HistoryChangeDetailView>();

						    _compareEngine.CompareChangedDetails(historyItem, rightItemDetails, otherItemDetails, side);

						    if (historyItem.CompareState == ItemCompareState.Same)
							    continue;
                        }

					    // When the item still exists on the other side, a Deleted entry marks it
					    // missing on the history's own side, e.g. a Deleted entry from the right
					    // becomes RightMissing; any other action is Different.
					    if (historyItem.Action == "Deleted")
						    historyItem.CompareState = side == Side.Right ? ItemCompareState.RightMissing : ItemCompareState.LeftMissing;
					    else
						    historyItem.CompareState = ItemCompareState.Different;
					}
					else
					{
						// A deletion of an item the other side also lacks leaves nothing to
						// compare, so the entry is dropped.
						if (historyItem.Action == "Deleted")
							continue;
						// Present only on the left is missing on the right, and present only on the
						// right is missing on the left.
						historyItem.CompareState = side == Side.Left ? ItemCompareState.RightMissing : ItemCompareState.LeftMissing;
					}

					historyItems.Add(historyItem);
				}

				return historyItems;
			}
		}
		#endregion

		/// <summary>
		/// Starts a deep compare rooted at the pair that raised the event. The sender is stored as
		/// the root even when it is not a pair, and a change entry's refresh repeats this call with
		/// it.
		/// </summary>
		private void DeepCompareItem(object sender, EventArgs e)
		{
		    var changeDetailView = sender as SitecoreItemPairView;
		    _deepCompareRootItem = changeDetailView;
		    if (changeDetailView != null)
		    {
		        // The old list and selection are cleared before the worker starts, so entries from
		        // an earlier compare or history scan do not mix in.
		        Model.ChangeDetails.Clear();
		        _selectedChangeDetails.Clear();
		        SwitchView(RazlViews.ChangeDetails);
		        // The engine runs on a worker thread and is disposed when its compare returns;
		        // differences reach the list through DeepCompareDifferenceFound.
		        _threadDispatcher.ThreadDispatch(() =>
		        {
		            using (var engine = new DeepCompareEngine(_cancelManager))
		            {
		                engine.StatusChange += OnStatusChange;
		                engine.DeepCompareDifferenceFound += DeepCompareDifferenceFound;
		                engine.DeepCompareItem(changeDetailView.ItemId, _leftSideConnection, Model.LeftSitecoreConnection.DatabaseName, _rightSideConnection, Model.RightSitecoreConnection.DatabaseName);
		            }

                    _threadDispatcher.ViewDispatch(() =>
		            {
		                if (Model.ChangeDetails.Any())
		                {
		                    // The collection is rebuilt in path order rather than sorted in place,
		                    // e.g. entries found as /b, /a/c, /a end up as /a, /a/c, /b.
		                    var changeDetails = Model.ChangeDetails.ToList();
		                    Model.ChangeDetails.Clear();
		                    Model.ChangeDetails.AddRange(changeDetails.OrderBy(i => i.Path));
		                    // Afterwards each pair in _itemPairById is flagged from the sorted
		                    // result.
		                    SetHasChildChangesFromDeepCompare(Model.ChangeDetails);

		                }
		                else
		                {
		                    // When no difference was reported, a message row is shown instead of
		                    // an empty list.
		                    Model.ChangeDetails.Add(new ChangeDetailMessageView
		                    {
		                        Message = "Deep Compare complete. No differences found."
		                    });
		                }
		            }, DispatcherPriority.ApplicationIdle);
		        });
		    }
		}

	    /// <summary>
	    /// sets the has changes in children on any of the _itemPairById items that are found in the change details list
	    /// </summary>
	    private void SetHasChildChangesFromDeepCompare(ObservableCollection<IChangeDetail> changeDetails)
	    {
	        // The ancestor set must be rebuilt first, because SetHasChildChangesOnItem only reads
	        // it.
	        BuildPathsFoundDifferentInDeepCompare(changeDetails);
	        foreach (var item in _itemPairById.Values)
	        {
	            SetHasChildChangesOnItem(item);
	        }
	    }

	    /// <summary>
	    /// Resets the flag on every known pair and leaves _pathsFoundDifferentInDeepCompare
	    /// untouched.
	    /// </summary>
	    private void ClearHasChildChangesFromDeepCompare()
	    {
	        foreach (var item in _itemPairById.Values)
	        {
	            item.HasChangesInChildren = false;
	        }
	    }

	    /// <summary>
	    /// Only a pair with children on either side can be flagged, and it is flagged when its left
	    /// or right path is an ancestor of a changed path, not when the pair itself changed.
	    /// </summary>
	    private void SetHasChildChangesOnItem(SitecoreItemPairView item)
	    {
	        if (item.LeftHasChildren || item.RightHasChildren)
	        {
	            item.HasChangesInChildren = _pathsFoundDifferentInDeepCompare.Contains(item.LeftPath) ||
	                                        _pathsFoundDifferentInDeepCompare.Contains(item.RightPath);
	        }
	        else
	        {
	            item.HasChangesInChildren = false;
	        }
	    }

	    /// <summary>
	    /// Collects every ancestor of the changed paths, ending at /sitecore. For
	    /// /sitecore/content/home/a it adds /sitecore/content/home, /sitecore/content and
	    /// /sitecore; a later /sitecore/content/home/b stops at once because its first parent is
	    /// already present.
	    /// </summary>
	    private void BuildPathsFoundDifferentInDeepCompare(IEnumerable<IChangeDetail> changeDetails)
	    {
	        _pathsFoundDifferentInDeepCompare.Clear();
	        foreach (var item in changeDetails)
            {
                var parentPath = item.Path;
                while (!string.IsNullOrEmpty(parentPath) && parentPath != "/sitecore")
                {
                    parentPath = parentPath.Substring(0, parentPath.LastIndexOf('/'));
                    // A parent already in the set had its own ancestors added along with it, so
                    // the walk can stop there.
                    if (_pathsFoundDifferentInDeepCompare.Contains(parentPath))
                        break;
                    _pathsFoundDifferentInDeepCompare.Add(parentPath);
                }
            }
	    }

	    /// <summary>
	    /// Each reported difference is logged and turned into a change entry.
	    /// </summary>
	    private void DeepCompareDifferenceFound(object sender, DeepCompareDifferenceFoundEventArgs args)
		{
			Utility.Log.InfoFormat("Difference found {0}: {1}", args.CompareState, args.Path);
			AddChangeItemToChangeItemDetails(args.CompareState, args.ItemId,args.Path);
		}
		#region Change detail Engine methods
		/// <summary>
		/// Builds a change entry for one item and adds it to the list, unless a full comparison
		/// finds both sides the same.
		/// </summary>
		private void AddChangeItemToChangeItemDetails(ItemCompareState compareState, Guid itemId, string path)
		{
			ChangeDetailView changedItem = null;
			// The view is built through the view dispatcher, and a side without a connection
			// counts as read-only.
			_threadDispatcher.ViewDispatch(() => changedItem = new ChangeDetailView{CompareState = compareState,Id = itemId,Path = path,LeftReadOnly =  Model.LeftSitecoreConnection != null ?  Model.LeftSitecoreConnection.ReadOnlyConnection : true,RightReadOnly =  Model.RightSitecoreConnection != null ?  Model.RightSitecoreConnection.ReadOnlyConnection : true},DispatcherPriority.ApplicationIdle);

			changedItem.SelectedEvent += ChangeDetailView_SelectedEvent;
			changedItem.CloseChangeDetail += (senderInternal, argsInternal) => SwitchView(RazlViews.Compare);
			// Refresh reruns the deep compare from the stored root; with no root set, it does
			// nothing.
			changedItem.RefreshChangeDetails += (senderInternal, argsInternal) =>
				{
					if (_deepCompareRootItem != null)
						DeepCompareItem(_deepCompareRootItem, new EventArgs());
				};
			changedItem.DoOperation += ChangeDetailView_DoOperation;
			changedItem.OpenItem += ChangeDetailView_OpenItem;
			changedItem.ExportChanges += ChangeDetailView_ExportChanges;

			// Lightning mode adds the entry as reported, without reading details from either
			// connection.
			if (Model.IsLightningMode)
			{
                _threadDispatcher.ViewDispatch(() => Model.ChangeDetails.Add(changedItem), DispatcherPriority.ApplicationIdle);
				return;
			}
			// Details from the left and right connections are compared with Side.Left, and a Same
			// result keeps the entry out of the list.
			var rightItemDetails = _leftSideConnection.GetItemDetails(Model.LeftSitecoreConnection.DatabaseName, itemId);
			var otherItemDetails = _rightSideConnection.GetItemDetails(Model.RightSitecoreConnection.DatabaseName, itemId);

			_compareEngine.CompareChangedDetails(changedItem,rightItemDetails,otherItemDetails, Side.Left);

			if (changedItem.CompareState != ItemCompareState.Same)
			    _threadDispatcher.ViewDispatch(() => Model.ChangeDetails.Add(changedItem), DispatcherPriority.ApplicationIdle);
		}
	    #endregion
	}
}
