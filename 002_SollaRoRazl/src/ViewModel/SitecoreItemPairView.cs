/*
 * View model for one item compared across a left and a right side, shown as a row in a split tree.
 * Its commands turn user actions into operations such as copy, move, delete, recursive copy and
 * copy with references. It does not run those operations: it raises AddOperation with them for a
 * listener to act on. Refresh, template and branch navigation, context clicks and deep compare are
 * also only raised as events. Children load lazily: Items holds a shared placeholder until
 * IsExpanded is true, then drops it and raises PopulateChildren so a handler fills the collection.
 * LeftReadOnly and RightReadOnly decide which commands may run.
 */
namespace SollaRo.Razl.ViewModel
{
    using System;
    using System.Collections.ObjectModel;

    using SollaRo.Razl.Models;
    using SollaRo.Razl.Operations;
    using SollaRo.Razl.Services;
    using SollaRo.Razl.Support;

    using System.Windows;
    using System.Windows.Controls;

    using System.Diagnostics;
    using System.Linq;

    using log4net;
    using SollaRo.RazlClient.Services;

    [DebuggerDisplay( "LeftName: {LeftName} RightName: {RightName} CompareState: {CompareState}" )]
    public class SitecoreItemPairView : SitecoreItemPair, ISplittableTreeItem, ISitecoreItem
    {
        /// <summary>
        /// One placeholder instance is shared by every pair view. When it is present in _items, the
        /// children have not been loaded yet. Identity matters here: Items compares entries to this
        /// exact instance with ==.
        /// </summary>
        private static ISplittableTreeItem _notExpandedView = new SitecoreItemPairView();

        /// <summary>
        /// Created on first read of Items, seeded with the placeholder, and filled by whoever
        /// handles PopulateChildren.
        /// </summary>
        private ObservableCollection <ISplittableTreeItem> _items;
        /// <summary>
        /// These start as empty collections in the constructor, but the public setters can replace
        /// them with any value, null included.
        /// </summary>
        private ObservableCollection<ISitecoreItem> _leftReferences;
        private ObservableCollection<ISitecoreItem> _rightReferences;
        private ObservableCollection<ISitecoreItem> _leftReferrers;
        private ObservableCollection<ISitecoreItem> _rightReferrers;

        /// <summary>
        /// All commands are built once in InitCommands, which the constructor calls, and the
        /// setters are private. Each one only raises an event or an operation, with no work done
        /// here.
        /// </summary>
        public RelayCommand RefreshItem { get; private set; }
        public RelayCommand OperationToLeft { get; private set; }
        public RelayCommand OperationToRight { get; private set; }

        /// <summary>
        /// Merge and overwrite variants build the same CopyAll operation and differ only in its
        /// final flag. Each is gated by the read-only state of the side it writes to.
        /// </summary>
        public RelayCommand RecursiveToLeftMerge { get; private set; }
        public RelayCommand RecursiveToLeftOverwrite { get; private set; }
        public RelayCommand RecursiveToRightMerge { get; private set; }
        public RelayCommand RecursiveToRightOverwrite { get; private set; }
        public RelayCommand RemoveFromLeft { get; private set; }
        public RelayCommand RemoveFromRight { get; private set; }

        public RelayCommand GoToTemplateLeft { get; private set; }
        public RelayCommand GoToTemplateRight { get; private set; }

        public RelayCommand ContextClickLeft { get; private set; }
        public RelayCommand ContextClickRight { get; private set; }

        public RelayCommand GoToBranchRight { get; private set; }
        public RelayCommand GoToBranchLeft { get; private set; }

        public RelayCommand DeepCompare { get; private set; }

        public RelayCommand<string> CopyInfo { get; private set; }

        public RelayCommand ToggleExpandChildren { get; private set; }

        public RelayCommand CopyItemAndRelatedLeft { get; private set; }

        public RelayCommand CopyItemAndRelatedRight { get; private set; }

        /// <summary>
        /// This is the can-execute check for every command that writes to the left side. A left
        /// side marked read-only disables them all at once.
        /// </summary>
        public bool CanDoLeftOperation()
        {
            return !LeftReadOnly;
        }

        public bool CanDoRightOperation()
        {
            return !RightReadOnly;
        }

        /// <summary>
        /// Besides the disconnected states, it also rejects both missing states and Changed. Deep
        /// compare is therefore enabled only for the compare states not listed here.
        /// </summary>
        private bool CanDoDeepCompare()
        {
            //only can compare if connected
            return this.CompareState != ItemCompareState.LeftDisconnected && this.CompareState != ItemCompareState.RightDisconnected && this.CompareState != ItemCompareState.LeftMissing && this.CompareState != ItemCompareState.RightMissing && this.CompareState != ItemCompareState.Changed;
        }

        /// <summary>
        /// The enabling rule for each command follows its target side. Writing to the left needs
        /// !LeftReadOnly, and writing to the right needs !RightReadOnly. Navigation, refresh, copy
        /// info and expand toggling have no can-execute check, so they are always enabled.
        /// </summary>
        private void InitCommands()
        {
            this.RefreshItem = new RelayCommand(this.OnRefreshThisItem);
            this.OperationToLeft = new RelayCommand(this.OnOperationToLeft, this.CanDoLeftOperation);
            this.OperationToRight = new RelayCommand(this.OnOperationToRight, this.CanDoRightOperation);

            this.RecursiveToLeftMerge = new RelayCommand(this.OnRecursiveToLeftMerge, this.CanDoLeftOperation);
            this.RecursiveToRightMerge = new RelayCommand(this.OnRecursiveToRightMerge, this.CanDoRightOperation);
            this.RecursiveToLeftOverwrite = new RelayCommand(this.OnRecursiveToLeftOverwrite, this.CanDoLeftOperation);
            this.RecursiveToRightOverwrite = new RelayCommand(this.OnRecursiveToRightOverwrite, this.CanDoRightOperation);

            this.RemoveFromLeft = new RelayCommand(this.OnRemoveFromLeft, this.CanDoLeftOperation);
            this.RemoveFromRight = new RelayCommand(this.OnRemoveFromRight, this.CanDoRightOperation);

            // Each lambda captures a fixed side, so one handler serves both the left and the right
            // command.
            this.GoToTemplateLeft = new RelayCommand(() => this.OnGoToItemsTemplate(Side.Left));
            this.GoToTemplateRight = new RelayCommand(() => this.OnGoToItemsTemplate(Side.Right));

            this.ContextClickRight = new RelayCommand(() => this.OnContextClick(Side.Right));
            this.ContextClickLeft = new RelayCommand(() => this.OnContextClick(Side.Left));

            this.GoToBranchRight = new RelayCommand(() => this.OnGoToItemsBranch(Side.Right));
            this.GoToBranchLeft = new RelayCommand(() => this.OnGoToItemsBranch(Side.Left));

            this.DeepCompare = new RelayCommand(() => this.OnDeepCompare(), this.CanDoDeepCompare);
            this.CopyInfo = new RelayCommand<string>(this.DoCopyInfo);

            this.ToggleExpandChildren = new RelayCommand(this.DoToggleExpandChildren);

            // Copy with references reads the references of the source side. CopyItemAndRelatedLeft
            // therefore depends on RightReferences, and the right variant depends on
            // LeftReferences.
            this.CopyItemAndRelatedLeft = new RelayCommand(this.OnCopyItemAndRelatedLeft, this.CanDoCopyItemAndRelatedLeft);
            this.CopyItemAndRelatedRight = new RelayCommand(this.OnCopyItemAndRelatedRight, this.CanDoCopyItemAndRelatedRight);
        }

        /// <summary>
        /// The operation copies the item from the left into the right. It carries the ids of every
        /// left-side reference, taken as a snapshot list when the command runs. Example: with two
        /// left references A and B, it passes [A.ItemId, B.ItemId], LeftPath and Side.Right. The
        /// event then reports Left as the source side.
        /// </summary>
        private void OnCopyItemAndRelatedRight()
        {
            var operation = new CopyItemAndRelated(this, this.LeftReferences.Select((item) => item.ItemId).ToList(), this.LeftPath, this.ItemId, Side.Right);
            OnAddOperation(operation, Side.Left);
        }

        /// <summary>
        /// The null check is needed because LeftReferences has a public setter. Any() keeps the
        /// command disabled when there are no references to carry along.
        /// </summary>
        private bool CanDoCopyItemAndRelatedRight()
        {
            return this.LeftReferences != null && this.LeftReferences.Any() && !this.RightReadOnly;
        }

        /// <summary>
        /// This mirrors OnCopyItemAndRelatedRight: it takes the right references and RightPath,
        /// targets Side.Left, and reports Right as the source.
        /// </summary>
        private void OnCopyItemAndRelatedLeft()
        {
            var operation = new CopyItemAndRelated(this, this.RightReferences.Select((item) => item.ItemId).ToList(), this.RightPath, this.ItemId, Side.Left);
            OnAddOperation(operation, Side.Right);
        }

        private bool CanDoCopyItemAndRelatedLeft()
        {
            return this.RightReferences != null && this.RightReferences.Any() && !this.LeftReadOnly;
        }

        /// <summary>
        /// The string parameter comes from the bound command and picks which value to copy. The
        /// left and right variants read separate fields for the item path, template id and template
        /// path. Ids are formatted with the "B" format specifier.
        /// </summary>
        private void DoCopyInfo(string param)
        {
            string copyValue = null;

            switch(param)
            {
                case "ItemId":
                    copyValue = this.ItemId.ToString("B");
                    break;
                case "LeftItemPath":
                    copyValue = this.LeftPath;
                    break;
                case "LeftTemplateId":
                    copyValue = this.LeftTemplateId.ToString("B");
                    break;
                case "LeftTemplatePath":
                    copyValue = this.LeftTemplatePath;
                    break;
                case "RightItemPath":
                    copyValue = this.RightPath;
                    break;
                case "RightTemplateId":
                    copyValue = this.RightTemplateId.ToString("B");
                    break;
                case "RightTemplatePath":
                    copyValue = this.RightTemplatePath;
                    break;
            }

            // The clipboard is cleared before the new text is written.
            Clipboard.Clear();
            Clipboard.SetText(copyValue);
        }

        /// <summary>
        /// Makes the left side match the right, choosing the operation from CompareState. A move on
        /// either side gives MoveItem from LeftPath to RightPath under RightParentId. Different or
        /// LeftMissing copies the right item into the left. RightMissing deletes the left copy,
        /// because the right side has none. Any other state raises nothing.
        /// </summary>
        public void OnOperationToLeft()
        {
            if( this.CompareState == ItemCompareState.MovedOnRight || this.CompareState == ItemCompareState.MovedOnLeft )
            {
                var operation = new MoveItem(this, this.LeftPath, this.RightPath, this.ItemId, this.RightParentId, Side.Left);
                // The source side is Right because the right side's state is what the left side is
                // being made to match.
                this.OnAddOperation(operation, Side.Right);
            }
            else if( this.CompareState == ItemCompareState.Different || this.CompareState == ItemCompareState.LeftMissing  )
            {
                var operation = new CopyItem(this, this.RightPath, this.ItemId, Side.Left);
                this.OnAddOperation(operation, Side.Right);
            }
            else if( this.CompareState == ItemCompareState.RightMissing )
            {
                var operation = new DeleteItem(this, this.LeftPath, this.ItemId, Side.Left);
                this.OnAddOperation(operation, Side.Right);
            }
        }

        /// <summary>
        /// Mirror of OnOperationToLeft with the roles swapped. It moves to LeftPath under
        /// LeftParentId, copies from the left on Different or RightMissing, and deletes the right
        /// copy on LeftMissing. The source side reported is Left.
        /// </summary>
        public void OnOperationToRight()
        {
            if(this.CompareState == ItemCompareState.MovedOnRight || this.CompareState == ItemCompareState.MovedOnLeft)
            {
                var operation = new MoveItem(this, this.RightPath, this.LeftPath, this.ItemId, this.LeftParentId, Side.Right);
                this.OnAddOperation(operation, Side.Left);
            }
            else if( this.CompareState == ItemCompareState.Different || this.CompareState == ItemCompareState.RightMissing )
            {
                var operation = new CopyItem(this, this.LeftPath, this.ItemId, Side.Right);
                this.OnAddOperation(operation, Side.Left);
            }
            else if( this.CompareState == ItemCompareState.LeftMissing )
            {
                var operation = new DeleteItem(this, this.RightPath, this.ItemId, Side.Right);
                this.OnAddOperation(operation, Side.Left);
            }
        }

        /// <summary>
        /// Passes the path of the source side, Right, with the target Side.Left. The flag false
        /// separates this from OnRecursiveToLeftOverwrite, which passes true.
        /// </summary>
        protected void OnRecursiveToLeftMerge()
        {
            var operation = new CopyAll(this, this.RightPath, this.ItemId, Side.Left, false);
            OnAddOperation(operation, Side.Right);
        }

        protected void OnRecursiveToRightMerge()
        {
            var operation = new CopyAll(this, this.LeftPath, this.ItemId, Side.Right, false);
            OnAddOperation(operation, Side.Left);
        }

        protected void OnRecursiveToLeftOverwrite()
        {
            var operation = new CopyAll(this, this.RightPath, this.ItemId, Side.Left, true);
            OnAddOperation(operation, Side.Right);
        }

        protected void OnRecursiveToRightOverwrite()
        {
            var operation = new CopyAll(this, this.LeftPath, this.ItemId, Side.Right, true);
            OnAddOperation(operation, Side.Left);
        }

        /// <summary>
        /// Deletes regardless of CompareState, unlike OnOperationToLeft, which deletes only on
        /// RightMissing. The reported source is still the opposite side.
        /// </summary>
        protected void OnRemoveFromLeft()
        {
            var operation = new DeleteItem( this, this.LeftPath, this.ItemId, Side.Left );
            OnAddOperation( operation, Side.Right );
        }

        protected void OnRemoveFromRight()
        {
            var operation = new DeleteItem( this, this.RightPath, this.ItemId, Side.Right );
            OnAddOperation( operation, Side.Left );                
        }

        private ItemProperties LeftItemProperties { get; set; }
        private ItemProperties RightItemProperties { get; set; }

        /// <summary>
        /// Set by Map by searching the loaded tree for LeftParentId or RightParentId. Each stays
        /// unset until Map has run for that side.
        /// </summary>
        public SitecoreItemPairView LeftParent { get; set; }
        public SitecoreItemPairView RightParent { get; set; }

        public RazlModel Model { get; set; }

        /// <summary>
        /// Only flips IsExpanded. Loading children happens later, when Items is read while
        /// IsExpanded is true.
        /// </summary>
        private void DoToggleExpandChildren()
        {
            this.IsExpanded = !this.IsExpanded;
        }

        #region Events

        public event EventHandler SelectedChanged;

        /// <summary>
        /// Each raiser copies the delegate to a local before the null check, so an unsubscribe
        /// between the check and the call cannot leave a null handler. Listeners receive this view
        /// as the sender.
        /// </summary>
        protected virtual void OnSelectedChanged()
        {
            var handler = this.SelectedChanged;
            if( handler != null )
            {
                handler( this, new EventArgs() );
            }
        }

        public event EventHandler PopulateChildren;

        /// <summary>
        /// Raised from the Items getter, only on the first read that finds the placeholder while
        /// IsExpanded is true.
        /// </summary>
        protected virtual void OnPopulateChildren()
        {
            var handler = this.PopulateChildren;
            if( handler != null )
            {
                handler( this, new EventArgs() );
            }
        }

        public event EventHandler RefreshThisItem;

        protected virtual void OnRefreshThisItem()
        {
            var handler = this.RefreshThisItem;
            if( handler != null )
            {
                handler( this, new EventArgs() );
            }
        }

        public event AddOperationEventHandler AddOperation;

        /// <summary>
        /// SourceSide is always the side opposite the one the operation writes to. Listeners can
        /// use it to tell which side's data the operation carries.
        /// </summary>
        protected virtual void OnAddOperation( IOperation operation, Side sourceSide )
        {
            var handler = this.AddOperation;
            if( handler != null )
            {
                handler( this, new AddOperationEventArgs() { Operation = operation, SourceSide = sourceSide } );
            }
        }

        public event EventHandler GoToItemsTemplate;

        /// <summary>
        /// The event is declared as a plain EventHandler, but the args are a SideEventArgs, so a
        /// listener must cast to read Side. ContextClick and GoToItemsBranch follow the same rule.
        /// </summary>
        protected virtual void OnGoToItemsTemplate( Side side )
        {
            var handler = this.GoToItemsTemplate;
            if( handler != null )
            {
                handler( this, new SideEventArgs() { Side = side } );
            }
        }

        public event EventHandler ContextClick;

        protected virtual void OnContextClick( Side side )
        {
            var handler = this.ContextClick;
            if( handler != null )
            {
                handler( this, new SideEventArgs() { Side = side } );
            }
        }

        public event EventHandler GoToItemsBranch;
        protected virtual void OnGoToItemsBranch( Side side )
        {
            var handler = this.GoToItemsBranch;
            if( handler != null )
            {
                handler( this, new SideEventArgs() { Side = side } );
            }
        }

        public event EventHandler DeepCompareItem;
        /// <summary>
        /// Raising the event is gated only by the DeepCompare command's can-execute. A direct call
        /// skips that check.
        /// </summary>
        protected virtual void OnDeepCompare()
        {
            var handler = this.DeepCompareItem;
            if( handler != null )
            {
                handler( this, new EventArgs() );
            }
        }

        #endregion Events

        /// <summary>
        /// The four reference collections start empty, not null, so the CanDoCopyItemAndRelated
        /// checks and LINQ calls work on a new instance. InitCommands runs last, after those fields
        /// exist.
        /// </summary>
        public SitecoreItemPairView()
        {
            // Zero margin on all four edges, written in the "left,top,right,bottom" string form.
            this.RightColumnMargin = "0,0,0,0";

            this._leftReferences = new ObservableCollection<ISitecoreItem>();
            this._rightReferences = new ObservableCollection<ISitecoreItem>();
            this._leftReferrers = new ObservableCollection<ISitecoreItem>();
            this._rightReferrers = new ObservableCollection<ISitecoreItem>();

            this.InitCommands();
        }

        /// <summary>
        /// Calls the Map(side, properties) overload first, so the parent id for that side is set
        /// before it is used. It then searches the loaded tree, rooted at the first loaded item,
        /// for that parent and stores it in LeftParent or RightParent.
        /// </summary>
        public virtual void Map( Side side, ItemProperties properties, System.Collections.Generic.IEnumerable<ISplittableTreeItem> loadedItems )
        {
            this.Map( side, properties );

            if( side == Side.Left )
            {
                // The as-cast yields null when loadedItems is empty or its first element is not a
                // SitecoreItemPairView. That null root is passed straight to FindItem.
                this.LeftParent = Utilities.FindItem(loadedItems.FirstOrDefault() as SitecoreItemPairView, this.LeftParentId);
            }
            else
            {
                this.RightParent = Utilities.FindItem(loadedItems.FirstOrDefault() as SitecoreItemPairView, this.RightParentId);
            }
        }

        #region ISplittableTreeItem Members

        public TreeViewItem Container { get; set; }

        /// <summary>
        /// Stored through the base class's managed values. Setting it to true alone does not load
        /// children; the next read of Items does.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return this.GetManagedValue<bool>();
            }
            set
            {
                this.SetManagedValue<bool>(value);
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.GetManagedValue<bool>();
            }
            set
            {
                // SelectedChanged is raised only when SetManagedValue returns true.
                if( this.SetManagedValue<bool>( value ) )
                {
                    this.OnSelectedChanged();
                }
            }
        }

        public bool IsInOperationList
        {
            get
            {
                return this.GetManagedValue<bool>();
            }
            set
            {
                this.SetManagedValue<bool>(value);
            }
        }

        public bool HasChangesInChildren
        {
            get
            {
                return this.GetManagedValue<bool>();
            }
            set
            {
                this.SetManagedValue<bool>(value);
            }
        }

        /// <summary>
        /// A plain auto-property: it is not a managed value like the flags around it.
        /// </summary>
        public bool IsPopulated { get; set; }

        public double LeftColumnWidth
        {
            get
            {
                return this.GetManagedValue<double>();
            }
            set
            {
                this.SetManagedValue <double>( value );
            }
        }

        public double RightColumnWidth
        {
            get
            {
                return this.GetManagedValue<double>();
            }
            set
            {
                this.SetManagedValue<double>(value);
            }
        }

        public string RightColumnMargin
        {
            get
            {
                return this.GetManagedValue<string>();
            }
            set
            {
                this.SetManagedValue<string>(value);
            }
        }

        /// <summary>
        /// Reading this property can change state. Example: a new view returns [placeholder]. After
        /// IsExpanded becomes true, the next read removes the placeholder, raises PopulateChildren
        /// and returns the collection, which a handler may have filled meanwhile. Later reads find
        /// no placeholder, so population happens at most once per collection.
        /// </summary>
        [DependsOn("IsExpanded")]
        [DependsOn("LeftHasChildren")]
        [DependsOn("RightHasChildren")]
        public ObservableCollection <ISplittableTreeItem> Items
        {
            get
            {
                if( this._items == null )
                {
                    this._items = new ObservableCollection <ISplittableTreeItem>( new[] { _notExpandedView } );
                }

                // The placeholder keeps the collection non-empty until expansion. Checking
                // IsExpanded here means a collapsed item never triggers loading.
                if( this._items.Any( x => x == _notExpandedView ) && this.IsExpanded )
                {
                    this._items.Remove( _notExpandedView );
                    this.OnPopulateChildren();
                }

                return this._items;
            }
        }

        /// <summary>
        /// These reference and referrer properties are plain field wrappers. Assigning a new
        /// collection goes through no managed setter.
        /// </summary>
        public ObservableCollection <ISitecoreItem> LeftReferences
        {
            get
            {
                return this._leftReferences;
            }
            set
            {
                this._leftReferences = value;
            }
        }

        public ObservableCollection <ISitecoreItem> RightReferences
        {
            get { return this._rightReferences; }
            set { this._rightReferences = value; }
        }

        public ObservableCollection <ISitecoreItem> LeftReferrers
        {
            get
            {
                return this._leftReferrers;
            }
            set
            {
                this._leftReferrers = value;
            }
        }

        public ObservableCollection <ISitecoreItem> RightReferrers
        {
            get { return this._rightReferrers; }
            set { this._rightReferrers = value; }
        }

        /// <summary>
        /// Read by CanDoLeftOperation and CanDoCopyItemAndRelatedLeft to gate every command that
        /// writes to the left.
        /// </summary>
        public bool LeftReadOnly
        {
            get
            {
                return this.GetManagedValue<bool>();
            }
            set
            {
                this.SetManagedValue<bool>(value);
            }
        }

        public bool RightReadOnly
        {
            get
            {
                return this.GetManagedValue<bool>();
            }
            set
            {
                this.SetManagedValue<bool>(value);
            }
        }

        public ObservableCollection<ISplittableTreeItem> Owner { get; set; }

        #endregion

        public Side PrimarySide { get; set; }
    }
}
