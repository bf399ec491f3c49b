/*
 * Builds the controller that sits between the WPF views and the two Sitecore connections. It loads
 * or upgrades user settings and feeds them into the compare engine, wires the relay commands,
 * searches both sides and classifies the results, switches views, and retrieves history. Work runs
 * off the UI thread through _threadDispatcher.ThreadDispatch, and model updates come back through
 * ViewDispatch. Every view switch empties the shared change list, the selection, the history ids
 * and the deep-compare paths. History retrievals share one lock taken with TryEnter, so a request
 * made while another is running is dropped, not queued.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using SollaRo.Controls.FieldEditor.Contracts;
using SollaRo.Razl.CompareEngine;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Logging;
using SollaRo.Razl.Models;
using SollaRo.Razl.Services;
using SollaRo.Razl.Settings;
using SollaRo.Razl.Support;
using static SollaRo.Razl.Support.Utility;
using SollaRo.Razl.ViewModel;
using Ionic.Zip;
using System.Windows.Controls;
using System.ServiceModel;
using System.Reflection.Emit;
using SollaRo.RazlClient.Services;
using SollaRo.Razl.Extensions;

namespace SollaRo.Razl.Controllers
{
  public partial class RazlController : IGuidResolver
  {
    /// <summary>
    /// Runs work on a background thread (ThreadDispatch) and posts model updates to the UI
    /// (ViewDispatch). Its task count drives Model.IsBusy. It stays null when the constructor runs
    /// in design mode.
    /// </summary>
    private readonly IThreadDispatcher _threadDispatcher;
    /// <summary>
    /// Shared with the dispatcher, the model and the compare engine. CreateTracker gives the token
    /// that the search loops check so they can stop early.
    /// </summary>
    private readonly CancelManager _cancelManager;

    internal const string NULL_FIELD_VALUE = "<null>";

    /// <summary>
    /// Emptied by SwitchView, so each view starts with no remembered history ids.
    /// </summary>
    private HashSet<Guid> _idsInHistory = new HashSet<Guid>();
    private ISitecoreConnector _rightSideConnection;
    private ISitecoreConnector _leftSideConnection;
    private SitecoreConnectionModel _previousConnector;
    /// <summary>
    /// Kept in step with Model.ChangeDetails: both the search and SwitchView clear the two
    /// together.
    /// </summary>
    private List<ChangeDetailView> _selectedChangeDetails = new List<ChangeDetailView>();
    private WpfAppender _wpfAppender;
    private bool _resettingConnection;
    /// <summary>
    /// Backing field for ViewSwitched. SwitchView raises it on the background thread after the view
    /// and pane height have been set, with the new view and this controller as the arguments.
    /// </summary>
    private event SwitchViewDelegate _viewSwitched;
    public event SwitchViewDelegate ViewSwitched
    {
      add
      {
        _viewSwitched += value;
      }
      remove
      {
        _viewSwitched -= value;
      }
    }
    private event EventHandler ItemFilterUpdated;
    private Dictionary<SitecoreItemPairView, EventHandler> _itemFilterHandlers = new Dictionary<SitecoreItemPairView, EventHandler>();
    private Dictionary<Guid, SitecoreItemPairView> _itemPairById = new Dictionary<Guid, SitecoreItemPairView>();
    private RazlModel _model;
    private ItemCompareEngine _compareEngine;
    private SitecoreItemPairView _selectedItem;
    /// <summary>
    /// Reset to the current time on every view switch. It is passed as the date to PopulateHistory
    /// for the first load and for past retrieval.
    /// </summary>
    private DateTime _lastHistoryDate;
    private SitecoreItemPairView _deepCompareRootItem;
    /// <summary>
    /// Emptied on every view switch, together with the other per-view state.
    /// </summary>
    private HashSet<string> _pathsFoundDifferentInDeepCompare = new HashSet<string>();
    // The field tree's SettingsSaving handlers, removed when the tree is rebuilt.
    private List<System.Configuration.SettingsSavingEventHandler> _fieldTreeSettingsHandlers = new List<System.Configuration.SettingsSavingEventHandler>();

    public RazlModel Model
    {
      get
      {
        return _model;
      }
    }

    internal RazlController()
      : this(new CancelManager())
    {
    }

    private RazlController(CancelManager cancelManager)
      : this(new WpfDispatcher(cancelManager), cancelManager, new RazlModel(cancelManager))
    {
    }

    /// <summary>
    /// In the XAML designer only the model is linked to this resolver; the dispatcher, cancel
    /// manager and engine stay null, and no commands or settings are set up.
    /// </summary>
    public RazlController(IThreadDispatcher threadDispatcher, CancelManager cancelManager, RazlModel model)
    {
      _model = model;
      _model.GuidResolver = this;
      if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
      {
        _threadDispatcher = threadDispatcher;
        _cancelManager = cancelManager;
        _compareEngine = new ItemCompareEngine(_threadDispatcher, _cancelManager);
        // Marks the model busy while any dispatched task is pending. For example, a count of 2
        // gives true and a count of 0 gives false.
        _threadDispatcher.TaskCountChange += (sender, args) =>
            {
              _model.IsBusy = args.Count > 0;

            };

        Thread.Sleep(2 * 1000);
        // InitSettings comes after the engine exists because it writes the engine's ignore lists.
        // The lightning flag is read only after InitModel has run.
        InitCommands();
        InitSettings();
        InitModel();
        _compareEngine.LightningCompare = Model.IsLightningMode;
        // Starting in Compare stores the detail-pane height and collapses the pane to "1".
        SwitchView(RazlViews.Compare);
        _compareEngine.StatusChange += OnStatusChange;
        Utility.Log.Info("Sitecore Razl Starting");
      }
    }

    private object _itemOpenWorkerLock = new object();
    private Thread _itemOpenWorker;
    private Queue<ItemToOpen> _itemsToOpenWorkQueue = new Queue<ItemToOpen>();

    #region Settings
    /// <summary>
    /// The settings object may be missing, or left over from an earlier build. This method makes
    /// sure one exists, runs the upgrade once, and installs a save hook before applying the
    /// settings now in force.
    /// </summary>
    private void InitSettings()
    {
      RazlSettings settings = Properties.Settings.Default.Razl;
      // On a first run nothing is stored yet, so defaults are created.
      if (settings == null)
      {
        settings = new RazlSettings();
        Properties.Settings.Default.Razl = settings;
      }
      // WasUpdated is false when this build has not yet run its upgrade. Upgrade pulls in the
      // values of the prior version. If that still yields nothing, the code tries copying a
      // user.config from earlier install folders. WasUpdated is then set, so this branch runs only
      // once.
      if (!Properties.Settings.Default.Razl.WasUpdated)
      {
        Utility.Log.Info("Settings upgraded");
        Properties.Settings.Default.Upgrade();
        if (Properties.Settings.Default.Razl == null)
        {
          settings = new RazlSettings();
          Properties.Settings.Default.Razl = settings;
          try
          {
            LocateSettingsFromPreviousRazlInstances();
            settings = Properties.Settings.Default.Razl;
          }
          catch (Exception ex)
          {
            // Any failure, such as a missing folder during the search, is only logged, and the
            // fresh defaults stay in place.
            Utility.Log.Error("Couldn't upgrade settings", ex);
          }
        }
        Properties.Settings.Default.Razl.WasUpdated = true;
      }
      else
      {
        Utility.Log.Info("Settings not upgrading");
      }
      // Runs on every save. It removes duplicates from both ignore lists, pushes them into the
      // engine, makes sure the log folder ends in a backslash ("C:\Logs" becomes "C:\Logs\"), and
      // then reconfigures the file logger.
      Properties.Settings.Default.SettingsSaving += (sender, args) =>
      {
        Properties.Settings savingSettings = sender as Properties.Settings;
        if (savingSettings != null)
        {
          savingSettings.Razl.CompareIgnoreFields = (from f in savingSettings.Razl.CompareIgnoreFields
                                                select f).Distinct().ToList();
          savingSettings.Razl.CompareIgnoreLanguages = (from f in savingSettings.Razl.CompareIgnoreLanguages
                                                   select f).Distinct().ToList();
          _compareEngine.FieldsToIgnore = Properties.Settings.Default.Razl.CompareIgnoreFields;
          _compareEngine.LanguagesToIgnore = Properties.Settings.Default.Razl.CompareIgnoreLanguages;

          if (!string.IsNullOrEmpty(savingSettings.Razl.LoggingSettings.LogFolder))
          {
            if (!savingSettings.Razl.LoggingSettings.LogFolder.EndsWith("\\"))
            {
              savingSettings.Razl.LoggingSettings.LogFolder += "\\";
            }
          }
          Utility.ConfigureFileLogger(savingSettings.Razl.LoggingSettings.LogFolder, savingSettings.Razl.LoggingSettings.CreateNewLogAtStart);
        }
      };

      // The settings in force, which an upgrade above may have replaced.
      settings = Properties.Settings.Default.Razl;
      _compareEngine.FieldsToIgnore = settings.CompareIgnoreFields;
      _compareEngine.LanguagesToIgnore = settings.CompareIgnoreLanguages;
      Utility.ConfigureFileLogger(settings.LoggingSettings.LogFolder, settings.LoggingSettings.CreateNewLogAtStart);
      // When enabled, this replaces the process-wide protocol set with TLS 1.2 alone. When
      // disabled, the existing setting is left as it is.
      if (settings.UseTLS12)
      {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
      }

    }

    /// <summary>
    /// Looks in "Razl.Exe_*" folders under local app data for "4.*" subfolders and picks the one
    /// whose user.config was written last. It copies that file into the current version's folder
    /// under the first Sitecore "Razl.Exe_*" folder, overwriting it, and then reloads the settings.
    /// </summary>
    private void LocateSettingsFromPreviousRazlInstances()
    {
      string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      if (!string.IsNullOrEmpty(localAppData))
      {
        string hedgehogFolder = Path.Combine(localAppData, "SollaRo");
        // Writes the current settings out before the search. Reload at the end reads back the
        // user.config that the copy overwrote.
        Properties.Settings.Default.Save();
        // The target subfolder is the version number with ".0" appended. For example, 4.1.2
        // becomes 4.1.2.0.
        string version = Utility.GetVersionNumber() + ".0";
        string leftFolders = null;
        DateTime latestWriteTime = DateTime.MinValue;
        // A missing parent folder throws here, and InitSettings catches and logs the exception.
        foreach (string directory in Directory.GetDirectories(hedgehogFolder, "Razl.Exe_*"))
        {
          foreach (string subdirectory in Directory.GetDirectories(directory, "4.*"))
          {
            // For a subfolder with no user.config, GetLastWriteTime returns a 1601 date, which
            // still beats MinValue. The File.Exists check below covers that case.
            DateTime ft = File.GetLastWriteTime(Path.Combine(subdirectory, "user.config"));
            if (ft > latestWriteTime)
            {
              leftFolders = subdirectory;
              latestWriteTime = ft;
            }
          }
        }
        // Still MinValue means no candidate subfolder was found, so nothing is copied.
        if (latestWriteTime != DateTime.MinValue)
        {

          string sitecoreFolder = Directory.GetDirectories(Path.Combine(localAppData, "Sitecore"), "Razl.Exe_*").FirstOrDefault();
          if (!string.IsNullOrEmpty(sitecoreFolder))
          {
            sitecoreFolder = Path.Combine(sitecoreFolder, version);
            string userSettings = Path.Combine(leftFolders, "user.config");
            if (File.Exists(userSettings))
            {
              File.Copy(userSettings, Path.Combine(sitecoreFolder, "user.config"), true);
              Properties.Settings.Default.Reload();
            }
          }
        }
      }
    }

    #endregion Settings

    #region commands

    public RelayCommand ExitApplication
    {
      get;
      private set;
    }
    public RelayCommand SaveSettings
    {
      get;
      private set;
    }

    public RelayCommand DoAllOperations
    {
      get;
      private set;
    }
    public RelayCommand DoSelectedOperations
    {
      get;
      private set;
    }

    public RelayCommand SwitchHistoryRight
    {
      get;
      private set;
    }
    public RelayCommand SwitchHistoryLeft
    {
      get;
      private set;
    }
    public RelayCommand HistoryPastRetrieve
    {
      get;
      private set;
    }
    public RelayCommand HistoryFutureRetrieve
    {
      get;
      private set;
    }
    public RelayCommand RazlAboutCommand
    {
      get;
      private set;
    }
    public RelayCommand RazlHelpCommand
    {
      get;
      private set;
    }
    public RelayCommand OpenLogCommand
    {
      get;
      private set;
    }
    public RelayCommand SettingsCommand
    {
      get;
      private set;
    }
    public RelayCommand IgnoresChangedCommand
    {
      get;
      private set;
    }
    public RelayCommand LightningModeCommand
    {
      get;
      private set;
    }
    public RelayCommand ShowSameFieldsCommand
    {
      get;
      private set;
    }
    public RelayCommand HideChangeDetails
    {
      get;
      private set;
    }
    public RelayCommand DoExportTasksCommand
    {
      get;
      private set;
    }

    public RelayCommand SearchCommand
    {
      get;
      private set;
    }

    /// <summary>
    /// Each command wraps one handler. The two history commands toggle between their side's history
    /// and Compare. SearchCommand can run only while both connections exist.
    /// </summary>
    private void InitCommands()
    {

      ExitApplication = new RelayCommand(new Action(DoExitApplication));
      SaveSettings = new RelayCommand(new Action(DoSaveSettings));

      DoAllOperations = new RelayCommand(() => DoOperations(true));
      DoSelectedOperations = new RelayCommand(() => DoOperations(false));
      // Pressing the command while already in left history returns to Compare; otherwise it opens
      // left history.
      SwitchHistoryLeft = new RelayCommand(() => SwitchView(Model.RazlView == RazlViews.HistoryLeft ? RazlViews.Compare : RazlViews.HistoryLeft));
      SwitchHistoryRight = new RelayCommand(() => SwitchView(Model.RazlView == RazlViews.HistoryRight ? RazlViews.Compare : RazlViews.HistoryRight));

      HistoryPastRetrieve = new RelayCommand(DoHistoryPastRetrieve);

      HistoryFutureRetrieve = new RelayCommand(DoHistoryFutureRetrieve);
      RazlAboutCommand = new RelayCommand(RazlAbout);
      OpenLogCommand = new RelayCommand(OpenLog);
      SettingsCommand = new RelayCommand(DoSettings);
      IgnoresChangedCommand = new RelayCommand(DoIgnoresChanged);
      LightningModeCommand = new RelayCommand(DoLightningMode);
      RazlHelpCommand = new RelayCommand(() => OpenWebPage("http://docs.example/razl/index.html"));
      ShowSameFieldsCommand = new RelayCommand(DoShowSameFields);
      HideChangeDetails = new RelayCommand(() => SwitchView(RazlViews.Compare));
      DoExportTasksCommand = new RelayCommand(DoExportTasks);
      SearchCommand = new RelayCommand(DoSearchCommand, CanSearchForItems);
    }

    private bool CanSearchForItems()
    {
      return _leftSideConnection != null && _rightSideConnection != null;
    }

    /// <summary>
    /// Clears the result list and shows the change-details view, then searches both sides on a
    /// background thread. Nothing happens without both connections or with empty search text.
    /// </summary>
    private void DoSearchCommand()
    {
      if (_leftSideConnection == null || _rightSideConnection == null || string.IsNullOrEmpty(_model.SearchText))
        return;

      Model.ChangeDetails.Clear();
      _selectedChangeDetails.Clear();
      SwitchView(RazlViews.ChangeDetails);

      _threadDispatcher.ThreadDispatch(() =>
      {
        using (var cancel = _cancelManager.CreateTracker())
        {
          Stopwatch timer = new Stopwatch();
          timer.Start();

          Utility.Log.InfoFormat(Strings.SearchingSitecoreFor, _model.LeftSitecoreConnection.Name, _model.SearchText);

          IEnumerable<ItemProperties> leftItems;
          IEnumerable<ItemProperties> rightItems;
          Guid guid;

          // Text that parses as a Guid is looked up as a single item id on each side. Any other
          // text runs a full search on the left database and then on the right.
          if (Guid.TryParse(_model.SearchText, out guid))
          {
            var leftItem = _leftSideConnection.GetItemProperties(_model.LeftSitecoreConnection.DatabaseName, guid);
            // A null lookup becomes an empty sequence, so the classification below handles "not
            // found" without special cases.
            leftItems = leftItem == null ? Enumerable.Empty<ItemProperties>() : new List<ItemProperties>(new[] { leftItem });
            var rightItem = _rightSideConnection.GetItemProperties(_model.RightSitecoreConnection.DatabaseName, guid);
            rightItems = rightItem == null ? Enumerable.Empty<ItemProperties>() : new List<ItemProperties>(new[] { rightItem });
          }
          else
          {
            _threadDispatcher.ViewDispatch(() =>
            {
              _model.LoadingMessage = string.Format(Strings.SearchingSitecoreFor, _model.LeftSitecoreConnection.Name, _model.SearchText);
            }, DispatcherPriority.ApplicationIdle);

            leftItems = _leftSideConnection.SearchSitecoreDatabase(_model.LeftSitecoreConnection.DatabaseName, _model.SearchText);
            // Cancellation is checked between the two searches. A cancel stops before the right
            // side is queried, and no results are shown.
            if (cancel)
            {
              Utility.Log.Info(Strings.SearchCancelled);
              return;
            }

            Utility.Log.InfoFormat(Strings.SearchComplete, _model.LeftSitecoreConnection.Name, timer.ElapsedMilliseconds);

            timer.Restart();
            Utility.Log.InfoFormat(Strings.SearchingSitecoreFor, _model.RightSitecoreConnection.Name, _model.SearchText);

            _threadDispatcher.ViewDispatch(() =>
            {
              _model.LoadingMessage = string.Format(Strings.SearchingSitecoreFor, _model.RightSitecoreConnection.Name, Model.SearchText);
            }, DispatcherPriority.ApplicationIdle);

            rightItems = _rightSideConnection.SearchSitecoreDatabase(_model.RightSitecoreConnection.DatabaseName, _model.SearchText);
            Utility.Log.InfoFormat(Strings.SearchComplete, _model.RightSitecoreConnection.Name, timer.ElapsedMilliseconds);
          }

          _threadDispatcher.ViewDispatch(() =>
          {
            _model.LoadingMessage = string.Format("Populating Results...", _model.LeftSitecoreConnection.Name, Model.SearchText);
          }, DispatcherPriority.ApplicationIdle);

          // Right-side results keyed by id. Duplicate ids in the right results would make
          // ToDictionary throw.
          Dictionary<Guid, ItemProperties> rightDictionary = rightItems.ToDictionary(ip => ip.Id, ip => ip);
          // An item on both sides is Same when the CRCs match and Different otherwise; an item
          // only on the left is RightMissing. Matched ids are removed, so whatever remains
          // afterwards exists only on the right and is added as LeftMissing.
          foreach (var leftItem in leftItems)
          {
            // Returning here also skips the final sort, so a cancelled search leaves its partial
            // rows unsorted.
            if (cancel)
              return;

            ItemCompareState compState = ItemCompareState.Same;
            if (rightDictionary.ContainsKey(leftItem.Id))
            {
              if (rightDictionary[leftItem.Id].ItemCrc != leftItem.ItemCrc)
                compState = ItemCompareState.Different;

              rightDictionary.Remove(leftItem.Id);
            }
            else
            {
              compState = ItemCompareState.RightMissing;
            }
            AddChangeItemToChangeItemDetails(compState, leftItem.Id, leftItem.Path);
          }
          foreach (var rightItem in rightDictionary.Values)
          {
            if (cancel)
              return;
            AddChangeItemToChangeItemDetails(ItemCompareState.LeftMissing, rightItem.Id, rightItem.Path);
          }
        }

        // On the UI thread, the results are re-sorted by a composite string key. Differing items
        // come first, then shorter paths, then paths in order. For example, a Different "/a/bc"
        // gives "0,00000005,/a/bc", which sorts before a Same "/a" at "1,00000002,/a".
        _threadDispatcher.ViewDispatch(() =>
        {

          if (Model.ChangeDetails.Any())
          {
            var changeDetails = Model.ChangeDetails.ToList();
            Model.ChangeDetails.Clear();
            Model.ChangeDetails.AddRange(changeDetails.OrderBy(i => string.Format("{0},{1:D8},{2}", i.CompareState == ItemCompareState.Same ? "1" : "0", i.Path.Length, i.Path)));
          }
          else
          {
            // An empty result shows a single message row instead of an empty list.
            Model.ChangeDetails.Add(new ChangeDetailMessageView { Message = "No Search results found." });
          }
        }, DispatcherPriority.ApplicationIdle);
      });
    }
    #endregion commands

    #region View switching

    /// <summary>
    /// Clears the per-view state on the caller's thread, then sets the view and pane height in the
    /// background. A height of "1" means the detail pane is collapsed. Leaving Compare restores the
    /// saved height, and entering Compare saves the current height before collapsing.
    /// </summary>
    private void SwitchView(RazlViews view)
    {
      _lastHistoryDate = DateTime.Now;
      _model.ChangeDetails.Clear();
      _selectedChangeDetails.Clear();
      _idsInHistory.Clear();
      _pathsFoundDifferentInDeepCompare.Clear();
      _threadDispatcher.ThreadDispatch(() =>
      {
        _model.RazlView = view;
        switch (view)
        {
          case RazlViews.HistoryLeft:
            if (_model.ChangeDetailViewHeight == "1")
            {
              _model.ChangeDetailViewHeight = _model.LastChangeDetailViewHeight;
            }
            DoHistoryLeft();
            break;
          case RazlViews.HistoryRight:
            if (_model.ChangeDetailViewHeight == "1")
            {
              _model.ChangeDetailViewHeight = _model.LastChangeDetailViewHeight;
            }
            DoHistoryRight();
            break;
          case RazlViews.ChangeDetails:
            if (_model.ChangeDetailViewHeight == "1")
            {
              _model.ChangeDetailViewHeight = _model.LastChangeDetailViewHeight;
            }
            break;
          case RazlViews.Compare:
            if (_model.ChangeDetailViewHeight != "1")
            {
              _model.LastChangeDetailViewHeight = _model.ChangeDetailViewHeight;
              _model.ChangeDetailViewHeight = "1";
              // Deep-compare child markers are cleared only when the pane was actually open.
              // Switching to Compare twice clears them once.
              ClearHasChildChangesFromDeepCompare();
            }
            break;
        }

        if (_viewSwitched != null)
        {
          _viewSwitched(new SwitchViewEventArgs { State = view }, this);
        }
      });
    }
    #endregion View switching

    #region Exit Application (also clean-up)

    private void DoExitApplication()
    {
      ShutdownRazl();
      Application.Current.Shutdown();
    }

    /// <summary>
    /// Shuts the compare engine down first, then disconnects the right connection and then the
    /// left.
    /// </summary>
    internal void ShutdownRazl()
    {
      _compareEngine.ShutdownCompareEngine();
      DisconnectSitecore(_rightSideConnection);
      DisconnectSitecore(_leftSideConnection);
    }

    #endregion Exit Application (also clean-up)

    #region History Mode

    /// <summary>
    /// Loads only when the list is empty, which SwitchView guarantees, so the first load starts
    /// from the switch time.
    /// </summary>
    private void DoHistoryLeft()
    {
      if (_model.LeftSitecoreConnection != null && _model.ChangeDetails.Count == 0)
      {
        PopulateHistory(_model.LeftSitecoreConnection.DatabaseName, _lastHistoryDate, _model.ChangeDetails, Side.Left, null, false);
      }
    }

    private void DoHistoryRight()
    {
      if (_model.RightSitecoreConnection != null && _model.ChangeDetails.Count == 0)
      {
        PopulateHistory(_model.RightSitecoreConnection.DatabaseName, _lastHistoryDate, _model.ChangeDetails, Side.Right, null, false);
      }
    }

    /// <summary>
    /// Fetches newer entries for the side being shown. It passes the first listed history entry's
    /// date plus 50 ms (or null when there is none) and a date one day ahead.
    /// </summary>
    protected void DoHistoryFutureRetrieve()
    {
      if (Model.RazlView == RazlViews.HistoryLeft || Model.RazlView == RazlViews.HistoryRight)
      {
        _threadDispatcher.ThreadDispatch(() =>
        {
          // If another retrieval holds the lock, this request is dropped rather than waiting.
          if (Monitor.TryEnter(_populateHistoryLock))
          {
            try
            {
              var latestHistoryItem = _model.ChangeDetails.OfType<IHistoryChangeDetail>().FirstOrDefault();
              if (Model.RazlView == RazlViews.HistoryLeft)
              {
                PopulateHistory(
                  _model.LeftSitecoreConnection.DatabaseName,
                  DateTime.Now.AddDays(1),
                  _model.ChangeDetails,
                  Side.Left,
                  latestHistoryItem != null ? latestHistoryItem.Date.AddMilliseconds(50) : null,
                  true);
              }
              else if (Model.RazlView == RazlViews.HistoryRight)
              {
                PopulateHistory(
                  _model.RightSitecoreConnection.DatabaseName,
                  DateTime.Now.AddDays(1),
                  _model.ChangeDetails,
                  Side.Right,
                  latestHistoryItem != null ? latestHistoryItem.Date.AddMilliseconds(50) : null,
                  true);
              }
            }
            finally
            {
              Monitor.Exit(_populateHistoryLock);
            }
          }
        });
      }
    }

    /// <summary>
    /// Fetches further entries for the side being shown, starting from _lastHistoryDate. It uses
    /// the same lock and drops the request when the lock is busy.
    /// </summary>
    protected void DoHistoryPastRetrieve()
    {
      if (Model.RazlView == RazlViews.HistoryLeft || Model.RazlView == RazlViews.HistoryRight)
      {
        _threadDispatcher.ThreadDispatch(() =>
        {
          if (Monitor.TryEnter(_populateHistoryLock))
          {
            try
            {
              if (Model.RazlView == RazlViews.HistoryLeft)
              {
                PopulateHistory(
                  _model.LeftSitecoreConnection.DatabaseName,
                  _lastHistoryDate,
                  _model.ChangeDetails,
                  Side.Left,
                  null,
                  false);
              }
              else if (Model.RazlView == RazlViews.HistoryRight)
              {
                PopulateHistory(
                  _model.RightSitecoreConnection.DatabaseName,
                  _lastHistoryDate,
                  _model.ChangeDetails,
                  Side.Right,
                  null,
                  false);
              }
            }
            finally
            {
              Monitor.Exit(_populateHistoryLock);
            }
          }
        });
      }
    }

    #endregion History Mode

    #region Guid Resolver

    private object _deferConnectionChangeLock = new object();
    /// <summary>
    /// Map from item id to path, guarded by _guidPathCacheLock.
    /// </summary>
    private Dictionary<Guid, string> _guidPathCache = new Dictionary<Guid, string>();
    private object _guidPathCacheLock = new object();

    #endregion Guid Resolver
  }
}
