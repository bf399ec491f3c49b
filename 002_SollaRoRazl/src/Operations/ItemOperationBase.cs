/*
 * Base for operations on one item of a left/right pair. It records the owning pair and the side
 * the change comes from, and before a subclass acts it makes sure the item's parent exists on the
 * target. When the parent is missing, Execute reads it from the source, builds a view and a
 * CopyItem on the UI thread, and runs the copy with the same connections. It forwards the copy's
 * status messages and adds the parent and copied ids to AdditionalItemsToRefresh. ExecuteOperation
 * keeps the running child in CurrentOperation so that OnCancel can pass a cancel down to it.
 */
using System;
using System.Windows.Threading;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.Operations
{
	public abstract class ItemOperationBase : OperationBase
	{
		protected ISitecoreItemPair _owner;
		public Side Side { get; set; }
		public bool SkipParentCheck { get; set; }

		public ItemOperationBase(ISitecoreItemPair owner, string itemPath, Guid itemId, Side side)
			: base(itemPath, itemId)
		{
			_owner = owner;
			Side = side;
		}

		protected IOperation CurrentOperation { get; set; }

		protected void ExecuteOperation(IOperation operation, IThreadDispatcher dispatcher)
		{
			if (Cancelled)
				return;
			
			// CurrentOperation is set only while the child runs, so a cancel during that time
			// reaches the child; if Execute throws, the field stays set.
			CurrentOperation = operation;
			CurrentOperation.Execute(dispatcher);
			CurrentOperation = null;
		}


		public override void Execute(IThreadDispatcher dispatcher)
		{
			base.Execute(dispatcher);

			if (Cancelled)
				return;
			if (SkipParentCheck)
				return;
			// The id comes from the opposite side of the pair: Side.Left checks
			// _owner.RightParentId, and Side.Right checks LeftParentId.
			var parentId = Side == Side.Left ? _owner.RightParentId : _owner.LeftParentId;

			if (TargetConnection.GetItemProperties(TargetConnectionDetails.DatabaseName, parentId) == null)
			{
				if (Cancelled)
					return;
				var sourceParent = SourceConnection.GetItemProperties(SourceConnectionDetails.DatabaseName, parentId);

				// The parent is missing on both connections, so no copy can be made.
				if (sourceParent == null)
					throw new Exception("Cannot find source parent");

				if (Cancelled)
					return;
				SitecoreItemPairView parent = null;
				CopyItem copy = null;
				// The view and the copy are created through the dispatcher at ApplicationIdle; the
				// lines after this read copy, so they depend on the lambda having run before
				// ViewDispatch returns.
				dispatcher.ViewDispatch(() =>
				{
					parent = new SitecoreItemPairView();
					parent.Map(Side == Side.Left ? Side.Right : Side.Left, sourceParent);
					copy = new CopyItem(parent, sourceParent.Path, sourceParent.Id, Side);
				}, DispatcherPriority.ApplicationIdle);
				copy.TargetConnectionDetails = TargetConnectionDetails;
				copy.TargetConnection = TargetConnection;
				copy.SourceConnection = SourceConnection;
				copy.SourceConnectionDetails = SourceConnectionDetails;
				copy.StatusChange += (sender, args) => OnStatusChange(args.Message);
				copy.Execute(dispatcher);
				AdditionalItemsToRefresh.Add(sourceParent.Id);
				AdditionalItemsToRefresh.AddRange(copy.AdditionalItemsToRefresh);
			}
		}

		public override void OnCancel(object sender, EventArgs e)
		{
			base.OnCancel(sender, e);
			if (CurrentOperation != null)
			{
				CurrentOperation.OnCancel(sender, e);
			}
		}
	}
}
