/*
 * Removes one item from the target connection's database as a queued operation. Description builds
 * its rich-text line once and caches it. Execute reports start and finish through status events
 * around a single RemoveItem call, passing RecycleItem, which the constructor sets to true.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using SollaRo.Razl.Models;
using SollaRo.Razl.Properties;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using SollaRo.RazlClient;

namespace SollaRo.Razl.Operations
{
	class DeleteItem : ItemOperationBase
	{
		ObservableCollection<Inline> _description;

		public bool RecycleItem { get; set; }

		public DeleteItem(ISitecoreItemPair owner, string itemPath, Guid itemId, Side side)
			: base(owner, itemPath, itemId, side)
		{
			RecycleItem = true;
		}

		public override ObservableCollection<Inline> Description
		{
			get
			{
				// Built only on the first read, so later changes to ItemPath or the target details
				// do not alter the cached text.
				if (_description == null)
				{
					_description = new ObservableCollection<Inline>();
					_description.Add(new Run("Delete "));
					_description.Add(new Bold(new Run(ItemPath)));
					_description.Add(new Run(" from "));
					_description.Add(new Bold(new Run(TargetConnectionDetails.Name)));
				}

				return _description;
			}
		}

		public override void Execute(IThreadDispatcher dispatcher)
		{
			// This method does not call base.Execute, so Cancelled is not reset and no
			// parent-existence check runs before RemoveItem.
			using (new LoggingWrapper("DeleteItem", new { ItemId, ItemPath, Target = TargetConnectionDetails.Name }))
			{
				OnStatusChange(Strings.STATUS_Operation_DeleteItem_Started.Formatted(ItemId, ItemPath, TargetConnectionDetails.Name));
				// Cancellation is checked only here, after the start message; once RemoveItem is
				// called it is not interrupted.
				if (Cancelled)
					return;

				TargetConnection.RemoveItem(TargetConnectionDetails.DatabaseName, ItemId, RecycleItem);

				OnStatusChange(Strings.STATUS_Operation_DeleteItem_Finished.Formatted(ItemId, ItemPath, TargetConnectionDetails.Name));
			}
		}
	}
}
