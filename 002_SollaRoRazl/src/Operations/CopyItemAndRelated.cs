/*
 * Copies one item from the source connection to the target, and then copies each distinct related
 * item the same way, all as one operation that reports progress and can be cancelled between
 * related items. Every copy is a CopyItem built on the view thread through the dispatcher.
 * ConnectOperationToSitecore then gives it this operation's connections and status forwarding, and
 * it executes on the calling thread. The ids of copied related items are added to
 * AdditionalItemsToRefresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Threading;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.ViewModel;
using System.Collections.ObjectModel;

namespace SollaRo.Razl.Operations
{
    public class CopyItemAndRelated : ItemOperationBase
    {
        /// <summary>
        /// Ids of the related items to copy after the main item. Execute replaces this with its
        /// distinct ids, so a duplicate id is copied only once.
        /// </summary>
        private IEnumerable<Guid> _relatedItemIds;
        private ObservableCollection<Inline> _description;

        public CopyItemAndRelated(ISitecoreItemPair owner, IEnumerable<Guid> relatedItemIdsAndPaths
                            , string itemPath, Guid itemId, Side side) 
        : base(owner, itemPath, itemId, side)
        {
            _relatedItemIds = relatedItemIdsAndPaths; 
        }

        public override ObservableCollection<Inline> Description
        {
            get
            {
                // Built on first read and then cached, so the connection details must be set
                // before Description is first used. Later changes to ItemPath or to the connection
                // names do not show up in it.
                if (_description == null)
                {
                    _description = new ObservableCollection<Inline>();
                    _description.Add(new Run(@"Copy Item and Related Items from "));
                    _description.Add(new Bold(new Run(ItemPath)));
                    _description.Add(new Run(@" and all missing parents"));
                    _description.Add(new Run(@" from "));
                    _description.Add(new Bold(new Run(this.SourceConnectionDetails.Name)));
                    _description.Add(new Run(@" to "));
                    _description.Add(new Bold(new Run(this.TargetConnectionDetails.Name)));
                }
                return _description;
            }
        }

        public override void Execute(IThreadDispatcher dispatcher)
        {

            var logParams = new
                            {
                                ItemId, ItemPath, 
                                SourceName = SourceConnectionDetails.Name, TargetName = TargetConnectionDetails.Name 
                            };

            CopyItem operation = null;

            using (new LoggingWrapper("CopyItemAndRelatedItems", logParams))
            {
                // Invoke on the view thread is synchronous, so operation is assigned before the
                // next line reads it.
                dispatcher.ViewDispatch(() =>
                                            {
                                                operation = new CopyItem(_owner, ItemPath, ItemId, Side);
                                            },
                                            DispatcherPriority.ApplicationIdle);
                ConnectOperationToSitecore(operation);

                operation.Execute(dispatcher);

                // Count and the foreach below each enumerate this deduplicated sequence.
                _relatedItemIds = _relatedItemIds.Distinct();
                int i = 0;
                int n = _relatedItemIds.Count();
                foreach (var itemId in _relatedItemIds)
                {
                    i++;

                    // Percent of related items reached, set before the item is copied: with n = 4
                    // the values are 25, 50, 75 and 100. With no related items the loop body never
                    // runs, so there is no division by n = 0.
                    Progress = (int)((float)i / n * 100.0f);

                    // A cancel returns before this item is copied. Items already copied stay
                    // copied, and the using block still disposes the logging wrapper.
                    if (Cancelled) { return; }

                    // Properties are read from the source database on this thread, outside the
                    // view dispatch.
                    var properties = SourceConnection.GetItemProperties(SourceConnectionDetails.DatabaseName, itemId);

                    dispatcher.ViewDispatch(() =>
                                                {
                                                    // The pair uses the source path and parent for both
                                                    // sides, so the CopyItem built from it sees the same
                                                    // location on each side.
                                                    var relatedItem = new SitecoreItemPair
                                                        {
                                                            ItemId = itemId,
                                                            LeftPath = properties.Path,
                                                            RightPath = properties.Path,
                                                            LeftParentId = properties.ParentId,
                                                            RightParentId = properties.ParentId
                                                        };
                                                    operation = new CopyItem(relatedItem, properties.Path, itemId,
                                                                             Side);
                                                }, DispatcherPriority.ApplicationIdle);
                    ConnectOperationToSitecore(operation);
                    operation.Execute(dispatcher);

                    // Only items whose copy was executed are added here.
                    this.AdditionalItemsToRefresh.Add(itemId);
                }
            }
        }

        /// <summary>
        /// Gives a child copy the same connections as this operation and relays its status messages
        /// through this operation's OnStatusChange, so listeners on this operation see the child's
        /// status text.
        /// </summary>
        private void ConnectOperationToSitecore(CopyItem operation)
        {
            operation.SourceConnection = this.SourceConnection;
            operation.TargetConnection = this.TargetConnection;
            operation.SourceConnectionDetails = this.SourceConnectionDetails;
            operation.TargetConnectionDetails = this.TargetConnectionDetails;
            operation.StatusChange += (object sender, StatusEventArgs args) => OnStatusChange(args.Message);
        }
    }
}
