/*
 * Installs, probes and talks to a web service deployed under a web site's root folder, and wraps
 * each remote operation in a blocking call that the user can cancel. InitConnector must run first:
 * it stores the site URL, the site root folder and the access guid that every request sends, and
 * hooks the cancel manager. Remote operations hand a begin/end pair to CallServiceAsync or a
 * delegate to CallService; both build a client through GetService, raise ConnectorBusy around the
 * call, and on some failures reinstall the service files or rewrite the access guid config and
 * retry. History and reference results become view objects through the thread dispatcher, while
 * blob transfers skip the SOAP client and use plain HTTP requests to a streaming handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using SollaRo.Razl.Domain.Sitecore;
using SollaRo.Razl.Models;
using SollaRo.Razl.Properties;
using SollaRo.Razl.Services;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;
using Ionic.Zip;
using SollaRo.RazlClient.Services;
using SollaRo.RazlClient;
using IRazlCredentials = SollaRo.RazlClient.Contracts.IRazlCredentials;
using XmlHelper = SollaRo.Razl.Support.XmlHelper;

namespace SollaRo.Razl.DomainImpl.Sitecore
{
	internal class SitecoreConnectorImpl : ISitecoreConnector, IStatusReporter, IDisposable
	{

		#region Member Fields
		private readonly CancelManager _cancelManager;
		private readonly IThreadDispatcher _dispatcher;
		#endregion

		#region constants
		private const string DLL_NAME    = "SollaRo.Razl.Service.dll";
		/// <summary>
		/// Relative to WebServerRoot; InstallConnector copies the service DLL here and
		/// RemoveConnector deletes it from here.
		/// </summary>
		private const string DLL_DEPLOY_PATH    = "bin" + @"\" + "SollaRo.Razl.Service.dll";
		private const string PDB_NAME    = "SollaRo.Razl.Service.pdb";
		private const string PDB_DEPLOY_PATH    = "bin" + @"\" + "SollaRo.Razl.Service.pdb";
		private const string SERVICE_FOLDER = "_CMP";
		private const string SERVICE_NAME = "RazlService.asmx";
        private const string SERVICE_STREAMING = "RazlStream.axd";
        /// <summary>
        /// Appended to WebServerUrl by GetService to form the SOAP endpoint, so WebServerUrl is
        /// expected without a trailing slash.
        /// </summary>
        private const string SERVICE_URL = "/" + SERVICE_FOLDER + "/" + SERVICE_NAME;
        /// <summary>
        /// Base of the query-string URLs that GetBlobRequest and SetBlobRequest send straight to
        /// the streaming handler.
        /// </summary>
        private const string SERVICE_STREAM_URL = "/" + SERVICE_FOLDER + "/" + SERVICE_STREAMING;
        private const string WEB_CONFIG = "web.config";
		#endregion

		#region Private Delegate Methods

		private delegate void CallServiceDelegate(RazlServiceSoapClient svc);
		#endregion

		#region Property: WebServerUrl
		public string WebServerUrl { get; private set; }
		#endregion

		#region Property: WebServerRoot
		public string WebServerRoot { get; private set; }
		#endregion

		#region Member fields
		/// <summary>
		/// Only Ready is trusted across calls; GetConnectorStatus probes the service again for any
		/// other value, and InstallConnector and RemoveConnector reset it to NotInstalled.
		/// </summary>
		private ConnectorStatus _cachedStatus = ConnectorStatus.NotInstalled;
		/// <summary>
		/// Set once an InvalidAccessGuid failure has triggered a rewrite of the config, so that
		/// rewrite-and-retry runs at most once until a successful CallService clears it.
		/// </summary>
		private bool _accessGuidReset;
		private Guid _accessGuid;
		private IRazlCredentials _credentials;
		/// <summary>
		/// Multicast of the cancel callbacks of the CallServiceAsync calls in progress;
		/// OnCancelling invokes it when the cancel manager cancels.
		/// </summary>
		private EventHandler _cancelled;

		public SitecoreConnectorImpl(CancelManager cancelManager, IThreadDispatcher dispatcher)
		{
			_cancelManager = cancelManager;
			_dispatcher = dispatcher;
		}
		#endregion

		#region ISitecoreConnector Members

		public event ConnectorBusyEventHandler ConnectorBusy;

		/// <summary>
		/// Must run before any service call: GetService builds the endpoint from WebServerUrl and
		/// every request carries the access guid. Calling it again replaces all four values.
		/// </summary>
		public void InitConnector(string webServerUrl, string webServerRoot, Guid accessGuid, bool isReadOnly)
		{
			// Subscribed once, however often InitConnector is called, so Dispose removes it.
			_cancelManager.Cancelling -= OnCancelling;
			_cancelManager.Cancelling += OnCancelling;
			WebServerRoot = webServerRoot;
			WebServerUrl = webServerUrl;
			_accessGuid = accessGuid;
			ReadOnlyConnection = isReadOnly;
		}

		/// <summary>
		/// Same as the four-argument overload, then stores the credentials; null credentials or an
		/// empty user name leave HasCredentials false, so calls run as the current Windows user.
		/// </summary>
		public void InitConnector(string webServerUrl, string webServerRoot, Guid accessGuid, bool isReadOnly, IRazlCredentials credentials)
		{
			InitConnector(webServerUrl, webServerRoot, accessGuid, isReadOnly);
			_credentials = credentials;
		}

		public void InstallConnector()
		{
			// Reset first so a partial or failed install is never reported as Ready from the
			// cache.
			_cachedStatus = ConnectorStatus.NotInstalled;

			using (var tracker = _cancelManager.CreateTracker(true, null))
			{
				OnStatusChange(Strings.STATUS_Connection_InstallingConnector);

				// Step 1: Copy the files over from the current bin directory. If the web root doesn't exist, we have a problem Houston
				if (!Directory.Exists(WebServerRoot))
					throw new FileNotFoundException("Can't install connector. The web root can't be found", WebServerRoot);

				// The service files are taken from the folder of the running assembly, not from
				// the working directory.
				var myLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

				// Tested between steps; when the tracker evaluates true the install stops there,
				// leaving any files already copied in place and the access guid config unwritten.
				if (tracker)
					return;

				CopyFile(Path.Combine(myLocation, DLL_NAME), Path.Combine(WebServerRoot, DLL_DEPLOY_PATH));

				if (tracker)
					return;

				var serviceDir = Path.Combine(WebServerRoot, SERVICE_FOLDER);

				if (!Directory.Exists(serviceDir))
					Directory.CreateDirectory(serviceDir);

				if (tracker)
					return;

				CopyFile(Path.Combine(myLocation, SERVICE_NAME), Path.Combine(serviceDir, SERVICE_NAME));

				// Step 2: Write the _AccessGuid to the web.config file.
				SetAccessGuid();
			}
		}

		/// <summary>
		/// Deletes the service DLL from bin and the whole service folder including its web.config.
		/// Each delete catches its own exceptions, so a missing file or a locked folder does not
		/// stop the other step and nothing is reported.
		/// </summary>
		public void RemoveConnector()
		{
			_cachedStatus = ConnectorStatus.NotInstalled;
			try 
			{
				File.Delete(Path.Combine(WebServerRoot, DLL_DEPLOY_PATH));
			} 
			catch (Exception) 
			{
			};

			try 
			{
				Directory.Delete(Path.Combine(WebServerRoot, SERVICE_FOLDER), true);
			} 
			catch (Exception) 
			{
			};
		}

		public ConnectorStatus GetConnectorStatus()
		{
			// A Ready status is returned without contacting the service; every other status
			// triggers a fresh probe.
			if (_cachedStatus == ConnectorStatus.Ready) 
				return _cachedStatus;

			// We are going to make the service connection here, get the versionInfo from the service if at all possible.  This is the first
			// real communications that we have, so its a good time to trap any errors.
			CallService(delegate(RazlServiceSoapClient svc)
			            	{
			            		VersionInfo connectorVersion = null;

			            		try
			            		{
			            			// The probe goes through CallServiceAsync so the user can
			            			// cancel it; a cancelled probe sets Deactivated instead of
			            			// leaving the previous status.
			            			var result = CallServiceAsync(s => s.BeginVersion(_accessGuid, null, null), (s, r) => connectorVersion = s.EndVersion(r));

			            			if (result)
			            			{
			            				_cachedStatus = ConnectorStatus.Deactivated;
			            				return;
			            			}
			            		}
			            		catch (EndpointNotFoundException)
			            		{
			            			// not installed
			            			_cachedStatus = ConnectorStatus.NotInstalled;
			            			return;
			            		}
			            		catch (Exception e)
			            		{
				            		// Status is chosen by matching text in the fault message; any
				            		// failure matching neither text propagates to the caller.
				            		if (e.Message.Contains("Service Deactivated"))
				            		{
				            			Utility.ShowMessage(Strings.MSG_ServiceDeactivated, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				            			_cachedStatus = ConnectorStatus.Deactivated;
				            			return;
				            		}

				            		if (e.Message.Contains("InvalidAccessGuid"))
				            		{
				            			_cachedStatus = ConnectorStatus.InvalidAccessGuid;
				            			return;
				            		}

				            		throw;
			            		}
			            
			            		// OK the service is there so figure out the version
			            		var myVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

			            		var upToDate = false;
			            
			            		// A completed call that gave no version is treated as Deactivated.
			            		if (connectorVersion == null)
			            		{
			            			_cachedStatus = ConnectorStatus.Deactivated;
			            			return;
			            		}

			            		if (connectorVersion.MajorVersion > myVersion.FileMajorPart)
			            			upToDate = true;
			            		else if (connectorVersion.MajorVersion == myVersion.FileMajorPart)
			            		{
			            			if (connectorVersion.MinorVersion > myVersion.FileMinorPart)
			            				upToDate = true;
			            			else if (connectorVersion.MinorVersion == myVersion.FileMinorPart)
			            			{
			            				if (connectorVersion.FileBuild > myVersion.FileBuildPart)
			            					upToDate = true;
			            				else if ((connectorVersion.FileBuild == myVersion.FileBuildPart) &&
			            				         (connectorVersion.FileRevision >= myVersion.FilePrivatePart))
			            					upToDate = true;
			            			}
			            		}

			            		if (!upToDate) 
			            		{
			            			_cachedStatus = ConnectorStatus.OldVersion;
			            			return;
			            		}

			            		// Ok so we are at least the right version, so we know we have a working connector, let's make sure the access code is set
			            		if (!connectorVersion.AccessGuidOk)
			            			SetAccessGuid();
			            
			            		_cachedStatus = ConnectorStatus.Ready;
			            	});

			return _cachedStatus;
		}

		public IEnumerable<DatabaseInfo> GetDatabases()
		{
			IEnumerable<DatabaseInfo> databases = null;

			var result = CallServiceAsync(s => s.BeginGetSitecoreDatabases(_accessGuid, null, null),
			                             (s, r) => databases = s.EndGetSitecoreDatabases(r));

			// A cancelled call yields an empty array, so callers can enumerate without a null
			// check in that case.
			return result ? new DatabaseInfo[0] : databases;
		}

		/// <summary>
		/// The async flag picks the cancellable polling path or a direct blocking call that the
		/// cancel manager cannot abort. The async result is not checked, so a cancelled call
		/// returns null.
		/// </summary>
		public ItemDetailsEx[] GetMultipleItemDetails(string databaseName, Guid[] itemIds, bool async = true)
		{
			ItemDetailsEx[] itemDetails = null;
			// The generated client takes its own guid list type, so the array is copied into it.
			var guids = new ArrayOfGuid();
			guids.AddRange(itemIds);

			if (async)
				CallServiceAsync(s => s.BeginGetMultipleItemDetails(_accessGuid, databaseName, guids, null, null),
				                      (s, r) => itemDetails = s.EndGetMultipleItemDetails(r));
			else
				CallService(s => itemDetails = s.GetMultipleItemDetails(_accessGuid, databaseName, guids));

			return itemDetails;
		}

		public IEnumerable<ItemProperties> GetItems(string databaseName, Guid parentId)
		{
			IEnumerable<ItemProperties> properties = null;

			var result = CallServiceAsync(svc => svc.BeginGetSitecoreItems(_accessGuid, databaseName, parentId, null, null),
			                             (svc, results) => properties = svc.EndGetSitecoreItems(results));

			return result ? new ItemProperties[0] : properties;
		}

		public IEnumerable<ItemProperties> SearchSitecoreDatabase(string databaseName, string searchText)
		{
			IEnumerable<ItemProperties> properties = null;

			var result = CallServiceAsync(svc => svc.BeginSearchSitecoreDatabase(_accessGuid, databaseName, searchText, null, null),
						     (svc, results) => properties = svc.EndSearchSitecoreDatabase(results));

			return result ? new ItemProperties[0] : properties;
		}

		public IEnumerable<ItemProperties> GetMultipleItemProperties(string databaseName, Guid[] itemIds)
		{
			IEnumerable<ItemProperties> properties = null;
			var itemIdArray = new ArrayOfGuid();
			itemIdArray.AddRange(itemIds);

			var result = CallServiceAsync(svc => svc.BeginGetMultipleItemProperties(_accessGuid, databaseName, itemIdArray, null, null),
			                         (svc, results) => properties = svc.EndGetMultipleItemProperties(results));
			return result ? new ItemProperties[0] : properties;
		}

		/// <summary>
		/// Same choice as GetMultipleItemDetails: async is cancellable and returns null when
		/// cancelled, the blocking path is not cancellable.
		/// </summary>
		public ItemDetails GetItemDetails(string databaseName, Guid itemId, bool async = true)
		{
			ItemDetails itemDetails = null;

			if (async)
				CallServiceAsync(s => s.BeginGetItemDetails(_accessGuid, databaseName, itemId, null, null),
				                       (s, r) => itemDetails = s.EndGetItemDetails(r));
			else
				CallService(s => itemDetails = s.GetItemDetails(_accessGuid, databaseName, itemId));

			return itemDetails;
		}

		public IEnumerable<IHistoryChangeDetail> GetHistory(string database, DateTime from, DateTime? to)
		{
			// Build up a list of items from the service.
			string itemsXml = null;
			
			var result = CallServiceAsync(
				s => s.BeginGetHistory(_accessGuid, database, Properties.Settings.Default.Razl.HistoryEnginePeriod, from.ToUniversalTime(), to.HasValue ? to.Value.ToUniversalTime() : null, null, null),
				(s, r) => itemsXml = s.EndGetHistory(r));

			if (result)
				return new IHistoryChangeDetail[0];

			var doc = XDocument.Parse(itemsXml);

			// The reply must be XML with a root items element holding item elements; the attribute
			// names read below are the whole contract with the service.
			var xmlItems = doc.Element("items").Elements("item");

			var historyItems = new List<IHistoryChangeDetail>();

			// The view objects are built inside the dispatched action at idle priority, and each
			// created date is parsed and shifted back to local time.
			_dispatcher.ViewDispatch(() =>
			                              	{
			                              		foreach (var item in xmlItems)
			                              		{
			                              			var historyItem = new HistoryChangeDetailView
			                              			                  	{
			                              			                  		Id = XmlHelper.AttributeGuid(item, "id"),
			                              			                  		Path = XmlHelper.AttributeString(item, "path"),
			                              			                  		Date = DateTime.Parse(XmlHelper.AttributeString(item, "created")).ToLocalTime(),
			                              			                  		Action = XmlHelper.AttributeString(item, "action"),
			                              			                  		User = XmlHelper.AttributeString(item, "userName"),
			                              			                  		Version = XmlHelper.AttributeString(item, "version"),
			                              			                  		Language = XmlHelper.AttributeString(item, "language"),
			                              			                  		ItemCrc = XmlHelper.AttributeUint(item, "itemCrc")
			                              			                  	};

			                              			historyItems.Add(historyItem);
			                              		}
			                              	},
			              DispatcherPriority.ApplicationIdle);

			return historyItems;
		}

		public IEnumerable<AncestorPair> GetAncestors(string database, Guid id, string path)
		{
			// Build up a list of items from the service.
			string itemsXml = null;

			var result = CallServiceAsync(
				s => s.BeginGetAncestors(_accessGuid, database, id, path, null, null),
				(s, r) => itemsXml = s.EndGetAncestors(r));

			// Unlike the list methods here, a cancelled call returns null, not an empty
			// collection.
			if (result)
				return null;

			var doc = XDocument.Parse(itemsXml);

			var ancestors = new List<AncestorPair>();
			foreach (var item in doc.Element("items").Elements("item"))
			{
				var ancestor = new AncestorPair();
				Guid ancestorId;
				// An id that is not a guid leaves ancestorId as TryGuidParse sets it, and the pair
				// is still added with its path.
				ExtensionMethods.TryGuidParse(XmlHelper.AttributeString(item, "id"), out ancestorId);

				ancestor.Path = XmlHelper.AttributeString(item, "path");
				ancestor.Id = ancestorId;
				
				ancestors.Add(ancestor);
			}

			return ancestors;
		}

		public Guid AccessGuid { get { return _accessGuid; } }



		/// <summary>
		/// Write operations ignore the cancel result of CallServiceAsync, so a cancelled write
		/// returns normally with no report of whether the server applied it.
		/// </summary>
		public void SetItemDetails(string databaseName, Guid itemId, ItemDetails itemDetails)
		{
			CallServiceAsync(s => s.BeginSetItemDetails(_accessGuid, databaseName, itemId, itemDetails, null, null),
			                      (s, r) => s.EndSetItemDetails(r));
		}

		public void SetMultipleItemDetails(string databaseName, ItemDetailsEx[] itemDetails)
		{
			CallServiceAsync(s => s.BeginSetMultipleItemDetails(_accessGuid, databaseName, itemDetails, null, null),
			                      (s, r) => s.EndSetMultipleItemDetails(r));
		}

		public void RemoveItem(string databaseName, Guid itemId, bool recycle)
		{
			CallServiceAsync(s => s.BeginRemoveItem(_accessGuid, databaseName, itemId, recycle, null, null),
			                      (s, r) => s.EndRemoveItem(r));
		}

		public Guid[] GetItemPathIds(string databaseName, Guid itemId)
		{
			Guid[] retVal = null;

			// Uses the blocking CallService path, so this lookup cannot be cancelled; a null reply
			// from the service is kept as null.
			CallService(delegate(RazlServiceSoapClient svc)
			{
				var idPath = svc.GetItemPathIds(_accessGuid, databaseName, itemId);
			    if (idPath == null)
			        retVal = null;
			    else
			        retVal = idPath.ToArray();
			});

			return retVal;
		}
	    
		public void SetField(string databaseName, Guid itemId, Guid fieldId, string languageId, int? versionNum, FieldData fieldData)
		{
			CallServiceAsync(
				s => s.BeginSetField(_accessGuid, databaseName, itemId, fieldId, languageId, versionNum, fieldData, null, null),
				(s, r) => s.EndSetField(r));
		}

		public void SetFields(string databaseName, Guid itemId, string languageId, int? versionNum, FieldData[] fieldData)
		{
			CallServiceAsync(s => s.BeginSetFields(_accessGuid, databaseName, itemId, languageId, versionNum, fieldData, null, null),
			                      (s, r) => s.EndSetFields(r));
		}

		public void ChangeTemplate(string databaseName, Guid itemId, Guid newTemplateId)
		{
			CallServiceAsync(
				s => s.BeginChangeTemplate(_accessGuid, databaseName, itemId, newTemplateId, null, null),
				(s, r) => s.EndChangeTemplate(r));
		}

		public FieldData GetField(string databaseName, Guid itemId, Guid fieldId, string languageId, int? versionNum)
		{
			FieldData retVal = null;
			
			CallServiceAsync(
				s => s.BeginGetField(_accessGuid, databaseName, itemId, fieldId, languageId, versionNum, null, null),
				(s, r) => retVal = s.EndGetField(r));

			return retVal;
		}

		public FieldData[] GetFields(string databaseName, Guid itemId, string languageId, int? versionNum)
		{
			FieldData[] retVal =null;
			
			CallServiceAsync(s => s.BeginGetFields(_accessGuid, databaseName, itemId, languageId, versionNum, null, null),
			                      (s, r) => retVal = s.EndGetFields(r));

			return retVal;
		}

		public HttpWebRequest GetBlobRequest(string databaseName, Guid itemId, Guid fieldId, int version, string languageId)
		{
            // The request is built from WebServerUrl, the streaming path and a query string of the
            // item coordinates and access guid, each formatted as given; the caller reads the
            // response itself.
            string reqUri = ExtensionMethods.Formatted("{0}{1}?database={2}&itemId={3}&fieldId={4}&accessGuid={5}&versionNumber={6}&language={7}",
                             WebServerUrl, SERVICE_STREAM_URL, databaseName, itemId, fieldId, _accessGuid, version, languageId);

			return (HttpWebRequest)WebRequest.Create(reqUri);
		}

		public HttpWebRequest SetBlobRequest(string databaseName, Guid itemId, Guid fieldId, Guid blobId, int version, string languageId)
		{
            // Same as GetBlobRequest plus upload=true and the blob id, which the handler uses to
            // tell an upload from a download.
            string reqUri = ExtensionMethods.Formatted("{0}{1}?upload=true&database={2}&itemId={3}&fieldId={4}&blobId={5}&accessGuid={6}&versionNumber={7}&language={8}",
                             WebServerUrl, SERVICE_STREAM_URL, databaseName, itemId, fieldId, blobId, _accessGuid, version, languageId);

			var request = (HttpWebRequest)WebRequest.Create(reqUri);
			request.Method = "POST";
			// With write buffering off, the caller's request body is sent as it is written instead
			// of being held in memory first.
			request.AllowWriteStreamBuffering = false;

			return request;
		}

		public void CacheClear(string databaseName)
		{
			CallServiceAsync(s => s.BeginCacheClear(_accessGuid, databaseName, null, null),
			                      (s, r) => s.EndCacheClear(r));
		}

		public ItemProperties GetItemProperties(string databaseName, Guid itemId)
		{
			ItemProperties properties = null;

			CallServiceAsync(s => s.BeginGetItemProperties(_accessGuid, databaseName, itemId, null, null),
			                      (s, r) => properties = s.EndGetItemProperties(r));
			return properties;
		}

		public void MoveItem(string databaseName, Guid itemId, Guid newParentId)
		{
			CallServiceAsync(s => s.BeginMoveItem(_accessGuid, databaseName, itemId, newParentId, null, null),
			                      (s, r) => s.EndMoveItem(r));
		}

		public void Dispose()
		{
			// Undoes the subscription made by InitConnector so the cancel manager no longer calls
			// into this instance.
			_cancelManager.Cancelling -= OnCancelling;
		}


		public void CreateConnectorInstallFiles(string installFilePath)
		{
			// Produces two packages beside installFilePath: an install package holding the service
			// files with a config carrying the access guid, and a deactivation package whose
			// config is written with an empty value instead.
			OnStatusChange(Strings.STATUS_Connection_InstallingConnectorFiles);
			// On the lighted manifest path there should be a zip that contains the connection files. We just need to copy that to the specified path.
			// and change the extension.
			using (var fs = File.Create(installFilePath))
			using (var source = Assembly.GetExecutingAssembly().GetManifestResourceStream("SollaRo.Razl.Resources.InstallRazlService.zip"))
			{
				// The whole embedded zip is read into one buffer and written out as the install
				// file.
				var buffer = new byte[source.Length];
				source.Read(buffer, 0, buffer.Length);
				fs.Write(buffer, 0, buffer.Length);
			}

			var deactivatePath = Path.Combine(Path.GetDirectoryName(installFilePath), "DeactivateRazlService.zip");
			// Copied before any files are added, so the deactivation package starts from the bare
			// resource zip and not the filled install package.
			File.Copy(installFilePath, deactivatePath, true);

			// Open the zip file and add the appropriate files from the application directory
			using (var zip = new ZipFile(installFilePath))
			{
				var myLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

				// The DLL and the service page go under files/bin and files/_CMP inside the
				// archive, mirroring their deploy paths under the site root.
				zip.AddFile(Path.Combine(myLocation, DLL_NAME), @"files/bin");
				zip.AddFile(Path.Combine(myLocation, SERVICE_NAME), @"files/_CMP");

				// Create the web config file
				using (var stream = new MemoryStream())
				using (var writer = new StreamWriter(stream))
				{
					CreateConnectorConfig(writer);

					// Flushing and rewinding are needed so the zip entry reads the whole config
					// from the start of the stream when Save runs.
					writer.Flush();
					stream.Seek(0, SeekOrigin.Begin);
					zip.AddEntry(@"files/_CMP/web.config", stream);
					zip.Save();
				}
			}

			using (var zip = new ZipFile(deactivatePath))
			{
				// These paths carry a properties prefix, unlike the files/ entries added to the
				// install package above.
				zip.RemoveEntry(@"properties/files/bin/SollaRo.Razl.Service.dll");
				zip.RemoveEntry(@"properties/files/_CMP/RazlService.asmx");

				using (var stream = new MemoryStream())
				using (var writer = new StreamWriter(stream))
				{
					// Writes the same config template as the install package, with an empty string
					// in place of the access guid.
					CreateDeactivateConnectorConfig(writer);

					writer.Flush();
					stream.Seek(0, SeekOrigin.Begin);
					zip.AddEntry(@"files/_CMP/web.config", stream);
					zip.Save();
				}
			}

		}
		public IEnumerable<SitecoreItemPair> GetReferencedItems(string databaseName, Guid itemId, Side side)
		{
			IEnumerable<ItemProperties> retVal = null;

			// A cancelled call gives an empty array; otherwise each returned item is mapped onto
			// the given side of a new pair inside the dispatched action.
			var result = CallServiceAsync(s => s.BeginGetReferencedItems(_accessGuid, databaseName, itemId, null, null), (s, r) => retVal = s.EndGetReferencedItems(r));


			if (result)
				return new SitecoreItemPair[0];

			var items = new List<SitecoreItemPair>();
			
			_dispatcher.ViewDispatch(() =>
			                              	{
			                              		foreach (var link in retVal)
			                              		{
			                              			var outLink = new SitecoreItemPair();
			                              			outLink.Map(side, link);
			                              			items.Add(outLink);
			                              		}
			                              	},
			                              DispatcherPriority.ApplicationIdle);

			return items;
		}

		public IEnumerable<SitecoreItemPair> GetReferredItems(string databaseName, Guid itemId, Side side)
		{
			IEnumerable<ItemProperties> retVal = null;

			// Same flow as GetReferencedItems but queries the other direction of the link
			// relation.
			var result = CallServiceAsync(s => s.BeginGetReferredItems(_accessGuid, databaseName, itemId, null, null), (s, r) => retVal = s.EndGetReferredItems(r));

			if (result)
				return new SitecoreItemPair[0];

			var items = new List<SitecoreItemPair>();

			_dispatcher.ViewDispatch(() =>
			                              	{
			                              		foreach (var link in retVal)
			                              		{
			                              			var outLink = new SitecoreItemPair();
			                              			outLink.Map(side, link);
			                              			items.Add(outLink);
			                              		}
			                              	},
			                              DispatcherPriority.ApplicationIdle);

			return items;
		}

		public ServerInformation GetServerInformation()
		{
			ServerInformation retVal = null;
			
			// The cancel result is not checked, so a cancelled call returns null.
			CallServiceAsync(s => s.BeginGetServerInformation(_accessGuid, null, null), (s, r) => retVal = s.EndGetServerInformation(r));

			return retVal;
		}
		#endregion

		#region Property: ReadOnlyConnection
		public bool ReadOnlyConnection { get; set; }
		#endregion

		#region Utility Methods

		private void CopyFile(string source, string target)
		{
			// Clearing the attributes first lets File.Copy overwrite a read-only target, which it
			// would otherwise refuse.
			if (File.Exists(target))
				File.SetAttributes(target, FileAttributes.Normal);

			File.Copy(source, target, true);
		}

		/// <summary>
		/// Rewrites web.config in the service folder with the current access guid; called after
		/// install, when a probe reports a wrong guid, and on the first InvalidAccessGuid failure.
		/// </summary>
		private void SetAccessGuid()
		{
			// Two part installation, first install the _accessGuid and then install the config file references to the _accessGuid

			// Expensive, but worth the assurance that the access guid wasn't overwritten.
			var cancelled = false;
			// The flag is set if the cancel manager fires before the write, and only that check
			// below uses it.
			_cancelManager.CancelOnce += (sender, args) => cancelled = true;

			OnStatusChange(Strings.STATUS_Connection_SettingAccessGuid);

			// With no site root there is no folder to write to, so the config is left unchanged.
			if (string.IsNullOrEmpty(WebServerRoot))
				return;

			var serviceDir = Path.Combine(WebServerRoot, SERVICE_FOLDER);

			if (cancelled)
				return;

			// Replaces the whole file; File.CreateText throws if the service folder does not exist
			// yet.
			using (var sw = File.CreateText(Path.Combine(serviceDir, WEB_CONFIG))) {
				CreateConnectorConfig(sw);
			}
		}
		private void CreateConnectorConfig(StreamWriter sw)
		{
			// The config resource is a format string whose placeholder receives the access guid.
			sw.WriteLine(Strings.Razl_ConnectorConfig, _accessGuid);
		}

		private void CreateDeactivateConnectorConfig(StreamWriter sw)
		{
			sw.WriteLine(Strings.Razl_ConnectorConfig, string.Empty);
		}

		private void OnConnectorBusy(bool isBusy)
		{
			// Copied to a local so the null check and the invoke use the same delegate even if a
			// handler unsubscribes meanwhile.
			var handlers = ConnectorBusy;

			if (handlers != null)
				handlers(this, new ConnectorBusyEventArgs { IsBusy = isBusy });
		}

		#endregion

		#region Implementation On Service Connects
		// This returns true if the service was not run to completion because of cancel
		private bool CallServiceAsync(Func<RazlServiceSoapClient, IAsyncResult> beginInvoke,
									Action<RazlServiceSoapClient, IAsyncResult> endInvoke)
		{
			// Starts the call, polls it, and when cancelled aborts the client and skips the end
			// call, returning true. Failures may trigger a connector install or a guid rewrite
			// followed by one more run on the same client.
			var isCancelled = false;

			EventHandler cancelInvoke = (sender, args) => { isCancelled = true; };
			
			Func<RazlServiceSoapClient, bool> runWithAbort = delegate(RazlServiceSoapClient svc)
			{
				var result = beginInvoke(svc);

				// Polls every 50 ms; a cancel during a call taking 2 s is noticed within about one
				// sleep, after which Abort drops the connection.
				while (!result.IsCompleted)
				{
					Thread.Sleep(50); // WebChannelFactory<IRequestChannel>.Close hangs if a service call is still busy.
					if (isCancelled)
					{
						svc.Abort();
						break;
					}
				}
				// The end call runs only when not cancelled, so the caller's result variable keeps
				// its initial value on cancel.
				if (!isCancelled)
					endInvoke(svc, result);

				return isCancelled;
			};

			// We are cancellable, so setup a listener
			try
			{
				// Busy is raised before the client is built and cleared in the finally block, so
				// listeners always see a matching false even when the call throws.
				OnConnectorBusy(true);

				using (var svc = GetService())
				{
					// The call runs as the current Windows user unless the connection has credentials,
					// which GetService has put on the client.
					if (!HasCredentials)
						svc.ClientCredentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;

					try
					{
						// Subscribed just before the run and removed in finally, so a cancel
						// reaches only calls still in progress.
						_cancelled += cancelInvoke;
						return runWithAbort(svc);
					}
					catch (ProtocolException)
					{
						// Try installing the Connector, Installing the connector is a fairly expensive operation. So best to leave the cancellation thing in there.
						try
						{
							// A protocol error is taken as a missing or broken connector: the
							// files are reinstalled and the call runs once more; a second protocol
							// error is logged and rethrown as a plain exception carrying the inner
							// message when there is one.
							InstallConnector();
							return runWithAbort(svc);
						}
						catch (ProtocolException pe)
						{
							Utility.Log.Error("CallService Protocol Exception", pe);
							if (pe.InnerException != null)
								throw new Exception(pe.InnerException.Message, pe.InnerException);

							throw new Exception(pe.Message, pe);
						}
					}
					catch (Exception e)
					{
						// Template errors are rethrown at once, without the guid retry or logging.
						if (e.Message.Contains("Can't find template for item"))
						    throw;

						// The first InvalidAccessGuid failure rewrites the config and retries
						// once; later ones fall through to logging and rethrow.
						if (e.Message.Contains("InvalidAccessGuid") && !_accessGuidReset)
						{
							_accessGuidReset = true;
							// Our Access code got reset by a connector install, so reset it and try again
							SetAccessGuid();

							return runWithAbort(svc);
						}

						// Failures after a cancel are rethrown without being logged.
						if (!isCancelled)
							Utility.Log.Error("CallService Exception", e);

						throw;
					}
				}
			}
			finally
			{
				_cancelled -= cancelInvoke;
				OnConnectorBusy(false);
			}
		}

		/// <summary>
		/// Blocking counterpart of CallServiceAsync with the same install and guid retries, but it
		/// cannot be cancelled. A successful first call clears the guid-retry flag, and an
		/// exception from a retry propagates from inside the catch without logging.
		/// </summary>
		private void CallService(CallServiceDelegate callService)
		{
			try
			{
				OnConnectorBusy(true);

				using (var svc = GetService())
				{
					if (!HasCredentials)
						svc.ClientCredentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;

					try
					{
						callService(svc);
						_accessGuidReset = false;
					}
					catch (ProtocolException)
					{
						// Try installing the Connector, Installing the connector is a fairly expensive operation. So best to leave the cancellation thing in there.
						try
						{
							InstallConnector();
							callService(svc);
						}
						catch (ProtocolException pe)
						{
							Utility.Log.Error("CallService Protocol Exception", pe);
							if (pe.InnerException != null)
								throw new Exception(pe.InnerException.Message, pe.InnerException);
							else
								throw new Exception(pe.Message, pe);
						}
					}
					catch (Exception e)
					{
						if (e.Message.Contains("InvalidAccessGuid") && !_accessGuidReset)
						{
							_accessGuidReset = true;
							// Our Access code got reset by a connector install, so reset it and try again
							SetAccessGuid();
							callService(svc);
						}
						else
						{
							Utility.Log.Error("CallService Exception", e);
							throw;
						}
					}
				}
			}
			finally
			{
				OnConnectorBusy(false);
			}
		}

		private bool HasCredentials
		{
			// A credentials object with an empty user name counts as none, so the current Windows
			// user is used.
			get { return _credentials != null && !string.IsNullOrEmpty(_credentials.Username); }
		}

		private RazlServiceSoapClient GetService()
		{
			// The binding comes from Razl.exe.config beside this assembly, as the cmdlet module builds
			// it, so a host with a configuration of its own (PowerShell) gets the same one.
			var configPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Razl.exe.config");
			// The channel factory is built only to read the binding and address from the config
			// file; the client is then created from them.
			var channelFactory = new CustomConfigChannelFactory<RazlServiceSoapChannel>(configPath, new Uri(WebServerUrl + SERVICE_URL));
			var svc = new RazlServiceSoapClient(channelFactory.Endpoint.Binding, channelFactory.Endpoint.Address);
			// The configured binding must be a BasicHttpBinding, otherwise this cast throws
			// InvalidCastException.
			var binding = (BasicHttpBinding)svc.Endpoint.Binding;

			// For https the binding is switched to transport security with Windows credentials.
			// For http the configured binding is used unchanged, unless a user is given.
			if (WebServerUrl.ToLower().StartsWith("https"))
			{
				binding.Security.Mode = BasicHttpSecurityMode.Transport;
				binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
			}

			// Explicit credentials need a security mode that sends them: over http a None mode
			// becomes TransportCredentialOnly, while over https the Transport mode set above is
			// kept; either way Windows authentication carries the given user name and password.
			if (HasCredentials)
			{
				if (binding.Security.Mode == BasicHttpSecurityMode.None)
					binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
				binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
				svc.ClientCredentials.Windows.ClientCredential = new NetworkCredential(_credentials.Username, _credentials.Password);
			}

			return svc;
		}
		#endregion

		#region ScStatusProvider stuff
		public event StatusHandler StatusChange;

		protected void OnStatusChange(string message)
		{
			// Raised with the step text during installs and config writes so listeners can show
			// progress.
			if (StatusChange != null)
				StatusChange(this, new StatusEventArgs(message));
		}

		protected void OnCancelling(object sender, EventArgs e)
		{
			// Forwards a cancel to every CallServiceAsync call currently subscribed to _cancelled.
			var handler = _cancelled;

			if (handler != null)
				handler(sender, e);
		}
		#endregion
	}
}
