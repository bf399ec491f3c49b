/*
 * Part of the controller that builds the two-sided item tree and runs the queued operations.
 * AddChildItems merges one side's child list into a parent's pair collection, creating and wiring
 * a pair per new id, filling the other half from the other side's list, comparing it and indexing
 * it in _itemPairById. ReleaseItemFilterHandlers undoes the per-pair filter subscriptions made
 * there when pairs leave the tree. DoOperations runs queued operations in order and then, on the
 * view dispatcher, refreshes every pair that _itemPairById or the operations point to, including
 * parents of the same item found elsewhere in the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SollaRo.Controls.FieldEditor.Contracts;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using SollaRo.Razl.Operations;
using System.ServiceModel;
using System.Windows.Threading;
using SollaRo.RazlClient.Services;
using static SollaRo.Razl.Support.Utility;

namespace SollaRo.Razl.Controllers
{
    public partial class RazlController : IGuidResolver
    {
        public delegate void SwitchViewDelegate(SwitchViewEventArgs args, object sender);

        /// <summary>
        /// Unsubscribes the item filter handlers of pairs that leave the tree, and of their loaded
        /// children.
        /// </summary>
        private void ReleaseItemFilterHandlers(IEnumerable<ISplittableTreeItem> items)
        {
            // Works through nested pairs too, descending only into pairs already populated.
            foreach (var pair in items.OfType<SitecoreItemPairView>())
            {
                if (_itemFilterHandlers.TryGetValue(pair, out var handler))
                {
                    ItemFilterUpdated -= handler;
                    // Removing the entry ends the dictionary's reference to the pair, so a later
                    // release finds nothing to undo.
                    _itemFilterHandlers.Remove(pair);
                }
                if (pair.IsPopulated)
                    ReleaseItemFilterHandlers(pair.Items);
            }
        }

        /// <summary>
        /// Called per side; existingItems lets the second side's load merge into pairs the first
        /// side created. On cancellation it returns early without calling callback, keeping the
        /// children already added.
        /// </summary>
        private void AddChildItems(SitecoreItemPairView parentItem, ObservableCollection<ISplittableTreeItem> parentItems, Side side,
            IEnumerable<ItemProperties> childItems, Dictionary<Guid, SitecoreItemPairView> existingItems,
            Dictionary<Guid, ItemProperties> otherSideChildItems, CancelTracker isCancelled,
            EventHandler populateChildren, EventHandler selectedChanged, EventHandler refreshThisItem,
            Action<SitecoreItemPairView> callback)
        {
            foreach (var childItem in childItems)
            {
                if (isCancelled) return;

                SitecoreItemPairView treeItem;

                // Keyed by id, so an item already shown for the other side gets this side mapped
                // into the same pair instead of a second row.
                if (existingItems.ContainsKey(childItem.Id))
                {
                    treeItem = existingItems[childItem.Id];
                }
                else
                {
                    treeItem = new SitecoreItemPairView();
                    treeItem.PrimarySide = side;
                    treeItem.PopulateChildren += populateChildren;
                    treeItem.PopulateBitmap += PopulateBitmap;
                    treeItem.SelectedChanged += selectedChanged;
                    treeItem.RefreshThisItem += refreshThisItem;
                    treeItem.AddOperation += AddOperation;
                    treeItem.GoToItemsTemplate += GoToItemsTemplate;
                    treeItem.GoToItemsBranch += GoToItemsBranch;
                    treeItem.ContextClick += ContextClick;
                    treeItem.DeepCompareItem += DeepCompareItem;
                    // Owner is later compared with _model.Items to tell top-level pairs apart.
                    treeItem.Owner = parentItems;
                    treeItem.Model = _model;

                    // Each new pair is re-compared from scratch whenever the item filter changes,
                    // until it leaves the tree (ReleaseItemFilterHandlers).
                    EventHandler filterUpdated = (o, e) =>
                    {
                        treeItem.CompareState = ItemCompareState.Unknown;
                        _compareEngine.CompareSitecoreItem(treeItem, false, false);
                    };
                    _itemFilterHandlers[treeItem] = filterUpdated;
                    ItemFilterUpdated += filterUpdated;

                    parentItems.Add(treeItem);
                }

                // Map resets the pair's compare state, which the Unknown check below relies on.
                treeItem.Map(side, childItem);

                if (_model.LeftSitecoreConnection != null)
                {
                    treeItem.LeftDatabase = _model.LeftSitecoreConnection.DatabaseName;
                    treeItem.LeftReadOnly = _model.LeftSitecoreConnection.ReadOnlyConnection;

                    // For side Right this half was just mapped and has a name, so only the half of
                    // the other side can be filled here; e.g. side Right with X also in
                    // otherSideChildItems fills X's left half.
                    if (string.IsNullOrEmpty(treeItem.LeftName) && otherSideChildItems.ContainsKey(treeItem.ItemId))
                    {
                        treeItem.Map(Side.Left, otherSideChildItems[treeItem.ItemId]);
                    }
                }

                if (_model.RightSitecoreConnection != null)
                {
                    treeItem.RightDatabase = _model.RightSitecoreConnection.DatabaseName;
                    treeItem.RightReadOnly = _model.RightSitecoreConnection.ReadOnlyConnection;

                    if (string.IsNullOrEmpty(treeItem.RightName) && otherSideChildItems.ContainsKey(treeItem.ItemId))
                    {
                        treeItem.Map(Side.Right, otherSideChildItems[treeItem.ItemId]);
                    }
                }

                // A disconnected side overrides any compare; the left is checked first, so it wins
                // when both are down, and neither state is compared below.
                if (!_model.LeftConnectionComplete)
                {
                    treeItem.CompareState = ItemCompareState.LeftDisconnected;
                }
                else if (!_model.RightConnectionComplete)
                {
                    treeItem.CompareState = ItemCompareState.RightDisconnected;
                }

                // Only pairs with no state yet are compared; Map above reset the state of this
                // pair, so a reused pair is compared again with both sides.
                if (treeItem.CompareState == ItemCompareState.Unknown)
                {
                    _compareEngine.CompareSitecoreItem(treeItem, false, false);
                }

                // Only pairs at the root of the tree are opened automatically.
                if (treeItem.Owner == _model.Items && !treeItem.IsExpanded)
                {
                    treeItem.IsExpanded = true;
                }

                SetHasChildChangesOnItem(treeItem);

                // A later pair with the same id replaces the earlier entry; DoOperations uses this
                // index to find pairs to refresh.
                _itemPairById[treeItem.ItemId] = treeItem;
            }

            if (callback != null)
            {
                callback(parentItem);
            }
        }

        /// <summary>
        /// Runs every queued operation when doAll is set, otherwise only selected ones, on the
        /// calling thread. Any exception stops the remaining operations and is shown to the user,
        /// and the finally block refreshes affected pairs even then.
        /// </summary>
        private void DoOperations(bool doAll, CancelTracker isCancelled)
        {
            var duplicateCheck = false;
            var itemsToRefresh = new List<IOperation>();

            try
            {
                // A copy, because executed operations are removed from _model.Operations by
                // dispatches queued while the loop runs.
                var ops = new List<IOperation>(_model.Operations);
                foreach (var operation in ops)
                {
                    // Any queued operation needing it turns on the duplicate check, even one that
                    // is not run now.
                    if (operation.RequiredDuplicateCheck)
                    {
                        duplicateCheck = true;
                    }

                    // Subscribed once, however many runs the operation stays queued for.
                    operation.StatusChange -= OnStatusChange;
                    // Removing first keeps one subscription per operation across repeated runs.
                    operation.StatusChange += OnStatusChange;

                    if (doAll || operation.IsSelected)
                    {
                        // Held only while this operation runs; removed after it finishes, or in
                        // the catch before rethrowing.
                        _cancelManager.Cancelling += operation.OnCancel;

                        // Added before running, so a read-only or failed operation still has its
                        // pairs refreshed.
                        itemsToRefresh.Add(operation);

                        // A read-only target is skipped with a message and stays queued.
                        if (operation.TargetConnectionDetails.ReadOnlyConnection)
                        {
                            Utility.ShowMessage(Strings.MSG_ReadOnlyConnection, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else
                        {
                            try
                            {
                                operation.LightningMode = Model.IsLightningMode;
                                operation.OperationFailed = false;

                                operation.Execute(_threadDispatcher);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Failed operation", ex);
                                operation.OperationFailed = true;
                                operation.Progress = 100;
                                _cancelManager.Cancelling -= operation.OnCancel;
                                // Rethrown after marking the operation failed and complete, which
                                // ends the loop and reaches the outer catches.
                                throw;
                            }

                            // Removal happens on the view thread at idle priority, after this
                            // operation has run.
                            _threadDispatcher.ViewDispatch(() =>
                            {
                                _model.Operations.Remove(operation);

                                UpdateItemsInOperationList();

                            }, DispatcherPriority.ApplicationIdle);
                        }

                        _cancelManager.Cancelling -= operation.OnCancel;

                        // Cancellation is only seen between operations, never during one.
                        if (isCancelled) break;
                    }
                }
                // Reached only when no exception escaped the loop.
                _model.HasOperationSelected = CheckForSelectedOperations();
            }
            catch (FaultException ex)
            {
                Log.Error("DoOperations", ex);

                var messageFault = ex.CreateMessageFault();
                // A fault with no actor is logged without a message to the user.
                if ((messageFault != null) && (!string.IsNullOrEmpty(messageFault.Actor)))
                {
                    Utility.ShowMessage(string.Format(Strings.ERROR_UpdatingSitecore, messageFault.Actor.Trim()), MessageBoxButton.OK, MessageBoxImage.Error);
                }

            }
            catch (Exception ex)
            {
                Log.Error("DoOperations", ex);

                Utility.ShowMessage(string.Format(Strings.ERROR_UpdatingSitecore, ex.Message), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Refreshing touches view objects, so it is queued to the view thread at idle
                // priority after the removals above.
                _threadDispatcher.ViewDispatch(() =>
                 {
                     var itemPairsToRefresh = new List<SitecoreItemPairView>();

                     foreach (var operation in itemsToRefresh)
                     {
                         SitecoreItemPairView itemToRefresh = null;

                         // Item operations are found by id in the tree index; field operations
                         // through the item owning the field or folder.
                         if (operation is ItemOperationBase && _itemPairById.ContainsKey(((ItemOperationBase)operation).ItemId))
                         {
                             itemToRefresh = _itemPairById[((ItemOperationBase)operation).ItemId];
                         }
                         else if (operation is FieldOperationBase<SitecoreFieldPairView>)
                         {
                             itemToRefresh = ((FieldOperationBase<SitecoreFieldPairView>)operation).Owner.SitecoreItem;
                         }
                         else if (operation is FieldOperationBase<SitecoreFieldFolderView>)
                         {
                             itemToRefresh = ((FieldOperationBase<SitecoreFieldFolderView>)operation).Owner.SitecoreItem;
                         }

                         if (itemToRefresh != null && !itemPairsToRefresh.Contains(itemToRefresh))
                         {
                             itemPairsToRefresh.Add(itemToRefresh);
                         }

                         // Extra item ids named by the operation are refreshed when a pair for
                         // them is in the tree.
                         operation.AdditionalItemsToRefresh.ForEach(itemId =>
                         {
                             if (_itemPairById.ContainsKey(itemId))
                             {
                                 itemPairsToRefresh.Add(_itemPairById[itemId]);
                             }
                         });
                     }

                     // The same item can appear at several places in the tree; FindItems searches
                     // from the first root pair, and each copy's left and right parents are
                     // refreshed too.
                     if (duplicateCheck)
                     {
                         var duplicateParents = new List<SitecoreItemPairView>();
                         itemPairsToRefresh.ToList().ForEach(item =>
                         {
                             var duplicates = Utilities.FindItems((_model.Items.FirstOrDefault() as SitecoreItemPairView), item.ItemId);
                             foreach (var duplicate in duplicates)
                             {
                                 if (duplicate.LeftParent != null && !itemPairsToRefresh.Contains(duplicate.LeftParent))
                                 {
                                     duplicateParents.Add(duplicate.LeftParent);
                                 }

                                 if (duplicate.RightParent != null && !itemPairsToRefresh.Contains(duplicate.RightParent))
                                 {
                                     duplicateParents.Add(duplicate.RightParent);
                                 }
                             }
                         });

                         itemPairsToRefresh.AddRange(duplicateParents);
                     }

                     // A copy is iterated so refreshing cannot disturb the list being walked.
                     itemPairsToRefresh.ToList().ForEach(item => RefreshThisItem(item, true));

                 }, DispatcherPriority.ApplicationIdle);
            }

            // The catches swallow every exception, so the tracker is disposed after each run.
            isCancelled.Dispose();
        }
    }

    /// <summary>
    /// Carries the view to switch to.
    /// </summary>
    public class SwitchViewEventArgs : EventArgs
    {
        public RazlViews State { get; set; }
    }
}
