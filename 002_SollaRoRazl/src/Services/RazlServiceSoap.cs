namespace SollaRo.Razl.Services
{
	using System;
	using System.Xml.Serialization;
	using SollaRo.RazlClient.Services;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace = "http://melmeto.com/", ConfigurationName = "Services.RazlServiceSoap")]
	public interface RazlServiceSoap
	{

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/Version", ReplyAction = "*")]
		VersionResponse Version(VersionRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/Version", ReplyAction = "*")]
		System.IAsyncResult BeginVersion(VersionRequest request, System.AsyncCallback callback, object asyncState);

		VersionResponse EndVersion(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetSitecoreDatabases", ReplyAction = "*")]
		GetSitecoreDatabasesResponse GetSitecoreDatabases(GetSitecoreDatabasesRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetSitecoreDatabases", ReplyAction = "*")]
		System.IAsyncResult BeginGetSitecoreDatabases(GetSitecoreDatabasesRequest request, System.AsyncCallback callback, object asyncState);

		GetSitecoreDatabasesResponse EndGetSitecoreDatabases(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetSitecoreItems", ReplyAction = "*")]
		GetSitecoreItemsResponse GetSitecoreItems(GetSitecoreItemsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetSitecoreItems", ReplyAction = "*")]
		System.IAsyncResult BeginGetSitecoreItems(GetSitecoreItemsRequest request, System.AsyncCallback callback, object asyncState);

		GetSitecoreItemsResponse EndGetSitecoreItems(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetReferencedItems", ReplyAction = "*")]
		GetReferencedItemsResponse GetReferencedItems(GetReferencedItemsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetReferencedItems", ReplyAction = "*")]
		System.IAsyncResult BeginGetReferencedItems(GetReferencedItemsRequest request, System.AsyncCallback callback, object asyncState);

		GetReferencedItemsResponse EndGetReferencedItems(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetReferredItems", ReplyAction = "*")]
		GetReferredItemsResponse GetReferredItems(GetReferredItemsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetReferredItems", ReplyAction = "*")]
		System.IAsyncResult BeginGetReferredItems(GetReferredItemsRequest request, System.AsyncCallback callback, object asyncState);

		GetReferredItemsResponse EndGetReferredItems(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/MoveItem", ReplyAction = "*")]
		MoveItemResponse MoveItem(MoveItemRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/MoveItem", ReplyAction = "*")]
		System.IAsyncResult BeginMoveItem(MoveItemRequest request, System.AsyncCallback callback, object asyncState);

		MoveItemResponse EndMoveItem(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetServerInformation", ReplyAction = "*")]
		GetServerInformationResponse GetServerInformation(GetServerInformationRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetServerInformation", ReplyAction = "*")]
		System.IAsyncResult BeginGetServerInformation(GetServerInformationRequest request, System.AsyncCallback callback, object asyncState);

		GetServerInformationResponse EndGetServerInformation(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetMultipleItemProperties", ReplyAction = "*")]
		GetMultipleItemPropertiesResponse GetMultipleItemProperties(GetMultipleItemPropertiesRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetMultipleItemProperties", ReplyAction = "*")]
		System.IAsyncResult BeginGetMultipleItemProperties(GetMultipleItemPropertiesRequest request, System.AsyncCallback callback, object asyncState);

		GetMultipleItemPropertiesResponse EndGetMultipleItemProperties(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetItemProperties", ReplyAction = "*")]
		GetItemPropertiesResponse GetItemProperties(GetItemPropertiesRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetItemProperties", ReplyAction = "*")]
		System.IAsyncResult BeginGetItemProperties(GetItemPropertiesRequest request, System.AsyncCallback callback, object asyncState);

		GetItemPropertiesResponse EndGetItemProperties(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetItemDetails", ReplyAction = "*")]
		GetItemDetailsResponse GetItemDetails(GetItemDetailsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetItemDetails", ReplyAction = "*")]
		System.IAsyncResult BeginGetItemDetails(GetItemDetailsRequest request, System.AsyncCallback callback, object asyncState);

		GetItemDetailsResponse EndGetItemDetails(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetMultipleItemDetails", ReplyAction = "*")]
		GetMultipleItemDetailsResponse GetMultipleItemDetails(GetMultipleItemDetailsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetMultipleItemDetails", ReplyAction = "*")]
		System.IAsyncResult BeginGetMultipleItemDetails(GetMultipleItemDetailsRequest request, System.AsyncCallback callback, object asyncState);

		GetMultipleItemDetailsResponse EndGetMultipleItemDetails(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/RemoveItem", ReplyAction = "*")]
		RemoveItemResponse RemoveItem(RemoveItemRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/RemoveItem", ReplyAction = "*")]
		System.IAsyncResult BeginRemoveItem(RemoveItemRequest request, System.AsyncCallback callback, object asyncState);

		RemoveItemResponse EndRemoveItem(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/SetItemDetails", ReplyAction = "*")]
		SetItemDetailsResponse SetItemDetails(SetItemDetailsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/SetItemDetails", ReplyAction = "*")]
		System.IAsyncResult BeginSetItemDetails(SetItemDetailsRequest request, System.AsyncCallback callback, object asyncState);

		SetItemDetailsResponse EndSetItemDetails(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/SetMultipleItemDetails", ReplyAction = "*")]
		SetMultipleItemDetailsResponse SetMultipleItemDetails(SetMultipleItemDetailsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/SetMultipleItemDetails", ReplyAction = "*")]
		System.IAsyncResult BeginSetMultipleItemDetails(SetMultipleItemDetailsRequest request, System.AsyncCallback callback, object asyncState);

		SetMultipleItemDetailsResponse EndSetMultipleItemDetails(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetItemPathIds", ReplyAction = "*")]
		GetItemPathIdsResponse GetItemPathIds(GetItemPathIdsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetItemPathIds", ReplyAction = "*")]
		System.IAsyncResult BeginGetItemPathIds(GetItemPathIdsRequest request, System.AsyncCallback callback, object asyncState);

		GetItemPathIdsResponse EndGetItemPathIds(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/SetField", ReplyAction = "*")]
		SetFieldResponse SetField(SetFieldRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/SetField", ReplyAction = "*")]
		System.IAsyncResult BeginSetField(SetFieldRequest request, System.AsyncCallback callback, object asyncState);

		SetFieldResponse EndSetField(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/SetFields", ReplyAction = "*")]
		SetFieldsResponse SetFields(SetFieldsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/SetFields", ReplyAction = "*")]
		System.IAsyncResult BeginSetFields(SetFieldsRequest request, System.AsyncCallback callback, object asyncState);

		SetFieldsResponse EndSetFields(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetField", ReplyAction = "*")]
		GetFieldResponse GetField(GetFieldRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetField", ReplyAction = "*")]
		System.IAsyncResult BeginGetField(GetFieldRequest request, System.AsyncCallback callback, object asyncState);

		GetFieldResponse EndGetField(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetFields", ReplyAction = "*")]
		GetFieldsResponse GetFields(GetFieldsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetFields", ReplyAction = "*")]
		System.IAsyncResult BeginGetFields(GetFieldsRequest request, System.AsyncCallback callback, object asyncState);

		GetFieldsResponse EndGetFields(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/ChangeTemplate", ReplyAction = "*")]
		ChangeTemplateResponse ChangeTemplate(ChangeTemplateRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/ChangeTemplate", ReplyAction = "*")]
		System.IAsyncResult BeginChangeTemplate(ChangeTemplateRequest request, System.AsyncCallback callback, object asyncState);

		ChangeTemplateResponse EndChangeTemplate(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetHistory", ReplyAction = "*")]
		GetHistoryResponse GetHistory(GetHistoryRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetHistory", ReplyAction = "*")]
		System.IAsyncResult BeginGetHistory(GetHistoryRequest request, System.AsyncCallback callback, object asyncState);

		GetHistoryResponse EndGetHistory(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/GetAncestors", ReplyAction = "*")]
		GetAncestorsResponse GetAncestors(GetAncestorsRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/GetAncestors", ReplyAction = "*")]
		System.IAsyncResult BeginGetAncestors(GetAncestorsRequest request, System.AsyncCallback callback, object asyncState);

		GetAncestorsResponse EndGetAncestors(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/SearchSitecoreDatabase", ReplyAction = "*")]
		SearchSitecoreDatabaseResponse SearchSitecoreDatabase(SearchSitecoreDatabaseRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/SearchSitecoreDatabase", ReplyAction = "*")]
		System.IAsyncResult BeginSearchSitecoreDatabase(SearchSitecoreDatabaseRequest request, System.AsyncCallback callback, object asyncState);

		SearchSitecoreDatabaseResponse EndSearchSitecoreDatabase(System.IAsyncResult result);

		[System.ServiceModel.OperationContractAttribute(Action = "http://melmeto.com/CacheClear", ReplyAction = "*")]
		CacheClearResponse CacheClear(CacheClearRequest request);

		[System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://melmeto.com/CacheClear", ReplyAction = "*")]
		System.IAsyncResult BeginCacheClear(CacheClearRequest request, System.AsyncCallback callback, object asyncState);

		CacheClearResponse EndCacheClear(System.IAsyncResult result);
	}
}
