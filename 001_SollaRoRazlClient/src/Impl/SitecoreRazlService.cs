namespace SollaRo.RazlClient.Impl
{
    using SollaRo.RazlClient.Support;
    using SollaRo.RazlClient.Contracts;
    using SollaRo.RazlClient.Services;
    using SollaRo.RazlClient.Models;
    using FieldData = SollaRo.RazlClient.Services.FieldData;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.ServiceModel;
    using System.Threading;
    using System.Xml.Linq;

    public class SitecoreRazlService : ISitecoreRazlService, IDisposable
    {
        private const string TemplateMissing = "Can't find template for item";
        private const string SERVICE_FOLDER = "_CMP";
        private const string SERVICE_NAME = "RazlService.asmx";
        private const string SERVICE_URL = "/_CMP/RazlService.asmx";
        private const string SERVICE_STREAMING = "RazlStream.axd";
        private const string SERVICE_STREAM_URL = "/_CMP/RazlStream.axd";
        private const string DLL_NAME = "SollaRo.Razl.Service.dll";
        private const string DLL_DEPLOY_PATH = "bin/SollaRo.Razl.Service.dll";
        private const string PDB_NAME = "SollaRo.Razl.Service.pdb";
        private const string PDB_DEPLOY_PATH = "bin/SollaRo.Razl.Service.pdb";
        private const string WEB_CONFIG = "web.config";

        private EventHandler _cancelled;

        private bool _accessGuidReset = false;
        private IRazlServiceSupport _support = null;

        public Guid AccessGuid { get; set; }

        public string WebServerUrl { get; set; }

        public string WebServerRoot { get; set; }

        public IRazlCredentials Credentials { get; set; }

        private ConnectorStatus _cachedStatus = ConnectorStatus.NotInstalled;

        public SitecoreRazlService(IRazlServiceSupport support)
        {
            this._support = support;
        }

        public void OnCancelled()
        {
            if (this._cancelled != null) this._cancelled(this, new EventArgs());
        }

        public IEnumerable<DatabaseInfo> GetDatabases()
        {
            IEnumerable<DatabaseInfo> databases = null;

            if (CallServiceAsync(
                    svc => svc.BeginGetSitecoreDatabases(this.AccessGuid, null, null),
                    (svc, results) => databases = svc.EndGetSitecoreDatabases(results)))
            {
                // A cancelled call returns an empty list rather than null, so callers can
                // enumerate the result without a null check.
                return new DatabaseInfo[] { };
            }

            return databases;
        }

        /// <summary>
        /// Check the status of the connector.
        ///   The status is cached on the class in the variable _cachedStatus; once the connector
        ///   is ready the cached status is returned without contacting the server.
        ///   Otherwise the connector version is requested from the service. Failures are mapped
        ///   to a status: server not found, not installed, credentials needed, access denied,
        ///   deactivated or invalid access guid. The connector version is then compared with the
        ///   file version of the currently executing assembly, and the access guid is set again
        ///   when the connector reports that it is not valid.
        /// </summary>
        /// <returns>the status of the connector</returns>
        public ConnectorStatus GetConnectorStatus()
        {
            //bypass any tests once the connector is known to be ready
            if (this._cachedStatus == ConnectorStatus.Ready)
            {
                return this._cachedStatus;
            }

            this.CallService(delegate (RazlServiceSoapClient svc)
            {
                VersionInfo connectorVersion = null;

                try
                {
                    // Get the version of the connector
                    if (this.CallServiceAsync(
                            svc1 => svc1.BeginVersion(this.AccessGuid, null, null),
                            (svc1, result) => connectorVersion = svc1.EndVersion(result)))
                    {
                        this._cachedStatus = ConnectorStatus.Deactivated;
                        return;
                    }
                }
                catch (EndpointNotFoundException ex)
                {
                    //a web exception means the server itself can't be reached
                    if (ex.InnerException is WebException)
                    {
                        this._cachedStatus = ConnectorStatus.ServerNotFound;
                        return;
                    }
                    else
                    {
                        this._cachedStatus = ConnectorStatus.NotInstalled;
                        return;
                    }
                }
                catch (System.ServiceModel.Security.MessageSecurityException ex)
                {
                    //probable cause of this exception is an unauthorized user
                    if ((ex.InnerException as WebException)?.Response is HttpWebResponse response && response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        if (this.Credentials == null)
                        {
                            this._cachedStatus = ConnectorStatus.NeedCredentials;    
                        }
                        else 
                        {
                            this._cachedStatus = ConnectorStatus.AccessDenied;
                        }

                        return;
                    }
                    else 
                    {
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    // Server faults are recognised by text in the message, so these strings must
                    // match what the connector reports.
                    if (ex.Message.Contains("Service Deactivated"))
                    {
                        this._support.HandleServiceDeactivated();
                        this._cachedStatus = ConnectorStatus.Deactivated;
                        return;
                    }
                    else if (ex.Message.Contains("InvalidAccessGuid"))
                    {
                        this._cachedStatus = ConnectorStatus.InvalidAccessGuid;
                        return;
                    }
                    else
                    {
                        throw;
                    }
                }

                //Verify we are using the latest version of the razl connector code
                var razlServiceCallerVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

                var versionVerified = false;

                if (connectorVersion == null)
                {
                    this._cachedStatus = ConnectorStatus.Deactivated;
                    return;
                }

                if (connectorVersion.MajorVersion > razlServiceCallerVersion.FileMajorPart)
                {
                    versionVerified = true;
                }
                else if (connectorVersion.MajorVersion == razlServiceCallerVersion.FileMajorPart)
                {
                    if (connectorVersion.MinorVersion > razlServiceCallerVersion.FileMinorPart)
                    {
                        versionVerified = true;
                    }
                    else if (connectorVersion.MinorVersion == razlServiceCallerVersion.FileMinorPart)
                    {
                        if (connectorVersion.FileBuild > razlServiceCallerVersion.FileBuildPart)
                        {
                            versionVerified = true;
                        }
                        else if (connectorVersion.FileBuild == razlServiceCallerVersion.FileBuildPart && connectorVersion.FileRevision >= razlServiceCallerVersion.FilePrivatePart)
                        {
                            versionVerified = true;
                        }
                    }
                }

                if (!versionVerified)
                {
                    this._cachedStatus = ConnectorStatus.OldVersion;
                    return;
                }
                else
                {
                    // A current connector that reports a rejected guid gets a new guid written but
                    // is still reported Ready.
                    if (!connectorVersion.AccessGuidOk)
                    {
                        this._support.SetAccessGuid();
                    }
                }

                this._cachedStatus = ConnectorStatus.Ready;
            });

            return this._cachedStatus;
        }

        #region ISitecoreRazlService Members - Sitecore specific methods.

        /// <summary>
        /// Returns the details of all the specified items
        /// </summary>
        /// <param name="databaseName">the database the items are from</param>
        /// <param name="itemIds">the ids of the items</param>
        /// <param name="async">true to call the service asynchronously</param>
        /// <returns>The details of the items</returns>
        public ItemDetailsEx[] GetMultipleItemDetails(string databaseName, Guid[] itemIds, bool async = true)
        {
            ItemDetailsEx[] itemDetails = null;
            
            // The service takes its own list type, so the ids are copied into it; a null itemIds
            // array is not guarded here.
            var guids = new ArrayOfGuid();
            guids.AddRange(itemIds);

            if (async) {
                this.CallServiceAsync(
                    svc => svc.BeginGetMultipleItemDetails(this.AccessGuid, databaseName, guids, null, null),
                    (svc, result) => itemDetails = svc.EndGetMultipleItemDetails(result));
            }
            else {
                this.CallService(delegate (RazlServiceSoapClient svc)
                {
                    itemDetails = svc.GetMultipleItemDetails(this.AccessGuid, databaseName, guids);
                });
            }

            return itemDetails;
        }

        /// <summary>
        /// Saves the details of multiple items
        /// </summary>
        /// <param name="databaseName">the database the items are from</param>
        /// <param name="itemDetails">the details to set</param>
        public void SetMultipleItemDetails(string databaseName, ItemDetailsEx[] itemDetails)
        {
            this.CallServiceAsync(
                svc => svc.BeginSetMultipleItemDetails(this.AccessGuid, databaseName, itemDetails, null, null),
                (svc, result) => svc.EndSetMultipleItemDetails(result));
        }

        #endregion

        #region ISitecoreRazlService Members - Wrapper for standard RazlServiceSoapClient methods

        #region Query operations

        /// <summary>
        /// Get all the child items of a parent item
        /// </summary>
        /// <param name="databaseName"></param>
        /// <returns></returns>
        public IEnumerable<ItemProperties> GetItems(string databaseName, Guid parentId)
        {
            IEnumerable<ItemProperties> properties = null;

            if (this.CallServiceAsync(
                    svc => svc.BeginGetSitecoreItems(this.AccessGuid, databaseName, parentId, null, null),
                    (svc, results) => properties = svc.EndGetSitecoreItems(results)))
            {
                return new ItemProperties[] { };
            }

            return properties;
        }

        /// <summary>
        /// Get an item from Sitecore
        /// </summary>
        /// <param name="databaseName">the database to retrieve it from</param>
        /// <param name="itemId">the item id to retrieve</param>
        /// <returns>The item properties</returns>
        public ItemProperties GetItemProperties(string databaseName, Guid itemId)
        {
            ItemProperties properties = null;

            this.CallServiceAsync(
                svc => svc.BeginGetItemProperties(this.AccessGuid, databaseName, itemId, null, null),
                (svc, result) => properties = svc.EndGetItemProperties(result));

            return properties;
        }

        /// <summary>
        /// Get multiple items from Sitecore
        /// </summary>
        /// <param name="databaseName">the database to retrieve it from</param>
        /// <param name="itemIds">an array of Sitecore item IDs</param>
        /// <returns>An array of ItemProperty objects containing the item properties</returns>
        public IEnumerable<ItemProperties> GetMultipleItemProperties(string databaseName, Guid[] itemIds)
        {
            IEnumerable<ItemProperties> properties = null;

            var itemIdArray = new ArrayOfGuid();
            itemIdArray.AddRange(itemIds);

            if (this.CallServiceAsync(
                    svc => svc.BeginGetMultipleItemProperties(this.AccessGuid, databaseName, itemIdArray, null, null),
                    (svc, results) => properties = svc.EndGetMultipleItemProperties(results)))
            {
                return new ItemProperties[] { };
            }

            return properties;
        }

        /// <summary>
        /// Searches Sitecore for items in a database
        /// </summary>
        /// <param name="databaseName">the database to search</param>
        /// <param name="searchText">the text to search</param>
        /// <returns></returns>
        public IEnumerable<ItemProperties> SearchSitecoreDatabase(string databaseName, string searchText)
        {
            IEnumerable<ItemProperties> properties = null;

            if (this.CallServiceAsync(
                    svc => svc.BeginSearchSitecoreDatabase(this.AccessGuid, databaseName, searchText, null, null),
                    (svc, results) => properties = svc.EndSearchSitecoreDatabase(results)))
            {
                return new ItemProperties[] { };
            }

            return properties;
        }

        public IEnumerable<ItemProperties> GetReferencedItems(string databaseName, Guid itemId)
        {
            IEnumerable<ItemProperties> referencedItems = null;

            if (this.CallServiceAsync(
                    svc => svc.BeginGetReferencedItems(this.AccessGuid, databaseName, itemId, null, null),
                    (svc, result) => referencedItems = svc.EndGetReferencedItems(result)))
            {
                return new ItemProperties[] { };
            }

            return referencedItems;
        }

        public IEnumerable<ItemProperties> GetReferredItems(string databaseName, Guid itemId)
        {
            IEnumerable<ItemProperties> referredItems = null;

            if (this.CallServiceAsync(
                    svc => svc.BeginGetReferredItems(this.AccessGuid, databaseName, itemId, null, null),
                    (svc, result) => referredItems = svc.EndGetReferredItems(result)))
            {
                return new ItemProperties[] { };
            }

            return referredItems;
        }

        /// <summary>
        /// Returns the details of the specified item
        /// </summary>
        /// <param name="databaseName">the database the item is from</param>
        /// <param name="itemId">the id of the item</param>
        /// <param name="async">true to call the service asynchronously</param>
        /// <returns>The details of the item</returns>
        public ItemDetails GetItemDetails(string databaseName, Guid itemId, bool async = true)
        {
            ItemDetails itemDetails = null;

            if (async) {
                this.CallServiceAsync(
                    svc => svc.BeginGetItemDetails(this.AccessGuid, databaseName, itemId, null, null),
                    (svc, result) => itemDetails = svc.EndGetItemDetails(result));

            }
            else {
                this.CallService(delegate (RazlServiceSoapClient svc)
                {
                    itemDetails = svc.GetItemDetails(this.AccessGuid, databaseName, itemId);
                });
            }

            return itemDetails;
        }
        #endregion

        #region Updates

        /// <summary>
        /// Saves itemdetails for an item 
        /// </summary>
        /// <param name="databaseName">the database the item is from</param>
        /// <param name="itemId">the item</param>
        /// <param name="itemDetails">the details to set</param>
        public void SetItemDetails(string databaseName, Guid itemId, ItemDetails itemDetails)
        {
            this.CallServiceAsync(
                svc => svc.BeginSetItemDetails(this.AccessGuid, databaseName, itemId, itemDetails, null, null),
                (svc, result) => svc.EndSetItemDetails(result));
        }

        public void RemoveItem(string databaseName, Guid itemId, bool recycle)
        {
            this.CallServiceAsync(
                svc => svc.BeginRemoveItem(this.AccessGuid, databaseName, itemId, recycle, null, null),
                (svc, result) => svc.EndRemoveItem(result));
        }

        /// <summary>
        /// Set the value for a specified field on an item
        /// </summary>
        /// <param name="databaseName">the database the item is from</param>
        /// <param name="itemId">the item</param>
        /// <param name="fieldId">the id of the field</param>
        /// <param name="languageId">the language of the field</param>
        /// <param name="versionNum">the version of the item</param>
        /// <param name="fieldData">the field value</param>
        public void SetField(string databaseName, Guid itemId, Guid fieldId, string languageId, int? versionNum, FieldData fieldData)
        {
            this.CallServiceAsync(
                svc => svc.BeginSetField(this.AccessGuid, databaseName, itemId, fieldId, languageId, versionNum, fieldData, null, null),
                (svc, result) => svc.EndSetField(result));
        }

        public FieldData GetField(string databaseName, Guid itemId, Guid fieldId, string languageId, int? versionNum)
        {
            FieldData retVal = null;

            this.CallServiceAsync(
                svc => svc.BeginGetField(this.AccessGuid, databaseName, itemId, fieldId, languageId, versionNum, null, null),
                (svc, result) => retVal = svc.EndGetField(result));

            return retVal;
        }

        public void ChangeTemplate(string databaseName, Guid itemId, Guid newTemplateId)
        {
            this.CallServiceAsync(
                svc => svc.BeginChangeTemplate(this.AccessGuid, databaseName, itemId, newTemplateId, null, null),
                (svc, result) => svc.EndChangeTemplate(result));
        }

        #endregion

        #region HTTP

        public HttpWebRequest GetBlobRequest(string databaseName, Guid itemId, Guid fieldId, int version, string languageId)
        {
            // The access guid travels in the query string because the stream handler is reached by
            // plain HTTP rather than through the SOAP client.
            var newRequest = WebRequest.Create("{0}{1}?database={2}&itemId={3}&fieldId={4}&accessGuid={5}&versionNumber={6}&language={7}".Formatted(WebServerUrl, SERVICE_STREAM_URL, databaseName, itemId, fieldId, this.AccessGuid, version, languageId));

            if (this.Credentials != null)
            {
                newRequest.Credentials = new NetworkCredential(this.Credentials.Username, this.Credentials.Password);
            }

            return (HttpWebRequest)newRequest;
        }

        public HttpWebRequest SetBlobRequest(string databaseName, Guid itemId, Guid fieldId, Guid blobId, int version, string languageId)
        {
            HttpWebRequest newRequest = (HttpWebRequest)WebRequest.Create("{0}{1}?upload=true&database={2}&itemId={3}&fieldId={4}&blobId={5}&accessGuid={6}&versionNumber={7}&language={8}".Formatted(WebServerUrl, SERVICE_STREAM_URL, databaseName, itemId, fieldId, blobId, this.AccessGuid, version, languageId));
            newRequest.Method = "POST";
            // Write buffering is off so large uploads stream straight to the server instead of
            // being held in memory; the caller must therefore set the content length before
            // writing.
            newRequest.AllowWriteStreamBuffering = false;
            
            if (this.Credentials != null)
            {
                newRequest.Credentials = new NetworkCredential(this.Credentials.Username, this.Credentials.Password);
            }

            return newRequest;
        }

        #endregion

        #region Client operations

        public void CacheClear(string databaseName)
        {
            this.CallServiceAsync(
                svc => svc.BeginCacheClear(this.AccessGuid, databaseName, null, null),
                (svc, result) => svc.EndCacheClear(result));
        }

        public void MoveItem(string databaseName, Guid itemId, Guid newParentId)
        {
            this.CallServiceAsync(
                svc => svc.BeginMoveItem(this.AccessGuid, databaseName, itemId, newParentId, null, null),
                (svc, result) => svc.EndMoveItem(result));
        }

        public void SetFields(string databaseName, Guid itemId, string languageId, int? versionNum, FieldData[] fieldData)
        {
            this.CallServiceAsync(
                svc => svc.BeginSetFields(this.AccessGuid, databaseName, itemId, languageId, versionNum, fieldData, null, null),
                (svc, result) => svc.EndSetFields(result));
        }

        public FieldData[] GetFields(string databaseName, Guid itemId, string languageId, int? versionNum)
        {
            FieldData[] retVal = null;

            this.CallServiceAsync(
                svc => svc.BeginGetFields(this.AccessGuid, databaseName, itemId, languageId, versionNum, null, null),
                (svc, result) => retVal = svc.EndGetFields(result));

            return retVal;
        }

        public void RemoveConnector()
        {
            // Marked not installed first, so the next status check asks the server again even if
            // the deletes below fail partway.
            this._cachedStatus = ConnectorStatus.NotInstalled;

            try
            {
                if (!string.IsNullOrEmpty(this.WebServerRoot))
                {
                    File.Delete(Path.Combine(this.WebServerRoot, DLL_DEPLOY_PATH));
                }
            }
            catch (Exception)
            {
                //doesn't matter if any of the following deletes fail
                //while still not delete everything, most data should be gone
            }

            //delete everything in the _CMP folder
            try
            {
                if (!string.IsNullOrEmpty(this.WebServerRoot))
                {
                    Directory.Delete(Path.Combine(this.WebServerRoot, SERVICE_FOLDER), true);
                }
            }
            catch (Exception)
            {
                //doesn't matter if any of the following deletes fail
                //while still not delete everything, most data should be gone
            }
        }

        public void InstallConnector(ICancelTracker cancelTracker)
        {
            // The cached status is reset, so the next GetConnectorStatus asks the newly installed
            // connector.
            this._cachedStatus = ConnectorStatus.NotInstalled;

            this._support.OnStatusChange(Strings.STATUS_Connection_InstallingConnector);

            if (!Directory.Exists(this.WebServerRoot)) throw new FileNotFoundException("Can't install connector. The web root can't be found", this.WebServerRoot);

            //lets grab the current path of the loaded dll so that we can find the source files
            //this allows us to work when installed via 'all users' or as self contained app by a user
            string currentDll = Assembly.GetExecutingAssembly().Location;
            string sourcePath = Path.GetDirectoryName(currentDll);

            // Cancellation is checked between steps, so a cancel can leave the assembly copied
            // without the service file or its config.
            if (cancelTracker.IsCancelled) return;

            // The assembly goes into the site's bin folder while the service and its config go
            // into the _CMP folder.
            CopyFile(Path.Combine(sourcePath, DLL_NAME), Path.Combine(this.WebServerRoot, DLL_DEPLOY_PATH));
            if (cancelTracker.IsCancelled) return;

            string serviceFolder = Path.Combine(this.WebServerRoot, SERVICE_FOLDER);
            if (!Directory.Exists(serviceFolder))
            {
                Directory.CreateDirectory(serviceFolder);
            }
            if (cancelTracker.IsCancelled) return;

            CopyFile(Path.Combine(sourcePath, SERVICE_NAME), Path.Combine(serviceFolder, SERVICE_NAME));
            
            SetAccessGuid(cancelTracker);
        }

        public void SetAccessGuid(ICancelTracker cancelTracker)
        {
            this._support.OnStatusChange(Strings.STATUS_Connection_SettingAccessGuid);

            if (string.IsNullOrEmpty(this.WebServerRoot)) return;

            if (Directory.Exists(this.WebServerRoot))
            {
                string configPath = Path.Combine(this.WebServerRoot, SERVICE_FOLDER);

                //create the config file for the service
                if (cancelTracker.IsCancelled) return;

                // The config is always rewritten, replacing any guid left from an earlier install;
                // the _CMP folder must already exist or this throws.
                using (StreamWriter sw = File.CreateText(Path.Combine(configPath, WEB_CONFIG)))
                {
                    this.CreateConnectorConfig(sw);
                }
            }
        }

        private void CreateConnectorConfig(StreamWriter sw)
        {
            sw.WriteLine(Strings.Razl_ConnectorConfig, this.AccessGuid);
        }

        public string GetHistory(string database, DateTime to, DateTime? from, int historyEnginePeriod)
        {
            string itemsXml = null;

            if (CallServiceAsync(
                    svc => svc.BeginGetHistory(this.AccessGuid, database, historyEnginePeriod, to.ToUniversalTime(), from?.ToUniversalTime(), null, null),
                    (svc, result) => itemsXml = svc.EndGetHistory(result)))
            {
                // Null here means cancelled; a completed call returns the XML string from the
                // server.
                return null;
            }

            return itemsXml;
        }

        public ServerInformation GetServerInformation()
        {
            ServerInformation retVal = null;

            this.CallServiceAsync(
                svc => svc.BeginGetServerInformation(this.AccessGuid, null, null),
                (svc, result) => retVal = svc.EndGetServerInformation(result));

            return retVal;
        }


        /// <summary>
        /// GetItemPathIds - returns an array of id's representing the path of an item. (Root ItemID to containing parent ItemID)
        /// </summary>
        /// <param name="databaseName">the database name</param>
        /// <param name="itemId">the id of the item</param>
        /// <returns></returns>
        public Guid[] GetItemPathIds(string databaseName, Guid itemId)
        {
            Guid[] retVal = null;

            CallService(delegate (RazlServiceSoapClient svc)
            {
                var item = svc.GetItemPathIds(this.AccessGuid, databaseName, itemId);

                if (item == null)
                {
                    retVal = null;
                    return;
                }

                retVal = item.ToArray();
            });

            return retVal;
        }

        public IEnumerable<AncestorPair> GetAncestors(string database, Guid id, string path)
        {
            string itemsXml = null;

            if (this.CallServiceAsync(
                    svc => svc.BeginGetAncestors(this.AccessGuid, database, id, path, null, null),
                    (svc, results) => itemsXml = svc.EndGetAncestors(results)))
            {
                // Null signals a cancelled call, unlike the other list queries, which return an
                // empty array.
                return null;
            }

            var items = new List<AncestorPair>();

            // Expects a root "items" element holding "item" elements with id and path attributes;
            // a missing root throws a null reference.
            var ancestorXml = XDocument.Parse(itemsXml);
            var itemsElement = ancestorXml.Element("items");

            foreach (var element in itemsElement.Elements("item"))
            {
                var item = new AncestorPair();
                Guid id1;

                // An id that fails to parse leaves the pair with an empty Guid instead of skipping
                // the element.
                element.AttributeString("id").TryGuidParse(out id1);

                item.Path = element.AttributeString("path");
                item.Id = id1;

                items.Add(item);
            }

            return items;
        }
        #endregion

        #endregion

        private void CopyFile(string source, string target)
        {
            if (File.Exists(target))
            {
                // Clearing attributes lets a read-only file left on the server be overwritten by
                // the copy.
                File.SetAttributes(target, FileAttributes.Normal);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target));

            File.Copy(source, target, true);
        }

        private delegate void CallServiceDelegate(RazlServiceSoapClient svc);

        /// <summary>
        /// Synchronous counterpart of CallServiceAsync with the same install-and-retry and single
        /// access-guid reset, but no cancellation. Busy state is raised for the whole call and
        /// always cleared in the finally block.
        /// </summary>
        private void CallService(CallServiceDelegate callService)
        {
            try
            {
                this._support.OnConnectorBusy(true);

                using (var svc = this.GetService())
                {
                    try
                    {
                        callService(svc);

                        //we are synced, and the accessGuid must be working fine
                        this._accessGuidReset = false;
                    }
                    catch (ProtocolException)
                    {
                        //looks like our connector isn't installed. lets install it
                        try
                        {
                            this._support.InstallConnector();
                            callService(svc);
                        }
                        catch (ProtocolException ex2)
                        {
                            //the web service can't be found? the credentials don't have the right access?
                            this._support.LogError("CallService Protocol Exception", ex2);

                            if (ex2.InnerException != null)
                            {
                                throw new Exception(ex2.InnerException.Message, ex2.InnerException);
                            }

                            throw new Exception(ex2.Message, ex2);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The retry inside this catch is not itself guarded, so an exception from
                        // the repeated call propagates to the caller unlogged.
                        if (ex.Message.Contains("InvalidAccessGuid") && !this._accessGuidReset)
                        {
                            this._accessGuidReset = true;
                            this._support.SetAccessGuid();
                            callService(svc);
                        }
                        else
                        {
                            this._support.LogError("CallService Exception", ex);
                            throw;
                        }
                    }
                }
            }
            finally
            {
                this._support.OnConnectorBusy(false);
            }
        }

        /// <summary>
        /// Runs one Begin/End pair on a fresh client, polling every 50 ms so a cancel raised
        /// through OnCancelled can abort it. Returns true only when the call was cancelled; callers
        /// treat true as "no result" and return an empty array or null instead of the unset value.
        /// A false return means End ran and any result it assigned is in place.
        /// </summary>
        private bool CallServiceAsync(
            Func<RazlServiceSoapClient, IAsyncResult> beginInvoke,
            Action<RazlServiceSoapClient, IAsyncResult> endInvoke)
        {
            bool isCancelled = false;

            //method to flag the call as cancelled when a cancel event is raised
            EventHandler callback = (sender, args) => isCancelled = true;

            //asynchronous service method invocation wrapper
            Func<RazlServiceSoapClient, bool> invoke = (svc) =>
            {
                // On a cancel the loop leaves without calling End, so the client is aborted rather
                // than closed; any fault the server raised for that call is never surfaced.
                var result = beginInvoke(svc);
                //wait for the result and respect the cancel tracker
                while (!result.IsCompleted)
                {
                    Thread.Sleep(50);
                    if (isCancelled)
                    {
                        //cancel the service call abruptly.  the stream is still open however and closed
                        //unexpectedly will cause the service to throw an exception on close. 
                        svc.Abort();
                        break;
                    }
                }

                //don't allow the end method to throw exceptions after a cancel
                if (!isCancelled)
                {
                    // End is where service faults are rethrown on this thread, which is why the
                    // catch blocks below see them even though the call began asynchronously.
                    endInvoke(svc, result);
                }

                return isCancelled;
            };

            try
            {
                this._support.OnConnectorBusy(true);

                using (var svc = this.GetService())
                {
                    //call the service method, but retry if a protocol exception occurs
                    try
                    {
                        //hook up a callback to handle cancel events
                        this._cancelled += callback;

                        return invoke(svc);
                    }
                    catch (ProtocolException)
                    {
                        //looks like our connector isn't installed. lets install it and try again
                        try
                        {
                            // A protocol fault is taken to mean the connector is absent, so it is
                            // installed and the same client tried once more; a second protocol
                            // fault is logged and rethrown as a plain Exception carrying the inner
                            // message when there is one.
                            this._support.InstallConnector();
                            return invoke(svc);
                        }
                        catch (ProtocolException ex)
                        {
                            //still having some problems, the service cannot be connected to
                            this._support.LogError("CallService Protocol Exception", ex);

                            if (ex.InnerException != null)
                            {
                                throw new Exception(ex.InnerException.Message, ex.InnerException);
                            }

                            throw new Exception(ex.Message, ex);
                        }
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException)
                    {
                        // Security faults pass straight through so GetConnectorStatus can map an
                        // HTTP 401 to NeedCredentials or AccessDenied instead of the generic
                        // handler logging it.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // A missing template is an expected item-level error for the caller, so it
                        // is rethrown before the access-guid retry and without logging.
                        if (ex.Message.Contains(TemplateMissing))
                        {
                            throw;
                        }

                        // Only one guid reset is tried until a later call succeeds and clears the
                        // flag, so a server that keeps rejecting the guid fails on the second
                        // attempt instead of looping.
                        if (ex.Message.Contains("InvalidAccessGuid") && !this._accessGuidReset)
                        {
                            //unfortunate case where the servers accessGuid has gotten reset. reset and try again
                            this._accessGuidReset = true;
                            this._support.SetAccessGuid();
                            return invoke(svc);
                        }
                        else
                        {
                            //just log and report the error
                            if (!isCancelled)
                            {
                                this._support.LogError("CallService Exception", ex);
                            }
                            throw;
                        }
                    }
                }
            }
            finally
            {
                //always remove the callback when finished
                this._cancelled -= callback;

                this._support.OnConnectorBusy(false);
            }
        }

        /// <summary>
        /// Each call builds a new client from the binding in the application config next to the
        /// executable, pointed at the connector URL.
        /// </summary>
        private RazlServiceSoapClient GetService()
        {
            string sourcePath = Assembly.GetExecutingAssembly().Location;
            sourcePath = Path.Combine(Path.GetDirectoryName(sourcePath), "Razl.exe");

            var channelFactory = new CustomConfigChannelFactory<RazlServiceSoapChannel>(
                "{0}.config".Formatted(sourcePath),
                new Uri((this.WebServerUrl + SERVICE_URL).Formatted()));

            var service = new RazlServiceSoapClient(channelFactory.Endpoint.Binding, channelFactory.Endpoint.Address);

            var binding = service.Endpoint.Binding as BasicHttpBinding;

            // HTTPS uses transport security; plain HTTP still sends credentials at the transport
            // level without encrypting the message.
            if (this.WebServerUrl.ToLower().StartsWith("https")) // SET SECURITY IF WEB SERVER URL WE ARE CONTACTING USES SSL
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }
            else
            {
                binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
            }

            // Explicit credentials are used only when a username is given; otherwise the current
            // Windows identity is sent.
            if (this.Credentials != null && !(string.IsNullOrEmpty(this.Credentials.Username)))
            {
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
                binding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
                service.ClientCredentials.Windows.ClientCredential = new NetworkCredential(Credentials.Username, Credentials.Password);
            }
            else
            {
                service.ClientCredentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;
            }

            return service;
        }
        #region IDisposable methods

        private bool disposed;

        /// <summary>
        /// No resources are held, so disposing only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed) return;

            this.disposed = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
