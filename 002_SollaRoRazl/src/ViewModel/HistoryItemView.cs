/*
 * Bindable view model for one history entry, backed by DependentBindingObject's managed values. It
 * wraps a SitecoreItemPairView: the left/right commands delegate to that pair and are enabled only
 * when a pair exists and allows the move, and CompareState mirrors the pair's state. Setting
 * ItemViewPair raises ItemViewPairChangedEvent, which the constructor uses to move a
 * CompareStatePropertyChanged subscription from the old pair to the new one. Changing IsSelected
 * raises SelectedEvent.
 */
using System;
using System.Collections.ObjectModel;
using SollaRo.Razl.Models;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.ViewModel
{
    class HistoryItemView : DependentBindingObject, IHistoryItem
    {
        /// <summary>
        /// Holds the last Id that parsed as a Guid. If Id was once valid and is then set to "abc",
        /// ItemId still returns the earlier Guid; if Id never parsed, it returns Guid.Empty.
        /// </summary>
        private Guid _id;

        public RelayCommand OperationToLeft { get; private set; }
        public RelayCommand OperationToRight { get; private set; }

        public Guid ItemId
        {
            get
            {
                try
                {
                    // A null or malformed Id throws here, and the empty catch swallows it.
                    _id = new Guid(Id);
                }
                catch
                {
                }
                return _id;
            }
        }
        public string Id { get; set; }
        public string Path { get; set; }
        public DateTime Date { get; set; }
        public string Action { get; set; }
        public string User { get; set; }
        public string Language { get; set; }
        public string Version { get; set; }

        public event EventHandler SelectedEvent;
        public event EventHandler ItemViewPairChangedEvent;
        public SitecoreItemPairView ItemViewPair
        {
            get { return GetManagedValue<SitecoreItemPairView>("ItemViewPair"); }
            set
            {
                // Raised only when SetManagedValue returns true, which the constructor's handler
                // relies on to re-subscribe.
                if (SetManagedValue("ItemViewPair", value) && ItemViewPairChangedEvent != null)
                {
                    ItemViewPairChangedEvent(this, new EventArgs());
                }
            }
        }

        public ObservableCollection<IHistoryItem> SubItems
        {
            get { return GetManagedValue<ObservableCollection<IHistoryItem>>("SubItems"); }
            set { SetManagedValue("SubItems", value); }
        }

        public Side Side { get; set; }

        public bool IsSelected
        {
            get { return GetManagedValue<bool>("IsSelected"); }
            set
            {
                if (SetManagedValue("IsSelected", value) && SelectedEvent != null)
                {
                    SelectedEvent(this, new EventArgs());
                }
            }
        }

        public bool CanOperate
        {
            get { return GetManagedValue<bool>("CanOperate"); }
            set { SetManagedValue("CanOperate", value); }
        }

        public HistoryItemView()
        {
            // Starts empty so callers can add children without a null check.
            SubItems = new ObservableCollection<IHistoryItem>();
            OperationToLeft = new RelayCommand(OnOperationToLeft, CanDoLeftOperation);
            OperationToRight = new RelayCommand(OnOperationToRight, CanDoRightOperation);
            // Runs on every ItemViewPair change; the handler moves from the previous pair to the
            // new one.
            SitecoreItemPairView subscribedPair = null;
            // Reads ItemViewPair when the event fires, so it copies the current pair's state.
            EventHandler compareStateChanged = (sender1, eventArgs) =>
            {
                this.CompareState = ItemViewPair.CompareState;
            };
            this.ItemViewPairChangedEvent += (sender, args) =>
            {
                // Unsubscribes from the previous pair first, so an old pair can no longer
                // overwrite this item's CompareState.
                if (subscribedPair != null)
                    subscribedPair.CompareStatePropertyChanged -= compareStateChanged;
                subscribedPair = null;
                HistoryItemView viewPair = sender as HistoryItemView;
                if (viewPair != null && viewPair.ItemViewPair != null)
                {
                    // Copies the state at once, since the subscription only catches later changes.
                    viewPair.CompareState = viewPair.ItemViewPair.CompareState;
                    subscribedPair = viewPair.ItemViewPair;
                    subscribedPair.CompareStatePropertyChanged += compareStateChanged;
                }
            };
        }

        /// <summary>
        /// Used as the left command's can-execute predicate, false while no pair is attached.
        /// </summary>
        protected bool CanDoLeftOperation()
        {
            return ItemViewPair != null && ItemViewPair.CanDoLeftOperation();
        }
        protected bool CanDoRightOperation()
        {
            return ItemViewPair != null && ItemViewPair.CanDoRightOperation();
        }

        /// <summary>
        /// Does nothing without a pair, so the command is harmless if run while disabled.
        /// </summary>
        protected void OnOperationToLeft()
        {
            if (ItemViewPair != null)
            {
                ItemViewPair.OnOperationToLeft();
            }
        }
        protected void OnOperationToRight()
        {
            if (ItemViewPair != null)
            {
                ItemViewPair.OnOperationToRight();
            }
        }

        /// <summary>
        /// Set from the pair whenever ItemViewPair changes and whenever that pair's compare state
        /// changes.
        /// </summary>
        public ItemCompareState CompareState
        {
            get { return GetManagedValue<ItemCompareState>("CompareState"); }
            set { SetManagedValue("CompareState", value); }
        }
    }
}
