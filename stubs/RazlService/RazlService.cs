// Stand-in for the connector web service (RazlService.asmx) that runs inside the content server:
// the 24 operations of the module's RazlServiceSoap contract, over the in-memory ContentStore.
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Linq;
using SollaRo.RazlClient.Services;

namespace SollaRo.Razl.Service
{
    /// <summary>
    /// RazlServiceSoap as the server side dispatches it: the same actions, wrapper elements and
    /// data types as the module's message contracts, written as plain parameters.
    /// </summary>
    [ServiceContract(Namespace = "http://melmeto.com/", Name = "RazlServiceSoap")]
    public interface IRazlService
    {
        [OperationContract(Action = "http://melmeto.com/Version")] VersionInfo Version(Guid accessGuid);
        [OperationContract(Action = "http://melmeto.com/GetSitecoreDatabases")] DatabaseInfo[] GetSitecoreDatabases(Guid accessGuid);
        [OperationContract(Action = "http://melmeto.com/GetSitecoreItems")] ItemProperties[] GetSitecoreItems(Guid accessGuid, string database, Guid parentId);
        [OperationContract(Action = "http://melmeto.com/GetReferencedItems")] ItemProperties[] GetReferencedItems(Guid accessGuid, string database, Guid itemId);
        [OperationContract(Action = "http://melmeto.com/GetReferredItems")] ItemProperties[] GetReferredItems(Guid accessGuid, string database, Guid itemId);
        [OperationContract(Action = "http://melmeto.com/MoveItem")] void MoveItem(Guid accessGuid, string database, Guid itemId, Guid newParentId);
        [OperationContract(Action = "http://melmeto.com/GetServerInformation")] ServerInformation GetServerInformation(Guid accessGuid);
        [OperationContract(Action = "http://melmeto.com/GetMultipleItemProperties")] ItemProperties[] GetMultipleItemProperties(Guid accessGuid, string database, ArrayOfGuid itemIds);
        [OperationContract(Action = "http://melmeto.com/GetItemProperties")] ItemProperties GetItemProperties(Guid accessGuid, string database, Guid itemId);
        [OperationContract(Action = "http://melmeto.com/GetItemDetails")] ItemDetails GetItemDetails(Guid accessGuid, string database, Guid itemId);
        [OperationContract(Action = "http://melmeto.com/GetMultipleItemDetails")] ItemDetailsEx[] GetMultipleItemDetails(Guid accessGuid, string database, ArrayOfGuid itemIds);
        [OperationContract(Action = "http://melmeto.com/RemoveItem")] void RemoveItem(Guid accessGuid, string database, Guid itemId, bool recycle);
        [OperationContract(Action = "http://melmeto.com/SetItemDetails")] void SetItemDetails(Guid accessGuid, string database, Guid itemId, ItemDetails itemDetails);
        [OperationContract(Action = "http://melmeto.com/SetMultipleItemDetails")] void SetMultipleItemDetails(Guid accessGuid, string database, ItemDetailsEx[] itemsDetails);
        [OperationContract(Action = "http://melmeto.com/GetItemPathIds")] ArrayOfGuid GetItemPathIds(Guid accessGuid, string database, Guid itemId);
        [OperationContract(Action = "http://melmeto.com/SetField")] void SetField(Guid accessGuid, string database, Guid itemId, Guid fieldId, string languageId, int? versionNum, FieldData fieldData);
        [OperationContract(Action = "http://melmeto.com/SetFields")] void SetFields(Guid accessGuid, string database, Guid itemId, string languageId, int? versionNum, FieldData[] fields);
        [OperationContract(Action = "http://melmeto.com/GetField")] FieldData GetField(Guid accessGuid, string database, Guid itemId, Guid fieldId, string languageId, int? versionNum);
        [OperationContract(Action = "http://melmeto.com/GetFields")] FieldData[] GetFields(Guid accessGuid, string database, Guid itemId, string languageId, int? versionNum);
        [OperationContract(Action = "http://melmeto.com/ChangeTemplate")] void ChangeTemplate(Guid accessGuid, string database, Guid itemId, Guid newTemplateId);
        [OperationContract(Action = "http://melmeto.com/GetHistory")] string GetHistory(Guid accessGuid, string database, int period, DateTime to, DateTime? from);
        [OperationContract(Action = "http://melmeto.com/GetAncestors")] string GetAncestors(Guid accessGuid, string database, Guid id, string path);
        [OperationContract(Action = "http://melmeto.com/SearchSitecoreDatabase")] ItemProperties[] SearchSitecoreDatabase(Guid accessGuid, string databaseName, string searchText);
        [OperationContract(Action = "http://melmeto.com/CacheClear")] void CacheClear(Guid accessGuid, string database);
    }

    public class RazlService : IRazlService
    {
        private readonly ContentStore _store;
        private readonly ConnectorFolder _folder;

        public RazlService(ContentStore store, ConnectorFolder folder)
        {
            _store = store;
            _folder = folder;
        }

        /// <summary>Runs a call under the store's lock, after checking its access guid.</summary>
        private T Call<T>(Guid accessGuid, Func<T> call)
        {
            if (_folder.AccessGuid() != accessGuid) throw new FaultException("InvalidAccessGuid");
            lock (_store.Lock) return call();
        }

        private void Call(Guid accessGuid, Action call) => Call(accessGuid, () => { call(); return true; });

        private StoredItem Existing(string database, Guid id) =>
            _store.Find(database, id) ?? throw new FaultException("Item " + id + " not found in " + database);

        private ItemProperties[] Properties(string database, IEnumerable<StoredItem> items) =>
            items.Select(i => _store.Properties(database, i)).ToArray();

        private IEnumerable<StoredItem> Found(string database, ArrayOfGuid ids) =>
            (ids ?? new ArrayOfGuid()).Select(id => _store.Find(database, id)).Where(i => i != null);

        /// <summary>A guid other than the configured one faults; while none is configured, AccessGuidOk is false.</summary>
        public VersionInfo Version(Guid accessGuid)
        {
            var configured = _folder.AccessGuid();
            if (configured != null && configured != accessGuid) throw new FaultException("InvalidAccessGuid");
            var version = FileVersionInfo.GetVersionInfo(typeof(RazlServiceSoap).Assembly.Location);
            return new VersionInfo
            {
                MajorVersion = version.FileMajorPart,
                MinorVersion = version.FileMinorPart,
                FileBuild = version.FileBuildPart,
                FileRevision = version.FilePrivatePart,
                AccessGuidOk = configured != null
            };
        }

        public DatabaseInfo[] GetSitecoreDatabases(Guid accessGuid) =>
            Call(accessGuid, () => _store.DatabaseNames.Select(n => new DatabaseInfo { Name = n }).ToArray());

        public ItemProperties[] GetSitecoreItems(Guid accessGuid, string database, Guid parentId) =>
            Call(accessGuid, () => Properties(database, _store.Children(database, parentId)));

        public ItemProperties[] GetReferencedItems(Guid accessGuid, string database, Guid itemId) =>
            Call(accessGuid, () => Properties(database, _store.Links(Existing(database, itemId)).Select(id => _store.Find(database, id)).Where(i => i != null)));

        public ItemProperties[] GetReferredItems(Guid accessGuid, string database, Guid itemId) =>
            Call(accessGuid, () => Properties(database, _store.Items(database).Values.Where(i => _store.Links(i).Contains(itemId))));

        public void MoveItem(Guid accessGuid, string database, Guid itemId, Guid newParentId) => Call(accessGuid, () =>
        {
            var item = Existing(database, itemId);
            item.ParentId = Existing(database, newParentId).Id;
            _store.Record(database, item, "Moved", null, 0);
        });

        /// <summary>
        /// This stub answers with an empty ServerInformation, whereas the real connector fills it
        /// in with details of the content server it runs in.
        /// </summary>
        public ServerInformation GetServerInformation(Guid accessGuid) => Call(accessGuid, () => new ServerInformation());

        public ItemProperties[] GetMultipleItemProperties(Guid accessGuid, string database, ArrayOfGuid itemIds) =>
            Call(accessGuid, () => Properties(database, Found(database, itemIds)));

        public ItemProperties GetItemProperties(Guid accessGuid, string database, Guid itemId) => Call(accessGuid, () =>
        {
            var item = _store.Find(database, itemId);
            return item == null ? null : _store.Properties(database, item);
        });

        public ItemDetails GetItemDetails(Guid accessGuid, string database, Guid itemId) => Call(accessGuid, () =>
        {
            var item = _store.Find(database, itemId);
            return item == null ? null : _store.Details<ItemDetails>(database, item);
        });

        public ItemDetailsEx[] GetMultipleItemDetails(Guid accessGuid, string database, ArrayOfGuid itemIds) => Call(accessGuid, () =>
            Found(database, itemIds).Select(i => { var d = _store.Details<ItemDetailsEx>(database, i); d.ItemId = i.Id; return d; }).ToArray());

        /// <summary>
        /// The recycle flag is ignored in this stub, so the item is always removed outright,
        /// whereas the real connector sends the item to the content server's recycle bin when
        /// recycle is true and deletes it only when false.
        /// </summary>
        public void RemoveItem(Guid accessGuid, string database, Guid itemId, bool recycle) =>
            Call(accessGuid, () => _store.Remove(database, Existing(database, itemId)));

        public void SetItemDetails(Guid accessGuid, string database, Guid itemId, ItemDetails itemDetails) =>
            Call(accessGuid, () => _store.Save(database, itemId, itemDetails));

        public void SetMultipleItemDetails(Guid accessGuid, string database, ItemDetailsEx[] itemsDetails) => Call(accessGuid, () =>
        {
            foreach (var details in itemsDetails ?? new ItemDetailsEx[0]) _store.Save(database, details.ItemId, details);
        });

        public ArrayOfGuid GetItemPathIds(Guid accessGuid, string database, Guid itemId) => Call(accessGuid, () =>
        {
            var item = _store.Find(database, itemId);
            if (item == null) return null;
            var ids = new ArrayOfGuid();
            ids.AddRange(_store.Ancestors(database, item).Select(i => i.Id));
            return ids;
        });

        /// <summary>No language is shared, a language without a version unversioned; null data removes the value.</summary>
        private void WriteField(string database, Guid itemId, Guid fieldId, string language, int? version, FieldData data)
        {
            var item = Existing(database, itemId);
            if (data == null) _store.FieldsAt(item, language, version).Remove(fieldId);
            else _store.SetValue(item, fieldId, data, language, version);
            _store.Record(database, item, "Saved", language, version ?? 0);
        }

        public void SetField(Guid accessGuid, string database, Guid itemId, Guid fieldId, string languageId, int? versionNum, FieldData fieldData) =>
            Call(accessGuid, () => WriteField(database, itemId, fieldId, languageId, versionNum, fieldData));

        public void SetFields(Guid accessGuid, string database, Guid itemId, string languageId, int? versionNum, FieldData[] fields) => Call(accessGuid, () =>
        {
            foreach (var field in fields ?? new FieldData[0]) WriteField(database, itemId, field.FieldID, languageId, versionNum, field);
        });

        public FieldData[] GetFields(Guid accessGuid, string database, Guid itemId, string languageId, int? versionNum) => Call(accessGuid, () =>
        {
            var place = _store.FieldsAt(Existing(database, itemId), languageId, versionNum);
            var fields = _store.FieldInfos(place, string.IsNullOrEmpty(languageId), !string.IsNullOrEmpty(languageId) && !versionNum.HasValue);
            foreach (var field in fields) field.FieldID = field.Id;
            return fields.ToArray<FieldData>();
        });

        public FieldData GetField(Guid accessGuid, string database, Guid itemId, Guid fieldId, string languageId, int? versionNum) =>
            GetFields(accessGuid, database, itemId, languageId, versionNum).FirstOrDefault(f => f.FieldID == fieldId);

        public void ChangeTemplate(Guid accessGuid, string database, Guid itemId, Guid newTemplateId) => Call(accessGuid, () =>
        {
            var item = Existing(database, itemId);
            item.TemplateId = newTemplateId;
            _store.Record(database, item, "Saved", null, 0);
        });

        public string GetHistory(Guid accessGuid, string database, int period, DateTime to, DateTime? from) =>
            Call(accessGuid, () => _store.History(database, to, from, period));

        /// <summary>The item is found by id, else by path; its ancestors from the root down.</summary>
        public string GetAncestors(Guid accessGuid, string database, Guid id, string path) => Call(accessGuid, () =>
        {
            var item = _store.Find(database, id) ?? _store.Items(database).Values.FirstOrDefault(i => string.Equals(_store.PathOf(database, i), path, StringComparison.OrdinalIgnoreCase));
            var ancestors = item == null ? new List<StoredItem>() : _store.Ancestors(database, item);
            return new XElement("items", ancestors.Select(a => new XElement("item", new XAttribute("id", a.Id), new XAttribute("path", _store.PathOf(database, a))))).ToString(SaveOptions.DisableFormatting);
        });

        public ItemProperties[] SearchSitecoreDatabase(Guid accessGuid, string databaseName, string searchText) => Call(accessGuid, () =>
            Properties(databaseName, _store.Items(databaseName).Values.Where(i => _store.PathOf(databaseName, i).Contains(searchText ?? "", StringComparison.OrdinalIgnoreCase))));

        /// <summary>The store keeps no cache; only the database name is checked.</summary>
        public void CacheClear(Guid accessGuid, string database) => Call(accessGuid, () => _store.Items(database));
    }
}
