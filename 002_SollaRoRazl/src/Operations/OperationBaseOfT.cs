using System;
using System.Collections.Generic;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.Operations
{
	/// <summary>
	/// Base for queued operations on one tree item. Commands are created lazily and cached, so each
	/// property read returns the same command instance to bindings.
	/// </summary>
	public abstract class OperationBase<T> : DependentBindingObject, IOperation where T: ISplittableTreeItem
	{
		/// <summary>
		/// Fires when there is a status change for the current operation
		/// </summary>
		public event StatusHandler StatusChange;

		/// <summary>
		/// Fires when the selected state of this operation changes
		/// </summary>
		public event EventHandler SelectedChanged;

		/// <summary>
		/// Fires when this operation is removed from the list of operations
		/// </summary>
		public event EventHandler Remove;
		/// <summary>
		/// Fires then this operation is requested to move up in the list of operations
		/// </summary>
		public event EventHandler MoveUp;
		/// <summary>
		/// Fires then this operation is requested to move down in the list of operations
		/// </summary>
		public event EventHandler MoveDown;

		private RelayCommand _removeOperation;
		private RelayCommand _moveUp;
		private RelayCommand _moveDown;

		/// <summary>
		/// Built by each concrete operation; items are WPF inlines, so the collection is meant for
		/// a text element on the UI thread.
		/// </summary>
		public abstract System.Collections.ObjectModel.ObservableCollection<System.Windows.Documents.Inline> Description { get; }

		/// <summary>
		/// Gets or sets a value of whether this operation has been canceled
		/// </summary>
		public bool Cancelled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this operation should operate in "Lightning" mode.
		/// </summary>
		public bool LightningMode { get; set; }

		/// <summary>
		/// Raise the StatusChange event
		/// </summary>
		/// <param name="message">The status message</param>
		protected void OnStatusChange(string message)
		{
			// The null check guards against raising with no subscribers; the handler list is read
			// twice, so a subscriber removed in between on another thread could leave it null.
			if (StatusChange != null) StatusChange(this, new StatusEventArgs(message));
		}

		/// <summary>
		/// Raises the SelectedChanged event
		/// </summary>
		protected virtual void OnSelectedChanged()
		{
			if (SelectedChanged != null) SelectedChanged(this, new EventArgs());
		}
		/// <summary>
		/// Raises the Remove event
		/// </summary>
		protected virtual void OnRemove()
		{
			if (Remove != null) Remove(this, new EventArgs());
		}
		/// <summary>
		/// Raises the MoveUp event
		/// </summary>
		protected virtual void OnMoveUp()
		{
			if (MoveUp != null) MoveUp(this, new EventArgs());
		}
		/// <summary>
		/// Determines whether this operation can move up
		/// </summary>
		/// <returns>true if we can move up</returns>
		protected bool CanMoveUp()
		{
			// The move commands read this flag, which the owning list sets per position; the first
			// item should have it false.
			return MoveUpEnabled;
		}
		/// <summary>
		/// Raises the MoveDown event
		/// </summary>
		protected virtual void OnMoveDown()
		{
			if (MoveDown != null) MoveDown(this, new EventArgs());
		}
		/// <summary>
		/// Determines whether this operation can move down
		/// </summary>
		/// <returns>true if we can move down</returns>
		protected bool CanMoveDown()
		{
			return MoveDownEnabled;
		}
		/// <summary>
		/// Gets a relay command that removes this operation from the list of operations
		/// </summary>
		public RelayCommand RemoveOperation
		{
			get
			{
				// Created on first read, not in the constructor, so operations that are never
				// shown in a list never allocate commands.
				if (_removeOperation == null)
					_removeOperation = new RelayCommand(OnRemove);
				return _removeOperation;
			}
		}

		/// <summary>
		/// Gets a relay command that moves this operation up in the list of operations
		/// </summary>
		public RelayCommand MoveOperationUp
		{
			get
			{
				if (_moveUp == null)
					_moveUp = new RelayCommand(OnMoveUp, CanMoveUp);
				return _moveUp;
			}
		}
		/// <summary>
		/// Gets a relay command that moves this operation down in the list of operations
		/// </summary>
		public RelayCommand MoveOperationDown
		{
			get
			{
				if (_moveDown == null)
					_moveDown = new RelayCommand(OnMoveDown, CanMoveDown);
				return _moveDown;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this operation has a UI that can be used to move up in the list of operations
		/// </summary>
		public bool MoveUpEnabled
		{
			get { return GetManagedValue<bool>(); }
			set
			{
				// SetManagedValue returns true only when the value changed, so reassigning the
				// same value raises no SelectedChanged.
				if (SetManagedValue(value))
					OnSelectedChanged();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether this operation has a UI that can be used to move down in the list of operations
		/// </summary>
		public bool MoveDownEnabled
		{
			get { return GetManagedValue<bool>(); }
			set
			{
				// Move flags raise SelectedChanged too, so listeners re-evaluate command state
				// whenever position availability changes.
				if (SetManagedValue(value))
					OnSelectedChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this operation has been selected in the UI
		/// </summary>
		public bool IsSelected
		{
			get { return GetManagedValue<bool>(); }
			set
			{
				if (SetManagedValue(value))
					OnSelectedChanged();
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether this operation failed
		/// </summary>
		public bool OperationFailed
		{
			get { return GetManagedValue<bool>(); }
			set
			{
				// Unlike selection, failure and progress changes raise no SelectedChanged; binding
				// notification comes only through the managed value.
				SetManagedValue(value);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the progress for this operation
		/// </summary>
		public int Progress
		{
			get { return GetManagedValue<int>(); }
			// No range is enforced here; callers decide the scale, such as 0 to 100.
			set { SetManagedValue(value); }
		}
		/// <summary>
		/// Gets or sets a value indicating that this is the last selected operation
		/// </summary>
		public bool IsLastOperationSelected
		{
			get { return GetManagedValue<bool>(); }
			set
			{
				SetManagedValue(value);
			}
		}
		/// <summary>
		/// Gets or sets other items to refersh in the UI when this operation completes
		/// </summary>
		public List<Guid> AdditionalItemsToRefresh { get; private set; }
		/// <summary>
		/// Gets or sets the item path to execute the operation on
		/// </summary>
		public string ItemPath { get; set; }
		/// <summary>
		/// Gets or sets the item id to execute the operation on
		/// </summary>
		public Guid ItemId { get; set; }
		/// <summary>
		/// Gets or sets the connector for the source of the operation
		/// </summary>
		public ISitecoreConnector SourceConnection { get; set; }
		/// <summary>
		/// Gets or sets the connection details for the source of the operation
		/// </summary>
		public SitecoreConnectionModel SourceConnectionDetails { get; set; }
		/// <summary>
		/// Gets or sets the connector for the target of the operation
		/// </summary>
		public ISitecoreConnector TargetConnection { get; set; }
		/// <summary>
		/// Gets or sets the connection details for the target of the operation
		/// </summary>
		public SitecoreConnectionModel TargetConnectionDetails { get; set; }
		/// <summary>
		/// Gets the owner of this operation (the item in the operation list)
		/// </summary>
		public T Owner { get; protected set; }

		/// <summary>
		/// ItemPath and ItemId are stored as given, with no check against each other or for null or
		/// empty.
		/// </summary>
		public OperationBase(T owner, string itemPath, Guid itemId)
		{
			ItemPath = itemPath;
			ItemId = itemId;
			Owner = owner;
			// Always created here, so it is never null for callers adding extra ids.
			AdditionalItemsToRefresh = new List<Guid>();
		}

		/// <summary>
		/// Called to execute the operation
		/// </summary>
		/// <param name="dispatcher">The dispatcher whose thread to we should be executing on</param>
		public virtual void Execute(IThreadDispatcher dispatcher)
		{
			// Clears a cancel left from an earlier run so the operation can be queued again;
			// overrides should call this before doing work.
			Cancelled = false;
		}

		/// <summary>
		/// Explicit implementation exposes the typed owner through the non-generic interface.
		/// </summary>
		ISplittableTreeItem IOperation.Owner { get { return Owner; } }

		/// <summary>
		/// Called when the user cancels a running operation
		/// </summary>
		/// <param name="sender">The command</param>
		/// <param name="e">The event args</param>
		public virtual void OnCancel(object sender, EventArgs e)
		{
			// Only sets a flag; a running Execute has to poll Cancelled to stop, so a subclass
			// that never checks it runs to completion.
			Cancelled = true;
		}

		/// <summary>
		/// Gets or sets a value indicating that we should perform a duplicate check
		/// </summary>
		public bool RequiredDuplicateCheck { get; set; }
	}
}
