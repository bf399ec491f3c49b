/*
 * View model for a folder row in the field comparison tree, tied to one item pair. It groups child
 * rows in Items. Its copy commands turn a user's request into a CopyVersion operation raised on
 * AddOperation for a listener to handle, and the owning item pair decides whether each copy
 * direction is allowed. Ignore and unignore requests surface only as the IgnoreFolder event.
 * Display state is kept through the base class's managed values, while the side names, values and
 * has-values flags are plain properties set by whoever builds the row.
 */
using System;
using System.Collections.ObjectModel;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.ViewModel
{
	internal class SitecoreFieldFolderView : DependentBindingObject, ISplittableTreeItem, ISitecoreItem, IComparableField, IHidableTreeItem
	{
		public event AddOperationEventHandler AddOperation;
		public event EventHandler IgnoreFolder;


		public RelayCommand OperationToLeft { get; private set; }
		public RelayCommand OperationToRight { get; private set; }
		/// <summary>
		/// Children of this folder in the tree; the collection is created once in the constructor
		/// and exposed without a setter, so callers change its contents but never replace the
		/// instance.
		/// </summary>
		private ObservableCollection<ISplittableTreeItem> _items;

		public bool Ignored
		{
			get { return GetManagedValue<bool>(() => Ignored); }
			set { SetManagedValue(() => Ignored, value); }
		}

		public bool IsSelected
		{
			get { return GetManagedValue<bool>(() => IsSelected); }
			set { SetManagedValue(() => IsSelected, value); }
		}

		public bool IsExpanded
		{
			get { return GetManagedValue<bool>(() => IsExpanded); }
			set { SetManagedValue(() => IsExpanded, value); }
		}

		public bool IsReadOnly
		{
			get { return GetManagedValue<bool>(() => IsReadOnly); }
			set { SetManagedValue(() => IsReadOnly, value); }
		}

		public bool IsInOperationList
		{
			get { return GetManagedValue<bool>(() => IsInOperationList); }
			set { SetManagedValue(() => IsInOperationList, value); }
		}

		public FolderType FolderType { get; set; }
		public string LanguageId { get; set; }
		public string LanguageName { get; set; }

		public SitecoreItemPairView SitecoreItem { get; private set; }


		/// <summary>
		/// A folder row is never updated in place, so this is fixed to false.
		/// </summary>
		public bool IsUpdatableElement { get { return false; } }

		public string LeftName { get; set; }
		public string LeftValue { get; set; }
		public bool LeftHasValues { get; set; }

		public string RightName { get; set; }
		public string RightValue { get; set; }
		public bool RightHasValues { get; set; }
		public FieldCompareState CompareState { get; set; }
		public RelayCommand IgnoreFolderCommand { get; set; }
		public RelayCommand UnignoreFolderCommand { get; set; }

		public ObservableCollection<ISplittableTreeItem> Items
		{
			get { return _items; }
		}

		public double LeftColumnWidth
		{
			get { return GetManagedValue(() => LeftColumnWidth); }
			set { SetManagedValue(() => LeftColumnWidth, value); }
		}

		public double RightColumnWidth
		{
			get { return GetManagedValue(() => RightColumnWidth); }
			set { SetManagedValue(() => RightColumnWidth, value); }
		}

		public string RightColumnMargin
		{
			get { return GetManagedValue(() => RightColumnMargin); }
			set { SetManagedValue(() => RightColumnMargin, value); }
		}

		public Guid ItemId
		{
			// Read from the owning item pair, so SitecoreItem must be set before this is used.
			get { return SitecoreItem.ItemId; }
		}

		public bool IsHidable
		{
			get { return GetManagedValue(() => IsHidable); }
			set { SetManagedValue(() => IsHidable, value); }
		}

		public SitecoreFieldFolderView(SitecoreItemPairView sitecoreItem)
		{
			SitecoreItem = sitecoreItem;
			_items = new ObservableCollection<ISplittableTreeItem>();

			InitCommands();

			// The right column starts with a zero margin.
			RightColumnMargin = "0";
		}

		public bool CanDoLeftOperation()
		{
			// With no owning pair the copy is allowed; otherwise the pair's own rule for writing
			// the left side decides.
			return SitecoreItem == null || SitecoreItem.CanDoLeftOperation();
		}

		public bool CanDoRightOperation()
		{
			return SitecoreItem == null || SitecoreItem.CanDoRightOperation();
		}

		private void InitCommands()
		{
			OperationToLeft = new RelayCommand(OnOperationToLeft, CanDoLeftOperation);
			OperationToRight = new RelayCommand(OnOperationToRight, CanDoRightOperation);
			// Both ignore commands run the same handler and raise IgnoreFolder; they differ only
			// in being enabled by the current Ignored value or by its opposite.
			IgnoreFolderCommand = new RelayCommand(OnIgnoreFolder, () => !Ignored);
			UnignoreFolderCommand = new RelayCommand(OnIgnoreFolder, () => Ignored);
		}

		protected virtual void OnOperationToLeft()
		{
			// Copies the right side's version into the left path, so Right is the reported source;
			// RemoveVersion is set when the right side has no values, and VersionNum is left null.
			OnAddOperation(new CopyVersion(this, SitecoreItem.LeftPath, ItemId)
			{
				FolderType = FolderType,
				LanguageId = LanguageId,
				LanguageName = LanguageName,
				VersionNum = null,
				RemoveVersion = !RightHasValues

			}, Side.Right);
		}

		protected virtual void OnOperationToRight()
		{
			// Mirror of the left copy: targets RightPath with Left as the source, and
			// RemoveVersion follows LeftHasValues.
			OnAddOperation(new CopyVersion(this, SitecoreItem.RightPath, ItemId)
			{
				FolderType = FolderType,
				LanguageId = LanguageId,
				LanguageName = LanguageName,
				VersionNum = null,
				RemoveVersion = !LeftHasValues

			}, Side.Left);
		}

		protected virtual void OnAddOperation(IOperation operation, Side sourceSide)
		{
			// The event is read into a local first, so a handler removed between the null check
			// and the call cannot cause a null invocation; with no subscribers the operation is
			// dropped.
			var handler = AddOperation;

			if (handler != null)
			{
				handler(this, new AddOperationEventArgs
				{
					Operation = operation,
					SourceSide = sourceSide
				});
			}
		}

		protected virtual void OnIgnoreFolder()
		{
			var handler = IgnoreFolder;

			if (handler != null)
				handler(this, new EventArgs());
		}
	}
}
