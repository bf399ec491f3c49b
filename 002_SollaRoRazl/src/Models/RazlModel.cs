/*
 * Holds the bindable state of the comparison screen: the two chosen connections, the item tree,
 * field rows, change details, queued operations, and the busy, view and search flags. Almost every
 * property stores its value through the base class's GetManagedValue/SetManagedValue pair. The two
 * connection setters also raise an event when SetManagedValue returns true, so other code can
 * react when a side gets a new connection. The constructor creates two commands: one passes a
 * cancel request to the CancelManager, the other raises OpenConnectionManager. In design mode the
 * constructor also fills the collections with sample rows.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using SollaRo.Controls.FieldEditor.Contracts;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.Models
{
    /// <summary>
    /// Bindable view model whose live properties are stored through AutoBindingObject's managed
    /// values.
    /// </summary>
    public class RazlModel : AutoBindingObject
    {
        /// <summary>
        /// Set once in the constructor and read only by OnCancelOperations, which passes cancel
        /// requests through it.
        /// </summary>
        private readonly CancelManager _cancelManager;

        /// <summary>
        /// Gives each model its own CancelManager; use the other constructor to share one with the
        /// code that runs the work.
        /// </summary>
        public RazlModel() : this(new CancelManager())
        {
        }

        /// <summary>
        /// The collections are created before the design-mode block because that block adds
        /// straight into SitecoreConnections, Items and Operations.
        /// </summary>
        public RazlModel(CancelManager cancelManager)
        {
            _cancelManager = cancelManager;

            SitecoreConnections = new ObservableCollection<SitecoreConnectionModel>();

            Items = new ObservableCollection<ISplittableTreeItem>();
            ChangeDetails = new ObservableCollection<IChangeDetail>();

            Operations = new ObservableCollection<IOperation>();
            CompareIgnores = new ObservableCollection<CompareIgnoreEntry>();

            TestMenu = new ObservableCollection<ISitecoreItem>()
            {
                new SitecoreItemPair() { RightName = "test1", RightPath="/test/test1" },
                new SitecoreItemPair() { RightName = "test2", RightPath="/test/test2" },
                new SitecoreItemPair() { RightName = "test3", RightPath="/test/test3" }, 
                new SitecoreItemPair() { RightName = "test4", RightPath="/test/test4" }  
            };

            InitCommands();

            // Both heights start as the star string "100*", the form WPF grid lengths use for
            // proportional sizing. LastChangeDetailViewHeight starts equal to the live value.
            ChangeDetailViewHeight = "100*";
            LastChangeDetailViewHeight = "100*";


            // Load up some sample data if the UI is in design mode. 
            // This data is loaded each time so that Blend/VS2012 can display it.
            // When not in design mode, this code is skipped.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                // Left and right point at the same instance, so the sample shows one connection on
                // both sides and SitecoreConnections gets a single entry.
                LeftSitecoreConnection = new SitecoreConnectionModel() { Name = "Sample Data" };
                RightSitecoreConnection = LeftSitecoreConnection;

                SitecoreConnections.Add(LeftSitecoreConnection);

                RazlView = RazlViews.ChangeDetails;

                // The pack URI resolves folder.png in the assembly of the runtime type, and this
                // one BitmapImage is shared by every sample row.
                var icon = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/resources/folder.png", GetType().Assembly.GetName().Name)));

                Items.Add(new SitecoreItemPairView() { LeftName = "Left Item Name1", RightName = "Right Item Name1",LeftIconBitmap = icon, RightIconBitmap = icon, LeftColumnWidth = 445.0, RightColumnWidth = 445.0, IsInOperationList = true});
                Items.Add(new SitecoreItemPairView() { LeftName = "Left Item Name2", RightName = "Right Item Name2", LeftIconBitmap=icon, RightIconBitmap=icon, LeftColumnWidth=445.0, RightColumnWidth=445.0, LeftHasChildren=false, RightHasChildren=false, CompareState=ItemCompareState.Same});
                Items.Add(new SitecoreItemPairView() { LeftName = "Left Item Name3", RightName = "Right Item Name3", LeftIconBitmap = icon, RightIconBitmap = icon, LeftColumnWidth = 445.0, RightColumnWidth = 445.0, LeftHasChildren = true, RightHasChildren = true, HasChangesInChildren=true, CompareState = ItemCompareState.Same });

                var item3 = new SitecoreItemPairView() { LeftName = "Another Left Item Name", RightName = "Another Right Item Name", RightHasChildren = true, LeftHasChildren=true, LeftIconBitmap=icon, RightIconBitmap=icon, LeftColumnWidth=445.0, RightColumnWidth=445.0, CompareState=ItemCompareState.Unknown, IsSelected=true};
                Items.Add(item3);

                // Sample children go two levels deep. Widths shrink with depth: 445 at the top,
                // then 427 or 426/400, then 407/390. The right column margin grows by 19 per
                // nested level, first 19 and then 38.
                item3.IsExpanded = true;
                item3.Items.Add(new SitecoreItemPairView() { LeftName ="Child Left Item Name", LeftHasChildren=false, LeftIconBitmap=icon, LeftColumnWidth=427.0, RightColumnWidth=427.0, CompareState=ItemCompareState.RightMissing});

                item3 = new SitecoreItemPairView() { LeftName = null, RightName = "Another2 Right Item Name", RightHasChildren = true, RightIconBitmap = icon, LeftColumnWidth = 445.0, RightColumnWidth = 445.0, CompareState=ItemCompareState.LeftMissing};
                Items.Add(item3);
                item3.IsExpanded = true;

                var item4 = new SitecoreItemPairView() { LeftName = "Child2 Left Item Name", RightName = "Child2 Right Item Name", RightHasChildren = true, LeftHasChildren = true, LeftIconBitmap = icon, RightIconBitmap = icon, LeftColumnWidth = 426.0, RightColumnWidth = 400.0, RightColumnMargin = "19,0,0,0", CompareState = ItemCompareState.Same, HasChangesInChildren = true};
                item3.Items.Add(item4);

                item4.IsExpanded = true;
                item4.Items.Add(new SitecoreItemPairView() { LeftName = "GrandChild1 Left Item Name", RightName = "GrandChild1 Right Item Name", RightHasChildren = false, LeftHasChildren = false, LeftIconBitmap = icon, RightIconBitmap = icon, LeftColumnWidth = 407.0, RightColumnWidth = 390.0, RightColumnMargin = "38,0,0,0", CompareState = ItemCompareState.Different, NewerItemSide = NewerItemSideState.LeftNewer, HasChangesInChildren = true });
                item4.Items.Add(new SitecoreItemPairView() { LeftName = "GrandChild2 Left Item Name", RightName = "GrandChild2 Right Item Name", RightHasChildren = false, LeftHasChildren = false, LeftIconBitmap = icon, RightIconBitmap = icon, LeftColumnWidth = 407.0, RightColumnWidth = 390.0, RightColumnMargin = "38,0,0,0", CompareState = ItemCompareState.Different, NewerItemSide = NewerItemSideState.RightNewer });

                // This constructor assigns Fields only inside the design-mode branch. The sample
                // mixes a folder with four children, a plain pair, and versioned and
                // language-specific folder rows.
                Fields = new ObservableCollection<ISplittableTreeItem>();
                Fields.Add(new SitecoreFieldFolderView(null) { LeftColumnWidth = 200.0, RightColumnWidth = 200.0, LeftName = "FieldFolder1", LeftValue="FieldValue1", RightName="FieldFolder1", RightValue="FieldValue1" });

                var fieldfolder = new SitecoreFieldFolderView(null) { LeftColumnWidth = 200.0, RightColumnWidth = 200.0, LeftName = "FieldFolder2", RightName="FieldFolder2" };
                Fields.Add(fieldfolder);

                fieldfolder.IsExpanded = true;
                fieldfolder.Items.Add(new SitecoreFieldPairView(null) { LeftColumnWidth = 200.0, RightColumnWidth = 200.0, LeftName="LeftField1", LeftValue="LeftValue1", LeftType="LeftType1", RightName=null, CompareState=FieldCompareState.TypesDifferent });
                fieldfolder.Items.Add(new SitecoreFieldPairView(null) { LeftColumnWidth = 200.0, RightColumnWidth = 200.0, LeftName="LeftField2", LeftValue="LeftValue2", LeftType="LeftType2", RightName="RightField2", RightValue="RightValue2", RightType="RightType2" });
                fieldfolder.Items.Add(new SitecoreFieldPairView(null) { LeftColumnWidth = 200.0, RightColumnWidth = 200.0, LeftName=null, RightName="RightField3", RightValue="RightValue3", RightType="RightType3" });
                fieldfolder.Items.Add(new SitecoreFieldPairView(null) { LeftColumnWidth = 200.0, RightColumnWidth = 200.0, LeftName="LeftField4", LeftValue="LeftValue4", RightType="RightType4", RightName="RightValue4", CompareState=FieldCompareState.TypesDifferent });

                Fields.Add(new SitecoreFieldPairView(null) { LeftColumnWidth = 200.0, RightColumnWidth = 200.0, LeftName = "LeftField1", LeftValue = "LeftValue1", RightName="RightField1", RightValue="RightValue1"});
                Fields.Add(new SitecoreVersionedFieldFolderView(null) { LeftColumnWidth = 200.0, RightColumnWidth = 200.0, LeftName = "VersionedField", VersionNum=1 });
                Fields.Add(new SitecoreVersionedFieldFolderView(null) { LeftColumnWidth = 200.0, RightColumnWidth = 200.0, LeftName = "UnVersionedField", LanguageId="en-us", LanguageName="US English" });

                // The four sample operations sit at progress 0, 50 and 100, plus one failed.
                // Move-up is disabled on the first and move-down on the last, matching their
                // places at the top and bottom of the list.
                Operations.Add(new CopyItem(null, "/sitecore/content/test1", Guid.Empty, Side.Left) { Progress = 0, SourceConnectionDetails = new SitecoreConnectionModel() { Name = "Source" }, TargetConnectionDetails = new SitecoreConnectionModel() { Name = "Target" }, MoveUpEnabled = false, MoveDownEnabled = true });
                Operations.Add(new CopyItem(null, "/sitecore/content/test2", Guid.Empty, Side.Left) { Progress = 50, MoveDownEnabled = true, MoveUpEnabled = true });
                Operations.Add(new CopyItem(null, "/sitecore/content/test3", Guid.Empty, Side.Left) { Progress = 100, MoveDownEnabled = true, MoveUpEnabled = true });
                Operations.Add(new CopyItem(null, "/sitecore/content/test4", Guid.Empty, Side.Left) { OperationFailed = true, MoveDownEnabled = false, MoveUpEnabled = true });
            }
        }

        public ObservableCollection<ISitecoreItem> TestMenu { get; set; }

        #region Live Binding properties
        /// <summary>
        /// Raises LeftSitecoreConnectionChanged only when SetManagedValue returns true, so
        /// listeners are notified only through this setter.
        /// </summary>
        public SitecoreConnectionModel LeftSitecoreConnection
        {
            get { return GetManagedValue<SitecoreConnectionModel>(); }
            set { if (SetManagedValue(value)) OnLeftSitecoreConnectionChanged(); }
        }

        /// <summary>
        /// Same rule as the left side, raising RightSitecoreConnectionChanged.
        /// </summary>
        public SitecoreConnectionModel RightSitecoreConnection
        {
            get { return GetManagedValue<SitecoreConnectionModel>(); }
            set { if (SetManagedValue(value)) OnRightSitecoreConnectionChanged(); }
        }

        public ObservableCollection<ISplittableTreeItem> Items
        {
            get { return GetManagedValue<ObservableCollection<ISplittableTreeItem>>(); }
            set { SetManagedValue(value); }
        }

        public ObservableCollection<IChangeDetail> ChangeDetails
        {
            get { return GetManagedValue<ObservableCollection<IChangeDetail>>(); }
            set { SetManagedValue(value); }
        }

        public ObservableCollection<ISplittableTreeItem> Fields
        {
            get { return GetManagedValue<ObservableCollection<ISplittableTreeItem>>(); }
            set { SetManagedValue(value); }
        }

        public ObservableCollection<IOperation> Operations
        {
            get { return GetManagedValue<ObservableCollection<IOperation>>(); }
            set { SetManagedValue(value); }
        }

        /// <summary>
        /// Setting IsBusy to false also clears LoadingIsCancelling, before the new value is stored.
        /// Anything reacting to IsBusy going false therefore already sees the cancel flag reset.
        /// Setting it to true leaves the flag alone.
        /// </summary>
        public bool IsBusy
        {
            get { return GetManagedValue<bool>(); }
            set 
            { 
                if(!value)
                    LoadingIsCancelling = false;

                SetManagedValue(value);
            }
        }

        public bool LeftConnectionComplete
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        public bool RightConnectionComplete
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        public bool HasOperations
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        public bool HasOperationSelected
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        public RazlViews RazlView
        {
            get { return GetManagedValue<RazlViews>(); }
            set { SetManagedValue(value); }
        }

        public bool DisplayLog
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        public string LoadingMessage
        {
            get { return GetManagedValue<string>(); }
            set { SetManagedValue(value); }
        }

        /// <summary>
        /// In this class it is set to true by OnCancelOperations and reset only when IsBusy is set
        /// to false.
        /// </summary>
        public bool LoadingIsCancelling
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        public bool IsLightningMode
        {
            get { return GetManagedValue<bool>(); }
            set
            {
                SetManagedValue(value);
            }
        }

        /// <summary>
        /// A plain auto property rather than managed storage. Replacing the collection instance
        /// goes through no SetManagedValue call, while adds and removes still notify through
        /// ObservableCollection.
        /// </summary>
        public ObservableCollection<SitecoreConnectionModel> SitecoreConnections { get; set; }
        #endregion


        public event EventHandler RightSitecoreConnectionChanged;

        /// <summary>
        /// Virtual so a derived model can change how the event is raised; the null check skips
        /// raising when nobody has subscribed.
        /// </summary>
        protected virtual void OnRightSitecoreConnectionChanged()
        {
            if (RightSitecoreConnectionChanged != null)
            {
                RightSitecoreConnectionChanged(this, new EventArgs());
            }
        }

        public event EventHandler LeftSitecoreConnectionChanged;

        /// <summary>
        /// Same pattern as the right side, for the left connection.
        /// </summary>
        protected virtual void OnLeftSitecoreConnectionChanged()
        {
            if (LeftSitecoreConnectionChanged != null)
            {
                LeftSitecoreConnectionChanged(this, new EventArgs());
            }
        }
        public bool ShowSameFields
        {
            get { return GetManagedValue<bool>(); }
            set
            {
                SetManagedValue(value);
            }
        }

        public string ChangeDetailViewHeight
        {
            get { return GetManagedValue<string>(); }
            set
            {
                SetManagedValue(value);
            }
        }

        public string SearchText
        {
            get { return GetManagedValue<string>(); }
            set
            {
                SetManagedValue(value);
            }
        }

        /// <summary>
        /// A plain property outside managed storage, unlike ChangeDetailViewHeight.
        /// </summary>
        public string LastChangeDetailViewHeight { get; set; }

        /// <summary>
        /// Only code in this assembly can assign the resolver, and this constructor never sets it.
        /// </summary>
        public IGuidResolver GuidResolver { get; internal set; }
        public ObservableCollection<CompareIgnoreEntry> CompareIgnores { get; set; }
        #region Commands
        /// <summary>
        /// Called from the constructor, so both commands exist before a view binds to them.
        /// </summary>
        private void InitCommands()
        {
            ConnectionManagerCommand = new RelayCommand(OnOpenConnectionManager);
            CancelOperationsCommand = new RelayCommand(OnCancelOperations);
        }

        public RelayCommand ConnectionManagerCommand { get; private set; }
        /// <summary>
        /// Has a public setter, unlike ConnectionManagerCommand, so outside code can replace the
        /// cancel command.
        /// </summary>
        public RelayCommand CancelOperationsCommand { get; set; }
        #endregion

        /// <summary>
        /// The flag is raised before the request is passed on and stays set until IsBusy is
        /// cleared. This model is handed to RequestCancel as the requester.
        /// </summary>
        protected virtual void OnCancelOperations()
        {
            LoadingIsCancelling = true;
            _cancelManager.RequestCancel(this);
        }

        /// <summary>
        /// Carries the side a connection is wanted for.
        /// </summary>
        public class OpenConnectionManagerEventArgs : EventArgs
        {
            public Side Side { get; set; }
        }

        public delegate void CreateConnectionEventHandler(object sender, OpenConnectionManagerEventArgs args);

        public event CreateConnectionEventHandler OpenConnectionManager;

        /// <summary>
        /// Copies the event to a local before the null check, so a handler removed between the
        /// check and the call cannot leave a null to invoke. Side is not assigned here, so it holds
        /// the enum's default value.
        /// </summary>
        public void OnOpenConnectionManager()
        {
            CreateConnectionEventHandler tmp = OpenConnectionManager;

            if (tmp != null)
            {
                tmp(this, new OpenConnectionManagerEventArgs());
            }
        }
    }
}
