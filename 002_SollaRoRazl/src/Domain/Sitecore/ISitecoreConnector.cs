/*
 * Declares the contract for a connector to a remote content server, along with its busy-event
 * delegate and a status enum. InitConnector alone takes the server URL, web root, access Guid and
 * read-only flag. The other members identify data only by database name and item Guid. Through
 * IStatusReporter the connector also inherits StatusChange, so it exposes two events. Batch
 * members take Guid or ItemDetailsEx arrays in place of the single-item forms.
 */
using System;
using System.Net;
using System.Collections.Generic;
using SollaRo.Razl.Models;
using SollaRo.RazlClient.Contracts;
using SollaRo.Razl.ViewModel;
using SollaRo.Razl.Services;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.Domain.Sitecore
{
	public delegate void ConnectorBusyEventHandler(object sender, ConnectorBusyEventArgs e);

	/// <summary>
	/// Ready is the first member and so has value zero, which makes it the default of an unassigned
	/// ConnectorStatus.
	/// </summary>
	public enum ConnectorStatus
	{
		Ready,
		NotInstalled,
		OldVersion,
		InvalidAccessGuid,
		Deactivated
	}

	public interface ISitecoreConnector : IStatusReporter
	{
		event ConnectorBusyEventHandler ConnectorBusy;
        void InitConnector(string webServerUrl, string webServerRoot, Guid accessGuid, bool isReadOnly);
        /// <summary>
        /// As above, calling the server with the given user where one is given.
        /// </summary>
        void InitConnector(string webServerUrl, string webServerRoot, Guid accessGuid, bool isReadOnly, IRazlCredentials credentials);
        void InstallConnector();
		void RemoveConnector();
		ConnectorStatus GetConnectorStatus();
		IEnumerable<DatabaseInfo> GetDatabases();
		/// <summary>
		/// async defaults to true here and in GetMultipleItemDetails, so omitting it selects that
		/// mode.
		/// </summary>
		ItemDetails GetItemDetails(string databaseName, Guid itemId, bool async = true);
		ItemDetailsEx[] GetMultipleItemDetails(string databaseName, Guid[] itemIds, bool async = true);
		IEnumerable<ItemProperties> GetItems(string databaseName, Guid parentId);
		/// <summary>
		/// to comes before from and is required, while from may be null.
		/// </summary>
		IEnumerable<IHistoryChangeDetail> GetHistory(string database, DateTime to, DateTime? from);
		IEnumerable<AncestorPair> GetAncestors(string databaseName, Guid id, string path);
		Guid AccessGuid{get;}
		void SetItemDetails(string databaseName, Guid itemId, ItemDetails itemDetails);
		void SetMultipleItemDetails(string databaseName, ItemDetailsEx[] itemDetails);
        void RemoveItem(string databaseName, Guid itemId, bool recycle);
        Guid[] GetItemPathIds(string databaseName, Guid itemId);

        /// <summary>
        /// versionNum is a nullable int in the field methods, whereas the blob request methods take
        /// a plain int version.
        /// </summary>
        void SetField(string databaseName, Guid itemId, Guid fieldId, string languageId, int? versionNum, FieldData fieldData);
        void SetFields(string databaseName, Guid itemId, string languageId, int? versionNum, FieldData[] fieldData);
		void ChangeTemplate(string databaseName, Guid itemId, Guid propertyValue);

        FieldData GetField(string databaseName, Guid itemId, Guid fieldId, string languageId, int? versionNum);
        FieldData[] GetFields(string databaseName, Guid itemId, string languageId, int? versionNum);
        void CreateConnectorInstallFiles(string installFilePath);
		IEnumerable<SitecoreItemPair> GetReferencedItems(string databaseName, Guid itemId, Side side);
		IEnumerable<SitecoreItemPair> GetReferredItems(string databaseName, Guid itemId, Side side);

        ServerInformation GetServerInformation();
        /// <summary>
        /// Both blob methods return an HttpWebRequest rather than data, so the caller must send it
        /// and handle the body itself.
        /// </summary>
        HttpWebRequest GetBlobRequest(string databaseName, Guid itemId, Guid fieldId, int version, string languageId);
        HttpWebRequest SetBlobRequest(string databaseName, Guid itemId, Guid fieldId, Guid blobId, int version, string languageId);

		void CacheClear(string database);
		ItemProperties GetItemProperties(string databaseName, Guid itemId);
        void MoveItem(string databaseName, Guid itemId, Guid newParentId);

        /// <summary>
        /// ReadOnlyConnection has a setter, so the flag passed to InitConnector can be changed
        /// afterwards.
        /// </summary>
        bool ReadOnlyConnection { get; set; }

        IEnumerable<ItemProperties> GetMultipleItemProperties(string databaseName, Guid[] itemIds);

        IEnumerable<ItemProperties> SearchSitecoreDatabase(string databaseName, string searchText);
    }
}
