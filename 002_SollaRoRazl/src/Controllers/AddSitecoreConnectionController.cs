/*
 * Runs a wizard dialog that builds one new connection model step by step. ShowDialog creates a
 * fresh model with a new access key, hooks its change events and shows
 * AddNewSitecoreConnectionWizard bound to this controller. The wizard's RelayCommands move
 * Model.State forward or back and recompute Model.CanAdvance after each move. On the details and
 * package-location steps, Next is unlocked only by a passing connector test. That test runs on a
 * thread-pool thread, reuses the access key of a known connection with the same URL, and then
 * loads the database list. GetConnection hands the model back once the dialog has closed with
 * true, either from the last step or from an imported file.
 */
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.DomainImpl.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.Windows;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace SollaRo.Razl.Controllers
{
    class AddSitecoreConnectionController
    {
        #region Private Fields ***********************************************
        /// <summary>
        /// Used only in DeferPopulateDatabases, to open the connection that lists databases for the
        /// wizard's model.
        /// </summary>
        private RazlController _mainController;
        private AddNewSitecoreConnectionWizard _dlg;
		/// <summary>
		/// Connections already configured, matched by URL in CheckForExistingConnection so that a
		/// known server keeps its access key.
		/// </summary>
		private IEnumerable<SitecoreConnectionModel> _knownConnections;
		/// <summary>
		/// Passed, along with _dispatcher, to every connector this controller creates.
		/// </summary>
		private readonly CancelManager _cancelManager;
		private readonly IThreadDispatcher _dispatcher;
		#endregion

		#region Public Properties ********************************************
		/// <summary>
		/// Replaced by a fresh instance on each ShowDialog call, or by the imported model in
		/// DoImportConnection.
		/// </summary>
		public SitecoreConnectionModel Model { get; set; }

		#endregion

		#region Constructors *************************************************
		public AddSitecoreConnectionController(RazlController mainController, IEnumerable<SitecoreConnectionModel> knownConnections, CancelManager cancelManager, IThreadDispatcher dispatcher)
        {
            _mainController = mainController;
			_knownConnections = knownConnections;
			_cancelManager = cancelManager;
			_dispatcher = dispatcher;
			// The commands must exist before the wizard binds to them through its DataContext.
			InitCommands();
        }
		#endregion

		#region Public Methods ***********************************************
		public bool? ShowDialog(System.Windows.Window owner)
        {
			// initialize defaults
			Model = new SitecoreConnectionModel { AccessGuid = Guid.NewGuid() }; // connection alway gets a new guid

			// Starts empty. DeferPopulateDatabases refills this same collection on the UI thread,
			// so it must exist before any test runs.
			Model.Databases = new ObservableCollection<SitecoreDatabaseModel>();
			// Name changes recompute CanAdvance, a database pick copies its name into
			// DatabaseName, and a server change looks the URL up again among known connections.
			Model.ConnectionNameChanged += Model_ConnectionNameChanged;
			Model.SitecoreDatabaseChanged += Model_SitecoreDatabaseChanged;
			Model.SitecoreServerChanged += Model_SitecoreServerChanged;

			Model.IsConnectionComplete = false;
			Model.State = SitecoreConnectionModel.ConnectionState.ConnectionName;
			Model.InstallAsAPackage = false;

			// The wizard binds to this controller, so its bindings reach both the commands and
			// Model.
			_dlg = new AddNewSitecoreConnectionWizard();
			_dlg.DataContext = this;
			_dlg.Owner = owner;
			// Blocks until a handler sets DialogResult and closes the wizard, or the user closes
			// it; a finish or an import gives true.
			return _dlg.ShowDialog();
        }

		#endregion

		#region Commands *****************************************************
		public RelayCommand AcceptInput { get; private set; }

		public RelayCommand CreatePackages { get; private set; }

		public RelayCommand TestConnector { get; private set; }

		public RelayCommand AdvanceWizard { get; private set; }

		public RelayCommand BackButton { get; private set; }

		public RelayCommand BrowseForWebrootPath { get; private set; }

		public RelayCommand ImportConnection { get; private set; }
		#endregion

		#region Command Initialization ***************************************
		/// <summary>
		/// Only CreatePackages and TestConnector have a can-execute check; the other commands can
		/// always run.
		/// </summary>
		private void InitCommands()
        {
			AcceptInput = new RelayCommand(DoAcceptInput);
			CreatePackages = new RelayCommand(DoCreatePackages, CanCreatePackage);
			TestConnector = new RelayCommand(DoTestConnector, CanTestConnector);
			AdvanceWizard = new RelayCommand(DoAdvanceWizard);
			BackButton = new RelayCommand(DoBackButton);
			BrowseForWebrootPath = new RelayCommand(DoBrowseForWebrootPath);
            ImportConnection = new RelayCommand(DoImportConnection);
		}
        #endregion

        #region Command Handlers *********************************************
        /// <summary>
        /// Step order is name, type, then details or package location as InstallAsAPackage picks,
        /// then Multithreaded, then ChooseDatabase, which ends the dialog. For example, with
        /// InstallAsAPackage true, ConnectionType leads to PackageLocation and WebRootPath is
        /// cleared.
        /// </summary>
        private void DoAdvanceWizard()
		{
			switch (Model.State)
			{
				case SitecoreConnectionModel.ConnectionState.ConnectionName:
					Model.State = SitecoreConnectionModel.ConnectionState.ConnectionType; break;
				case SitecoreConnectionModel.ConnectionState.ConnectionType:
					if (Model.InstallAsAPackage)
					{
						Model.State = SitecoreConnectionModel.ConnectionState.PackageLocation;
						// A package install uses no local webroot, and in this mode
						// CanTestConnector and CanCreatePackage check only Url.
						Model.WebRootPath = null;
					}
					else
						Model.State = SitecoreConnectionModel.ConnectionState.ConnectionDetails;
					break;
				case SitecoreConnectionModel.ConnectionState.ConnectionDetails:
					Model.State = SitecoreConnectionModel.ConnectionState.Multithreaded;
					break;
				case SitecoreConnectionModel.ConnectionState.PackageLocation:
					Model.State = SitecoreConnectionModel.ConnectionState.Multithreaded;
					break;
				case SitecoreConnectionModel.ConnectionState.Multithreaded:
					Model.State = SitecoreConnectionModel.ConnectionState.ChooseDatabase;
					break;
				case SitecoreConnectionModel.ConnectionState.ChooseDatabase:
					// The last step closes the wizard with result true instead of moving to
					// another state.
					_dlg.DialogResult = true; _dlg.Close();
					break;
			}

			// Recomputed after every move, so details and package location always start locked
			// until a test passes.
			UpdateCanAdvance();
		}

		/// <summary>
		/// Mirrors DoAdvanceWizard, with Multithreaded going back to the step picked by
		/// InstallAsAPackage. ConnectionName has no case, so Back there leaves the state unchanged.
		/// </summary>
		private void DoBackButton()
		{
			switch (Model.State)
			{
				case SitecoreConnectionModel.ConnectionState.ConnectionType:
					Model.State = SitecoreConnectionModel.ConnectionState.ConnectionName; break;
				case SitecoreConnectionModel.ConnectionState.ConnectionDetails:
					Model.State = SitecoreConnectionModel.ConnectionState.ConnectionType; break;
				case SitecoreConnectionModel.ConnectionState.PackageLocation:
					Model.State = SitecoreConnectionModel.ConnectionState.ConnectionType; break;
				case SitecoreConnectionModel.ConnectionState.Multithreaded:
					if (Model.InstallAsAPackage)
						Model.State = SitecoreConnectionModel.ConnectionState.PackageLocation;
					else
						Model.State = SitecoreConnectionModel.ConnectionState.ConnectionDetails;
					break;
				case SitecoreConnectionModel.ConnectionState.ChooseDatabase:
					Model.State = SitecoreConnectionModel.ConnectionState.Multithreaded; break;
			}

			UpdateCanAdvance();
		}

        private void DoAcceptInput()
        {
            _dlg.DialogResult = true; 
            _dlg.Close();
		}

		/// <summary>
		/// CheckForExistingConnection runs first so that a known server's access key is written
		/// into the install files.
		/// </summary>
		private void DoCreatePackages()
		{
			try
			{
				CheckForExistingConnection();

				var saveDlg = new SaveFileDialog();
				saveDlg.Title = Strings.InstallServicePackage;
				saveDlg.FileName = Utility.GetPackageName(Model.Name);
				saveDlg.CheckPathExists = true;

				if (saveDlg.ShowDialog() == DialogResult.OK)
				{
					ISitecoreConnector connector = new SitecoreConnectorImpl(_cancelManager, _dispatcher);
					// The connector gets an empty URL and webroot here; only the access key and
					// read-only flag are passed before it writes the files.
					connector.InitConnector("", "", Model.AccessGuid, Model.ReadOnlyConnection);
					connector.CreateConnectorInstallFiles(saveDlg.FileName);
				}
			}
			catch (Exception ex)
			{
				string msg = string.Format(Strings.ERROR_CreatingConnectorPackage, ex.Message);
				Utility.Log.Error(msg, ex);
				Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// The folder picker opens at the current WebRootPath, and a cancel leaves that path
		/// unchanged.
		/// </summary>
		private void DoBrowseForWebrootPath()
		{
			try
			{
				var selectFolderDlg = new FolderBrowserDialog();
				selectFolderDlg.Description = Strings.FindWebrootPath;
				selectFolderDlg.SelectedPath = Model.WebRootPath;
				selectFolderDlg.ShowNewFolderButton = false;

				if (selectFolderDlg.ShowDialog() == DialogResult.OK)
					Model.WebRootPath = selectFolderDlg.SelectedPath;
			}
			catch (Exception ex)
			{
				string msg = string.Format(Strings.ERROR_CreatingConnectorPackage, ex.Message);
				Utility.Log.Error(msg, ex);
				Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

        private void DoImportConnection()
        {
            try
            {
                var pickFile = new OpenFileDialog();
                pickFile.Title = Strings.ImportConnection;
                pickFile.Filter = Strings.ImportConnectionFilter;
                pickFile.CheckFileExists = true;
                pickFile.ShowDialog();

                // The dialog result is not checked; a cancel leaves FileName empty and returns
                // here with the wizard still open.
                if (string.IsNullOrEmpty(pickFile.FileName))
                    return;

                var imported = Utility.ImportConnection(pickFile.FileName);
                // A null result means the file could not be read as a connection, and the wizard
                // stays open with its model.
                if (imported == null)
                    Utility.ShowMessage(Strings.InvalidConnectionFile, MessageBoxButton.OK, MessageBoxImage.Error);
                else
                {
                    // The imported model replaces the wizard's model and is what GetConnection
                    // returns; the events hooked in ShowDialog stay on the earlier model.
                    Model = imported;
                    _dlg.DialogResult = true;
                    _dlg.Close();
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format(Strings.ERROR_ImportingConnection, ex.Message);
                Utility.Log.Error(msg, ex);
                Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

		/// <summary>
		/// Package mode needs only Url, while direct mode also needs WebRootPath; CanTestConnector
		/// applies the same rule.
		/// </summary>
		private bool CanCreatePackage()
		{
			if (Model.InstallAsAPackage)
				return !string.IsNullOrEmpty(Model.Url);
			else
				return !string.IsNullOrEmpty(Model.Url) && !string.IsNullOrEmpty(Model.WebRootPath);
		}

		/// <summary>
		/// The test runs on a thread-pool thread with IsBusy set, and the finally clears IsBusy on
		/// every path, early return included.
		/// </summary>
		private void DoTestConnector()
		{
			Model.IsBusy = true;
			System.Threading.ThreadPool.QueueUserWorkItem(obj =>
			{
				try
				{
					ISitecoreConnector connector = new SitecoreConnectorImpl(_cancelManager, _dispatcher);
					// Runs before InitConnector so that a known server's access key is the one
					// used.
					CheckForExistingConnection();
					connector.InitConnector(Model.Url, Model.WebRootPath, Model.AccessGuid, Model.ReadOnlyConnection);
					// In direct mode the connector is first installed into the webroot; package
					// mode skips this step.
					if (!Model.InstallAsAPackage)
						connector.InstallConnector();

					// If a database name is already set, fetching that database's items serves as
					// the probe and any failure lands in the catch; otherwise the connector status
					// must be Ready.
					if (!string.IsNullOrEmpty(Model.DatabaseName))
						connector.GetItems(Model.DatabaseName, Guid.Empty);
					else
					{
						var status = connector.GetConnectorStatus();
						// Any status other than Ready shows a warning and returns before
						// CanAdvance is set, so the step stays locked.
						if (status != ConnectorStatus.Ready)
						{
							if (status == ConnectorStatus.NotInstalled)
							{
								Utility.ShowMessage(Strings.ERROR_ConnectorNotFound, MessageBoxButton.OK, MessageBoxImage.Warning);
							}
							else
							{
								Utility.ShowMessage(string.Format(Strings.ERROR_TestingConnector, status), MessageBoxButton.OK, MessageBoxImage.Warning);
							}
							return;
						}
					}

					// Reached only on success. It queues the database load on another pool thread,
					// then reports success and unlocks Next.
					PopulateDatabases();
					Utility.ShowMessage(Strings.ConnectionTestSuccessful, MessageBoxButton.OK, MessageBoxImage.None);

					// this was a succesful connection
					Model.CanAdvance = true;
				}
				catch (UnauthorizedAccessException aEx)
				{
					// An access error gets its own message and locks the step.
					string msg = Strings.MSG_CantAccessWebroot;
					Utility.Log.Error(msg, aEx);
					Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Warning);
					Model.CanAdvance = false;
				}
				catch (Exception ex)
				{
					// A text match on "Service Deactivated" picks a dedicated message; any other
					// failure shows the exception text.
					if (ex.Message.Contains("Service Deactivated"))
						Utility.ShowMessage(Strings.MSG_ServiceDeactivated, MessageBoxButton.OK, MessageBoxImage.Warning);
					else
						Utility.ShowMessage(string.Format(Strings.ERROR_TestingConnector, ex.Message), MessageBoxButton.OK, MessageBoxImage.Error);

					Utility.Log.Error(ex);
					Model.CanAdvance = false;
				}
				finally
				{
					Model.IsBusy = false;
				}
			});

		}

        private bool CanTestConnector()
        {
			if (Model.InstallAsAPackage)
				return !string.IsNullOrEmpty(Model.Url);
			else
				return !string.IsNullOrEmpty(Model.Url) && !string.IsNullOrEmpty(Model.WebRootPath);
		}

		private bool CheckForExistingConnection()
		{
			if (!String.IsNullOrEmpty(Model.Url))
			{
				// if the server was already in the list, reuse the access key
				var connection = _knownConnections.Where(sc => (sc.Url ?? "").ToLower() == Model.Url.ToLower()).FirstOrDefault();
				if (connection != null)
				{
					Model.AccessGuid = connection.AccessGuid;
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Private Methods **********************************************
		/// <summary>
		/// Gets the final connection model
		/// </summary>
		internal SitecoreConnectionModel GetConnection()
		{
			// Unhooked first, so setting Database to null cannot reach
			// Model_SitecoreDatabaseChanged, which reads Database.Name. After this, only
			// DatabaseName carries the choice.
			Model.SitecoreDatabaseChanged -= Model_SitecoreDatabaseChanged;
			Model.Databases = null;
			Model.Database = null;

			return Model;
		}

		/// <summary>
		/// The name step needs a non-empty Name, and ChooseDatabase needs a DatabaseName. Details
		/// and package location reset to false, and only a passing test sets them true.
		/// </summary>
		private void UpdateCanAdvance()
		{
			switch (Model.State)
			{
				case SitecoreConnectionModel.ConnectionState.ConnectionName:
					Model.CanAdvance = (!string.IsNullOrEmpty(Model.Name)); break;
				case SitecoreConnectionModel.ConnectionState.ConnectionType:
					Model.CanAdvance = true; break;
				case SitecoreConnectionModel.ConnectionState.ConnectionDetails:
					Model.CanAdvance = false; break;
				case SitecoreConnectionModel.ConnectionState.PackageLocation:
					Model.CanAdvance = false; break;
				case SitecoreConnectionModel.ConnectionState.Multithreaded:
					Model.CanAdvance = true; break;
				case SitecoreConnectionModel.ConnectionState.ChooseDatabase:
					Model.CanAdvance = !string.IsNullOrEmpty(Model.DatabaseName); break;
			}
		}

		/// <summary>
		/// IsBusy is set here and cleared by DeferPopulateDatabases on every path.
		/// </summary>
		private void PopulateDatabases()
		{
			Model.IsBusy = true;

			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DeferPopulateDatabases));
		}

		private void DeferPopulateDatabases(object param)
		{
			try
			{
				// The selector is marked as not loaded until the list has been rebuilt.
				Model.DatabaseSelectorLoaded = false;

				// Connects through the main controller using the wizard's model. A null connector
				// skips the list but still clears IsBusy.
				ISitecoreConnector connector = _mainController.ConnectToSitecore(Model);
				if (connector != null)
				{
					// get the databases
					var databases = connector.GetDatabases();
					// Databases is bound to the UI, so it changes on the UI dispatcher. Invoke
					// waits for the change, so the list is complete before DatabaseSelectorLoaded
					// is set.
					System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
					{
						Model.Databases.Clear();

						foreach (var database in databases)
						{
							// don't show duplicate databases
							if (Model.Databases.All(d => d.Name.ToLower() != database.Name.ToLower()))
							{
								// The icon URL joins Url and the database's icon path with a
								// single "/".
								SitecoreDatabaseModel model = new SitecoreDatabaseModel { Name = database.Name, IconUrl = Model.Url + "/" + database.Icon };
								Model.Databases.Add(model);

								// Reselects the entry whose name matches DatabaseName exactly,
								// keeping an earlier choice after a new test.
								if (model.Name == Model.DatabaseName)
									Model.Database = model;
							}
						}
						Model.IsBusy = false;
					}), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
				}
				Model.IsBusy = false;
				Model.DatabaseSelectorLoaded = true;
			}
			catch (Exception ex)
			{
				// IsBusy is cleared before the message is shown; CanAdvance is left as it is.
				string msg = string.Format(Strings.MSG_ErrorGettingDatabases, ex.Message);
				Utility.Log.Error(msg, ex);
				Model.IsBusy = false;
				Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
		#endregion

		#region Model Event Handlers *****************************************
		private void Model_ConnectionNameChanged(object sender, EventArgs e)
		{
			UpdateCanAdvance();
		}

		/// <summary>
		/// Copies the picked database's name into DatabaseName, which the ChooseDatabase step
		/// checks.
		/// </summary>
		private void Model_SitecoreDatabaseChanged(object sender, EventArgs e)
		{
			Model.DatabaseName = Model.Database.Name;
			UpdateCanAdvance();
		}

		private void Model_SitecoreServerChanged(object sender, EventArgs e)
		{
			// A new server URL can swap the access key, and it voids an earlier test on the
			// details or package location step.
			CheckForExistingConnection();
			if (Model.State == SitecoreConnectionModel.ConnectionState.ConnectionDetails || Model.State == SitecoreConnectionModel.ConnectionState.PackageLocation)
				Model.CanAdvance = false;
		}
		#endregion
	}
}
