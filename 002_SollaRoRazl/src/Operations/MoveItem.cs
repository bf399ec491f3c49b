/*
 * Moves an item under a new parent on the target, then copies it again from the source. Execute
 * queues one parent of the owner and the item itself for refresh, runs the base parent check, and
 * calls MoveItem on the target. It then creates a CopyItem for the same owner on the UI thread and
 * runs it through ExecuteOperation, so a cancel is passed to the copy. The constructor sets
 * RequiredDuplicateCheck.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Windows.Threading;
using SollaRo.Razl.Models;
using SollaRo.Razl.Properties;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using SollaRo.RazlClient;

namespace SollaRo.Razl.Operations
{
	class MoveItem : ItemOperationBase
	{
        ObservableCollection<Inline> _description;

		public string ItemNewPath { get; set; }

		public Guid NewParentId { get; set; }

		public MoveItem(ISitecoreItemPair owner, string itemPath, string itemNewPath, Guid itemId, Guid newParentId, Side side)
			: base(owner, itemPath, itemId, side)
		{
			ItemNewPath = itemNewPath;
			NewParentId = newParentId;
			// Marks this operation for a duplicate check; OperationBase only stores the flag.
			RequiredDuplicateCheck = true;
		}

        public override ObservableCollection<Inline> Description
        {
			get
			{
				// Cached on first read, and it names both the source and the target connection.
				if (_description == null)
				{
					_description = new ObservableCollection<Inline>();
					
					_description.Add(new Run("Move from "));
					_description.Add(new Bold(new Run(ItemPath)));
					_description.Add(new Run(" and move to "));
					_description.Add(new Bold(new Run(ItemNewPath)));
					_description.Add(new Run(" and all missing parents "));
					_description.Add(new Run(" from "));
					_description.Add(new Bold(new Run(SourceConnectionDetails.Name)));
					_description.Add(new Run(" to "));
					_description.Add(new Bold(new Run(TargetConnectionDetails.Name)));
				}

				return _description;
			}
		}
		
		public override void Execute(IThreadDispatcher dispatcher)
		{
			if (Cancelled)
				return;
			using (new LoggingWrapper("MoveItem", new { ItemId, ItemPath, NewParentId, Source = SourceConnectionDetails.Name, Target = TargetConnectionDetails.Name }))
			{
				// Only one parent is queued: the left parent when it is set, otherwise the right;
				// an empty Guid on both sides queues neither.
				if (_owner.LeftParentId != Guid.Empty)
					AdditionalItemsToRefresh.Add(_owner.LeftParentId);
				else if (_owner.RightParentId != Guid.Empty)
					AdditionalItemsToRefresh.Add(_owner.RightParentId);
				AdditionalItemsToRefresh.Add(_owner.ItemId);

                // Runs the parent check and resets Cancelled before the move; a cancel during the
                // check stops the move.
                base.Execute(dispatcher);
				if (Cancelled)
					return;

				OnStatusChange(Strings.STATUS_Operation_MoveItem_Started.Formatted(ItemId, ItemPath, SourceConnectionDetails.Name, TargetConnectionDetails.Name));

				TargetConnection.MoveItem(TargetConnectionDetails.DatabaseName, ItemId, NewParentId);

				OnStatusChange(Strings.STATUS_Operation_MoveItem_Finished.Formatted(ItemId, ItemPath, SourceConnectionDetails.Name, TargetConnectionDetails.Name));
				// A cancel here leaves the item moved on the target but skips the copy that
				// follows.
				if (Cancelled)
					return;

				CopyItem copyItem = null;
				// copyItem is read right after this call, so the code depends on ViewDispatch
				// having run the lambda before it returns.
				dispatcher.ViewDispatch(() =>
					{
						copyItem = new CopyItem(_owner, ItemPath, ItemId, Side);
					}, DispatcherPriority.ApplicationIdle);

				copyItem.TargetConnection = TargetConnection;
				copyItem.SourceConnection = SourceConnection;
				copyItem.SourceConnectionDetails = SourceConnectionDetails;
				copyItem.TargetConnectionDetails = TargetConnectionDetails;
				copyItem.StatusChange += (sender, args) => OnStatusChange(args.Message);
				ExecuteOperation(copyItem, dispatcher);
			}
		}
	}
}
