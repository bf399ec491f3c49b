/*
 * Declares the client-side service for one remote connector. Connection settings (URL, root,
 * access GUID and credentials) are set as properties. Methods then read, write, move, search and
 * remove items and fields in a named database. Bulk variants take arrays of item IDs or details,
 * so one call covers many items. The interface extends IDisposable, so owners should dispose it
 * when finished.
 */
using SollaRo.RazlClient.Models;
using SollaRo.RazlClient.Services;
using FieldData = SollaRo.RazlClient.Services.FieldData;
using System;
using System.Collections.Generic;
using System.Net;

namespace SollaRo.RazlClient.Contracts
{
    public interface ISitecoreRazlService : IDisposable
    {
        Guid AccessGuid { get; set; }
        string WebServerUrl { get; set; }
        string WebServerRoot { get; set; }
        IRazlCredentials Credentials { get; set; }
        void OnCancelled();
        IEnumerable<DatabaseInfo> GetDatabases();
        ConnectorStatus GetConnectorStatus();
        ItemDetailsEx[] GetMultipleItemDetails(string databaseName, Guid[] itemIds, bool async = true);
        IEnumerable<ItemProperties> GetItems(string databaseName, Guid parentId);
        ItemProperties GetItemProperties(string databaseName, Guid itemId);
        IEnumerable<ItemProperties> GetMultipleItemProperties(string databaseName, Guid[] itemIds);
        void SetMultipleItemDetails(string databaseName, ItemDetailsEx[] itemDetails);
        IEnumerable<ItemProperties> SearchSitecoreDatabase(string databaseName, string searchText);
        IEnumerable<ItemProperties> GetReferencedItems(string databaseName, Guid itemId);
        IEnumerable<ItemProperties> GetReferredItems(string databaseName, Guid itemId);
        ItemDetails GetItemDetails(string databaseName, Guid itemId, bool async = true);
        void SetItemDetails(string databaseName, Guid itemId, ItemDetails itemDetails);
        void RemoveItem(string databaseName, Guid itemId, bool recycle);
        void SetField(string databaseName, Guid itemId, Guid fieldId, string languageId, int? versionNum, FieldData fieldData);
        FieldData GetField(string databaseName, Guid itemId, Guid fieldId, string languageId, int? versionNum);
        void SetFields(string databaseName, Guid itemId, string languageId, int? versionNum, FieldData[] fieldData);
        FieldData[] GetFields(string databaseName, Guid itemId, string languageId, int? versionNum);
        void ChangeTemplate(string databaseName, Guid itemId, Guid newTemplateId);
        /// <summary>
        /// Returns a prepared HttpWebRequest rather than the blob content, so the caller sends it
        /// and handles the response.
        /// </summary>
        HttpWebRequest GetBlobRequest(string databaseName, Guid itemId, Guid fieldId, int version, string languageId);
        /// <summary>
        /// Addresses the blob by item, field, version and language as GetBlobRequest does, plus the
        /// ID of the blob to write.
        /// </summary>
        HttpWebRequest SetBlobRequest(string databaseName, Guid itemId, Guid fieldId, Guid blobId, int version, string languageId);
        void CacheClear(string databaseName);
        void MoveItem(string databaseName, Guid itemId, Guid newParentId);
        void RemoveConnector();
        /// <summary>
        /// Both take an ICancelTracker, whose IsCancelled flag is the only stopping signal these
        /// signatures provide.
        /// </summary>
        void InstallConnector(ICancelTracker cancelTracker);
        void SetAccessGuid(ICancelTracker cancelTracker);
        /// <summary>
        /// A null "from" leaves the range open; the result is a string for the caller to parse.
        /// </summary>
        string GetHistory(string database, DateTime to, DateTime? from, int historyEnginePeriod);
        ServerInformation GetServerInformation();
        Guid[] GetItemPathIds(string databaseName, Guid itemId);
        IEnumerable<AncestorPair> GetAncestors(string database, Guid id, string path);
    }
}
