using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using SollaRo.Razl.Domain;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.DomainImpl;
using SollaRo.Razl.DomainImpl.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.Windows;
using Microsoft.Win32;

namespace SollaRo.Razl.Controllers
{
    /// <summary>
    /// Manage interaction with EditSitecoreConnectionController form
    /// </summary>
    internal class EditSitecoreConnectionController
    {
        /// <summary>
        /// Handle to Razl Controller
        /// </summary>
        private RazlController _mainController;

        /// <summary>
        /// Handle to dialog form
        /// </summary>
        private Windows.EditSitecoreConnection _dlg;

        /// <summary>
        /// Reference the edit connection model object.
        /// </summary>
        /// <value>The model.</value>
        public EditConnectionModel Model { get; set; }

        /// <summary>
        /// All the known connections in the current project
        /// </summary>
        private IEnumerable<SitecoreConnectionModel> _knownConnections;

        public SitecoreConnectionModel _newConnection;

        public SitecoreConnectionModel _originalConnection;

        /// <summary>
        /// Cancel Manager to allow connectivity to be interrupted
        /// </summary>
        private readonly CancelManager _cancelManager;

        /// <summary>
        /// Provides thread dispatch on the WPF UI thread
        /// </summary>
        readonly IThreadDispatcher _dispatcher;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditSitecoreConnectionController"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="mainController">The main controller.</param>
        /// <param name="knownConnections">The known connections.</param>
        public EditSitecoreConnectionController(SitecoreConnectionModel connection, RazlController mainController, IEnumerable<SitecoreConnectionModel> knownConnections, CancelManager cancelManager, IThreadDispatcher dispatcher)
        {
            // The model holds copies of the connection's values. The connection itself changes
            // only in DoAcceptInput.
            this._originalConnection = connection;

            this.Model = new EditConnectionModel();
            this.Model.Name = connection.Name;
            this.Model.ReadOnlyConnection = connection.ReadOnlyConnection;
            this.Model.Url = connection.Url;
            this.Model.InstallAsAPackage = connection.InstallAsAPackage;
            this.Model.WebRootPath = connection.WebRootPath;
            this.Model.Databases = new ObservableCollection<SitecoreDatabaseModel>();
            this.Model.AccessGuid = connection.AccessGuid;
            this.Model.DatabaseName = connection.DatabaseName;
            this.Model.WriteThreads = connection.WriteThreads;
            this.Model.ReadThreads = connection.ReadThreads;
            this.Model.Database = connection.Database;
            _mainController = mainController;
            _knownConnections = knownConnections;
            _cancelManager = cancelManager;
            _dispatcher = dispatcher;

            this.InitCommands();
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public bool? ShowDialog(Window owner)
        {
            // This replaces the collection made in the constructor, so each showing starts with an
            // empty list before the lookup fills it.
            Model.Databases = new ObservableCollection<SitecoreDatabaseModel>();
            this.PopulateDatabases();
            // this is so the dialog always starts up in a valid state
            // Not doing this results in the TestConnection button being disabled the first time you hit it
            Model.ConnectionChanged += Model_ConnectionChanged;
            Model.IsConnectionComplete = true;

            _dlg = new Windows.EditSitecoreConnection();
            _dlg.DataContext = this;
            _dlg.Owner = owner;
            return _dlg.ShowDialog();
        }

        /// <summary>
        /// Handles the ConnectionChanged event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Model_ConnectionChanged(object sender, EventArgs e)
        {
            // Any edit marks the connection as untested until a later test succeeds.
            Model.IsConnectionComplete = false;
            Model.IsConnectionDirty = true;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <returns></returns>
        internal SitecoreConnectionModel GetConnection()
        {
            // This is the same instance that was passed in. Accept edits it in place, so callers
            // see the new values through their own reference.
            return this._originalConnection;
        }

        #region Commands
        /// <summary>
        /// Gets or sets the accept input command.
        /// </summary>
        public RelayCommand AcceptInput { get; private set; }

        /// <summary>
        /// Gets or sets the create packages command.
        /// </summary>
        public RelayCommand CreatePackages { get; private set; }

        /// <summary>
        /// Gets or sets the test connector command.
        /// </summary>
        public RelayCommand TestConnector { get; private set; }

        /// <summary>
        /// Gets or sets the export connection command.
        /// </summary>
        public RelayCommand ExportConnection { get; private set; }

        /// <summary>
        /// Inits the commands.
        /// </summary>
        void InitCommands()
        {
            this.AcceptInput = new RelayCommand(() => this.DoAcceptInput());
            this.CreatePackages = new RelayCommand(() => this.DoCreatePackages());
            this.TestConnector = new RelayCommand(() => this.DoTestConnector());
            this.ExportConnection = new RelayCommand(() => this.DoExportConnection());
        }
        #endregion

        #region Command Handlers
        /// <summary>
        /// Accepts the input, updates the connection and exits the dialog box.
        /// Handles the AcceptInput command
        /// </summary>
        private void DoAcceptInput()
        {
            // update the connection
            this._originalConnection.Name = this.Model.Name;
            // With no database selected, the connection keeps its database name.
            this._originalConnection.ReadOnlyConnection = this.Model.ReadOnlyConnection;
            this._originalConnection.Url = this.Model.Url;
            this._originalConnection.InstallAsAPackage = this.Model.InstallAsAPackage;
            this._originalConnection.WebRootPath = this.Model.WebRootPath;
            this._originalConnection.DatabaseName = this.Model.Database?.Name ?? this.Model.DatabaseName;
            this._originalConnection.AccessGuid = this.Model.AccessGuid;
            this._originalConnection.WriteThreads = this.Model.WriteThreads;
            this._originalConnection.ReadThreads = this.Model.ReadThreads;
            // Setting DialogResult to true makes the modal ShowDialog return true.
            this._dlg.DialogResult = true;
            this._dlg.Close();
        }

        /// <summary>
        /// Does the export connection.
        /// </summary>
        public void DoExportConnection()
        {
            try
            {
                SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.Title = Strings.ExportConnection;
                dlg.FileName = Utility.GetConnectionFileName(Model.Name);
                dlg.CheckPathExists = true;
                // A null or false result ends the export without writing anything.
                if (dlg.ShowDialog() != true) return;

                // This exports the model, so edits not yet accepted are included.
                Utility.ExportConnection(Model, dlg.FileName);
            }
            catch (Exception exc)
            {
                string msg = string.Format(Strings.ERROR_ExportingConnection, exc.Message);
                Utility.Log.Error(msg, exc);
                Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Handles the CreatePackages event.
        /// </summary>
        private void DoCreatePackages()
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Title = Strings.InstallServicePackage;
                dlg.FileName = Utility.GetPackageName(Model.Name);
                dlg.CheckPathExists = true;
                if (dlg.ShowDialog() != true) return;

                // The package needs no URL or web root, so empty strings are passed. Only the
                // access guid and read-only flag are used.
                ISitecoreConnector connector = new SitecoreConnectorImpl(this._cancelManager, _dispatcher);
                connector.InitConnector("", "", Model.AccessGuid, Model.ReadOnlyConnection);
                connector.CreateConnectorInstallFiles(dlg.FileName);

            }
            catch (Exception exc)
            {
                string msg = string.Format(Strings.ERROR_CreatingConnectorPackage, exc.Message);
                Utility.Log.Error(msg, exc);
                Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Handle the TestConnector event
        /// </summary>
        private void DoTestConnector()
        {
            // Tag model as busy
            Model.IsBusy = true;

            // IsBusy is set before dispatch and cleared in finally, so every path, including
            // failures, ends not busy.
            _dispatcher.ThreadDispatch(
                () =>
                    {
                        try
                        {
                            // init connection and connector
                            ISitecoreConnector connector = new SitecoreConnectorImpl(this._cancelManager, _dispatcher);
                            // Model values are read when the dispatched work runs, not when the
                            // button was pressed.
                            connector.InitConnector(Model.Url, Model.WebRootPath, Model.AccessGuid, Model.ReadOnlyConnection);

                            // if not installing as a package, then validate
                            if (!Model.InstallAsAPackage)
                            {
                                // A direct install happens only when not using a package.
                                connector.InstallConnector();
                            }

                            // calling an API will force the connector to load its config
                            if (connector.GetConnectorStatus() == ConnectorStatus.Ready)
                            {
                                // The result is discarded; the call is made for its side effect. A
                                // guid of Guid.Empty is passed as the item id.
                                if (!String.IsNullOrEmpty(Model.DatabaseName))
                                    connector.GetItems(Model.DatabaseName, Guid.Empty);
                                else
                                    connector.GetConnectorStatus();

                                // The list is refreshed for package installs or when it is still
                                // empty. Otherwise the loaded list and selection are kept.
                                if (Model.InstallAsAPackage || !Model.Databases.Any())
                                {
                                    this.PopulateDatabases();
                                }

                                // Connection succeeded.
                                Model.IsConnectionComplete = true;
                                // Only the ready path marks the connection as tested. The
                                // not-ready and error paths leave both flags as they were.
                                Model.IsConnectionDirty = false;
                            }
                            else
                            {
                                string msg = string.Format(Strings.ERROR_TestingConnector, "Connector not ready");
                                Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
                                Utility.Log.Error(msg);
                            }
                        }
                        catch (Exception exc)
                        {
                            string msg = string.Empty;

                            //if the connector is inactive, we want to display the inactive dialog
                            if (exc.Message.Contains("Service Deactivated"))
                            {
                                msg = Strings.MSG_ServiceDeactivated;
                                Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            else
                            {
                                msg = string.Format(Strings.ERROR_TestingConnector, exc.Message);
                                Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            
                            // Both branches are logged with the exception, whatever kind of
                            // message was shown.
                            Utility.Log.Error(msg, exc);
                        }
                        finally
                        {
                            Model.IsBusy = false;
                        }
                    }
                );
        }
        #endregion

        #region miscellaneous support methods

        /// <summary>
        /// Populates the databases
        /// </summary>
        private void PopulateDatabases()
        {
            // IsBusy is cleared inside DeferPopulateDatabases on every path, including failure.
            Model.IsBusy = true;
            _dispatcher.ThreadDispatch(
                () =>
                DeferPopulateDatabases(Model.Url, Model.WebRootPath, Model.AccessGuid, Model.ReadOnlyConnection)
                );
        }

        /// <summary>
        /// Gets the databases and fills the model with them.
        /// </summary>
        private void DeferPopulateDatabases(string url, string root, Guid accessGuid, bool readOnly)
        {
            try
            {
                // The flag becomes true again only on the success path. After an exception it
                // stays false.
                Model.DatabaseSelectorLoaded = false;

                ISitecoreConnector connector = new SitecoreConnectorImpl(_cancelManager, _dispatcher);
                connector.InitConnector(url, root, accessGuid, readOnly);

                if (connector != null)
                {
                    if (connector.GetConnectorStatus() == ConnectorStatus.Ready)
                    {
                        var dbs = connector.GetDatabases();

                        if (dbs.Any())
                        {
                            // Invoke runs on the UI thread at ApplicationIdle priority and blocks
                            // until done, so the collection is only touched on the UI thread.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Names are compared without regard to case, and the first one
                                // wins. "master" followed by "Master" adds only "master".
                                Model.Databases.Clear();

                                foreach (var database in dbs)
                                {
                                    // Add database to collection
                                    if (Model.Databases.All(d => d.Name.ToLower() != database.Name.ToLower()))
                                    {
                                        var newDatabase = new SitecoreDatabaseModel()
                                        {
                                            Name = database.Name,
                                            IconUrl = Model.Url + "/" + database.Icon
                                        };
                                        Model.Databases.Add(newDatabase);

                                        // if name matches current database - set the selected database
                                        if (newDatabase.Name == Model.DatabaseName)
                                        {
                                            Model.Database = newDatabase;
                                        }
                                    }
                                }

                                Model.EnableDatabase = true;
                                Model.IsBusy = false;
                            }, DispatcherPriority.ApplicationIdle);
                        }
                        else
                        {
                            // An empty database list counts as a failed connection.
                            Model.IsConnectionComplete = false;
                        }
                    }
                    else
                    {
                        Model.IsConnectionComplete = false;
                    }
                }
                // This runs after Invoke has returned, so the list is complete before the selector
                // is marked loaded.
                Model.IsBusy = false;
                Model.DatabaseSelectorLoaded = true;
            }
            catch (Exception exc)
            {
                // The selector stays marked as not loaded after a failure.
                string msg = string.Format(Strings.MSG_ErrorGettingDatabases, exc.Message);
                Utility.Log.Error(msg, exc);
                Model.IsBusy = false;
                Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Handles the SitecoreServerChanged event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Model_SitecoreServerChanged(object sender, EventArgs e)
        {
            // validate connection
            if (!string.IsNullOrEmpty(Model.Url))
            {
                // A lookup needs a URL plus either a web root or a package install.
                if (!string.IsNullOrEmpty(Model.WebRootPath) || Model.InstallAsAPackage)
                {
                    // check for access guid
                    CheckForExistingConnection();

                    // get database list 
                    PopulateDatabases();
                }
            }
        }

        /// <summary>
        /// Determines whether an existing connection exists.
        /// </summary>
        /// <returns></returns>
        private bool CheckForExistingConnection()
        {
            // URLs match regardless of case, and a null stored URL counts as empty. Model.Url must
            // not be null, because ToLower is called on it.
            var connection = (from sc in this._knownConnections where (sc.Url ?? "").ToLower() == Model.Url.ToLower() select sc).FirstOrDefault();
            // get access guid
            if (connection != null)
            {
                // Only the first match's access guid is copied; other fields are left alone.
                Model.AccessGuid = connection.AccessGuid;
                return true;
            }
            return false;
        }

        #endregion

    }
}
