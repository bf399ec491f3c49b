/*
 * View models for a change detail and its history list. ChangeDetailView turns each bound command
 * into a plain event raised with itself as sender, so an owner must subscribe to do the actual
 * work, and HistoryChangeDetailView adds a date and a history command on top.
 * HistoryItemDateSeparator fills the same IHistoryChangeDetail role as a history entry with Action
 * "DateSeparator", so separators and entries can share one list. ChangeDetailComparer matches such
 * entries by Id alone, and CompareIgnoreEntry pairs a selectable value with a CompareIgnoreType.
 */
using SollaRo.Razl.Models;
using SollaRo.Razl.Support;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace SollaRo.Razl.ViewModel
{
	/// <summary>
	/// Adds a Date and a command that only raises GetLatestChangeHistory; selection, side
	/// operations and the other commands all come from ChangeDetailView.
	/// </summary>
	class HistoryChangeDetailView : ChangeDetailView, IHistoryChangeDetail
	{
		public RelayCommand GetLatestChangeHistoryCommand { get; private set; }
		public DateTime Date { get; set; }

		public event EventHandler GetLatestChangeHistory;

		public HistoryChangeDetailView()
		{
			GetLatestChangeHistoryCommand = new RelayCommand(DoGetLatestChangeHistory);
		}

		private void DoGetLatestChangeHistory()
		{
			if (GetLatestChangeHistory != null) GetLatestChangeHistory(this, new EventArgs());
		}

	}
	public class CompareIgnoreEntry : DependentBindingObject
	{

		public CompareIgnoreType CompareType
		{
			get { return GetManagedValue<CompareIgnoreType>("CompareType"); }
			set { SetManagedValue("CompareType", value); }
		}
		public string Value
		{
			get { return GetManagedValue<string>("Value"); }
			set { SetManagedValue("Value", value); }
		}
		public bool Selected
		{
			get { return GetManagedValue<bool>("Selected"); }
			set { SetManagedValue("Selected", value); }
		}

		public CompareIgnoreEntry(string value, CompareIgnoreType type)
		{
			this.Value = value;
			this.CompareType = type;
			// A new entry starts with Selected true, so a caller has to clear it to turn the entry
			// off.
			this.Selected = true;
		}
	}
	class FakeSitecoreItemPairView : SitecoreItemPairView
	{
	}

	/// <summary>
	/// Treats two details as equal when their Id values match, even if their paths, sides or dates
	/// differ; hashing only Id keeps GetHashCode consistent with Equals, for example in Distinct or
	/// a HashSet.
	/// </summary>
	class ChangeDetailComparer : IEqualityComparer<IHistoryChangeDetail>
	{
		public bool Equals(IHistoryChangeDetail x, IHistoryChangeDetail y)
		{
			return x.Id == y.Id;
		}

		public int GetHashCode(IHistoryChangeDetail obj)
		{
			return obj.Id.GetHashCode();
		}
	}

	/// <summary>
	/// Marker entry placed among history details; apart from IsSelected, which uses the managed
	/// value store, its members are plain auto-properties.
	/// </summary>
	class HistoryItemDateSeparator : DependentBindingObject, IHistoryChangeDetail
	{
		public HistoryItemDateSeparator()
		{
			// The fixed Action text marks the entry as a separator, and it starts unselected.
			Action = "DateSeparator";
			IsSelected = false;
		}

		public Guid Id { get; set; }

		public String Path
		{
			get; set;
		}

		public DateTime Date { get; set; }


		public string Action { get; set; }


		public string User { get; set; }

		public string Language { get; set; }
		public String Version { get; set; }

		public Side Side
		{
			get; set;
		}

		public event EventHandler SelectedEvent = null;

		public SitecoreItemPairView ItemViewPair { get; set; }

		public uint? ItemCrc { get; set; }
		public bool IsSelected
		{
			get { return GetManagedValue<bool>("IsSelected"); }
			set { SetManagedValue("IsSelected", value); }
		}

		public ItemCompareState CompareState { get; set; }
	}
	/// <summary>
	/// Base change detail: the two read-only flags gate the side operations, and every command ends
	/// in an event on this object, so nothing happens unless an owner subscribes.
	/// </summary>
	class ChangeDetailView : DependentBindingObject, IChangeDetail
	{
		public bool LeftReadOnly { get; set; }
		public bool RightReadOnly { get; set; }

		public RelayCommand OperationToLeft { get; private set; }
		public RelayCommand OperationToRight { get; private set; }
		public RelayCommand CloseChangeDetailCommand { get; private set; }
		public RelayCommand RefreshChangeDetailsCommand { get; private set; }
		public RelayCommand OpenItemCommand { get; private set; }
		public RelayCommand ExportChangesCommand { get; private set; }

		public Guid Id { get; set; }

		public String Path { get; set; }

		public string Action { get; set; }

		public string User { get; set; }

		public string Language { get; set; }
		public String Version { get; set; }
		public Side Side { get; set; }

		public uint? ItemCrc { get; set; }

		public event EventHandler RefreshChangeDetails;
		public event EventHandler CloseChangeDetail;
		public event EventHandler SelectedEvent = null;
		public event ChangeDetailViewOperationEventHandler DoOperation;

		public event EventHandler OpenItem;
		public event EventHandler ExportChanges;

		public SitecoreItemPairView ItemViewPair
		{
			get { return GetManagedValue<SitecoreItemPairView>("ItemViewPair"); }
			set { SetManagedValue("ItemViewPair", value); }
		}

		public bool IsSelected
		{
			get
			{
				return GetManagedValue<bool>("IsSelected");
			}
			set
			{
				// SelectedEvent fires only when SetManagedValue returns true and the right mouse
				// button is not held, so a selection made with a right-click does not raise it.
				if (SetManagedValue("IsSelected", value))
				{
					if (Mouse.RightButton != MouseButtonState.Pressed && SelectedEvent != null) SelectedEvent(this, new EventArgs());
				}
			}
		}
		public ChangeDetailView()
		{
			// OperationToLeft and OperationToRight are disabled by CanDoLeftOperation and
			// CanDoRightOperation while the matching ReadOnly flag is true; the other four
			// commands get no such check.
			OperationToLeft = new RelayCommand(OnOperationToLeft, CanDoLeftOperation);
			OperationToRight = new RelayCommand(OnOperationToRight, CanDoRightOperation);
			CloseChangeDetailCommand = new RelayCommand(DoCloseChangeDetail);
			RefreshChangeDetailsCommand = new RelayCommand(DoRefreshChangeDetails);
			OpenItemCommand = new RelayCommand(DoOpenItemCommand);
			ExportChangesCommand = new RelayCommand(DoExportChangesCommand);
		}

		private void DoExportChangesCommand()
		{
			if (ExportChanges != null) ExportChanges(this, new EventArgs());
		}

		private void DoOpenItemCommand()
		{
			if (OpenItem != null) OpenItem(this, new EventArgs());
		}

		private void DoCloseChangeDetail()
		{
			if (CloseChangeDetail != null) CloseChangeDetail(this, new EventArgs());
		}

		private void DoRefreshChangeDetails()
		{
			if (RefreshChangeDetails != null) RefreshChangeDetails(this, new EventArgs());
		}

		protected bool CanDoLeftOperation()
		{
			return !LeftReadOnly;
		}

		protected bool CanDoRightOperation()
		{
			return !RightReadOnly;
		}

		protected void OnOperationToLeft()
		{
			// The event args carry the target side, and OnOperationToRight sends Side.Right
			// instead, so a single DoOperation handler serves both directions.
			if (DoOperation != null) DoOperation(this, new ChangeDetailViewOperationEventArgs() { SelectedSide = Side.Left });
		}

		protected void OnOperationToRight()
		{
			if (DoOperation != null) DoOperation(this, new ChangeDetailViewOperationEventArgs() { SelectedSide = Side.Right });
		}

		public ItemCompareState CompareState
		{
			get { return GetManagedValue<ItemCompareState>("CompareState"); }
			set { SetManagedValue("CompareState", value); }
		}
	}
}
