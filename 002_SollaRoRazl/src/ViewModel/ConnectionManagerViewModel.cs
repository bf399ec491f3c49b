/*
 * Edits a working copy of the saved connection list for a window and writes it back only on
 * acceptance. The four-argument constructor copies each caller connection into a new model, sorted
 * by name, and the add, import, remove, export, test and browse commands all act on those copies;
 * DoAcceptChanges then refills the caller's collection and raises CloseWindow with a true result.
 * A change of SelectedConnection, seen through PropertyChanged, reloads Databases: the list is
 * cleared on the calling thread, fetched on a background thread through ThreadDispatch, and
 * refilled on the view thread through ViewDispatch.
 */
using SollaRo.Controls.Common.Contracts;
using SollaRo.Razl.Controllers;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.DomainImpl.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using SollaRo.RazlClient.Services;
using SollaRo.Razl.Extensions;

namespace SollaRo.Razl.ViewModel
{
	internal class ConnectionManagerViewModel : AutoBindingObject, ICloseWindowEventSource
	{

		#region Private Properties
		/// <summary>
		/// The caller's collection; it is read once to build Connections and written only in
		/// DoAcceptChanges, so closing the window any other way leaves its contents unchanged.
		/// </summary>
		private ObservableCollection<SitecoreConnectionModel> _existingSitecoreConnections = null;
		private RazlController _razlController;
		private CancelManager _cancelManager;
		private IThreadDispatcher _dispatcher;
		#endregion

		#region Constructors

		/// <summary>
		/// The handler is copied to a local before the null check so the call cannot land on a
		/// handler list emptied in between; DialogResult is always true here.
		/// </summary>
		internal void RaiseCloseWindow()
		{
			CloseWindowEventSourceEventHandler handler = CloseWindow;
			if (handler != null)
				handler(this, new CloseWindowEventSourceEventArgs() { DialogResult = true });
		}

		public ConnectionManagerViewModel()
		{
			Connections = new ObservableCollection<SitecoreConnectionModel>();
			Databases = new ObservableCollection<SitecoreDatabaseModel>();
			InitializeCommands();
			// Sample data for the designer only; this constructor attaches no PropertyChanged
			// handler, so setting SelectedConnection here starts no database fetch.
			if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
			{
				SitecoreDatabaseModel mdb = new SitecoreDatabaseModel()
				{
					Name = "test1",
					IconUrl = ""
				};
				SitecoreConnectionModel tCon = new SitecoreConnectionModel()
				{
					AccessGuid = Guid.NewGuid(),
					Database = mdb,
					DatabaseName = "master",
					InstallAsAPackage = false,
					ReadOnlyConnection = true,
					Name = "Test Connection",
					ReadThreads = 4,
					WriteThreads = 4,
					Url = "http://test.local",
					WebRootPath = @"c:\test"
				};

				Connections.Add(tCon);
				SelectedConnection = tCon;
				Connections.Add(new SitecoreConnectionModel()
				{
					Name = "test2"
				});
				Connections.Add(new SitecoreConnectionModel()
				{
					Name = "test3"
				});
				Connections.Add(new SitecoreConnectionModel()
				{
					Name = "test4"
				});
				Connections.Add(new SitecoreConnectionModel()
				{
					Name = "test5"
				});
				Connections.Add(new SitecoreConnectionModel()
				{
					Name = "test6"
				});
				Connections.Add(new SitecoreConnectionModel()
				{
					Name = "test7"
				});

				Databases.Add(mdb);
				Databases.Add(new SitecoreDatabaseModel()
				{
					Name = "database1"
				});
				Databases.Add(new SitecoreDatabaseModel()
				{
					Name = "database2"
				});
				Databases.Add(new SitecoreDatabaseModel()
				{
					Name = "database3"
				});
			}
		}

		public ConnectionManagerViewModel(ObservableCollection<SitecoreConnectionModel> sitecoreConnections, CancelManager cancelManager, IThreadDispatcher threadDispatcher, RazlController razlController) : this()
		{
			_existingSitecoreConnections = sitecoreConnections;
			_cancelManager = cancelManager;
			_dispatcher = threadDispatcher;
			_razlController = razlController;
			// The handler is attached before PopulateConnections, but that method never sets
			// SelectedConnection, so no database fetch starts until a connection is selected.
			this.PropertyChanged += ConnectionManagerViewModel_PropertyChanged;
			PopulateConnections(sitecoreConnections);
		}

		private void ConnectionManagerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "SelectedConnection":
					DoSelectedConnectionChanged();
					break;
			}
		}

		private void DoSelectedConnectionChanged()
		{
			PopulateDatabases();
		}

		/// <summary>
		/// Rebuilds Connections from scratch in Name order, so repeated calls do not duplicate
		/// entries.
		/// </summary>
		private void PopulateConnections(ObservableCollection<SitecoreConnectionModel> sitecoreConnections)
		{
			Connections.Clear();
			// Only the properties listed below are copied; Database is copied by reference, so a
			// copy and its original share one database model until a different one is chosen.
			foreach (var sitecoreConnection in sitecoreConnections.OrderBy(c => c.Name))
			{
				//Add As a New Object
				SitecoreConnectionModel connection = new SitecoreConnectionModel()
				{
					AccessGuid = sitecoreConnection.AccessGuid,
					CanAdvance = sitecoreConnection.CanAdvance,
					Database = sitecoreConnection.Database,
					DatabaseName = sitecoreConnection.DatabaseName,
					InstallAsAPackage = sitecoreConnection.InstallAsAPackage,
					Name = sitecoreConnection.Name,
					ReadOnlyConnection = sitecoreConnection.ReadOnlyConnection,
					ReadThreads = sitecoreConnection.ReadThreads,
					Url = sitecoreConnection.Url,
					WebRootPath = sitecoreConnection.WebRootPath,
					WriteThreads = sitecoreConnection.WriteThreads
				};

				connection.SitecoreDatabaseChanged += OnSitecoreDatabaseChanged;
				Connections.Add(connection);
			}
		}

		/// <summary>
		/// DeferPopulateDatabases later compares database names with this DatabaseName to restore
		/// the Database selection; senders of any other type are ignored.
		/// </summary>
		private void OnSitecoreDatabaseChanged(object sender, EventArgs e)
		{
			var sitecoreConnection = sender as SitecoreConnectionModel;
			if (sitecoreConnection == null) return;

			//Set to the Name of the Database to Ease comparison operations
			sitecoreConnection.DatabaseName = sitecoreConnection.Database.Name;
		}

		#endregion

		#region Commands
		public RelayCommand CreatePackages { get; private set; }
		public RelayCommand TestConnection { get; private set; }
		public RelayCommand ExportConnection { get; private set; }
		public RelayCommand AddConnection { get; private set; }
		public RelayCommand ImportConnection { get; private set; }
		public RelayCommand RemoveConnection { get; private set; }
		public RelayCommand AcceptChanges { get; private set; }
		public RelayCommand BrowseForWebrootPath { get; private set; }

		private void InitializeCommands()
		{
			CreatePackages = new RelayCommand(DoCreatePackages);
			TestConnection = new RelayCommand(DoTestConnection);
			ExportConnection = new RelayCommand(DoExportConnection);
			AddConnection = new RelayCommand(DoAddConnection);
			ImportConnection = new RelayCommand(DoImportConnection);
			RemoveConnection = new RelayCommand(DoRemoveConnection);
			AcceptChanges = new RelayCommand(DoAcceptChanges);
			BrowseForWebrootPath = new RelayCommand(DoBrowseForWebrootPath);
		}



		/// <summary>
		/// The caller's collection is cleared and refilled rather than replaced, so anything else
		/// holding it sees the new list; afterwards it holds the edited copies, not the original
		/// instances.
		/// </summary>
		private void DoAcceptChanges()
		{
			_existingSitecoreConnections.Clear();
			_existingSitecoreConnections.AddRange(Connections.OfType<SitecoreConnectionModel>());

			RaiseCloseWindow();
		}

		/// <summary>
		/// The command parameter is the item to remove; anything that is not a connection model is
		/// ignored.
		/// </summary>
		private void DoRemoveConnection(object connectionToRemove)
		{
			if (connectionToRemove is SitecoreConnectionModel)
				Connections.Remove(connectionToRemove as SitecoreConnectionModel);
		}

		/// <summary>
		/// The dialog controller gets the live Connections list. A connection is added only when
		/// the dialog returns true and its name differs case-insensitively from every existing
		/// name; for example "Prod" is rejected when "prod" exists, with a warning and nothing
		/// added.
		/// </summary>
		private void DoAddConnection()
		{
			AddSitecoreConnectionController addView = new AddSitecoreConnectionController(_razlController, Connections, _cancelManager,_dispatcher);
		    bool? result = addView.ShowDialog(System.Windows.Application.Current.MainWindow);
            if (result.HasValue && result.Value == true)
            {
                SitecoreConnectionModel connection = addView.GetConnection();
                if (Connections.Where(c => c.Name.ToLower() == connection.Name.ToLower()).Any())
                {
                    Utility.ShowMessage("A connection with that name already exists.",MessageBoxButton.OK,MessageBoxImage.Exclamation);
                    return;
                }
                AddConnectionToList(connection);
            }
		}
		/// <summary>
		/// After the add, Connections is replaced by a new name-ordered collection, which keeps the
		/// list sorted and hands bindings a new instance; selecting the new connection then starts
		/// a database load through the SelectedConnection change handler.
		/// </summary>
		private void AddConnectionToList(SitecoreConnectionModel connection)
		{
			connection.SitecoreDatabaseChanged += OnSitecoreDatabaseChanged;
			Connections.Add(connection);
			Utility.Log.Info(connection.LogMessage("Added"));
			Connections = new ObservableCollection<SitecoreConnectionModel>(Connections.OrderBy(c => c.Name));
			this.SelectedConnection = connection;

		}
		private void DoImportConnection()
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Title = Strings.ImportConnection;
				dlg.Filter = Strings.ImportConnectionFilter;
				dlg.CheckFileExists = true;
				dlg.ShowDialog();

				// The dialog result is not checked; a cancelled dialog shows up as an empty
				// FileName.
				if (string.IsNullOrEmpty(dlg.FileName)) return;

				var connectionModel = Utility.ImportConnection(dlg.FileName);
				if (connectionModel == null)
				{
					Utility.ShowMessage(Strings.InvalidConnectionFile, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				AddConnectionToList(connectionModel);
			}
			catch (Exception ex)
			{
				// Any failure, including one from the dialog itself, is logged and shown with the
				// exception message formatted into the error text.
				var msg = string.Format(Strings.ERROR_ImportingConnection, ex.Message);
				Utility.Log.Error(msg, ex);
				Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
			}

		}

		private void DoExportConnection()
		{
			try
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Title = Strings.ExportConnection;
				// The suggested file name is derived from the selected connection's name;
				// cancelling the dialog exports nothing.
				dlg.FileName = Utility.GetConnectionFileName(SelectedConnection.Name);
				dlg.CheckPathExists = true;
				if (dlg.ShowDialog() != DialogResult.OK) return;
				Utility.ExportConnection(this.SelectedConnection, dlg.FileName);

			}
			catch (Exception ex)
			{
				var msg = String.Format(Strings.ERROR_ExportingConnection, ex.Message);
				Utility.Log.Error(msg, ex);
				Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// IsBusy is set on the calling thread, then the whole test runs on a background thread
		/// with a fresh connector built from the selected connection's Url, web root, access Guid
		/// and read-only flag.
		/// </summary>
		private void DoTestConnection()
		{
			IsBusy = true;
			_dispatcher.ThreadDispatch(() =>
			{
				try
				{
					ISitecoreConnector sitecoreConnector = new SitecoreConnectorImpl(_cancelManager, _dispatcher);
					sitecoreConnector.InitConnector(SelectedConnection.Url,
						SelectedConnection.WebRootPath, SelectedConnection.AccessGuid, SelectedConnection.ReadOnlyConnection);

					// When the connection is not installed as a package, the connector is
					// installed directly before its status is checked.
					if (!SelectedConnection.InstallAsAPackage) sitecoreConnector.InstallConnector();

					//Make a final check to confirm that the connector is installed
					if (sitecoreConnector.GetConnectorStatus() != ConnectorStatus.Ready)
					{
						var error = String.Format(Strings.ERROR_TestingConnector, "Connector not ready");
						Utility.ShowMessage(error, MessageBoxButton.OK, MessageBoxImage.Error);
						Utility.Log.Error(error);
						return;
					}

					// With a database name set, the test makes a real read, GetItems with
					// Guid.Empty; without one, it only makes a second status call.
					if (!String.IsNullOrEmpty(SelectedConnection.DatabaseName))
						sitecoreConnector.GetItems(SelectedConnection.DatabaseName, Guid.Empty);
					else
						sitecoreConnector.GetConnectorStatus(); //Ping

					// Databases is reloaded on the view thread when the connection uses a package
					// install or the list is still empty; IsConnectionComplete is likewise set on
					// the view thread.
					if (SelectedConnection.InstallAsAPackage || Databases.Count() == 0)
					{
						_dispatcher.ViewDispatch(() =>
						{
							PopulateDatabases();

						}, DispatcherPriority.ApplicationIdle);

					}

					_dispatcher.ViewDispatch(() =>
					{
						SelectedConnection.IsConnectionComplete = true;
					}, DispatcherPriority.ApplicationIdle);

				}
				catch (Exception ex)
				{
					string error = String.Empty;
					// A message containing "Service Deactivated" gets its own text and a warning
					// icon; any other failure is shown as a test error that includes the exception
					// message.
					if (ex.Message.Contains("Service Deactivated"))
					{
						error = Strings.MSG_ServiceDeactivated;
						Utility.ShowMessage(error, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					}
					else
					{
						error = String.Format(Strings.ERROR_TestingConnector, ex.Message);
						Utility.ShowMessage(error, MessageBoxButton.OK, MessageBoxImage.Error);
					}
					Utility.Log.Error(error, ex);
				}
				finally
				{
					// The finally block runs on every path, including the early return after a
					// not-ready status, so IsBusy is reset on the view thread each time.
					_dispatcher.ViewDispatch(() =>
					{
						IsBusy = false;
					}, DispatcherPriority.ApplicationIdle);
				}
			});

		}

		/// <summary>
		/// Runs on the calling thread. The connector gets an empty Url and web root; only the
		/// access Guid and read-only flag come from the selection before
		/// CreateConnectorInstallFiles writes to the chosen path.
		/// </summary>
		private void DoCreatePackages()
		{
			try
			{
				//Script compressed file
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Title = Strings.InstallServicePackage;
				dlg.FileName = Utility.GetPackageName(SelectedConnection.Name);
				dlg.CheckPathExists = true;
				if (dlg.ShowDialog() != DialogResult.OK) return;

				ISitecoreConnector sitecoreConnector = new SitecoreConnectorImpl(_cancelManager, _dispatcher);
				sitecoreConnector.InitConnector("", "", SelectedConnection.AccessGuid, SelectedConnection.ReadOnlyConnection);
				sitecoreConnector.CreateConnectorInstallFiles(dlg.FileName);
			}
			catch (Exception ex)
			{
				var msg = string.Format(Strings.ERROR_CreatingConnectorPackage, ex.Message);
				Utility.Log.Error(msg, ex);
				Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

        /// <summary>
        /// The browser opens at the current web root, and only an OK result writes the chosen
        /// folder back to the selected connection.
        /// </summary>
        private void DoBrowseForWebrootPath()
        {
            try
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.Description = Strings.FindWebrootPath;
                dlg.SelectedPath = SelectedConnection.WebRootPath;
                dlg.ShowNewFolderButton = false;
                var result = dlg.ShowDialog();

                if (result == DialogResult.OK)
                {
                    SelectedConnection.WebRootPath = dlg.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                var msg = string.Format(Strings.ERROR_CreatingConnectorPackage, ex.Message);
                Utility.Log.Error(msg, ex);
                Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
		#endregion

		#region Public Properties

		public bool IsBusy
		{
			get { return GetManagedValue<bool>("IsBusy"); }
			set { SetManagedValue("IsBusy", value); }
		}

		public ObservableCollection<SitecoreConnectionModel> Connections
		{
			get { return GetManagedValue<ObservableCollection<SitecoreConnectionModel>>("Connections"); }
			set { SetManagedValue("Connections", value); }
		}

		public ObservableCollection<SitecoreDatabaseModel> Databases
		{
			get { return GetManagedValue<ObservableCollection<SitecoreDatabaseModel>>("Databases"); }
			set { SetManagedValue("Databases", value); }
		}

		/// <summary>
		/// In the four-argument setup, a PropertyChanged notification under this name reloads
		/// Databases.
		/// </summary>
		public SitecoreConnectionModel SelectedConnection
		{
			get { return GetManagedValue<SitecoreConnectionModel>("SelectedConnection"); }
			set { SetManagedValue("SelectedConnection", value); }
		}
		#endregion

		#region Private Funtions
		public event CloseWindowEventSourceEventHandler CloseWindow;

		/// <summary>
		/// Databases is cleared at once on the calling thread so the old list is not shown while
		/// the background fetch runs.
		/// </summary>
		private void PopulateDatabases()
		{
			IsBusy = true;
			Databases.Clear();
			_dispatcher.ThreadDispatch(DeferPopulateDatabases);
		}
		/// <summary>
		/// Runs on a background thread; if the controller returns a null connector, Databases stays
		/// empty.
		/// </summary>
		private void DeferPopulateDatabases()
		{
			try
			{
				ISitecoreConnector sitecoreConnector = _razlController.ConnectToSitecore(this.SelectedConnection);
				if (sitecoreConnector != null)
				{
					var dbs = sitecoreConnector.GetDatabases();
					_dispatcher.ViewDispatch(() =>
					{
						// The list is cleared again on the view thread. Names are deduplicated
						// case-insensitively, so of "master" and "Master" only the first is kept;
						// IconUrl joins the connection Url and the icon path with a slash, and an
						// exact-case match with DatabaseName restores SelectedConnection.Database.
						Databases.Clear();
						foreach (DatabaseInfo database in dbs)
						{
							if (Databases.All(d => d.Name.ToLower() != database.Name.ToLower()))
							{
								var db = new SitecoreDatabaseModel()
								{
									Name = database.Name,
									IconUrl = SelectedConnection.Url + "/" + database.Icon
								};
								Databases.Add(db);
								if (db.Name == SelectedConnection.DatabaseName) SelectedConnection.Database = db;
							}
						}
						IsBusy = false;
					},DispatcherPriority.ApplicationIdle);
				}
				IsBusy = false;
			}
			catch (Exception ex)
			{
				var msg = string.Format(Strings.MSG_ErrorGettingDatabases, ex.Message);
				Utility.Log.Error(msg, ex);
				IsBusy = false;
				Utility.ShowMessage(msg, MessageBoxButton.OK, MessageBoxImage.Error);
			}

		}


		#endregion
	}

}
