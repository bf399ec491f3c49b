/*
 * Connects each side of a two-sided compare tree to a content server and fills the tree from those
 * connections. Changing a side's connection can prompt the user to drop pending operations; if the
 * user declines, the old selection is restored. Otherwise DeferConnectionChanged runs on a
 * background thread: it connects, stores the connector in the field and the compare engine, and
 * calls PopulateTree from the root. PopulateTree refreshes expanded children recursively, reads
 * one side's children, looks up only the new ones on the other side, and merges them on the view
 * thread. The tree-event handlers load references on demand and open items by their id path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SollaRo.Controls.FieldEditor.Contracts;
using SollaRo.Razl.CompareEngine;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Logging;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Services;
using SollaRo.Razl.Settings;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using SollaRo.RazlClient.Services;
using SollaRo.RazlClient;
using SollaRo.Razl.Extensions;
using Action = System.Action;
using MessageBox = System.Windows.MessageBox;

namespace SollaRo.Razl.Controllers
{
	public partial class RazlController : IGuidResolver
	{
		#region Events

		/// <summary>
		/// Subscribes to the model events, sets up the log appender on the view dispatcher, and
		/// loads the lightning-compare and show-same-fields settings. It then builds the ignore
		/// list and adds the known connections. Each call subscribes again, so it is meant to run
		/// once per controller.
		/// </summary>
		private void InitModel()
		{
			_model.OpenConnectionManager += OpenConnectionManager;
			_model.LeftSitecoreConnectionChanged += LeftSitecoreConnectionChanged;
			_model.RightSitecoreConnectionChanged += RightSitecoreConnectionChanged;
			_model.PropertyChanging += Model_PropertyChanging;
			_wpfAppender = new WpfAppender(_threadDispatcher);
			_wpfAppender.Layout = new log4net.Layout.PatternLayout("%4t %d{ABSOLUTE} %-5p %m%n");
			_model.LoadingMessage = Strings.STATUS_Default;
			_model.IsLightningMode = Properties.Settings.Default.Razl.LightningCompare;
			_model.ShowSameFields = Properties.Settings.Default.Razl.ShowSameFields;

			BuildCompareList();

			// Rebuilds the ignore list on every settings save, so edited ignore fields or
			// languages show at once. This handler is never unsubscribed.
			Properties.Settings.Default.SettingsSaving += (sender, args) =>
			{
				BuildCompareList();
			};
			Utility.AddLoggingAppender(_wpfAppender);
		
			//Get the known connections
			foreach (var connection in Properties.Settings.Default.Razl.KnownConnections.OrderBy(s => s.Name.ToLower()))
			{
				// Names are compared in lower case, so a saved "Prod" is skipped when "prod" is
				// already listed. Repeated loads do not add duplicates, and new entries arrive in
				// case-insensitive name order.
				if ( _model.SitecoreConnections.All(sc => sc.Name.ToLower() != connection.Name.ToLower()) )
                {
                    var connManager = new SitecoreConnectionModel
					{
						Name = connection.Name, 
						Url = connection.Url,
						WebRootPath = connection.WebServerRoot,
						AccessGuid = connection.AccessGuid,
						DatabaseName = connection.DatabaseName,
						InstallAsAPackage = connection.InstallAsAPackage,
						ReadOnlyConnection = connection.ReadOnlyConnection,
						WriteThreads = connection.WriteThreads,
						ReadThreads = connection.ReadThreads
					};
					// Each new connection model is wired back to this controller for its delete
					// and edit commands.
					connManager.DeleteThisConnection += DeleteThisConnection;
					connManager.EditThisConnection += EditThisConnection;
					_model.SitecoreConnections.Add(connManager);
				}
                
			}
		}

		/// <summary>
		/// PropertyChanging fires before the value is replaced, so _previousConnector holds the
		/// outgoing connection for whichever side is changing. One field serves both sides, and the
		/// change handlers and ResetConnection read it.
		/// </summary>
		void Model_PropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (e.PropertyName == "LeftSitecoreConnection")
			{
				_previousConnector = _model.LeftSitecoreConnection;
			}
			else if (e.PropertyName == "RightSitecoreConnection")
			{
				_previousConnector = _model.RightSitecoreConnection;
			}
		}

		private void LeftSitecoreConnectionChanged(object sender, EventArgs e)
		{
			// No prompt is shown on a side's first selection (no previous connection) or while
			// ResetConnection is restoring one. In every other case, declining to clear pending
			// operations restores the old selection and skips the connect.
			if (_previousConnector != null && !_resettingConnection)
				{
				if(!CheckForOperations())
				{
					//Reset the connection
					ResetConnection(Side.Left);
					return;
				}
			}

			//Connect using a background thread
			_threadDispatcher.ThreadDispatch(() =>
			{
				// The connect is moved off the UI thread. DeferConnectionChanged holds a lock, so
				// changes on both sides are handled one after another.
				DeferConnectionChanged(Side.Left);
			});
		}

		private void RightSitecoreConnectionChanged(object sender, EventArgs e)
		{
			// Same rule as the left side: no prompt on a first selection or during a restore.
			if (_previousConnector != null && !_resettingConnection)
			{
				if(!CheckForOperations())
				{
					//Reset the connection
					ResetConnection(Side.Right);
					return;
				}
			}

			//Connect using a background thread
			_threadDispatcher.ThreadDispatch(() =>
			{
				DeferConnectionChanged(Side.Right);
			});
		}

        #endregion Events

		/// <summary>
		/// Refills CompareIgnores from settings with field and language entries, sorted by ignore
		/// type and then by value. Entries of one type therefore stay together in alphabetical
		/// order.
		/// </summary>
		private void BuildCompareList()
		{
			_model.CompareIgnores.Clear();
			_model.CompareIgnores.Clear();
			var set = Properties.Settings.Default.Razl;
			var items = (from x in set.CompareIgnoreFields select new CompareIgnoreEntry(x, CompareIgnoreType.Field))
						.Concat(
							(from x in set.CompareIgnoreLanguages select new CompareIgnoreEntry(x, CompareIgnoreType.Language))
						).OrderBy(x => x.CompareType).ThenBy(x => x.Value);
			foreach (var entry in items)
			{
				_model.CompareIgnores.Add(entry);
			}
		}

		/// <summary>
		/// Goes to a background thread and back to the view at ApplicationIdle, so the restore runs
		/// after the current property change has finished. The flag makes the resulting change
		/// event skip the operations prompt. That event still dispatches a connect for the restored
		/// connection.
		/// </summary>
		private void ResetConnection(Side side)
		{
			_threadDispatcher.ThreadDispatch(() =>
			{
				_threadDispatcher.ViewDispatch(() =>
				{
					_resettingConnection = true;
					var connection = _previousConnector;
					if (side == Side.Left)
					{
						_model.LeftSitecoreConnection = connection;
					}
					else
					{
						_model.RightSitecoreConnection = connection;
					}
					// Assigning the property raises PropertyChanging, which stores the rejected
					// connection in _previousConnector. This line puts the restored one back.
					_previousConnector = connection;
					_resettingConnection = false;
				}, DispatcherPriority.ApplicationIdle);
			});
		}

		/// <summary>
		/// Returns true when there are no pending operations, or when the user agrees to drop them.
		/// In that case, each operation's item found in _itemPairById loses its in-list marker
		/// before the list is cleared, so the tree matches the empty list. Returns false when the
		/// user answers No.
		/// </summary>
		private bool CheckForOperations()
		{
			if(_model.Operations.Any())
			{
				// Pending operations exist. Clear operations list to complete connection.
				if (Utility.ShowMessage(Strings.MSG_PendingTasks, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					foreach (var op in _model.Operations)
					{
						if (_itemPairById.ContainsKey(op.ItemId))
						{
							_itemPairById[op.ItemId].IsInOperationList = false;
						}
					}
					_model.Operations.Clear();
					return true;
				}
				return false;
			}
			return true;
		}


		/// <summary>
		/// Runs under _deferConnectionChangeLock. It clears change details, marks the side
		/// incomplete and strips that side's data from the tree with CleanItemsTree before
		/// connecting. A null model leaves the side cleaned and unconnected.
		/// </summary>
		private void DeferConnectionChanged(Side side)
		{
			lock (_deferConnectionChangeLock)
			{
				try
				{	
					ISitecoreConnector connection;
					SitecoreConnectionModel connectionManager;
					if (side == Side.Left)
					{
						_threadDispatcher.ViewDispatch(() =>
							{
								_model.ChangeDetails.Clear();
							}, DispatcherPriority.ApplicationIdle);
						_lastHistoryDate = DateTime.Now;
						_model.LeftConnectionComplete = false;
						connection = _leftSideConnection;
						connectionManager = _model.LeftSitecoreConnection;
					}
					else
					{
						_threadDispatcher.ViewDispatch(() =>
						{
							_model.ChangeDetails.Clear();
						}, DispatcherPriority.ApplicationIdle);
						_lastHistoryDate = DateTime.Now;
						_model.RightConnectionComplete = false;
						connection = _rightSideConnection;
						connectionManager = _model.RightSitecoreConnection;
					}

					CleanItemsTree(_model.Items, side);

					if(connectionManager != null)
					{
						// A null connector means the connect failed. The side's field, model
						// selection and complete flag are cleared, the engine is given the null,
						// and the tree is not filled.
						connection = ConnectToSitecore(connectionManager);
						if (connection == null)
						{
							if (side == Side.Left)
							{
								_leftSideConnection = null;
								_model.LeftSitecoreConnection = null;
								_model.LeftConnectionComplete = false;
								_compareEngine.LeftConnection = connection;
							}
							else
							{
								_rightSideConnection = null;
								_model.RightSitecoreConnection = null;
								_model.RightConnectionComplete = false;
								_compareEngine.RightConnection = connection;
							}
							return;
						}

						// The field must be set before PopulateTree, because PopulateTree reads
						// _leftSideConnection or _rightSideConnection to fetch children.
						if (side == Side.Left)
						{
							_compareEngine.LeftConnection = connection;
							_leftSideConnection = connection;
							_model.LeftConnectionComplete = true;
							
						}
						else
						{
							_compareEngine.RightConnection = connection;
							_rightSideConnection = connection;
							_model.RightConnectionComplete = true;
						}
						
						// A null parent and Guid.Empty as the parent id load the root level
						// straight into _model.Items.
						PopulateTree(null, _model.Items, Guid.Empty, side);
						if (side == Side.Left)
						{
							_model.LeftSitecoreConnection.ServerInformation = connection.GetServerInformation();
						}
						else
						{
							_model.RightSitecoreConnection.ServerInformation = connection.GetServerInformation();
						}

						// Refreshes the details of the current selection against the new
						// connection.
						GetSelectedItemDetails(_selectedItem, false, false);

						if(Model.RazlView != RazlViews.Compare)
						{
							_threadDispatcher.ViewDispatch(() =>
							{
								SwitchView(RazlViews.Compare);
							}, DispatcherPriority.ApplicationIdle);
						}
					}
				}
				catch (Exception ex)
				{
					
					// Any exception during the connect shows an error, clears that side's
					// connector and model selection, and logs the exception.
					Utility.ShowMessage("An error occured connecting to Sitecore.", MessageBoxButton.OK, MessageBoxImage.Error);
					if (side == Side.Left)
					{
						_leftSideConnection = null;
						_model.LeftSitecoreConnection = null;
					}
					else
					{
						_rightSideConnection = null;
						_model.RightSitecoreConnection = null;
					}
					Utility.Log.Error("An error occured connecting to Sitecore.", ex);
				}

			}
		}

		#region Tree View Population

		private string DefaultIcon
		{
			get { return string.Format(@"pack://application:,,,/{0};component/resources/folder.png", GetType().Assembly.GetName().Name); }
		}

		/// <summary>
		/// Populates the treeview with the children of the current item
		/// </summary>
		/// <param name="parentItem">The item being populated</param>
		/// <param name="parentItems">all of the loaded children for that item</param>
		/// <param name="parentId">The key being used to populate</param>
		/// <param name="side">the side of the tree</param>
		void PopulateTree(SitecoreItemPairView parentItem, ObservableCollection<ISplittableTreeItem> parentItems, Guid parentId, Side side, Action<SitecoreItemPairView> callback = null)
		{
			// The tracker is tested as a cancel flag before each recursion, before the fetch, and
			// inside AddChildItems. The using block disposes it when population ends.
			using (var isCancelled = _cancelManager.CreateTracker(true, null))
			{
				string itemName = parentItem != null ? parentItem.LeftPath ?? parentItem.RightPath : string.Empty;
				UpdateProcessingMessage(Strings.STATUS_PopulateTree_Expanding.Formatted(itemName));
				
				//Prepare the list of existing items
				var existingItems = new Dictionary<Guid, SitecoreItemPairView>();
				var duplicateItems = new List<SitecoreItemPairView>();
				lock (_populateChildrenLock)
				{
					// Indexes the current children by ItemId. For children A, B and A2 where A2
					// has A's id, A and B go into the dictionary and A2 is marked as a duplicate
					// to remove.
					foreach (SitecoreItemPairView childItem in parentItems)
					{
						if (existingItems.ContainsKey(childItem.ItemId))
						{
							duplicateItems.Add(childItem);
						}
						else
						{
							existingItems.Add(childItem.ItemId, childItem);

							if (childItem.IsPopulated)
							{
								if(isCancelled)
								{
									return;
								}
								// Already-expanded children are refreshed depth-first with the
								// same side before this level's fetch. No callback is passed down.
								PopulateTree(childItem, childItem.Items, childItem.ItemId, side);
							}
						}
					}
				}
				// Duplicates are removed on the view thread because parentItems is bound to the
				// tree. Their filter handlers are released first, under the same lock used for the
				// scan.
				_threadDispatcher.ViewDispatch(() =>
				{
					lock (_populateChildrenLock)
					{
						ReleaseItemFilterHandlers(duplicateItems);
						foreach (var duplicateItem in duplicateItems)
						{
							parentItems.Remove(duplicateItem);
						}
					}
				}, DispatcherPriority.ApplicationIdle);
				if(isCancelled)
				{
					return;
				}
				List<ItemProperties> childItems;
				Dictionary<Guid, ItemProperties> otherSideChildItems;
				if (side == Side.Left)
				{
					// Fetches this side's children under parentId. Existing children missing from
					// the result are handled before new items are chosen.
					childItems = _leftSideConnection.GetItems(_model.LeftSitecoreConnection.DatabaseName, parentId).ToList();
					QueueCompareOfMissingItems(existingItems, childItems, side);
					// newItems holds only items new to the tree; childItems stays whole, so that
					// AddChildItems maps this side onto the pairs already in the tree.
					var newItems = childItems.Where(i =>
						{
							return !existingItems.ContainsKey(i.Id);
						}).ToList();

					// Only items new to the tree need their other-side data. They are looked up in
					// one batch, and only if the other side is connected.
					if (_model.RightSitecoreConnection != null && newItems.Any())
					{
						otherSideChildItems = GetOtherSideChildren(_rightSideConnection, _model.RightSitecoreConnection.DatabaseName, newItems.Select(i => i.Id));
					}
					else
					{
						otherSideChildItems = new Dictionary<Guid, ItemProperties>();
					}
				}
				else
				{
					childItems = _rightSideConnection.GetItems(_model.RightSitecoreConnection.DatabaseName, parentId).ToList();
					QueueCompareOfMissingItems(existingItems, childItems, side);
					var newItems = childItems.Where(i =>
						{
							return !existingItems.ContainsKey(i.Id);
						}).ToList();
					if (_model.LeftSitecoreConnection != null && newItems.Any())
					{
						// Mirror of the left branch, reading the left side's data for new
						// right-side children.
						otherSideChildItems = GetOtherSideChildren(_leftSideConnection, _model.LeftSitecoreConnection.DatabaseName, newItems.Select(i => i.Id));
					}
					else
					{
						otherSideChildItems = new Dictionary<Guid, ItemProperties>();
					}
				}
				// When this side has no children, the method returns before the view dispatch, so
				// the callback is not invoked and the complete flag is not set here.
				if(!childItems.Any())
				{
					return;
				}
				// Every callback and flag update below runs at ApplicationIdle on the view thread,
				// after the merge.
				_threadDispatcher.ViewDispatch(() =>
				{
					// Maps this side onto the pairs in the tree, adds the new ones wired to this
					// controller, and then runs the callback.
					AddChildItems(parentItem, parentItems, side, childItems, existingItems, otherSideChildItems, isCancelled,
						(sender, args) => PopulateChildren((SitecoreItemPairView)sender),
						(sender, args) => SelectedChanged((SitecoreItemPairView)sender),
						(sender, args) => RefreshThisItem((SitecoreItemPairView)sender, false),
						callback);

					//Mark this as complete.
					if (side == Side.Left && _model.LeftConnectionComplete == false)
					{
						_model.LeftConnectionComplete = true;
					}

					if (side == Side.Right && _model.RightConnectionComplete == false)
					{
						_model.RightConnectionComplete = true;
					}
				}, DispatcherPriority.ApplicationIdle);
			}
		}

		/// <summary>
		/// Asks the connection for all ids in one call and keys the results by Id. An id the other
		/// side lacks is simply absent from the dictionary.
		/// </summary>
		private Dictionary<Guid, ItemProperties> GetOtherSideChildren(ISitecoreConnector connection, string databaseName,
																	  IEnumerable<Guid> childItemIds)
		{
			return connection.GetMultipleItemProperties(databaseName, childItemIds.ToArray()).ToDictionary(ip => ip.Id, ip => ip);
		}

		/// <summary>
		/// Finds existing children that this side's fetch no longer returned, meaning they are gone
		/// on this side. Only pairs with the same parent on both sides, or present on just one side
		/// (null path), are cleared and recompared. A pair whose parents differ is left alone.
		/// </summary>
		private void QueueCompareOfMissingItems(Dictionary<Guid, SitecoreItemPairView> existingItems, IEnumerable<ItemProperties> childItems, Side side)
		{
			var loadedItems = new HashSet<Guid>(childItems.Select(i => i.Id));
			foreach (var item in existingItems)
			{
				if(!loadedItems.Contains(item.Key))
				{
					var treeItem = item.Value;
					//Queue up compare data update for removed items
					//Are we validating the same item on both sides?
					if (treeItem.LeftParentId == treeItem.RightParentId || treeItem.LeftPath == null || treeItem.RightPath == null)
					{
						// This side's database, icon, child flag and reference lists are cleared
						// on the view thread because they are bound. The compare call below runs
						// straight away on the calling thread.
						_threadDispatcher.ViewDispatch(() =>
						{
							if(side == Side.Left)
							{
								treeItem.LeftDatabase = null;
								treeItem.LeftHasChildren = false;
								treeItem.LeftIconBitmap = null;
								treeItem.LeftIconUrl = null;
								treeItem.LeftReferences.Clear();
								treeItem.LeftReferrers.Clear();
							}
							else
							{
								treeItem.RightDatabase = null;
								treeItem.RightHasChildren = false;
								treeItem.RightIconBitmap = null;
								treeItem.RightIconUrl = null;
								treeItem.RightReferences.Clear();
								treeItem.RightReferrers.Clear();
							}
						}, DispatcherPriority.ApplicationIdle);
						_compareEngine.CompareSitecoreItem(treeItem, false, false);
					}
				}
			}
		}

		#endregion


		#region Tree View Events

		/// <summary>
		/// Sender is the clicked pair and the args name the side. The name for the error comes from
		/// that side. OpenItems returns false only when the item's path cannot be found.
		/// </summary>
		void GoToItem(object sender, EventArgs e)
		{
			var item = sender as SitecoreItemPair;
			var sideArgs = e as SideEventArgs;
			var itemName = sideArgs.Side == Side.Left ? item.LeftName : item.RightName;
			if (!OpenItems(item.ItemId, sideArgs.Side))
			{
				Utility.ShowMessage(string.Format(Strings.ERROR_ItemNotFound, itemName), MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Opens the template id of the chosen side. The result is ignored, since OpenItems already
		/// shows its own message.
		/// </summary>
		void GoToItemsTemplate(object sender, EventArgs e)
		{
			var item = sender as SitecoreItemPair;
			var sideArgs = e as SideEventArgs;
			var itemId = sideArgs.Side == Side.Left ? item.LeftTemplateId : item.RightTemplateId;
			OpenItems(itemId, sideArgs.Side);
		}

		/// <summary>
		/// One BranchId serves both sides; the side only chooses which connection resolves it.
		/// </summary>
		void GoToItemsBranch(object sender, EventArgs e)
		{
			var item = sender as SitecoreItemPair;
			var sideArgs = e as SideEventArgs;
			OpenItems(item.BranchId, sideArgs.Side);
		}

		/// <summary>
		/// Loads the references and referrers of one side of a pair when it is clicked. It returns
		/// early if that side is not connected.
		/// </summary>
		void ContextClick(object sender, EventArgs e)
		{
			var treeItem = sender as SitecoreItemPairView;
			var args = e as SideEventArgs;
			if(treeItem == null){return;}

			ISitecoreConnector connection;
			ISitecoreConnector otherSideConnection;
			string database;
			string otherSideDatabase = null;
			ObservableCollection<ISitecoreItem> referencedCollection;
			ObservableCollection<ISitecoreItem> otherSideReferencedCollection;
			ObservableCollection<ISitecoreItem> referrersCollection;
			if (args.Side == Side.Left)
			{
				referencedCollection = treeItem.LeftReferences;
				otherSideReferencedCollection = treeItem.RightReferences;
				referrersCollection = treeItem.LeftReferrers;
				connection = _leftSideConnection;
				otherSideConnection = _rightSideConnection;
				if (_model.LeftSitecoreConnection == null)
				{
					return;
				}
				database = _model.LeftSitecoreConnection.DatabaseName;
				if (_model.RightSitecoreConnection != null)
				{
					otherSideDatabase = _model.RightSitecoreConnection.DatabaseName;
				}
			}
			else
			{
				referencedCollection = treeItem.RightReferences;
				otherSideReferencedCollection = treeItem.LeftReferences;
				referrersCollection = treeItem.RightReferrers;
				connection = _rightSideConnection;
				otherSideConnection = _leftSideConnection;
				if (_model.RightSitecoreConnection == null)
				{
					return;
				}
				database = _model.RightSitecoreConnection.DatabaseName;
				if (_model.LeftSitecoreConnection != null)
				{
					otherSideDatabase = _model.LeftSitecoreConnection.DatabaseName;
				}
			}
			// A non-empty referrer list marks the item as loaded. A null list stops here too, and
			// an empty list triggers a new query on each click.
			if((referrersCollection != null && referrersCollection.Any()) || referrersCollection == null)
			{
				return;
			}
			UpdateProcessingMessage("Getting Referrers and References for {0}".Formatted(treeItem.LeftPath ?? treeItem.RightPath));
			_threadDispatcher.ThreadDispatch(() =>
			{
				// The queries run on a background thread. The results are added on the view thread
				// because the collections are bound.
				var referenced = connection.GetReferencedItems(database, treeItem.ItemId, args.Side);
				// The other side is only filled when it is connected and still empty, and its
				// query is tagged with the opposite side. It is added on the view thread.
				IEnumerable<SitecoreItemPair> otherSideReferenced = null;
				if(otherSideConnection != null && !otherSideReferencedCollection.Any())
				{
					otherSideReferenced = otherSideConnection.GetReferencedItems(otherSideDatabase, treeItem.ItemId, args.Side == Side.Left ? Side.Right : Side.Left);
				}
				var referred = connection.GetReferredItems(database, treeItem.ItemId, args.Side);
				_threadDispatcher.ViewDispatch(() =>
				{
					if (otherSideReferenced != null)
					{
						otherSideReferencedCollection.AddRange(otherSideReferenced);
					}
					// Distinct with SitecoreItemComparer drops repeated results. Each remaining
					// item gets GoToItem for both sides, so clicking it navigates there.
					foreach (var referencedItem in referenced.Distinct(new SitecoreItemComparer()))
					{
						referencedItem.ToItemLeft += GoToItem;
						referencedItem.ToItemRight += GoToItem;
						referencedCollection.Add(referencedItem);
					}
					foreach (var referredItem in referred.Distinct(new SitecoreItemComparer()))
					{
						referredItem.ToItemLeft += GoToItem;
						referredItem.ToItemRight += GoToItem;
						referrersCollection.Add(referredItem);
					}
				}, DispatcherPriority.ApplicationIdle);
			});

		}


		/// <summary>
		/// Resolves the chain of path ids on the chosen side; that side's model connection must be
		/// set. A null result shows a message and returns false. Otherwise the tree expands along
		/// the path on a background thread, and true is returned before expansion finishes.
		/// </summary>
		private bool OpenItems(Guid itemId, Side side)
		{
			string database;
			ISitecoreConnector connection;
			if (side == Side.Left)
			{
				connection = _leftSideConnection;
				database = _model.LeftSitecoreConnection.DatabaseName;
			}
			else
			{
				connection = _rightSideConnection;
				database = _model.RightSitecoreConnection.DatabaseName;	
			}
			var parentItems = connection.GetItemPathIds(database, itemId);
			if (parentItems == null)
			{
				Utility.ShowMessage(string.Format(Strings.ERROR_OpenItem_CannotFindItem, itemId), MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
			_threadDispatcher.ThreadDispatch(() =>
			{
				OpenItems(parentItems, _model.Items, itemId, null);
			});

			return true;
		}

		#endregion
	}
}
