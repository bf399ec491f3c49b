/*
 * Turns a selected change-detail row into a move, copy or delete operation, opens a row's item in
 * the compared tree through a queue served by one background worker, and runs the connection,
 * settings, log and about dialogs that read and write Properties.Settings.Default.Razl.
 * QueueItemOpen and QueueItemOpenWorker share _itemsToOpenWorkQueue and _itemOpenWorker under
 * _itemOpenWorkerLock. The enqueuer starts a worker only when none is recorded, and the worker
 * drains the queue until it finds it empty or is cancelled. ConnectToSitecore builds a connector,
 * checks its status, may install or update it after asking the user, and returns it only when
 * ready. Connection edits and deletes arrive as events raised by SitecoreConnectionModel
 * instances, and DoSaveSettings rebuilds the saved connection list from the model when a dialog
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using SollaRo.Controls.FieldEditor.Contracts;
using SollaRo.Razl.CompareEngine;
using SollaRo.Razl.Controllers;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.DomainImpl;
using SollaRo.Razl.DomainImpl.Sitecore;
using SollaRo.Razl.Logging;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Services;
using SollaRo.Razl.Settings;
using SollaRo.Razl.ViewModel;
using SollaRo.Razl.Support;
using Razl;
using static SollaRo.Razl.Support.Utility;
using SollaRo.Razl.Properties;
using SollaRo.Razl.Windows;
using System.IO;
using System.Net;
using System.Windows.Threading;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.Controllers
{
    public partial class RazlController : IGuidResolver
    {
        /// <summary>
        /// Opens the row's item on the right when its compare state is LeftMissing or
        /// LeftDisconnected, because there is no left item to open; every other state opens on the
        /// left. The callback marks the opened pair as selected once the worker reaches it.
        /// </summary>
        void ChangeDetailView_OpenItem(object sender, EventArgs e)
        {
            ChangeDetailView item = (ChangeDetailView)sender;

            QueueItemOpen(item.CompareState == ItemCompareState.LeftMissing || item.CompareState == ItemCompareState.LeftDisconnected ? Side.Right : Side.Left, (i) => i.IsSelected = true, item);
        }

        void DoChangeDetailOperation(ChangeDetailView item, Dictionary<Guid, ItemProperties> leftItemProperties, Dictionary<Guid, ItemProperties> rightItemProperties, Side side)
        {
            // Both the left and right connections must be set here, because each one's
            // DatabaseName is read.
            SitecoreItemPair itemProperties = new SitecoreItemPair()
            { CompareState = item.CompareState, ItemId = item.Id, LeftDatabase = _model.LeftSitecoreConnection.DatabaseName, RightDatabase = _model.RightSitecoreConnection.DatabaseName };
            // Left-side fields are filled only when the state says a left item exists and the
            // dictionary holds the id. Otherwise they keep their defaults, so a LeftMissing row
            // carries only right-side data.
            if (item.CompareState != ItemCompareState.LeftMissing && item.CompareState != ItemCompareState.LeftDisconnected && leftItemProperties.ContainsKey(item.Id))
            {
                ItemProperties leftProperties = leftItemProperties[item.Id];
                itemProperties.LeftCrc = leftProperties.ItemCrc;
                itemProperties.LeftHasChildren = leftProperties.HasChildren;
                itemProperties.LeftName = leftProperties.Name ;
                itemProperties.LeftParentId = leftProperties.ParentId;
                itemProperties.LeftPath = leftProperties.Path;
                itemProperties.LeftTemplateId = leftProperties.TemplateId;
            }
            // Right-side mirror of the block above, skipped for RightMissing and RightDisconnected
            // rows or ids absent from the right dictionary.
            if (item.CompareState != ItemCompareState.RightMissing && item.CompareState != ItemCompareState.RightDisconnected && rightItemProperties.ContainsKey(item.Id))
            {
                ItemProperties rightProperties = rightItemProperties[item.Id];
                itemProperties.RightCrc = rightProperties.ItemCrc;
                itemProperties.RightHasChildren = rightProperties.HasChildren;
                itemProperties.RightName = rightProperties.Name;
                itemProperties.RightParentId = rightProperties.ParentId;
                itemProperties.RightPath = rightProperties.Path;
                itemProperties.RightTemplateId = rightProperties.TemplateId;
            }

            // The operation is chosen by side and compare state. States with no matching branch,
            // such as a disconnected row on the side being acted on, add no operation. Each
            // operation is built with the given side and queued through AddOperation with the
            // opposite side.
            if (side == Side.Left)
            {
                // Both move states produce the same MoveItem, with LeftPath as the first path,
                // RightPath as the second, and the right parent id.
                if (item.CompareState == ItemCompareState.MovedOnRight || item.CompareState == ItemCompareState.MovedOnLeft )
                {
                    AddOperation(new MoveItem(itemProperties, itemProperties.LeftPath, itemProperties.RightPath, item.Id, itemProperties.RightParentId, Side.Left), Side.Right);
                    return;
                }
                // Different and LeftMissing rows both become a CopyItem that takes RightPath. For
                // example, an item that exists only on the right is copied using its right path.
                if (item.CompareState == ItemCompareState.Different || item.CompareState == ItemCompareState.LeftMissing)
                {
                    AddOperation(new CopyItem(itemProperties, itemProperties.RightPath, item.Id, Side.Left), Side.Right);
                    return;
                }
                else if (item.CompareState == ItemCompareState.RightMissing)
                {
                    // A RightMissing row becomes a DeleteItem of the left path, because the item
                    // exists only on the left.
                    AddOperation(new DeleteItem(itemProperties, itemProperties.LeftPath, item.Id, Side.Left), Side.Right);
                    return;
                }
            }
            else
            {
                // Mirror of the left branch: paths are swapped and the left parent id is used.
                if (item.CompareState == ItemCompareState.MovedOnRight || item.CompareState == ItemCompareState.MovedOnLeft)
                {
                    AddOperation(new MoveItem(itemProperties, itemProperties.RightPath, itemProperties.LeftPath, item.Id, itemProperties.LeftParentId, Side.Right), Side.Left);
                    return;
                }
                // Different and RightMissing rows become a CopyItem that takes LeftPath.
                if (item.CompareState == ItemCompareState.Different || item.CompareState == ItemCompareState.RightMissing)
                {
                    AddOperation(new CopyItem(itemProperties, itemProperties.LeftPath, item.Id, Side.Right), Side.Left);
                    return;
                }
                else if (item.CompareState == ItemCompareState.LeftMissing)
                {
                    // A LeftMissing row becomes a DeleteItem of the right path.
                    AddOperation(new DeleteItem(itemProperties, itemProperties.RightPath, item.Id, Side.Right), Side.Left);
                    return;
                }
            }
        }

        /// <summary>
        /// Enqueueing and the worker check happen inside one lock, so requests from any thread
        /// share a single worker.
        /// </summary>
        void QueueItemOpen(Side side, Action<SitecoreItemPairView> openComplete, ChangeDetailView target)
        {
            lock (_itemOpenWorkerLock)
            {
                _itemsToOpenWorkQueue.Enqueue(new ItemToOpen() { Side = side, OpenComplete = openComplete, Target = target });

                if (_itemOpenWorker == null)
                {
                    _itemOpenWorker = new Thread(QueueItemOpenWorker);
                    _itemOpenWorker.Name = "Item Open Worker";
                    _itemOpenWorker.Start();
                }
            }
        }

        /// <summary>
        /// Handles one request per pass: take it from the queue, fetch its ancestors, open them in
        /// path order (a path sorts before any path it prefixes), then optionally wait for the
        /// target to be compared. A new cancel tracker is created for each request.
        /// </summary>
        void QueueItemOpenWorker()
        {
            try
            {
                _threadDispatcher.RunFunction(() =>
                {
                    while (true)
                    {
                        ItemToOpen toOpen = null;

                        lock (_itemOpenWorkerLock)
                        {
                            // Found empty, the worker is cleared under the same lock, so the next
                            // QueueItemOpen starts a new one.
                            if (_itemsToOpenWorkQueue.Any())
                                toOpen = _itemsToOpenWorkQueue.Dequeue();
                            else
                                _itemOpenWorker = null;
                        }

                        if (toOpen == null)
                            break;

                        //Create a cancel tracker b/c we don't know what kind of call we're going to hit
                        using (CancelTracker cTracker = _cancelManager.CreateTracker(true))
                        {
                            // The tracker converts to true once cancellation is requested. The
                            // break leaves the whole loop, disposes the tracker, and drops every
                            // queued request, not just the current one.
                            if (cTracker)
                            {
                                //If we're being canceled, then throw away all pending requests and exit
                                lock (_itemOpenWorkerLock)
                                {
                                    _itemsToOpenWorkQueue.Clear();
                                    break;
                                }
                            }

                            // Ancestors come from the side that holds the item. For example, a
                            // Side.Right request for a RightMissing row reads the left connection,
                            // and a Side.Left request for a LeftMissing row reads the right
                            // connection.
                            IEnumerable<AncestorPair> ancestors;

                            //Open the ancestors of the item we want.
                            if (toOpen.Side == Side.Left || toOpen.Target.CompareState == ItemCompareState.RightMissing)
                            {
                                if (toOpen.Target.CompareState != ItemCompareState.LeftMissing)
                                    ancestors = _leftSideConnection.GetAncestors(Model.LeftSitecoreConnection.DatabaseName, toOpen.Target.Id, toOpen.Target.Path);
                                else
                                    ancestors = _rightSideConnection.GetAncestors(Model.RightSitecoreConnection.DatabaseName, toOpen.Target.Id, toOpen.Target.Path);
                            }
                            else
                            {
                                ancestors = _rightSideConnection.GetAncestors(Model.RightSitecoreConnection.DatabaseName, toOpen.Target.Id, toOpen.Target.Path);
                            }
                            
                            // A null result ends the loop with any remaining requests still
                            // queued. They are served only after the finally block clears the
                            // reference and a later QueueItemOpen starts a new worker.
                            if (ancestors == null)
                                break;

                            //If we're being canceled, then throw away all pending requests and exit
                            if (cTracker)
                                break;

                            //Open the items 
                            OpenItems(ancestors.OrderBy(x => x.Path).Where(x => x.Id != toOpen.Target.Id).Select(x => x.Id), Model.Items, toOpen.Target.Id, null,
                                (viewItem) =>
                                {
                                    // The view pair is assigned through the view dispatcher at
                                    // ApplicationIdle priority; ViewDispatch returns once the
                                    // assignment has run, so the code below reads the new pair.
                                    _threadDispatcher.ViewDispatch(() => toOpen.Target.ItemViewPair = (viewItem as SitecoreItemPairView), DispatcherPriority.ApplicationIdle);
                                    // Without an OpenComplete callback, nothing waits for the item
                                    // to be compared.
                                    if (toOpen.OpenComplete != null)
                                    {
                                        //Wait until this item comes online in the view
                                        if (Model.RightSitecoreConnection == null || Model.LeftSitecoreConnection == null)
                                            return;

                                        // Waits at most 3000 × 100 ms, about 300 seconds, for the
                                        // opened pair to leave ItemCompareState.Unknown, so
                                        // OpenComplete sees a compared item. The wait ends early
                                        // on cancel, and after a timeout OpenComplete still runs.
                                        for (int i = 3000; toOpen.Target.ItemViewPair.CompareState == ItemCompareState.Unknown && i > 0 && !cTracker; i--)
                                            Thread.Sleep(100);

                                        //If we're being canceled, then throw away all pending requests and exit
                                        if (cTracker)
                                            return;

                                        // Runs after the wait, whether the pair was compared or
                                        // the wait timed out.
                                        toOpen.OpenComplete(viewItem as SitecoreItemPairView);
                                    }
                                });
                        }
                    }
                });
            }
            finally
            {
                // Clearing the reference under the lock lets the next QueueItemOpen start a fresh
                // worker after this one exits for any reason, including an exception. A newer
                // worker's reference is kept.
                lock (_itemOpenWorkerLock)
                {
                    if (_itemOpenWorker == Thread.CurrentThread)
                        _itemOpenWorker = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the saved connection list from scratch. A connection is kept only if it has a
        /// non-empty AccessGuid and Name, and either a WebRootPath or InstallAsAPackage set. For
        /// example, a named connection with a GUID, an empty WebRootPath and InstallAsAPackage
        /// false is left out of the saved list. Only DatabaseName is stored, not the Database
        /// object.
        /// </summary>
        void DoSaveSettings()
        {
            Properties.Settings.Default.Razl.KnownConnections.Clear();
            foreach (var conn in _model.SitecoreConnections)
            {
                if (conn.AccessGuid != Guid.Empty && !string.IsNullOrEmpty(conn.Name) && (!string.IsNullOrEmpty(conn.WebRootPath) || conn.InstallAsAPackage))
                {
                    Properties.Settings.Default.Razl.KnownConnections.Add(new RazlSettings.SitecoreConnection() { Name = conn.Name, Url = conn.Url, WebServerRoot = conn.WebRootPath, AccessGuid = conn.AccessGuid, DatabaseName = conn.DatabaseName, InstallAsAPackage = conn.InstallAsAPackage, ReadOnlyConnection = conn.ReadOnlyConnection, WriteThreads = conn.WriteThreads, ReadThreads = conn.ReadThreads });
                }
                // Logged once per connection in the model, whether or not it was kept. With no
                // connections nothing is logged, but the emptied list is still saved.
                Log.Info("Settings saved");
            }
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Shows the connection manager as a modal dialog over the main window. Acceptance re-hooks
        /// handlers, saves, clears both selected connections, and empties the items and fields, so
        /// no compare tree or field list from the previous connections remains.
        /// </summary>
        void OpenConnectionManager(object sender, RazlModel.OpenConnectionManagerEventArgs args)
        {
            ConnectionManagerViewModel viewModel = new ConnectionManagerViewModel(_model.SitecoreConnections, _cancelManager, _threadDispatcher, this);
            
            bool? result = new ConnectionManager() { Owner = App.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner, DataContext = viewModel }.ShowDialog();

            // A cancelled or closed dialog (null or false) leaves the model and the saved settings
            // unchanged.
            if (result != null && result.Value)
            {
                // The accepted list holds the dialog's copies, which need this controller's edit
                // and delete handlers as the loaded connections have them.
                foreach (var connection in Model.SitecoreConnections)
                {
                    connection.DeleteThisConnection += DeleteThisConnection;
                    connection.EditThisConnection += EditThisConnection;
                }
                DoSaveSettings();
                Model.LeftSitecoreConnection = null;
                Model.RightSitecoreConnection = null;

                if (Model.Items != null)
                {
                    // The items' filter handlers are released before the collection is emptied.
                    ReleaseItemFilterHandlers(Model.Items);
                    Model.Items.Clear();
                }

                if (Model.Fields != null)
                    Model.Fields.Clear();
            }
        }

        void RazlAbout()
        {
            // License information is read again each time the about dialog opens.
            RazlAboutController about = new RazlAboutController(new RazlLicenseInfoStore().GetLicenseInfo());
            about.ShowDialog(App.Current.MainWindow, false);
        }
        /// <summary>
        /// The TLS choice is applied after the dialog closes, whatever its result, and settings are
        /// saved even if nothing changed.
        /// </summary>
        void DoSettings()
        {
            SettingsController settings = new SettingsController(Properties.Settings.Default.Razl);
            settings.ShowDialog(App.Current.MainWindow);
            if (Properties.Settings.Default.Razl.UseTLS12)
            {
                // ServicePointManager.SecurityProtocol is process-wide, so the choice affects
                // every later connection made through ServicePointManager.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            }
            else
            {
                // With UseTLS12 off, TLS 1.0, 1.1 and 1.2 are all allowed.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Flips lightning mode and copies the new value into the compare engine and the in-memory
        /// setting. Save is not called here.
        /// </summary>
        void DoLightningMode()
        {
            Model.IsLightningMode = !Model.IsLightningMode;
            _compareEngine.LightningCompare = Model.IsLightningMode;
            Properties.Settings.Default.Razl.LightningCompare = Model.IsLightningMode;
        }
        /// <summary>
        /// Flips the show-same-fields flag and copies it into the in-memory setting without saving.
        /// </summary>
        void DoShowSameFields()
        {
            Model.ShowSameFields = !Model.ShowSameFields;
            Properties.Settings.Default.Razl.ShowSameFields = Model.ShowSameFields;
        }

        /// <summary>
        /// Returns at once when every ignore is selected, which includes an empty list. Otherwise
        /// each unselected ignore's value is removed from the field or language ignore list that
        /// matches its CompareType. For example, one unselected Field ignore with value X removes X
        /// from CompareIgnoreFields. The filter is then refreshed and the settings saved.
        /// </summary>
        public void DoIgnoresChanged()
        {
            if (Model.CompareIgnores.All(x => x.Selected))
                return;

            // ToArray takes a snapshot of the unselected entries before the removal loops run.
            var toRemove = Model.CompareIgnores.Where(x => !x.Selected).ToArray();
            foreach (var field in toRemove.Where(x => x.CompareType == CompareIgnoreType.Field))
                Properties.Settings.Default.Razl.CompareIgnoreFields.Remove(field.Value);
            foreach (var field in toRemove.Where(x => x.CompareType == CompareIgnoreType.Language))
                Properties.Settings.Default.Razl.CompareIgnoreLanguages.Remove(field.Value);

            OnItemFilterUpdated();
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// The log console opens with its size and follow-end flag read from the logging settings.
        /// </summary>
        void OpenLog()
        {
            LogConsoleController controller = new LogConsoleController();
            controller.Width = Properties.Settings.Default.Razl.LoggingSettings.ConsoleWidth;
            controller.Height = Properties.Settings.Default.Razl.LoggingSettings.ConsoleHeight;
            controller.FollowEnd = Properties.Settings.Default.Razl.LoggingSettings.FollowEnd;
            // The SaveSettings handler writes the console's size and flag back into the in-memory
            // settings only; it does not call Save.
            controller.SaveSettings += (sender, args) =>
            {
                Properties.Settings.Default.Razl.LoggingSettings.ConsoleWidth = controller.Width;
                Properties.Settings.Default.Razl.LoggingSettings.ConsoleHeight = controller.Height;
                Properties.Settings.Default.Razl.LoggingSettings.FollowEnd = controller.FollowEnd;
            };
            controller.ShowDialog(App.Current.MainWindow, _wpfAppender);
        }
        /// <summary>
        /// The dialog edits a copy, so the original connection stays unchanged if the user cancels.
        /// The copy carries no event handlers, so they are attached to the returned connection.
        /// DoSaveSettings runs even when the dialog is cancelled or the sender is not a
        /// SitecoreConnectionModel.
        /// </summary>
        void EditThisConnection(object sender, EventArgs e)
        {
            SitecoreConnectionModel conn = sender as SitecoreConnectionModel;
            if (conn != null)
            {
                EditSitecoreConnectionController controller = new EditSitecoreConnectionController(
                    new SitecoreConnectionModel() { AccessGuid = conn.AccessGuid, Database = conn.Database, DatabaseName = conn.DatabaseName, Name = conn.Name, Url = conn.Url, WebRootPath = conn.WebRootPath, InstallAsAPackage = conn.InstallAsAPackage,  ReadOnlyConnection = conn.ReadOnlyConnection, WriteThreads = conn.WriteThreads, ReadThreads = conn.ReadThreads },
                    this, _model.SitecoreConnections, _cancelManager, _threadDispatcher);

                bool? success = controller.ShowDialog(App.Current.MainWindow);

                if (success.HasValue && success.Value)
                {
                    SitecoreConnectionModel newConnection = controller.GetConnection();
                    newConnection.DeleteThisConnection += DeleteThisConnection;
                    newConnection.EditThisConnection += EditThisConnection;
                    // The new connection is added before the old one is removed, and the left and
                    // right selections are moved to it when they pointed at the old one.
                    _model.SitecoreConnections.Add(newConnection);

                    if (_model.LeftSitecoreConnection == conn)
                        _model.LeftSitecoreConnection = newConnection;

                    if (_model.RightSitecoreConnection == conn)
                        _model.RightSitecoreConnection = newConnection;

                    _model.SitecoreConnections.Remove(conn);
                    Log.Info(newConnection.LogMessage("Edited"));
                }
            }
            DoSaveSettings();
        }
        /// <summary>
        /// Removes the connection from the model without saving. The saved list changes only the
        /// next time DoSaveSettings runs.
        /// </summary>
        void DeleteThisConnection(object sender, EventArgs e)
        {
            if (sender != null && sender is SitecoreConnectionModel)
            {
                SitecoreConnectionModel conn = sender as SitecoreConnectionModel;
                _model.SitecoreConnections.Remove(conn);
                Log.Info(conn.LogMessage("Removed"));
            }
        }

        /// <summary>
        /// Returns a connector only when the server reports ConnectorStatus.Ready, either at once
        /// or after an install or update. It returns null when model is null, on cancel, when the
        /// connector is deactivated, when the user declines, when install fails, or on a missing
        /// file or directory. Any other exception is logged and rethrown.
        /// </summary>
        public ISitecoreConnector ConnectToSitecore(SitecoreConnectionModel model)
        {
            // The tracker is created before the null check, so every exit path disposes it.
            using (var cTracker = _cancelManager.CreateTracker(true))
            {
                // The lambda reads model only when invoked, so a null model does not fail here.
                var connectSuccess = new Action(() => Log.Info("Connected to sitecore: " + new { model.Name, model.Url, model.WebRootPath, model.InstallAsAPackage }));

                UpdateProcessingMessage(Strings.STATUS_Connection_ConnectionStarted);

                try
                {
                    if (model == null)
                        return null;

                    ISitecoreConnector connector = new SitecoreConnectorImpl(_cancelManager, _threadDispatcher);
                    connector.StatusChange += OnStatusChange;
                    // The connector is initialised with the connection's URL, web root, access
                    // GUID and read-only flag before its status is read.
                    connector.InitConnector(model.Url, model.WebRootPath, model.AccessGuid, model.ReadOnlyConnection);

                    // Cancellation is checked between each remote step, and a cancelled call
                    // returns null.
                    if (cTracker) return null;

                    var status = connector.GetConnectorStatus();
                    if (status == ConnectorStatus.Ready)
                    {
                        connectSuccess();
                        return connector;
                    }
                    else if (status == ConnectorStatus.Deactivated)
                    {
                        //No need to throw an alert here, this is just telling us later to stop normal sitecore polling.
                    }
                    else if (status == ConnectorStatus.NotInstalled)
                    {
                        UpdateProcessingMessage(Strings.STATUS_Connection_InstallingConnector);
                        // For connections installed as a package, the user is only told to
                        // reinstall the service; no install is attempted and null is returned.
                        if (model.InstallAsAPackage)
                        {
                            var s = Strings.MSG_ReinstallTheService;
                            Log.Info(model.LogMessage(s));
                            Utility.ShowMessage(s, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            // Answering Yes installs the connector and reads the status once more.
                            // Answering No falls through to the final null.
                            if (Utility.ShowMessage(string.Format(Strings.MSG_ConnectorNotInstalled,model.WebRootPath), MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.Yes)
                            {
                                if (cTracker) return null;

                                connector.InstallConnector();

                                if (cTracker) return null;

                                status = connector.GetConnectorStatus();
                                if (status == ConnectorStatus.Ready)
                                {
                                    connectSuccess();
                                    return connector;
                                }
                                else
                                {
                                    var conFailed = string.Format(Strings.MSG_ConnectorCouldNotBeInstalled, status);
                                    Log.Warn(model.LogMessage(conFailed));
                                    Utility.ShowMessage(conFailed, MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                            }
                        }
                    }
                    else if (status == ConnectorStatus.OldVersion || status == ConnectorStatus.InvalidAccessGuid)
                    {
                        // OldVersion and InvalidAccessGuid take the same path; only the prompt
                        // text differs.
                        UpdateProcessingMessage(Strings.STATUS_Connection_UpdatingConnector);
                        if (model.InstallAsAPackage)
                        {
                            var s = Strings.MSG_ReinstallTheService;
                            Log.Info(model.LogMessage(s));
                            Utility.ShowMessage(s, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            UpdateProcessingMessage(Strings.STATUS_Connection_InvalidAccessGuid);
                            // The prompt is chosen by status and formatted with the web root path.
                            string message = (status == ConnectorStatus.InvalidAccessGuid ? Strings.MSG_InvalidAccessGuid : Strings.MSG_ConnectorOutOfDate);
                            if (Utility.ShowMessage(string.Format(message, model.WebRootPath), MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.Yes)
                            {
                                if (cTracker) return null;

                                try
                                {
                                    UpdateProcessingMessage(Strings.STATUS_Connection_InstallingConnector);

                                    if (cTracker) return null;
                                    
                                    connector.InstallConnector();
                                    
                                    if (cTracker) return null;

                                    // Delays the status re-check by half a second after the
                                    // install.
                                    Thread.Sleep(500);
                                }
                                catch (FileNotFoundException ex)
                                {
                                    var fnf = ex.Message;
                                    Log.Error(model.LogMessage(fnf));
                                    Utility.ShowMessage(fnf, MessageBoxButton.OK, MessageBoxImage.Information);
                                    return null;
                                }

                                if (cTracker) return null;

                                status = connector.GetConnectorStatus();
                                if (status == ConnectorStatus.Ready)
                                {
                                    connectSuccess();
                                    return connector;
                                }
                                else
                                {
                                    var failed = string.Format(Strings.MSG_ConnectorCouldNotBeInstalled, status);
                                    Log.Warn(model.LogMessage(failed));
                                    Utility.ShowMessage(failed, MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                            }
                        }
                    }

                    // Every status that did not become Ready ends here, including Deactivated and
                    // a declined prompt.
                    return null;
                }
                catch (FileNotFoundException fnf)
                {
                    UpdateProcessingMessage(Strings.STATUS_Connection_Error);
                    var message = string.Format(Strings.MSG_ConnectorCouldNotBeInstalled, fnf.Message);
                    Log.Warn(model.LogMessage(message));
                    Utility.ShowMessage(message, MessageBoxButton.OK, MessageBoxImage.Information);
                    return null;
                }
                catch (DirectoryNotFoundException dnfe)
                {
                    UpdateProcessingMessage(Strings.STATUS_Connection_Error);
                    var message = string.Format(Strings.MSG_ConnectorCouldNotBeInstalled, dnfe.Message);
                    Log.Warn(model.LogMessage(message));
                    Utility.ShowMessage(message, MessageBoxButton.OK, MessageBoxImage.Information);
                    return null;
                }
                catch (Exception ex)
                {
                    UpdateProcessingMessage(Strings.STATUS_Connection_Error);
                    Log.Error(model.LogMessage("ConnectToSitecore"), ex);
                    throw;
                }
            }
        }

        void DisconnectSitecore(ISitecoreConnector sitecoreConnection)
        {
        }
    }
}
