/*
 * Compares pairs of items taken from a left and a right connection and writes the result (same,
 * different, missing, moved, and which side is newer) back onto the view objects. Callers queue
 * items with CompareSitecoreItem; two background threads drain the shared queue under a lock and
 * run DoSitecoreItemCompare on each request. That method either checks precomputed CRCs, names and
 * template ids (lightning mode) or fetches full item details from both sides and compares
 * properties, then shared, unversioned and versioned fields. View updates are handed to the
 * dispatcher's ViewDispatch. A CancelManager's Cancelling event is forwarded to per-request
 * handlers, which abandon the current fetch and empty the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SollaRo.Razl.ViewModel;
using System.Threading;
using SollaRo.Razl.Services;
using System.Windows.Input;
using System.Windows.Threading;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using System.Windows;
using SollaRo.RazlClient.Services;
using SollaRo.RazlClient;

namespace SollaRo.Razl.CompareEngine
{
	/// <summary>
	/// A class that encapsulates all of the logic comparing two sitecore items and determining the differences between them.
	/// </summary>
	public class ItemCompareEngine
	{
		/// <summary>
		/// Number of worker threads the constructor starts; all of them share one queue and one
		/// signal.
		/// </summary>
		private const int COMPARE_WORKER_COUNT = 2;
		/// <summary>
		/// Checked by each worker before it waits again; set only by ShutdownCompareEngine.
		/// </summary>
		private bool _shutdownWorker = false;
		/// <summary>
		/// Guards _workQueue; each enqueue, dequeue and clear happens inside this lock.
		/// </summary>
		private object _workQueueLock = new object();
		private readonly IThreadDispatcher _dispatcher;
		/// <summary>
		/// AutoResetEvent releases one waiting worker per Set, so an exiting worker sets it again
		/// to pass the wake-up on to the next one.
		/// </summary>
		private AutoResetEvent _compareWorkerSignal = new AutoResetEvent(false);
		private List<Thread> _compareWorkers = new List<Thread>();
		/// <summary>
		/// Matched against FieldInfo.Name; fields named here are skipped in every field comparison.
		/// </summary>
		private HashSet<string> _fieldsToIgnore = new HashSet<string>();
		/// <summary>
		/// Matched against a language's DisplayName, not its Name.
		/// </summary>
		private IEnumerable<string> _languagesToIgnore = new List<string>();

		/// <summary>
		/// One queued compare, carrying the item and the two per-call options from
		/// CompareSitecoreItem.
		/// </summary>
		private class ItemCompareRequest
		{

			public SitecoreItemPairView Item { get; set; }
			public bool IgnoreBlobs { get; set; }
			public bool IgnoreLightningSetting { get; set; }
		}
		/// <summary>
		/// FIFO of pending requests shared by all workers; it is emptied when a cancellation is
		/// seen.
		/// </summary>
		private Queue<ItemCompareRequest> _workQueue = new Queue<ItemCompareRequest>();

		public event StatusHandler StatusChange;

		protected void OnStatusChange(string message)
		{
			if (this.StatusChange != null)
			{
				this.StatusChange(this, new StatusEventArgs(message));
			}
		}

		private ISitecoreConnector _leftConnection;
		private ISitecoreConnector _rightConnection;

		/// <summary>
		/// When true, items are judged from the CRC, name, template and parent values already on
		/// the view item instead of fetched details, unless a request sets IgnoreLightningSetting.
		/// </summary>
		public bool LightningCompare { get; set; }

		public IEnumerable<string> FieldsToIgnore
		{
			get { return this._fieldsToIgnore; }
			// Copies the sequence into a HashSet for fast lookups; a null value throws from the
			// HashSet constructor.
			set { this._fieldsToIgnore = new HashSet<string>(value); }
		}

		public IEnumerable<string> LanguagesToIgnore
		{
			get { return this._languagesToIgnore; }
			// Stored as given, with no copy, so later changes to the caller's collection are seen
			// by comparisons.
			set { this._languagesToIgnore = value; }
		}

		public ISitecoreConnector LeftConnection
		{
			get { return _leftConnection; }
			set
			{
				_leftConnection = value;
			}
		}
		public ISitecoreConnector RightConnection
		{
			get { return _rightConnection; }
			set
			{
				_rightConnection = value;
			}
		}

		/// <summary>
		/// Starts the workers straight away; they block on the signal until the first item is
		/// queued.
		/// </summary>
		public ItemCompareEngine(IThreadDispatcher dispatcher,CancelManager cancelManager)
		{
			this.LightningCompare = false;
			this._dispatcher = dispatcher;

			// Hooks cancellation before any worker runs, so a compare already running can hear it.
			cancelManager.Cancelling += new EventHandler(OnCancelling);
			//Start compare workers
			for (int i = 0; i != COMPARE_WORKER_COUNT; i++)
			{
				Thread t = new Thread(new ThreadStart(this.ItemCompareWorker));
				// Background threads do not keep the process alive if ShutdownCompareEngine is
				// never called.
				t.IsBackground = true;
				t.Priority = ThreadPriority.BelowNormal;
				t.Start();
				this._compareWorkers.Add(t);
			}
		}

		/// <summary>
		/// Signals the workers to stop and waits up to one second for each; a worker that has not
		/// finished by then is removed from the list anyway.
		/// </summary>
		public void ShutdownCompareEngine()
		{
			this._shutdownWorker = true;
			// Wakes one worker; that worker sets the signal again on its way out, so the others
			// wake in turn.
			this._compareWorkerSignal.Set();

			while (this._compareWorkers.Count > 0)
			{
				Thread t = this._compareWorkers[0];
				t.Join(1000);
				this._compareWorkers.Remove(t);
			}
		}


		/// <summary>
		/// Private relay of CancelManager.Cancelling; subscribers are per-request handlers added
		/// and removed around a single compare.
		/// </summary>
		private event EventHandler _cancelled;
		protected void OnCancelling(object sender, EventArgs e)
		{
			// Copies the delegate first so a handler removed on another thread between the null
			// check and the call does not cause a null invocation.
			var ev = this._cancelled;
			if (ev != null)
			{
				ev(sender, e);
			}
		}

		/// <summary>
		/// Determine whether a sitecore item is different in any way between the two specified sitecore instances. If an item is found to be missing, it is removed from the currently visible tree to improve performance
		/// </summary>
		public void CompareSitecoreItem(SitecoreItemPairView item, bool ignoreBlobs = false, bool ignoreLightningSetting = false)
		{
			lock (this._workQueueLock)
			{
				// Reset before queuing because DoSitecoreItemCompare skips any item whose state is
				// not Unknown; without this, an item compared before would never be compared
				// again.
				item.CompareState = ItemCompareState.Unknown;
				item.NewerItemSide = NewerItemSideState.Neither;
				this._workQueue.Enqueue(new ItemCompareRequest { Item = item, 
					IgnoreBlobs = ignoreBlobs,
					IgnoreLightningSetting = ignoreLightningSetting });
				// Set inside the lock, after the request is in the queue, so a woken worker always
				// finds it.
				_compareWorkerSignal.Set();
			}
		}

		/// <summary>
		/// Worker loop: drain the queue completely through the dispatcher's RunFunction, then sleep
		/// on the signal until more work or shutdown arrives.
		/// </summary>
		private void ItemCompareWorker()
		{
			while (!this._shutdownWorker)
			{
				this._dispatcher.RunFunction(() =>
				{
					// Keeps dequeuing one request at a time until the queue is empty, releasing
					// the lock while each compare runs so other workers and callers are not
					// blocked.
					while (true)
					{
						ItemCompareRequest r = null;
						lock (this._workQueueLock)
						{
							if (this._workQueue.Any())
							{
								r = this._workQueue.Dequeue();
							}
						}
						if (r == null) return;

						bool isCancelled = false;
						// Local flag captured by the handler; it is set from whichever thread
						// raises Cancelling while this request is running.
						EventHandler h = (sender,args) => {isCancelled = true;};
						this._cancelled += h;

						this.DoSitecoreItemCompare(r.Item,r.IgnoreBlobs,r.IgnoreLightningSetting);

						this._cancelled -= h;

						// A cancellation seen during this compare drops every pending request;
						// items that were queued stay in the Unknown state.
						if (isCancelled)
						{
							lock (this._workQueueLock)
							{
								this._workQueue.Clear();
							}
						}
					}
				});
				// Items queued while this worker was draining are already handled by the loop
				// above, so a stale Set only costs one empty pass.
				_compareWorkerSignal.WaitOne();
			}
			// Passes the shutdown wake-up along to another waiting worker.
			this._compareWorkerSignal.Set();
		}

		/// <summary>
		/// Runs on a worker thread; every exception is logged and swallowed, so one failing item
		/// does not stop the worker.
		/// </summary>
		private void DoSitecoreItemCompare(SitecoreItemPairView item,bool ignoreBlobs,bool ignoreLightningSetting)
		{
			// Skips an item that already has a result, for example when the same item was queued
			// twice.
			if (item.CompareState != ItemCompareState.Unknown) return;
			try
			{
				// With no connection on either side the item is left Unknown and not reported.
				if (this._leftConnection == null || this._rightConnection == null) return;

				var leftStatus = this._leftConnection.GetConnectorStatus();
				// Any status other than Ready skips the item without a message and leaves it Unknown,
				// so a later request can retry it.
				if (leftStatus == ConnectorStatus.Deactivated || leftStatus != ConnectorStatus.Ready) return;

				var rightStatus = this._rightConnection.GetConnectorStatus();
				if (rightStatus == ConnectorStatus.Deactivated || rightStatus != ConnectorStatus.Ready) return;


				OnStatusChange(Strings.STATUS_ItemCompare_ComparingItem.Formatted(item.LeftPath));

				// Read-only flags are copied on every compare so the view reflects the current
				// connections.
				item.LeftReadOnly = this._leftConnection.ReadOnlyConnection;
				item.RightReadOnly = this._rightConnection.ReadOnlyConnection;

				// Checked again after the status calls, in case the item gained a result while
				// they ran.
				if (item.CompareState != ItemCompareState.Unknown) return;

				if (this.LightningCompare == true && !ignoreLightningSetting)
				{
					this.DoLightningItemDetailCompare(item);
				}
				else
				{
					ItemDetails rightItemDetails = null;
					ItemDetails leftItemDetails = null;

					// Listens for cancellation only while the two detail fetches run; a cancel
					// between them skips the right-side fetch.
					bool isCancelled = false;
					EventHandler h = (sender, args) => { isCancelled = true; };
					this._cancelled += h;
					// An empty database name on a side leaves that side's details null, which
					// CompareItemDetails treats as missing.
					if (!isCancelled && !String.IsNullOrEmpty(item.LeftDatabase))
						leftItemDetails = this._leftConnection.GetItemDetails(item.LeftDatabase, item.ItemId);

					if (!isCancelled && !String.IsNullOrEmpty(item.RightDatabase))
						rightItemDetails = this._rightConnection.GetItemDetails(item.RightDatabase, item.ItemId);

					this._cancelled -= h;
					// A cancelled item is left Unknown and gets no result.
					if (isCancelled) return;

					CompareItemDetails(item, ignoreBlobs, rightItemDetails, leftItemDetails);
				}

				// An item with no children on either side is marked expanded and its child list is
				// cleared on the view dispatcher.
				if (!item.LeftHasChildren && !item.RightHasChildren)
				{
					item.IsExpanded = true;
					this._dispatcher.ViewDispatch(() => item.Items.Clear(), DispatcherPriority.ApplicationIdle);
				}
			}
			catch (Exception ex)
			{
				// Also catches the RazlException thrown by CompareProperties when a side has no
				// properties.
				Support.Utility.Log.Error("ItemCompareWorker", ex);
			}
			finally
			{
				// Runs on success, early return and failure, so WPF re-evaluates command
				// CanExecute states after every attempt.
				this._dispatcher.ViewDispatch(CommandManager.InvalidateRequerySuggested, DispatcherPriority.ApplicationIdle);
			}
		}

		/// <summary>
		/// Decides the state entirely inside one view dispatch, from values already on the item,
		/// without fetching anything from the connections.
		/// </summary>
		private void DoLightningItemDetailCompare(SitecoreItemPairView item)
		{
			this._dispatcher.ViewDispatch(() =>
			{
				var left = this._leftConnection;
				var right = this._rightConnection;
				if (left == null)
				{
					item.CompareState = ItemCompareState.LeftDisconnected;
					return;
				}
				if (right == null)
				{
					item.CompareState = ItemCompareState.RightDisconnected;
					return;
				}
				// A missing CRC on a side is read as that item being absent there, and this is
				// checked before the parent test.
				if (!item.LeftCrc.HasValue)
				{
					item.CompareState = ItemCompareState.LeftMissing;
					return;
				}
				if (!item.RightCrc.HasValue)
				{
					item.CompareState = ItemCompareState.RightMissing;
					return;
				}
				// A parent mismatch wins over content differences; the state names the item's
				// primary side.
				if (item.RightParentId != item.LeftParentId)
				{
					item.CompareState = item.PrimarySide == Side.Left ? ItemCompareState.MovedOnLeft : ItemCompareState.MovedOnRight;
					return;
				}
				// CRC, name or template differing all give Different; the newer side then comes
				// from the two last-update dates, and equal dates give Neither.
				if (item.LeftCrc != item.RightCrc ||
					item.LeftName != item.RightName ||
					item.LeftTemplateId != item.RightTemplateId)
				{
					item.CompareState = ItemCompareState.Different;
					if (item.LeftLastUpdateDate > item.RightLastUpdateDate)
					{
						item.NewerItemSide = NewerItemSideState.LeftNewer;
					}
					else if (item.LeftLastUpdateDate < item.RightLastUpdateDate)
					{
						item.NewerItemSide = NewerItemSideState.RightNewer;
					}
					else
					{
						item.NewerItemSide = NewerItemSideState.Neither;
					}
					return;
				}
				item.CompareState = ItemCompareState.Same;
				item.NewerItemSide = NewerItemSideState.Neither;
				return;

			}, DispatcherPriority.ApplicationIdle);
		}

		/// <summary>
		/// Sets the state of a change-detail row from two detail sets it is handed; blobs are
		/// always ignored here, and a RazlException from CompareProperties reaches the caller.
		/// </summary>
		internal void CompareChangedDetails(ChangeDetailView item, ItemDetails leftItemDetails,ItemDetails rightItemDetails,Models.Side side)
		{
            // When both sides are absent the row is left as it is.
            if (leftItemDetails == null && rightItemDetails == null)
				return;
            if (leftItemDetails == null)
            {
                _dispatcher.ViewDispatch(() => item.CompareState = ItemCompareState.LeftMissing, DispatcherPriority.ApplicationIdle);
                return;
            }
            if(rightItemDetails == null)
            {
                _dispatcher.ViewDispatch(() => item.CompareState = ItemCompareState.RightMissing, DispatcherPriority.ApplicationIdle);
                return;
            }

            // Equal properties and fields give Same before the parent check, so Moved is only
            // reported for items that also differ.
            if (CompareProperties(leftItemDetails, rightItemDetails) && CompareItemFields(leftItemDetails, rightItemDetails, true))
            {
                _dispatcher.ViewDispatch(() => item.CompareState = ItemCompareState.Same, DispatcherPriority.ApplicationIdle);
                return;
            }
            // Here the side argument picks MovedOnLeft or MovedOnRight, not the row's own primary
            // side.
            if (leftItemDetails.Properties.ParentId != rightItemDetails.Properties.ParentId)
            {
                _dispatcher.ViewDispatch(() => item.CompareState = 
					side == Side.Left ? ItemCompareState.MovedOnLeft : ItemCompareState.MovedOnRight
					, DispatcherPriority.ApplicationIdle);
                return;
            }
            _dispatcher.ViewDispatch(() => item.CompareState = ItemCompareState.Different, DispatcherPriority.ApplicationIdle);
		}

		/// <summary>
		/// Applies the fetched details to the view item in a fixed order: names and icons, removal
		/// if both sides are gone, a missing side, Same, Moved, and finally Different.
		/// </summary>
		private void CompareItemDetails(SitecoreItemPairView item, bool ignoreBlobs, ItemDetails rightItemDetails, ItemDetails leftItemDetails)
		{
			if (leftItemDetails != null)
			{
				UpdateNameAndIcon(item, leftItemDetails, Side.Left);
			}
			if (rightItemDetails != null)
			{
				UpdateNameAndIcon(item, rightItemDetails, Side.Right);
			}

			// Neither side exists, so the row is removed from its owner collection; the
			// left-missing branch below is still dispatched afterwards.
			if (leftItemDetails == null && rightItemDetails == null)
			{
				//Remove, can't find the item
				_dispatcher.ViewDispatch(() => item.Owner.Remove(item), DispatcherPriority.ApplicationIdle);
			}

            // A missing side has its name, icon and child flag cleared so the tree shows nothing
            // for that side.
            if (leftItemDetails == null)
            {
                _dispatcher.ViewDispatch(() =>
                {
                    item.CompareState = ItemCompareState.LeftMissing;
                    item.LeftHasChildren = false;
                    item.LeftIconBitmap = null;
                    item.LeftIconUrl = null;
                    item.LeftName = null;
                }, DispatcherPriority.ApplicationIdle);
                return;
            }

            if (rightItemDetails == null)
            {
                _dispatcher.ViewDispatch(() =>
                {
                    item.CompareState = ItemCompareState.RightMissing;
                    item.RightHasChildren = false;
                    item.RightIconBitmap = null;
                    item.RightIconUrl = null;
                    item.RightName = null;
                }, DispatcherPriority.ApplicationIdle);
                return;
            }

			// Equality requires both the property check and the field check; CompareProperties
			// runs first and may throw.
			if (CompareProperties(leftItemDetails, rightItemDetails) && CompareItemFields(leftItemDetails, rightItemDetails, ignoreBlobs))
			{
				// When the items match, a side whose name is still null is filled from the other
				// side so both columns display alike.
				if (item.LeftName == null)
				{
					_dispatcher.ViewDispatch(() =>
					{
						item.LeftHasChildren = item.RightHasChildren;
						item.LeftIconBitmap = item.RightIconBitmap;
						item.LeftIconUrl = item.RightIconUrl;
						item.LeftName = item.RightName;
					}, DispatcherPriority.ApplicationIdle);
				}
				else if (item.RightName == null)
				{
					_dispatcher.ViewDispatch(() =>
					{
						item.RightHasChildren = item.LeftHasChildren;
						item.RightIconBitmap = item.LeftIconBitmap;
						item.RightIconUrl = item.LeftIconUrl;
						item.RightName = item.LeftName;
					}, DispatcherPriority.ApplicationIdle);
				}
				_dispatcher.ViewDispatch(() =>
				{
					item.CompareState = ItemCompareState.Same;
					item.NewerItemSide = NewerItemSideState.Neither;
				}, DispatcherPriority.ApplicationIdle);
                return;
			}

			// Uses the parent ids stored on the view item, not those in the fetched details.
			if (item.LeftParentId != item.RightParentId)
			{

				_dispatcher.ViewDispatch(() =>
				{
					item.CompareState =  item.PrimarySide == Side.Left ? ItemCompareState.MovedOnLeft : ItemCompareState.MovedOnRight;
					item.NewerItemSide = GetNewerItemSideState(leftItemDetails, rightItemDetails);
				}, DispatcherPriority.ApplicationIdle);
                return;
			}

			_dispatcher.ViewDispatch(() =>
			{
				item.CompareState = ItemCompareState.Different;
				item.NewerItemSide = GetNewerItemSideState(leftItemDetails, rightItemDetails);
			}, DispatcherPriority.ApplicationIdle);
		}

		/// <summary>
		/// Will return the side of the updated item that has the most recent update timestamp
		/// </summary>
		private NewerItemSideState GetNewerItemSideState(ItemDetails leftItemDetails, ItemDetails rightItemDetails)
		{
		    try
		    {
		        // Takes the string maximum of every "__Updated" field across all versions and
		        // languages; Max on strings returns null when there are none, and null
		        // VersionedFields throws into the catch below.
		        var leftItemUpdateTime = leftItemDetails.VersionedFields
		            .SelectMany(f => f.Languages, (f, l) => new {f, l})
		            .SelectMany(c => c.l.Fields, (c, fi) => new {c, fi})
		            .Where(c => c.fi.Name == "__Updated")
		            .Select(c => c.fi.Value)
		            .Max();

		        var rightItemUpdateTime = rightItemDetails.VersionedFields
		            .SelectMany(f => f.Languages, (f, l) => new {f, l})
		            .SelectMany(c => c.l.Fields, (c, fi) => new {c, fi})
		            .Where(c => c.fi.Name == "__Updated")
		            .Select(c => c.fi.Value)
		            .Max();

		        // Without a timestamp on both sides neither side can be called newer.
		        if (string.IsNullOrEmpty(leftItemUpdateTime) ||
		            string.IsNullOrEmpty(rightItemUpdateTime))
		            return NewerItemSideState.Neither;

		        // Plain string comparison; this matches time order only when both values use the
		        // same fixed-width format.
		        if (leftItemUpdateTime.CompareTo(rightItemUpdateTime) > 0)
		            return NewerItemSideState.LeftNewer;

		        if (leftItemUpdateTime.CompareTo(rightItemUpdateTime) < 0)
		            return NewerItemSideState.RightNewer;
		    }
		    catch (Exception)
		    {
		        return NewerItemSideState.Neither;
		    }

		    return NewerItemSideState.Neither;
		}

		/// <summary>
		/// Reads the values on the calling thread and applies them in one view dispatch to the side
		/// named by the side argument.
		/// </summary>
		protected void UpdateNameAndIcon(SitecoreItemPairView item, ItemDetails itemDetails, Side side)
		{
			var name = itemDetails.Properties.Name;
			var icon = itemDetails.Properties.Icon;
			var hasChildren = itemDetails.Properties.HasChildren;

			_dispatcher.ViewDispatch(() =>
			{
				if (side == Side.Left)
				{
					item.LeftIconUrl = icon; ;
					item.LeftName = name;
					// RefreshItem is executed only when the child flag actually changes, so the
					// tree is not reloaded needlessly.
					if (item.LeftHasChildren != hasChildren)
					{
						item.LeftHasChildren = hasChildren;
						item.RefreshItem.Execute(null);
					}
				}
				else
				{
					item.RightIconUrl = icon; ;
					item.RightName = name;
					if (item.RightHasChildren != hasChildren)
					{
						item.RightHasChildren = hasChildren;
						item.RefreshItem.Execute(null);
					}
				}
			}, DispatcherPriority.ApplicationIdle);
		}

		/// <summary>
		/// Returns false at the first difference: shared fields first, then unversioned fields per
		/// language, then versioned fields per version number and language.
		/// </summary>
		protected bool CompareItemFields(ItemDetails leftItemDetails, ItemDetails rightItemDetails, bool ignoreBlobs)
		{
			var leftFields = leftItemDetails.SharedFields;
			var rightFields = rightItemDetails.SharedFields;

			if (!CompareFields(leftFields, rightFields, ignoreBlobs))
			{
				return false;
			}

			var leftUnversionedFields = leftItemDetails.Unversioned;
			var rightUnversionedFields = rightItemDetails.Unversioned;

			// Walks the union of language names from both sides, each once, so a language present
			// on only one side is still checked.
			foreach (var language in leftUnversionedFields.Select(x => x.Name).Concat(rightUnversionedFields.Select(x => x.Name)).Distinct())
			{
				var left = leftUnversionedFields.FirstOrDefault(x => x.Name == language);
				var right = rightUnversionedFields.FirstOrDefault(x => x.Name == language);

				var languageDisplay = string.Empty;
				if (left != null) languageDisplay = left.DisplayName;
				else if (right != null) languageDisplay = right.DisplayName;

				// Languages are ignored by display name; with no entry on either side the display
				// name stays empty.
				if (_languagesToIgnore.Contains(languageDisplay)) continue;

				// A language on one side only still counts as equal when it has fields and every
				// one of them is ignored; a one-sided language with no fields counts as a
				// difference.
				if (left == null && right != null)
				{
					if (right.Fields.Any() && right.Fields.All(x => _fieldsToIgnore.Contains(x.Name)))
						continue;
					return false;
				}
				if (left != null && right == null)
				{
					if (left.Fields.Any() && left.Fields.All(x => _fieldsToIgnore.Contains(x.Name)))
						continue;
					return false;
				}
				if (left == null && right == null)
					continue;

				if (!CompareFields(left.Fields, right.Fields, ignoreBlobs))
				{
					return false;
				}
			}

			// A null versioned list is treated as empty, so all of the other side's versions
			// become one-sided.
			var leftVersionedFields = leftItemDetails.VersionedFields ?? new FieldInfoVersioned[] { };
			var rightVersionedFields = rightItemDetails.VersionedFields ?? new FieldInfoVersioned[] { };

			// Version numbers are paired by value; for example versions 1 and 2 on the left and 1
			// on the right give pairs (1,1) and (2,none).
			foreach (var versionNumber in leftVersionedFields.Select(x => x.Number).Concat(rightVersionedFields.Select(x => x.Number)).Distinct())
			{
				var left = leftVersionedFields.FirstOrDefault(x => x.Number == versionNumber);
				var right = rightVersionedFields.FirstOrDefault(x => x.Number == versionNumber);

				var versionedLanguages = new List<string>();

				if (right != null)
				{
					versionedLanguages.AddRange(right.Languages.Select(x => x.Name));
				}
				if (left != null)
				{
					versionedLanguages.AddRange(left.Languages.Select(x => x.Name));
				}
				versionedLanguages = versionedLanguages.Distinct().ToList();

				foreach (var language in versionedLanguages)
				{
					var leftLanguageFields = left == null ? null : left.Languages.FirstOrDefault(x => x.Name == language);
					var rightLanguageFields = right == null ? null : right.Languages.FirstOrDefault(x => x.Name == language);

					var languageDisplay = string.Empty;
					if (leftLanguageFields != null) languageDisplay = leftLanguageFields.DisplayName;
					else if (rightLanguageFields != null) languageDisplay = rightLanguageFields.DisplayName;

					if (_languagesToIgnore.Contains(languageDisplay)) continue;

					if (leftLanguageFields == null && rightLanguageFields == null)
						continue;

					if (leftLanguageFields != null && rightLanguageFields == null)
					{
						if (leftLanguageFields.Fields.Any() && leftLanguageFields.Fields.All(x => _fieldsToIgnore.Contains(x.Name)))
							continue;
						return false;
					}
					if (leftLanguageFields == null && rightLanguageFields != null)
					{
						if (rightLanguageFields.Fields.Any() && rightLanguageFields.Fields.All(x => _fieldsToIgnore.Contains(x.Name)))
							continue;
						return false;
					}
					// Both sides are present here, because the one-sided and both-absent cases
					// were handled above.
					if (!CompareFields(leftLanguageFields.Fields, rightLanguageFields.Fields, ignoreBlobs))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Two field lists are equal when every non-ignored field on each side has a counterpart
		/// with the same Id and value and, unless the setting allows type differences, the same
		/// type ignoring case.
		/// </summary>
		protected bool CompareFields(IEnumerable<FieldInfo> leftFields, IEnumerable<FieldInfo> rightFields, bool ignoreBlobs)
		{
			// A null list equals a null or empty list; a null list against a non-empty one is a
			// difference.
			if (leftFields == null && rightFields == null)
				return true;
			if (leftFields == null)
			{
				if (rightFields != null && rightFields.Any())
					return false;
				return true;
			}
			if (rightFields == null)
			{
				if (leftFields != null && leftFields.Any())
					return false;
				return true;
			}

			// Quick exit on a count mismatch, applied only when neither side holds an ignored
			// field; for example 3 fields against 2 with none ignored returns false, but if one is
			// ignored, the per-field checks decide.
			if (rightFields.Count() != leftFields.Count() &&
				rightFields.All(x => !_fieldsToIgnore.Contains(x.Name)) &&
				leftFields.All(x => !_fieldsToIgnore.Contains(x.Name)))
				return false;
			var doCompare = new Func<IEnumerable<FieldInfo>, IEnumerable<FieldInfo>, bool>((thisSide, otherSide) =>
				{
					foreach (var field in thisSide)
					{
						// Blob fields are skipped only when ignoreBlobs is set.
						if (field.Blob && ignoreBlobs) continue;
						if (_fieldsToIgnore.Any(x => x == field.Name)) continue;

						var otherField = otherSide.FirstOrDefault(x => x.Id == field.Id);
						// Fields are matched by Id, not name, so a rename with the same Id is
						// judged on value and type only.
						if (otherField == null ||
							field.Value != otherField.Value ||
							(
								field.Type.ToLower() != otherField.Type.ToLower() &&
								!Properties.Settings.Default.Razl.IgnoreFieldTypeDifferences)
							)
							return false;
					}
					return true;
				});

			// Checked in both directions so a field that exists only on the right is also caught.
			return doCompare(leftFields, rightFields) && doCompare(rightFields, leftFields);
		}

		/// <summary>
		/// Compares name, parent, path, template id and name, and version; a side without
		/// properties throws instead of returning false.
		/// </summary>
		protected bool CompareProperties(ItemDetails leftItemDetails, ItemDetails rightItemDetails)
		{
			var leftProperties = leftItemDetails.Properties;
			var rightProperties = rightItemDetails.Properties;

			if (leftProperties == null)
				throw new RazlException("Can't find left properties");
			if (rightProperties == null)
				throw new RazlException("Can't find right properties");

			return leftProperties.Name == rightProperties.Name &&
				leftProperties.ParentId == rightProperties.ParentId &&
				leftProperties.Path == rightProperties.Path &&
				leftProperties.TemplateId == rightProperties.TemplateId &&
				leftProperties.TemplateName == rightProperties.TemplateName &&
				leftProperties.Version == rightProperties.Version;
		}
	}
}
