/*
 * Drives the item tree and the detail pane. It opens a chain of nested tree items one level at a
 * time and selects the last one, reloads a single item pair from both connections, and loads
 * children. It also fetches item icons into a cache shared by both sides, strips one side's data
 * out of the tree and builds the field tree for the selected item. Connection calls are queued
 * through _threadDispatcher.ThreadDispatch, and changes to tree nodes and WPF elements go through
 * ViewDispatch, mostly at ApplicationIdle priority. Trackers from _cancelManager let long waits
 * and chains stop early. Selecting an item runs SelectedChanged, then GetSelectedItemDetails, then
 * PopulateProperties and PopulateFields.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SollaRo.Controls.FieldEditor.Contracts;
using SollaRo.Razl.CompareEngine;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Services;
using SollaRo.Razl.ViewModel;
using log4net;
using SollaRo.RazlClient.Services;


namespace SollaRo.Razl.Controllers
{
    public partial class RazlController : IGuidResolver
    {
        /// <summary>
        /// Walks itemsToOpen as a path of ids from the outer level inward, recursing once per id.
        /// For a path [A, B] with itemIdToSelect C, it expands A among items, waits for A's
        /// children, then expands B among them, and finally selects C among B's children. If an id
        /// in the path is not found at its level, the walk stops silently and nothing is selected.
        /// </summary>
        private void OpenItems(IEnumerable<Guid> itemsToOpen, ICollection<ISplittableTreeItem> items, Guid itemIdToSelect, TreeViewItem owner, Action<ISplittableTreeItem> itemSelectedCallback = null)
        {
            // The tracker is tested as a bool before the later steps; when it reads true, the
            // method returns without finishing the walk.
            using (var tracker = _cancelManager.CreateTracker())
            {
                try
                {
                    if (itemsToOpen.Any())
                    {
                        var itemIdToOpen = itemsToOpen.First();
                        var itemToOpen = items.Where(i => i.ItemId == itemIdToOpen).FirstOrDefault();
                        if (itemToOpen != null)
                        {
                            // Expanding first and then touching Items on the view dispatcher
                            // starts the child load that the wait loop below depends on.
                            itemToOpen.IsExpanded = true;

                            _threadDispatcher.ViewDispatch(() =>
                                    {
                                        if (itemToOpen.Items != null)
                                        {
                                            // The result of Any() is discarded; only the
                                            // enumeration of the child collection matters here.
                                            itemToOpen.Items.Any();
                                        }
                                    }, DispatcherPriority.ApplicationIdle);

                            // Polls every 50 ms and ends only when IsPopulated turns true or the
                            // tracker reads true. The cast requires every item at this level to be
                            // a SitecoreItemPairView.
                            while (!((SitecoreItemPairView)itemToOpen).IsPopulated)
                            {
                                Thread.Sleep(50);
                                if (tracker)
                                {
                                    return;
                                }
                            }

                            // Filled inside the view dispatch below and passed on as the owner of
                            // the next level, so that the deeper call looks up containers through
                            // this item's generator.
                            TreeViewItem itemToOpenOwner = null;

                            _threadDispatcher.ViewDispatch(() =>
                                    {
                                        // A null owner means the current level is the top of the
                                        // tree, so the container is taken from the main window's
                                        // "SitecoreItems" TreeView instead.
                                        if (owner == null)
                                        {
                                            var tree =
                                                Application.Current.MainWindow.FindName("SitecoreItems") as
                                                TreeView;
                                            if (tree != null)
                                            {
                                                itemToOpenOwner =
                                                    (TreeViewItem)
                                                    tree.ItemContainerGenerator.ContainerFromItem(itemToOpen);
                                            }
                                        }
                                        else
                                        {
                                            itemToOpenOwner =
                                                (TreeViewItem)owner.ItemContainerGenerator.ContainerFromItem(itemToOpen);
                                        }
                                    }, DispatcherPriority.ApplicationIdle);

                            if (tracker)
                            {
                                return;
                            }

                            // Recurses with the first id dropped and this item's children as the
                            // new level to search.
                            OpenItems(itemsToOpen.Skip(1), itemToOpen.Items, itemIdToSelect, itemToOpenOwner,
                                      itemSelectedCallback);
                        }
                    }
                    else
                    {
                        // The path is used up, so the remaining job is to find and select
                        // itemIdToSelect at the current level.
                        var itemToSelect = items.Where(i => i.ItemId == itemIdToSelect).FirstOrDefault();

                        if (itemToSelect != null)
                        {
                            _threadDispatcher.ViewDispatch(() =>
                            {
                                var joiner = (TreeViewItem)null;
                                var tree = Application.Current.MainWindow.FindName("SitecoreItems") as TreeView;
                                if (owner == null)
                                {

                                    if (tree != null)
                                    {
                                        joiner = (TreeViewItem)tree.ItemContainerGenerator.ContainerFromItem(itemToSelect);
                                    }
                                }
                                else
                                {
                                    joiner = (TreeViewItem)owner.ItemContainerGenerator.ContainerFromItem(itemToSelect);
                                }
                                if (joiner != null)
                                {
                                    // Scrolls the container into view only when one was found; an
                                    // item without a generated container is still compared and
                                    // selected.
                                    joiner.BringIntoView();
                                }

                                ((SitecoreItemPairView)itemToSelect).CompareState = ItemCompareState.Unknown;
                                _compareEngine.CompareSitecoreItem((SitecoreItemPairView)itemToSelect, false, true);
                                // Passes true for ignoreIsSelected because IsSelected is only set
                                // further down in this same delegate. Without it,
                                // GetSelectedItemDetails could skip the item.
                                _threadDispatcher.ThreadDispatch(() =>
                                {
                                    GetSelectedItemDetails((SitecoreItemPairView)itemToSelect, false, true);
                                });

                                // Setting IsSelected here follows the compare and the queued
                                // detail load.
                                itemToSelect.IsSelected = true;
                                tree.Focus();
                            }, DispatcherPriority.ApplicationIdle);

                            // Runs on the calling thread right after the ViewDispatch call
                            // returns. The selection work above may still be pending at that
                            // point.
                            itemSelectedCallback?.Invoke(itemToSelect);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while opening or selecting is both logged and shown to the user
                    // in an error message box.
                    var msg = string.Format(Strings.ERROR_OpeningItem, ex.Message);
                    SollaRo.Razl.Support.Utility.Log.Error(msg, ex);
                    SollaRo.Razl.Support.Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Blocks the caller, checking every 100 ms until the collection has at least one entry.
        /// There is no tracker check, so an empty collection keeps the caller waiting.
        /// </summary>
        private void WaitUntilPopulated(ICollection<ISplittableTreeItem> items)
        {
            while (!items.Any())
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Rebuilds one item pair from scratch. It clears and repopulates the children, empties the
        /// four reference lists, then reloads the item's properties from each side. After that it
        /// recompares the item and refreshes the detail pane if the item is selected.
        /// </summary>
        private void RefreshThisItem(SitecoreItemPairView item, bool ignoreBlobs)
        {
            if (item == null)
            {
                return;
            }
            if (item.Items != null)
            {
                // Handlers are released before Clear, so the removed children are no longer wired
                // to the filter handlers.
                ReleaseItemFilterHandlers(item.Items);
                item.Items.Clear();
                PopulateChildren(item);
            }
            item.LeftReferences.Clear();
            item.LeftReferrers.Clear();
            item.RightReferences.Clear();
            item.RightReferrers.Clear();

            _threadDispatcher.ThreadDispatch(() =>
            {
                try
                {
                    // The CRCs are reset before the new properties are mapped, so no values from
                    // the earlier load survive into the recompare.
                    item.LeftCrc = null;
                    item.RightCrc = null;
                    // A side is reloaded only when both its live connection and its model
                    // connection exist. A missing side keeps whatever Map had set before.
                    if (_leftSideConnection != null && _model.LeftSitecoreConnection != null)
                    {
                        var leftInfo = _leftSideConnection.GetItemProperties(_model.LeftSitecoreConnection.DatabaseName,
                                                                         item.ItemId);
                        // Map touches bound view state, so it runs on the view dispatcher while
                        // the GetItemProperties network call stays on the thread-dispatched
                        // delegate.
                        _threadDispatcher.ViewDispatch(() => item.Map(Side.Left, leftInfo, _model.Items),
                            DispatcherPriority.ApplicationIdle);
                    }

                    if (_rightSideConnection != null && _model.RightSitecoreConnection != null)
                    {
                        var rightInfo =
                            _rightSideConnection.GetItemProperties(_model.RightSitecoreConnection.DatabaseName,
                                                                   item.ItemId);
                        _threadDispatcher.ViewDispatch(() => item.Map(Side.Right, rightInfo, _model.Items),
                            DispatcherPriority.ApplicationIdle);
                    }

                    // Queued after the Map dispatches at the same priority, and the dispatcher
                    // runs same-priority work in order. That way the compare sees both sides' new
                    // properties.
                    _threadDispatcher.ViewDispatch(() =>
                    {
                        item.CompareState = ItemCompareState.Unknown;
                        item.NewerItemSide = NewerItemSideState.Neither;
                        _compareEngine.CompareSitecoreItem(item, ignoreBlobs, false);
                        // SelectedChanged does nothing further for an item that is not selected,
                        // so unselected items are only recompared.
                        SelectedChanged(item, ignoreBlobs);
                    }, DispatcherPriority.ApplicationIdle);
                }
                catch (Exception ex)
                {
                    var msg = string.Format(SollaRo.Razl.Strings.ERROR_GettingSitecoreItems, ex.Message);
                    SollaRo.Razl.Support.Utility.Log.Error(msg, ex);
                    SollaRo.Razl.Support.Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }

        /// <summary>
        /// Makes a selected item the current one, recompares it and queues loading of its field
        /// details. A null item clears _selectedItem. A non-null item that is not selected leaves
        /// _selectedItem unchanged.
        /// </summary>
        private void SelectedChanged(SitecoreItemPairView item, bool ignoreBlobs = false)
        {
            if (item != null)
            {
                if (item.IsSelected)
                {
                    _selectedItem = item;
                    item.CompareState = ItemCompareState.Unknown;
                    _compareEngine.CompareSitecoreItem(item, false, true);
                    // Uses the left path when there is one and falls back to the right path for
                    // items that exist only on the right.
                    UpdateProcessingMessage($"Refreshing item {(item.LeftPath ?? item.RightPath)}");
                    _threadDispatcher.ThreadDispatch(() =>
                    {
                        // Passes false for ignoreIsSelected, so the details load is dropped if the
                        // item has been deselected by the time it runs.
                        GetSelectedItemDetails(item, ignoreBlobs, false);
                    });
                }
            }
            else
            {
                _selectedItem = null;
            }
        }

        /// <summary>
        /// Supplies the icon for a tree node from _bitmapCache, downloading it on first use. The
        /// key is the icon URL alone, not the side. The same icon path asked for by the left and
        /// the right therefore shares one entry, fetched from whichever side asked first.
        /// </summary>
        private void PopulateBitmap(object sender, PopulateBitmapEventArgs args)
        {
            var cacheKey = args.IconUrl;
            if (string.IsNullOrEmpty(cacheKey))
            {
                // All nodes without an icon URL share the single "*Default" entry.
                cacheKey = "*Default";
            }
            string url = null;
            if (args.Side == Side.Left)
            {
                if (_model != null && _model.LeftSitecoreConnection != null)
                    url = _model.LeftSitecoreConnection.Url;
            }
            else
            {
                if (_model != null && _model.RightSitecoreConnection != null)
                    url = _model.RightSitecoreConnection.Url;
            }
            // The check is repeated inside the lock, so two callers racing on a new key download
            // and add it only once; the second caller finds the entry and skips.
            if (!_bitmapCache.ContainsKey(cacheKey))
            {
                lock (_bitmapLock)
                {
                    if (!_bitmapCache.ContainsKey(cacheKey))
                    {
                        // The default icon is cached when either the icon URL or the side's
                        // connection URL is missing, for example when the side has no connection
                        // yet.
                        if (!string.IsNullOrEmpty(args.IconUrl) && !string.IsNullOrEmpty(url))
                        {
                            try
                            {
                                // The request URL is the connection's Url, a slash, then the icon
                                // path. A connection Url U and an IconUrl P give U + "/" + P.
                                HttpWebRequest iconRequest = (HttpWebRequest)WebRequest.Create(url + @"/" + args.IconUrl);
                                var source = new BitmapImage();
                                // Read whole at EndInit, so the response can be closed.
                                using (var response = iconRequest.GetResponse())
                                {
                                    source.BeginInit();
                                    source.CacheOption = BitmapCacheOption.OnLoad;
                                    source.StreamSource = response.GetResponseStream();
                                    source.EndInit();
                                }
                                _bitmapCache.Add(cacheKey, source);
                            }
                            catch (Exception)
                            {
                                // A failed download caches the default icon under the real key, so
                                // that icon is not requested again for the life of the cache.
                                _bitmapCache.Add(cacheKey, new BitmapImage(new Uri(DefaultIcon)));
                            }
                        }
                        else
                        {
                            _bitmapCache.Add(cacheKey, new BitmapImage(new Uri(DefaultIcon)));
                        }
                    }
                }
            }
            // Every path above leaves an entry for cacheKey, so this lookup always finds one.
            args.Icon = _bitmapCache[cacheKey];
        }

        /// <summary>
        /// Queues loading of an item's children into its Items collection, left side first and then
        /// right. The callbacks and the no-children branch set IsPopulated, which is the flag
        /// OpenItems polls. Afterwards the operation list is refreshed on the view dispatcher.
        /// </summary>
        private void PopulateChildren(SitecoreItemPairView treeItem)
        {
            _threadDispatcher.ThreadDispatch(() =>
            {
                try
                {
                    if (treeItem != null)
                    {
                        using (var tracker = _cancelManager.CreateTracker())
                        {
                            // A side is loaded only when the item exists there (it has a name) and
                            // reports children.
                            if (!string.IsNullOrEmpty(treeItem.LeftName) && treeItem.LeftHasChildren)
                            {
                                PopulateTree(treeItem, treeItem.Items, treeItem.ItemId, Side.Left, x => { x.IsPopulated = true; });
                            }

                            // Cancellation is checked between the two sides, so a cancelled load
                            // can leave only the left children in place.
                            if (tracker)
                            {
                                return;
                            }

                            if (!string.IsNullOrEmpty(treeItem.RightName) && treeItem.RightHasChildren)
                            {
                                PopulateTree(treeItem, treeItem.Items, treeItem.ItemId, Side.Right, x => { x.IsPopulated = true; });
                            }

                            // With no children on either side, no PopulateTree callback would run.
                            // The flag is set directly so that waiters on IsPopulated are
                            // released.
                            if (!treeItem.LeftHasChildren && !treeItem.RightHasChildren)
                            {
                                treeItem.IsPopulated = true;
                            }

                            _threadDispatcher.ViewDispatch(UpdateItemsInOperationList, DispatcherPriority.ApplicationIdle);
                        }
                    }
                }
                catch (Exception ex)
                {
                    var msg = string.Format(SollaRo.Razl.Strings.ERROR_GettingSitecoreItems, ex.Message);
                    SollaRo.Razl.Support.Utility.Log.Error(msg, ex);
                    SollaRo.Razl.Support.Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
                }

            });
        }

        /// <summary>
        /// Strips one side's data from every node of a tree level and recurses into populated
        /// children. Read-only flags are refreshed from the current connections. Nodes left with no
        /// name on either side are removed. For example, cleaning Left on a node that exists only
        /// on the left empties both names, so the node is dropped. A node present on both sides
        /// keeps its right name and has its children cleaned.
        /// </summary>
        private void CleanItemsTree(ObservableCollection<ISplittableTreeItem> items, Side side)
        {
            // Removals are collected and applied afterwards, because removing from items inside
            // the foreach would break the enumeration.
            var itemsToRemove = new List<SitecoreItemPairView>();

            foreach (SitecoreItemPairView node in items)
            {
                node.LeftReadOnly = _model.LeftSitecoreConnection != null && _model.LeftSitecoreConnection.ReadOnlyConnection;
                node.RightReadOnly = _model.RightSitecoreConnection != null && _model.RightSitecoreConnection.ReadOnlyConnection;

                if (side == Side.Left)
                {
                    node.LeftName = null;
                    node.CompareState = ItemCompareState.Unknown;
                    node.LeftCrc = null;
                }
                else
                {
                    node.RightName = null;
                    node.CompareState = ItemCompareState.Unknown;
                    node.RightCrc = null;
                }
                node.NewerItemSide = NewerItemSideState.Neither;
                if (string.IsNullOrEmpty(node.LeftName) && string.IsNullOrEmpty(node.RightName))
                {
                    itemsToRemove.Add(node);
                }
                else if (node.IsPopulated)
                {
                    // Only populated children are visited; unloaded subtrees are left as they are.
                    CleanItemsTree(node.Items, side);
                }
            }

            // The removals, together with their _itemPairById entries and filter handlers, are
            // applied on the view dispatcher after the walk.
            _threadDispatcher.ViewDispatch(() =>
                {
                    ReleaseItemFilterHandlers(itemsToRemove);
                    itemsToRemove.ForEach(i =>
                                                        {
                                                            if (_itemPairById.ContainsKey(i.ItemId))
                                                            {
                                                                _itemPairById.Remove(i.ItemId);
                                                            }
                                                            items.Remove(i);
                                                        });
                }, DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Loads full item details from each side whose connection is complete, then rebuilds
        /// _model.Fields on the view dispatcher at Normal priority. Errors are logged but not shown
        /// to the user. A side without a complete connection passes null details on, which later
        /// marks that side unavailable.
        /// </summary>
        private void GetSelectedItemDetails(SitecoreItemPairView item, bool ignoreBlobs, bool ignoreIsSelected = false)
        {
            using (var tracker = _cancelManager.CreateTracker())
            {
                try
                {
                    if (item != null && (item.IsSelected || ignoreIsSelected))
                    {
                        ItemDetails leftItemDetails = null;
                        ItemDetails rightItemDetails = null;

                        // The tracker is checked before each side's call, so cancellation skips
                        // the remaining remote calls.
                        if (_model.LeftConnectionComplete && !tracker)
                        {
                            leftItemDetails =
                                _leftSideConnection.GetItemDetails(_model.LeftSitecoreConnection.DatabaseName,
                                                                   item.ItemId, true);
                        }

                        if (_model.RightConnectionComplete && !tracker)
                        {
                            rightItemDetails =
                                _rightSideConnection.GetItemDetails(_model.RightSitecoreConnection.DatabaseName,
                                                                    item.ItemId, true);
                        }

                        // Returns after cancellation so that partially loaded details never
                        // replace the field tree.
                        if (tracker)
                        {
                            return;
                        }

                        _threadDispatcher.ViewDispatch(() =>
                                                           {
                                                               // Handlers collected in _fieldTreeSettingsHandlers
                                                               // are detached from Settings.Default.SettingsSaving
                                                               // and the list emptied before the new tree is built.
                                                               // The replaced field tree then stops receiving
                                                               // settings-saving events.
                                                               _fieldTreeSettingsHandlers.ForEach(handler => Properties.Settings.Default.SettingsSaving -= handler);
                                                               _fieldTreeSettingsHandlers.Clear();
                                                               // A new collection is assigned rather than cleared,
                                                               // and properties are added before fields, which sets
                                                               // their order in the pane.
                                                               _model.Fields = new ObservableCollection<ISplittableTreeItem>();
                                                               PopulateProperties(item, _model.Fields, leftItemDetails, rightItemDetails);
                                                               PopulateFields(item, _model.Fields, leftItemDetails, rightItemDetails, ignoreBlobs);
                                                           }, DispatcherPriority.Normal);
                    }
                }
                catch (Exception ex)
                {
                    SollaRo.Razl.Support.Utility.Log.Error("GetSelectedItemDetails", ex);
                }
            }
        }

        /// <summary>
        /// Builds the "Fields" root with a Shared folder and language folders, filling left first
        /// and then right. Both sides go through the same fieldMatcher (folder name, then field
        /// Guid) and folderMatcher. This lets a right-side field land beside the left-side field of
        /// the same folder and id. The compare and has-values passes run only when both sides have
        /// details.
        /// </summary>
        private void PopulateFields(SitecoreItemPairView item, ObservableCollection<ISplittableTreeItem> treeRoot,
                                   ItemDetails leftItemDetails, ItemDetails rightItemDetails, bool ignoreBlobs)
        {
            var fieldMatcher = new Dictionary<string, Dictionary<Guid, SitecoreFieldPairView>>();
            var folderMatcher = new Dictionary<string, SitecoreFieldFolderView>();

            // Each side's name is set only when that side has details. The root starts as Same,
            // and the update pass at the end can change it.
            var fieldsFolder = new SitecoreFieldFolderView(item)
                                {
                                    FolderType = FolderType.All,
                                    LeftName = leftItemDetails == null ? null : "Fields",
                                    LeftHasValues = leftItemDetails != null,
                                    RightName = rightItemDetails == null ? null : "Fields",
                                    RightHasValues = rightItemDetails != null,
                                    IsExpanded = true,
                                    CompareState = FieldCompareState.Same,
                                    IsHidable = true
                                };
            fieldsFolder.AddOperation += AddOperation;
            treeRoot.Add(fieldsFolder);

            SitecoreFieldFolderView sharedFolder = null;
            if (leftItemDetails != null)
            {
                var sharedFields = leftItemDetails.SharedFields;
                if (sharedFields != null && sharedFields.Any())
                {
                    // Both sides request this matcher from fieldMatcher under the same "Shared"
                    // key.
                    var sharedMatcher = GetFieldMatcher(fieldMatcher, "Shared");
                    sharedFolder = new SitecoreFieldFolderView(item)
                                    {
                                        FolderType = FolderType.Shared,
                                        LeftName = "Shared",
                                        CompareState = FieldCompareState.Same,
                                        IsHidable = true
                                    };
                    sharedFolder.AddOperation += AddOperation;
                    fieldsFolder.Items.Add(sharedFolder);
                    PopulateFieldFolder(item, sharedMatcher, sharedFolder, sharedFields, null, null, Side.Left, ignoreBlobs);
                }

                PopulateLanguageFolders(item, fieldMatcher, folderMatcher, fieldsFolder, leftItemDetails.VersionedFields, leftItemDetails.Unversioned, Side.Left, ignoreBlobs);
            }

            if (rightItemDetails != null)
            {
                var sharedFields = rightItemDetails.SharedFields;
                if (sharedFields != null && sharedFields.Any())
                {
                    var sharedMatcher = GetFieldMatcher(fieldMatcher, "Shared");
                    // The Shared folder is created here only when the left had no shared fields.
                    // In either case, setting RightName marks it as present on the right.
                    if (sharedFolder == null)
                    {
                        sharedFolder = new SitecoreFieldFolderView(item)
                                        {
                                            FolderType = FolderType.Shared,
                                            CompareState = FieldCompareState.Same,
                                            IsHidable = true
                                        };
                        sharedFolder.AddOperation += AddOperation;
                        fieldsFolder.Items.Add(sharedFolder);
                    }
                    sharedFolder.RightName = "Shared";
                    PopulateFieldFolder(item, sharedMatcher, sharedFolder, sharedFields, null, null, Side.Right, ignoreBlobs);
                }

                PopulateLanguageFolders(item, fieldMatcher, folderMatcher, fieldsFolder, rightItemDetails.VersionedFields, rightItemDetails.Unversioned, Side.Right, ignoreBlobs);
            }
            else
            {
                // Returns here before the left check. When both sides are null, only the right is
                // marked unavailable, and the left keeps its initial state.
                SetFieldsToUnavailable(fieldsFolder, Side.Right);
                return;
            }
            if (leftItemDetails == null)
            {
                SetFieldsToUnavailable(fieldsFolder, Side.Left);
                return;
            }

            // Reached only with details on both sides: the compare state is derived first, then
            // the has-values flags for each side.
            UpdateFieldFolderCompareState(fieldsFolder);
            UpdateFieldHasValues(fieldsFolder, Side.Left);
            UpdateFieldHasValues(fieldsFolder, Side.Right);
        }

        /// <summary>
        /// Marks a field node and all of its descendants as unavailable on one side, and clears
        /// HasValues on folder nodes. The foreach cast requires every child in Items to be an
        /// IComparableField.
        /// </summary>
        private void SetFieldsToUnavailable(IComparableField field, Side side)
        {
            if (side == Side.Left)
            {
                field.CompareState = FieldCompareState.LeftUnavailable;
                if(field is SitecoreFieldFolderView)
                    ((SitecoreFieldFolderView)field).LeftHasValues = false;
            }
            else
            {
                field.CompareState = FieldCompareState.RightUnavailable;
                if (field is SitecoreFieldFolderView)
                    ((SitecoreFieldFolderView)field).RightHasValues = false;
            }
            foreach (IComparableField child in field.Items)
            {
                SetFieldsToUnavailable(child, side);
            }
        }
    }
}
