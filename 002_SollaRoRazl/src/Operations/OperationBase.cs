/*
 * Shared state for each queued operation: item id and path, source and target connectors with
 * their connection details, a list of extra item ids to refresh, and UI state such as selection,
 * progress and failure kept in managed values. The remove and reorder commands are created lazily
 * and just raise the matching events. The move commands are enabled only while MoveUpEnabled or
 * MoveDownEnabled is true. Here Execute only clears Cancelled and OnCancel only sets it, so
 * subclasses call base.Execute and check Cancelled between their own steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.Operations
{
	public abstract class OperationBase : DependentBindingObject, IOperation
	{
		public abstract ObservableCollection<Inline> Description { get; }

		public event StatusHandler StatusChange;
        public bool Cancelled { get; set; }
        public bool LightningMode { get; set; }

        /// <summary>
        /// Handlers run at once on the calling thread, so a slow subscriber delays the operation
        /// that reports the status.
        /// </summary>
        protected void OnStatusChange(string message)
        {
            if (StatusChange != null)
                StatusChange(this, new StatusEventArgs(message));
        }

		private RelayCommand _removeOperation;

		public event EventHandler SelectedChanged;
		protected virtual void OnSelectedChanged()
		{
			// Copying to a local keeps the null check and the call on the same delegate, even if a
			// subscriber detaches in between.
			EventHandler handler = SelectedChanged;
			if (handler != null) handler(this, new EventArgs());
		}

		public event EventHandler Remove;
		protected virtual void OnRemove()
		{
			EventHandler handler = Remove;
			if (handler != null) handler(this, new EventArgs());
		}

		public event EventHandler MoveUp;
		protected virtual void OnMoveUp()
		{
			EventHandler handler = MoveUp;
			if (handler != null) handler(this, new EventArgs());
		}

		/// <summary>
		/// Passed to the MoveOperationUp command as its enabled test, so it reflects the current
		/// MoveUpEnabled value.
		/// </summary>
		protected bool CanMoveUp()
		{
			return MoveUpEnabled; 
		}

		public event EventHandler MoveDown;
		protected virtual void OnMoveDown()
		{
			EventHandler handler = MoveDown;
			if (handler != null) handler(this, new EventArgs());
		}

		protected bool CanMoveDown()
		{
			return MoveDownEnabled;		
		}

		private RelayCommand _moveUp;
		private RelayCommand _moveDown;

		public RelayCommand RemoveOperation
		{
			get
			{
				// Each command is created on first access and reused after that.
				if (_removeOperation == null)
					_removeOperation = new RelayCommand(OnRemove);
				return _removeOperation;
			}
		}

		public RelayCommand MoveOperationUp
		{
			get
			{
				if (_moveUp == null)
					_moveUp = new RelayCommand(OnMoveUp, CanMoveUp);
				return _moveUp;
			}
		}

		public RelayCommand MoveOperationDown
		{
			get
			{
				if (_moveDown == null)
					_moveDown = new RelayCommand(OnMoveDown, CanMoveDown);
				return _moveDown;
			}
		}

		public bool MoveUpEnabled
		{
			get { return GetManagedValue<bool>("MoveUpEnabled"); }
			set
			{
				// OnSelectedChanged runs only when SetManagedValue returns true.
				if (SetManagedValue("MoveUpEnabled", value))
					OnSelectedChanged();

			}
		}

		/// <summary>
		/// Ids besides ItemId that are collected during Execute, such as parents and copied items;
		/// the private setter keeps the list made in the constructor.
		/// </summary>
		public List<Guid> AdditionalItemsToRefresh { get; private set; }

		public bool MoveDownEnabled
		{
			get { return GetManagedValue<bool>("MoveDownEnabled"); }
			set
			{
				if (SetManagedValue("MoveDownEnabled", value))
					OnSelectedChanged();
			}
		}

		public bool IsSelected
		{
			get { return GetManagedValue<bool>("IsSelected"); }
			set
			{
				if (SetManagedValue("IsSelected", value))
					OnSelectedChanged();
			}
		}

		public bool OperationFailed
		{
			get { return GetManagedValue<bool>("OperationFailed"); }
			set { SetManagedValue("OperationFailed", value); }
		}

		public int Progress
		{
			get { return GetManagedValue<int>("Progress"); }
			set { SetManagedValue("Progress", value); }
		}

		public bool IsLastOperationSelected
		{
			get { return GetManagedValue<bool>("IsLastOperationSelected"); }
			set { SetManagedValue("IsLastOperationSelected", value); }
		}

		public string ItemPath { get; set; }
		public Guid ItemId { get; set; }

		public ISitecoreConnector SourceConnection { get; set; }
		public SitecoreConnectionModel SourceConnectionDetails { get; set; }

		public ISitecoreConnector TargetConnection { get; set; }
		public SitecoreConnectionModel TargetConnectionDetails { get; set; }

		public OperationBase(string itemPath, Guid itemId)
		{
			ItemPath = itemPath;
			ItemId = itemId;

			AdditionalItemsToRefresh = new List<Guid>();
		}

        public virtual void Execute(IThreadDispatcher dispatcher)
        {
            // Subclasses such as MoveItem check Cancelled before calling this, so an earlier
            // cancel still stops them, and only after this call is the flag cleared.
            Cancelled = false;
        }

		public virtual void OnCancel(object sender, EventArgs e)
		{
		    Cancelled = true;
		}

        /// <summary>
        /// MoveItem sets this true in its constructor; this class only stores it.
        /// </summary>
        public bool RequiredDuplicateCheck { get; set; }
	}
}
