/*
 * Builds the property rows of an item comparison, turns link field values into clickable links,
 * and manages the queue of sync operations for a RazlController. PopulateProperties fills the left
 * rows first and indexes them by name, so the right pass can pair with them and set each row's
 * compare state. Each parsed link carries a GUID and a side, and clicking it makes GoToLinkId look
 * up the item's ancestor ids on that side and open them through the thread dispatcher. Operations
 * raised by views get source and target connections by side and are appended to the model. Their
 * Remove, Move and Select events keep the arrows, flags and item markers in step. GetGuidPath
 * resolves item paths across both connections through a locked cache.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SollaRo.Controls.FieldEditor.Contracts;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Operations;
using SollaRo.Razl.Services;
using SollaRo.Razl.Settings;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using System;
using System.Diagnostics;
using Microsoft.Win32;
using SollaRo.Razl.CommandLine;
using System.Windows.Threading;
using System.Collections;
using System.Collections.Concurrent;
using Ionic.Zip;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.Controllers
{
  public partial class RazlController : IGuidResolver
  {
    private class LanguageInfo
    {
      public string LanguageId { get; set; }
      public string LanguageDisplayName { get; set; }
    }
    /// <summary>
    /// Two LanguageInfo objects are equal by LanguageId alone, so entries that differ only in
    /// display name count as one. GetHashCode gives 0 for a null object or a null id, which agrees
    /// with Equals treating two null ids as equal.
    /// </summary>
    private class LanguageInfoComparer : IEqualityComparer<LanguageInfo>
    {
      public bool Equals(LanguageInfo x, LanguageInfo y)
      {
        if (ReferenceEquals(x, y))
        {
          return true;
        }
        if (x == null || y == null)
        {
          return false;
        }
        return x.LanguageId == y.LanguageId;
      }
      public int GetHashCode(LanguageInfo obj)
      {
        if (obj == null || obj.LanguageId == null)
        {
          return 0;
        }
        return obj.LanguageId.GetHashCode();
      }
    }
    private class ItemToOpen
    {
      public Side Side { get; set; }
      public System.Action<SitecoreItemPairView> OpenComplete { get; set; }
      public ChangeDetailView Target { get; set; } 
    }

    #region Item Details, Fields and Changes
    /// <summary>
    /// These are static, so the cache and the locks are shared by every RazlController instance in
    /// the process.
    /// </summary>
    private static readonly object _bitmapLock = new object();
    private static readonly Dictionary<string, BitmapImage> _bitmapCache = new Dictionary<string, BitmapImage>();
    private readonly static object _populateChildrenLock = new object(); // thread lock
    private readonly static object _populateHistoryLock = new object();  // thread lock

    /// <summary>
    /// Adds a Properties folder to treeRoot and fills it with one row per property. The left pass
    /// creates rows marked RightMissing, or RightUnavailable when there are no right details, and
    /// indexes them in propertyMatcher. The right pass then fills the matching row or adds a new
    /// one. Throws when a side's details exist but carry no Properties.
    /// </summary>
    private void PopulateProperties(SitecoreItemPairView item, ObservableCollection<ISplittableTreeItem> treeRoot, ItemDetails leftItemDetails, ItemDetails rightItemDetails)
    {
      var properties = new SitecoreFieldFolderView(item)
      {
        FolderType = FolderType.Properties,
        LeftHasValues = true,
        RightHasValues = true
      };
      properties.AddOperation += AddOperation;
      treeRoot.Add(properties);

      var propertyMatcher = new Dictionary<string, SitecoreFieldPairView>();
      if (leftItemDetails != null)
      {
        var leftProperties = leftItemDetails.Properties;
        if (leftProperties == null)
          throw new Exception("Can't find properties");
        properties.LeftName = "Name";
        properties.LeftValue = leftProperties.Name;

        // build properties for display
        Action<string, object, bool> addProperty = (name, value, hidable) =>
        {
          // Every row is updatable except Template Id.
          var fileView = new SitecoreFieldPairView(item)
          {
            LeftName = name,
            LeftValue = value.ToString(),
            CompareState = rightItemDetails != null ? FieldCompareState.RightMissing : FieldCompareState.RightUnavailable,
            IsProperty = true,
            IsUpdatableElement = name != "Template Id",
            IsHidable = hidable
          };
          fileView.AddOperation += AddOperation;
          properties.Items.Add(fileView);
          // Dictionary.Add throws on a duplicate key, but the seven names passed below are
          // distinct, so each gets exactly one entry.
          propertyMatcher.Add(fileView.LeftName, fileView);
        };
        addProperty("Icon", leftProperties.Icon, true);
        addProperty("Path", leftProperties.Path, true);
        addProperty("Template Name", leftProperties.TemplateName, false);
        addProperty("Branch Id", leftProperties.BranchId, true);
        addProperty("Parent Id", leftProperties.ParentId, true);
        addProperty("Template Id", leftProperties.TemplateId, false);
        addProperty("Version", leftProperties.Version, true);
      }

      if (rightItemDetails != null)
      {
        var rightProperties = rightItemDetails.Properties;
        if (rightProperties == null)
          throw new Exception("Can't find properties");
        properties.RightName = "Name";
        properties.RightValue = rightProperties.Name;

        // build properties for display
        Action<string, object> addProperty = (name, value) =>
        {
          SitecoreFieldPairView fileView;
          // When left details are present, all seven names are already in propertyMatcher. The
          // else branch therefore runs only when left details are null, and the new row gets
          // LeftUnavailable.
          if (propertyMatcher.ContainsKey(name))
          {
            fileView = propertyMatcher[name];
          }
          else
          {
            fileView = new SitecoreFieldPairView(item)
            { CompareState = leftItemDetails != null ? FieldCompareState.LeftMissing : FieldCompareState.LeftUnavailable };
            properties.Items.Add(fileView);
          }
          fileView.RightName = name;
          fileView.RightValue = value.ToString();
          // Only paired rows, still marked RightMissing from the left pass, are compared, using
          // plain string equality of the ToString values. For example, Version "1" against "2"
          // gives Different and expands the folder so the difference is visible.
          if (fileView.CompareState == FieldCompareState.RightMissing) 
          {
            if (fileView.RightValue == fileView.LeftValue)
            {
              fileView.CompareState = FieldCompareState.Same;
            }
            else  
            {
              properties.IsExpanded = true;
              fileView.CompareState = FieldCompareState.Different;
            }
          }
        };
        addProperty("Icon", rightProperties.Icon);
        addProperty("Path", rightProperties.Path);
        addProperty("Template Name", rightProperties.TemplateName);
        addProperty("Branch Id", rightProperties.BranchId);
        addProperty("Parent Id", rightProperties.ParentId);
        addProperty("Template Id", rightProperties.TemplateId);
        addProperty("Version", rightProperties.Version);

      }
    }


    /// <summary>
    /// Returns null, not an empty list, for a null value or for a field type not listed below. Type
    /// names are matched case-sensitively.
    /// </summary>
    private List<SitecoreFieldLink> ParseLinks(FieldInfo property, Side side)
    {
      if (property.Value == null)
      {
        return null;
      }

      switch (property.Type)
      {
        // droplinks and droptrees are only showing one value
        case "Grouped Droplink":
        case "Droplink":
        case "Droptree":
        case "reference":
          return BuildFieldLinkCollection(new [] { property.Value }, side);

        // multilist and treelist are showing multiple values concatenated by |
        case "Multilist":
        case "Treelist":
        case "tree":
        case "tree list":
        case "TreelistEx":
          // For example, "{id1}|{id2}||" yields two entries, since the empty segments from doubled
          // or trailing bars are dropped.
          var linkValues = property.Value.Split(new [] { '|' }, StringSplitOptions.RemoveEmptyEntries);
          return BuildFieldLinkCollection(linkValues, side);

        default:
          return null;
      }
    }

    /// <summary>
    /// Ids that fail to parse are dropped silently, so "abc|{id}" yields a single link.
    /// </summary>
    private List<SitecoreFieldLink> BuildFieldLinkCollection(string[] linkIds, Side side)
    {
      return linkIds
        .Select(id => ParseGuid(id))
        .Where(parsedId => parsedId != null)
        .Select(parsedId => MakeSitecoreFieldLink(parsedId, side))
        .ToList();
    }

    /// <summary>
    /// parsedId must not be null, because .Value would throw. BuildFieldLinkCollection filters out
    /// nulls before calling this.
    /// </summary>
    private SitecoreFieldLink MakeSitecoreFieldLink(Guid? parsedId, Side side)
    {
      var sitecoreFieldLink = new SitecoreFieldLink
      {
        LinkId = parsedId.Value,
        Side = side
      };
      // Clicking the link raises this event with the link as sender, which routes to GoToLinkId.
      sitecoreFieldLink.GoToLinkIdTemplate += GoToLinkId;
      return sitecoreFieldLink;
    }

    /// <summary>
    /// new Guid(string) throws on null or badly formatted text, and the catch turns any such
    /// failure into null.
    /// </summary>
    private Guid? ParseGuid(string id)
    {
      try
      {
        return new Guid(id);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Chooses the connection and database from the link's side, then fetches the ancestor path ids
    /// of the linked item. When none come back, a message box is shown instead of opening anything.
    /// </summary>
    private void GoToLinkId(object sender, EventArgs e)
    {
      var fieldLink = sender as SitecoreFieldLink;
      ISitecoreConnector connection;
      string databaseName;
      if (fieldLink.Side == Side.Left)
      {
        connection = _leftSideConnection;
        databaseName = _model.LeftSitecoreConnection.DatabaseName;
      }
      else
      {
        connection = _rightSideConnection;
        databaseName = _model.RightSitecoreConnection.DatabaseName;
      }

      var parentItems = connection.GetItemPathIds(databaseName, fieldLink.LinkId);
      if (parentItems != null)
      {
        _threadDispatcher.ThreadDispatch(() =>
        {
          OpenItems(parentItems, _model.Items, fieldLink.LinkId, null, null);
        });
      }
      else
      {
        MessageBox.Show("Can not find the item in the selected Sitecore database");
      }
    }
    #endregion
    #region Operations

    /// <summary>
    /// Handles operations raised by views. After queuing, it refreshes the IsInOperationList
    /// markers so the affected item shows as queued.
    /// </summary>
    private void AddOperation(object sender, AddOperationEventArgs args)
    {
      var operation = args.Operation;
      AddOperation(operation, args.SourceSide);
      UpdateItemsInOperationList();
    }

    /// <summary>
    /// side names the source: Left copies from the left connection into the right, and Right does
    /// the reverse. LightningMode is copied once at add time, so changing the mode later leaves
    /// already queued operations as they are.
    /// </summary>
    private void AddOperation(IOperation operation, Side side)
    {
      if (side == Side.Left)
      {
        operation.SourceConnection = _leftSideConnection;
        operation.SourceConnectionDetails = _model.LeftSitecoreConnection;
        operation.TargetConnection = _rightSideConnection;
        operation.TargetConnectionDetails = _model.RightSitecoreConnection;
      }
      else
      {
        operation.SourceConnection = _rightSideConnection;
        operation.SourceConnectionDetails = _model.RightSitecoreConnection;
        operation.TargetConnection = _leftSideConnection;
        operation.TargetConnectionDetails = _model.LeftSitecoreConnection;
      }

      operation.Remove += Operation_Remove;
      operation.SelectedChanged += Operation_Selected;
      operation.MoveUp += Operation_MoveUp;
      operation.MoveDown += Operation_MoveDown;
      operation.LightningMode = Model.IsLightningMode;

      _model.Operations.Add(operation);
      _model.HasOperations = true;
      // Appending changes which operation is last, so the arrows are recomputed. The new last one
      // loses MoveDown, and the previous last regains it.
      UpdateOperationArrows();
    }

    private void UpdateItemsInOperationList()
    {
      // The whole marker set is rebuilt on each add and remove. Every paired item in _itemPairById
      // is flagged by whether any queued operation has its ItemId.
      var itemsInOperationList = new HashSet<Guid>(_model.Operations
        .Select(o => o.ItemId)
        .Distinct());
      foreach (var item in _itemPairById.Values)
      {
        item.IsInOperationList = itemsInOperationList.Contains(item.ItemId);
      }
    }

    void UpdateOperationArrows()
    {
      // We have to get them all first, so the UI doesn't bind to setting properties, and send extra events
      foreach (var operation in _model.Operations)
      {
        operation.MoveUpEnabled = true;
        operation.MoveDownEnabled = true;
      }
      // With a single operation, both of its arrows end up disabled, since it is both first and
      // last.
      if (_model.Operations.Any())
      {
        _model.Operations[0].MoveUpEnabled = false;
        _model.Operations[_model.Operations.Count - 1].MoveDownEnabled = false;
      }
    }

    /// <summary>
    /// At most one operation is marked IsLastOperationSelected through this handler. Selecting
    /// clears the mark on all operations and sets it on the sender, while deselecting clears only
    /// the sender's.
    /// </summary>
    void Operation_Selected(object sender, EventArgs e)
    {
      if ((sender as IOperation).IsSelected == true)
      {
        _model.Operations.ToList().ForEach(o => o.IsLastOperationSelected = false);
        (sender as IOperation).IsLastOperationSelected = true;
      }
      else
      { 
        (sender as IOperation).IsLastOperationSelected = false;
      }
      _model.HasOperationSelected = CheckForSelectedOperations();
    }

    void Operation_MoveUp(object sender, EventArgs e)
    {
      MoveOperation(sender, -1);
    }

    void Operation_MoveDown(object sender, EventArgs e)
    {
      MoveOperation(sender, 1);
    }

    /// <summary>
    /// offset is -1 for up and +1 for down. For example, with [A, B, C] and B moved down: i is 1,
    /// removal gives [A, C], and inserting at 2 gives [A, C, B]. i + offset must stay within the
    /// list after removal, and the disabled first and last arrows keep it there.
    /// </summary>
    void MoveOperation(object sender, int offset)
    {
      var operation = sender as IOperation;
      var i = _model.Operations.IndexOf(operation);
      _model.Operations.RemoveAt(i);
      _model.Operations.Insert(i + offset, operation);
      UpdateOperationArrows();
    }

    /// <summary>
    /// Every derived flag is recomputed, because the removed operation may have been the only one,
    /// the selected one, or at either end.
    /// </summary>
    void Operation_Remove(object sender, EventArgs e)
    {
      var operation = sender as IOperation;
      _model.Operations.Remove(operation);
      _model.HasOperations = _model.Operations.Any();
      _model.HasOperationSelected = CheckForSelectedOperations();
      UpdateItemsInOperationList();
      UpdateOperationArrows();
    }

    bool CheckForSelectedOperations()
    {
      return _model.Operations.Where(o => o.IsSelected).Any();
    }

    #endregion

    /// <summary>
    /// Runs the queued operations, all of them or the selected ones, away from the view thread.
    /// </summary>
    private void DoOperations(bool doAll)
    {
      // The cancel tracker is created before dispatching, so the background run receives it and
      // can check for cancellation.
      var isCancelled = _cancelManager.CreateTracker(true);
      _threadDispatcher.ThreadDispatch(() => DoOperations(doAll, isCancelled));
    }

    public void OnStatusChange(object sender, StatusEventArgs args)
    {
      UpdateProcessingMessage(args.Message);
    }

    public RazlModel GetModel()
    {
      return _model;
    }

    /// <summary>
    /// Posted to the view thread at ApplicationIdle priority, so message updates wait behind input
    /// and rendering work.
    /// </summary>
    public void UpdateProcessingMessage(string message)
    {
      _threadDispatcher.ViewDispatch(() =>
      {
        _model.LoadingMessage = message;
      }, DispatcherPriority.ApplicationIdle);
    }

    private void OpenWebPage(string url)
    {
      Process.Start(url);
    }

    /// <summary>
    /// The delegate is copied into a local first, so a handler removed between the null check and
    /// the call cannot cause a null reference. The event is raised with null sender and args.
    /// </summary>
    private void OnItemFilterUpdated()
    {
      var handler = ItemFilterUpdated;
      if (handler != null)
        handler(null, null);
    }

    private void DoExportTasks()
    {
      try
      {
        var saveFileDialog = new SaveFileDialog
        {
          Title = Strings.ExportRazlScript,
          CheckPathExists = true,
          AddExtension = true,
          DefaultExt = "xml",
          Filter = "Sitecore Razl Script Xml(*.xml)|*.xml|All Files(*.*)|*.*"
        };

        var saveFileDialogResult = saveFileDialog.ShowDialog(Application.Current.MainWindow);

        // ShowDialog returns bool?. Only an explicit true, meaning the user confirmed a file,
        // writes the script, and cancelling does nothing.
        if (saveFileDialogResult.HasValue && saveFileDialogResult.Value == true)
        {
          ScriptExport.ExportTaskScript(saveFileDialog.FileName, Model.Operations, Model.LeftSitecoreConnection,
            Model.RightSitecoreConnection);
        }
      }
      catch (Exception err)
      {
        var message = string.Format(Strings.ERROR_ExportingConnection, err.Message);
        Utility.Log.Error(message, err);
        Utility.ShowMessage(message,
          MessageBoxButton.OK, MessageBoxImage.Hand
        );
      }
    }

    #region IGuidResolver interface implementation

    /// <summary>
    /// Looks up the left database first and asks the right one only when the left returns null.
    /// Misses are cached as null too, so an ID found on neither side is not queried again on every
    /// call. The check, the add and the read run under one lock, so no thread reads the cache while
    /// another adds to it.
    /// </summary>
    public string GetGuidPath(Guid itemId)
    {
      lock(_guidPathCacheLock)
      {
        // For example, take an id that exists only on the right. The left lookup returns null, the
        // right returns the item, and its path is cached and returned. An id found on neither side
        // is cached as null, and null is returned.
        if (!_guidPathCache.ContainsKey(itemId))
        {
          var item = _leftSideConnection.GetItemProperties(Model.LeftSitecoreConnection.DatabaseName, itemId) ?? 
                     _rightSideConnection.GetItemProperties(Model.RightSitecoreConnection.DatabaseName, itemId);
          if (item != null)
          {
            _guidPathCache.Add(itemId, item.Path);
          }
          else
          {
            // Remember that the item does not exist to not scan all connections again and again
            _guidPathCache.Add(itemId, null);
          }
        }
        return _guidPathCache[itemId];
      }
    }

    #endregion

  }
}
