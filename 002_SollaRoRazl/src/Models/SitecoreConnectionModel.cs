/*
 * Describes one connection as the user sets it up: name, server URL, access GUID, web root,
 * package and read-only options, the chosen database and the thread counts. All the server-related
 * setters feed one SitecoreServerChanged event, while name and database each have their own event.
 * Each event is raised only when SetManagedValue returns true. The DeleteConnection and
 * EditConnection commands only raise events with this instance as sender, so a listener has to
 * find the connection and act on it.
 */
using System;
using System.Collections.ObjectModel;
using SollaRo.Razl.Domain;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.RazlClient.Services;


namespace SollaRo.Razl.Models
{
    public class SitecoreConnectionModel : AutoBindingObject, ISitecoreConnectionModel
    {
        public SitecoreConnectionModel()
        {
            // Commands are built at construction, so the DeleteConnection and EditConnection
            // bindings are never null.
            InitCommands();
        }

        #region Commands

        public RelayCommand DeleteConnection { get; private set; }
        public RelayCommand EditConnection { get; private set; }

        private void InitCommands()
        {
            this.DeleteConnection = new RelayCommand(this.OnDeleteThisConnection);
            this.EditConnection = new RelayCommand(this.OnEditThisConnection);
        }

        #endregion

        /// <summary>
        /// Member order sets their underlying values, from 0 for ConnectionName to 5 for
        /// Multithreaded.
        /// </summary>
        public enum ConnectionState
        {
            ConnectionName,
            ConnectionType,
            ConnectionDetails,
            PackageLocation,
            ChooseDatabase,
            Multithreaded,
        }

        #region Live Data Binding Properties

        public ConnectionState State
        {
            get { return GetManagedValue<ConnectionState>(); }
            set { SetManagedValue(value); }
        }

        public bool CanAdvance
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        public string Name
        {
            get { return GetManagedValue<string>(); }
            set { if (SetManagedValue(value)) OnConnectionNameChanged(); }
        }

        /// <summary>
        /// Url, AccessGuid, WebRootPath, InstallAsAPackage and ReadOnlyConnection all raise the
        /// same SitecoreServerChanged, so a listener cannot tell which one changed.
        /// </summary>
        public string Url
        {
            get { return GetManagedValue<string>(); }
            set { if (SetManagedValue(value)) OnSitecoreServerChanged(); }
        }

        public Guid AccessGuid
        {
            get { return GetManagedValue<Guid>(); }
            set { if (SetManagedValue(value)) OnSitecoreServerChanged(); }
        }

        public string WebRootPath
        {
            get { return GetManagedValue<string>(); }
            set { if (SetManagedValue(value)) OnSitecoreServerChanged(); }
        }

        public bool InstallAsAPackage
        {
            get { return GetManagedValue<bool>(); }
            set { if (SetManagedValue(value)) OnSitecoreServerChanged(); }
        }

        public bool ReadOnlyConnection
        {
            get { return GetManagedValue<bool>(); }
            set { if (SetManagedValue(value)) OnSitecoreServerChanged(); }
        }

        /// <summary>
        /// A plain auto property, separate from Database: setting it raises no event and does not
        /// touch Database or its Name.
        /// </summary>
        public string DatabaseName
        {
            get;
            set;
        }

        /// <summary>
        /// Not managed storage, and the constructor does not create it, so it stays null until
        /// assigned.
        /// </summary>
        public ObservableCollection<SitecoreDatabaseModel> Databases { get; set; }

        public SitecoreDatabaseModel Database
        {
            get { return GetManagedValue<SitecoreDatabaseModel>(); }
            set
            {
                if (SetManagedValue(value)) OnSitecoreDatabaseChanged();
            }
        }

        public ServerInformation ServerInformation
        {
            get { return GetManagedValue<ServerInformation>(); }
            set { SetManagedValue(value); }
        }

        public bool IsBusy
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        public bool DatabaseSelectorLoaded
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        public bool IsConnectionComplete
        {
            get { return GetManagedValue<bool>(); }
            set { SetManagedValue(value); }
        }

        /// <summary>
        /// A stored 0 reads back as 4, so assigning 0 still yields 4. Any other value, including a
        /// negative one, is returned unchanged.
        /// </summary>
        public int WriteThreads
        {
            get
            {
                var value = GetManagedValue<int>();
                return value == 0 ? 4 : value;
            }
            set { SetManagedValue(value); }
        }

        /// <summary>
        /// Same rule as WriteThreads: a stored 0 reads as 4.
        /// </summary>
        public int ReadThreads
        {
            get
            {
                var value = GetManagedValue<int>();
                return value == 0 ? 4 : value;
            }
            set { SetManagedValue(value); }
        }

        #endregion

        /// <summary>
        /// One log line saying what was done to this connection and where it points.
        /// </summary>
        public string LogMessage(string action)
        {
            // Null parts format as empty text. For example, with no DatabaseName the line contains
            // "database , web root".
            return string.Format("{0} connection {1}: {2}, database {3}, web root {4}", action, Name, Url, DatabaseName, WebRootPath);
        }


        public event EventHandler ConnectionNameChanged;

        protected void OnConnectionNameChanged()
        {
            if (ConnectionNameChanged != null)
            {
                ConnectionNameChanged(this, new EventArgs());
            }
        }

        public event EventHandler SitecoreServerChanged;

        protected void OnSitecoreServerChanged()
        {
            if (SitecoreServerChanged != null)
            {
                SitecoreServerChanged(this, new EventArgs());
            }
        }

        public event EventHandler SitecoreDatabaseChanged;

        protected void OnSitecoreDatabaseChanged()
        {
            if (SitecoreDatabaseChanged != null)
            {
                SitecoreDatabaseChanged(this, new EventArgs());
            }
        }

        public event EventHandler DeleteThisConnection;

        /// <summary>
        /// Raised through the DeleteConnection command. The sender is this connection, so a handler
        /// watching many can tell which one to remove.
        /// </summary>
        protected void OnDeleteThisConnection()
        {
            if (DeleteThisConnection != null)
            {
                DeleteThisConnection(this, new EventArgs());
            }
        }

        public event EventHandler EditThisConnection;

        /// <summary>
        /// Raised through the EditConnection command, with this connection as sender.
        /// </summary>
        protected void OnEditThisConnection()
        {
            if (EditThisConnection != null)
            {
                EditThisConnection(this, new EventArgs());
            }
        }
    }
}
