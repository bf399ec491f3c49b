namespace SollaRo.RazlClient.Services {
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://melmeto.com/", ConfigurationName="Services.RazlServiceSoap")]
    public interface RazlServiceSoap {
        
        // CODEGEN: Generating message contract since the wrapper name (VersionRequest) of message VersionRequest does not match the default value (Version)
        [OperationContractAttribute(Action="http://melmeto.com/Version", ReplyAction="*")]
        VersionResponse Version(VersionRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (VersionRequest) of message VersionRequest does not match the default value (Version)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/Version", ReplyAction="*")]
        System.IAsyncResult BeginVersion(VersionRequest request, System.AsyncCallback callback, object asyncState);
        
        VersionResponse EndVersion(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetSitecoreDatabasesRequest) of message GetSitecoreDatabasesRequest does not match the default value (GetSitecoreDatabases)
        [OperationContractAttribute(Action="http://melmeto.com/GetSitecoreDatabases", ReplyAction="*")]
        GetSitecoreDatabasesResponse GetSitecoreDatabases(GetSitecoreDatabasesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetSitecoreDatabasesRequest) of message GetSitecoreDatabasesRequest does not match the default value (GetSitecoreDatabases)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetSitecoreDatabases", ReplyAction="*")]
        System.IAsyncResult BeginGetSitecoreDatabases(GetSitecoreDatabasesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetSitecoreDatabasesResponse EndGetSitecoreDatabases(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetSitecoreItemsRequest) of message GetSitecoreItemsRequest does not match the default value (GetSitecoreItems)
        [OperationContractAttribute(Action="http://melmeto.com/GetSitecoreItems", ReplyAction="*")]
        GetSitecoreItemsResponse GetSitecoreItems(GetSitecoreItemsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetSitecoreItemsRequest) of message GetSitecoreItemsRequest does not match the default value (GetSitecoreItems)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetSitecoreItems", ReplyAction="*")]
        System.IAsyncResult BeginGetSitecoreItems(GetSitecoreItemsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetSitecoreItemsResponse EndGetSitecoreItems(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetReferencedItemsRequest) of message GetReferencedItemsRequest does not match the default value (GetReferencedItems)
        [OperationContractAttribute(Action="http://melmeto.com/GetReferencedItems", ReplyAction="*")]
        GetReferencedItemsResponse GetReferencedItems(GetReferencedItemsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetReferencedItemsRequest) of message GetReferencedItemsRequest does not match the default value (GetReferencedItems)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetReferencedItems", ReplyAction="*")]
        System.IAsyncResult BeginGetReferencedItems(GetReferencedItemsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReferencedItemsResponse EndGetReferencedItems(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetReferredItemsRequest) of message GetReferredItemsRequest does not match the default value (GetReferredItems)
        [OperationContractAttribute(Action="http://melmeto.com/GetReferredItems", ReplyAction="*")]
        GetReferredItemsResponse GetReferredItems(GetReferredItemsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetReferredItemsRequest) of message GetReferredItemsRequest does not match the default value (GetReferredItems)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetReferredItems", ReplyAction="*")]
        System.IAsyncResult BeginGetReferredItems(GetReferredItemsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReferredItemsResponse EndGetReferredItems(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (MoveItemRequest) of message MoveItemRequest does not match the default value (MoveItem)
        [OperationContractAttribute(Action="http://melmeto.com/MoveItem", ReplyAction="*")]
        MoveItemResponse MoveItem(MoveItemRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (MoveItemRequest) of message MoveItemRequest does not match the default value (MoveItem)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/MoveItem", ReplyAction="*")]
        System.IAsyncResult BeginMoveItem(MoveItemRequest request, System.AsyncCallback callback, object asyncState);
        
        MoveItemResponse EndMoveItem(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetServerInformationRequest) of message GetServerInformationRequest does not match the default value (GetServerInformation)
        [OperationContractAttribute(Action="http://melmeto.com/GetServerInformation", ReplyAction="*")]
        GetServerInformationResponse GetServerInformation(GetServerInformationRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetServerInformationRequest) of message GetServerInformationRequest does not match the default value (GetServerInformation)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetServerInformation", ReplyAction="*")]
        System.IAsyncResult BeginGetServerInformation(GetServerInformationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetServerInformationResponse EndGetServerInformation(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetMultipleItemPropertiesRequest) of message GetMultipleItemPropertiesRequest does not match the default value (GetMultipleItemProperties)
        [OperationContractAttribute(Action="http://melmeto.com/GetMultipleItemProperties", ReplyAction="*")]
        GetMultipleItemPropertiesResponse GetMultipleItemProperties(GetMultipleItemPropertiesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetMultipleItemPropertiesRequest) of message GetMultipleItemPropertiesRequest does not match the default value (GetMultipleItemProperties)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetMultipleItemProperties", ReplyAction="*")]
        System.IAsyncResult BeginGetMultipleItemProperties(GetMultipleItemPropertiesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMultipleItemPropertiesResponse EndGetMultipleItemProperties(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetItemPropertiesRequest) of message GetItemPropertiesRequest does not match the default value (GetItemProperties)
        [OperationContractAttribute(Action="http://melmeto.com/GetItemProperties", ReplyAction="*")]
        GetItemPropertiesResponse GetItemProperties(GetItemPropertiesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetItemPropertiesRequest) of message GetItemPropertiesRequest does not match the default value (GetItemProperties)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetItemProperties", ReplyAction="*")]
        System.IAsyncResult BeginGetItemProperties(GetItemPropertiesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetItemPropertiesResponse EndGetItemProperties(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetItemDetailsRequest) of message GetItemDetailsRequest does not match the default value (GetItemDetails)
        [OperationContractAttribute(Action="http://melmeto.com/GetItemDetails", ReplyAction="*")]
        GetItemDetailsResponse GetItemDetails(GetItemDetailsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetItemDetailsRequest) of message GetItemDetailsRequest does not match the default value (GetItemDetails)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetItemDetails", ReplyAction="*")]
        System.IAsyncResult BeginGetItemDetails(GetItemDetailsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetItemDetailsResponse EndGetItemDetails(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetMultipleItemDetailsRequest) of message GetMultipleItemDetailsRequest does not match the default value (GetMultipleItemDetails)
        [OperationContractAttribute(Action="http://melmeto.com/GetMultipleItemDetails", ReplyAction="*")]
        GetMultipleItemDetailsResponse GetMultipleItemDetails(GetMultipleItemDetailsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetMultipleItemDetailsRequest) of message GetMultipleItemDetailsRequest does not match the default value (GetMultipleItemDetails)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetMultipleItemDetails", ReplyAction="*")]
        System.IAsyncResult BeginGetMultipleItemDetails(GetMultipleItemDetailsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMultipleItemDetailsResponse EndGetMultipleItemDetails(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (RemoveItemRequest) of message RemoveItemRequest does not match the default value (RemoveItem)
        [OperationContractAttribute(Action="http://melmeto.com/RemoveItem", ReplyAction="*")]
        RemoveItemResponse RemoveItem(RemoveItemRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (RemoveItemRequest) of message RemoveItemRequest does not match the default value (RemoveItem)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/RemoveItem", ReplyAction="*")]
        System.IAsyncResult BeginRemoveItem(RemoveItemRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveItemResponse EndRemoveItem(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SetItemDetailsRequest) of message SetItemDetailsRequest does not match the default value (SetItemDetails)
        [OperationContractAttribute(Action="http://melmeto.com/SetItemDetails", ReplyAction="*")]
        SetItemDetailsResponse SetItemDetails(SetItemDetailsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SetItemDetailsRequest) of message SetItemDetailsRequest does not match the default value (SetItemDetails)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/SetItemDetails", ReplyAction="*")]
        System.IAsyncResult BeginSetItemDetails(SetItemDetailsRequest request, System.AsyncCallback callback, object asyncState);
        
        SetItemDetailsResponse EndSetItemDetails(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SetMultipleItemDetailsRequest) of message SetMultipleItemDetailsRequest does not match the default value (SetMultipleItemDetails)
        [OperationContractAttribute(Action="http://melmeto.com/SetMultipleItemDetails", ReplyAction="*")]
        SetMultipleItemDetailsResponse SetMultipleItemDetails(SetMultipleItemDetailsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SetMultipleItemDetailsRequest) of message SetMultipleItemDetailsRequest does not match the default value (SetMultipleItemDetails)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/SetMultipleItemDetails", ReplyAction="*")]
        System.IAsyncResult BeginSetMultipleItemDetails(SetMultipleItemDetailsRequest request, System.AsyncCallback callback, object asyncState);
        
        SetMultipleItemDetailsResponse EndSetMultipleItemDetails(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetItemPathIdsRequest) of message GetItemPathIdsRequest does not match the default value (GetItemPathIds)
        [OperationContractAttribute(Action="http://melmeto.com/GetItemPathIds", ReplyAction="*")]
        GetItemPathIdsResponse GetItemPathIds(GetItemPathIdsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetItemPathIdsRequest) of message GetItemPathIdsRequest does not match the default value (GetItemPathIds)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetItemPathIds", ReplyAction="*")]
        System.IAsyncResult BeginGetItemPathIds(GetItemPathIdsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetItemPathIdsResponse EndGetItemPathIds(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SetFieldRequest) of message SetFieldRequest does not match the default value (SetField)
        [OperationContractAttribute(Action="http://melmeto.com/SetField", ReplyAction="*")]
        SetFieldResponse SetField(SetFieldRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SetFieldRequest) of message SetFieldRequest does not match the default value (SetField)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/SetField", ReplyAction="*")]
        System.IAsyncResult BeginSetField(SetFieldRequest request, System.AsyncCallback callback, object asyncState);
        
        SetFieldResponse EndSetField(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SetFieldsRequest) of message SetFieldsRequest does not match the default value (SetFields)
        [OperationContractAttribute(Action="http://melmeto.com/SetFields", ReplyAction="*")]
        SetFieldsResponse SetFields(SetFieldsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SetFieldsRequest) of message SetFieldsRequest does not match the default value (SetFields)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/SetFields", ReplyAction="*")]
        System.IAsyncResult BeginSetFields(SetFieldsRequest request, System.AsyncCallback callback, object asyncState);
        
        SetFieldsResponse EndSetFields(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetFieldRequest) of message GetFieldRequest does not match the default value (GetField)
        [OperationContractAttribute(Action="http://melmeto.com/GetField", ReplyAction="*")]
        GetFieldResponse GetField(GetFieldRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetFieldRequest) of message GetFieldRequest does not match the default value (GetField)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetField", ReplyAction="*")]
        System.IAsyncResult BeginGetField(GetFieldRequest request, System.AsyncCallback callback, object asyncState);
        
        GetFieldResponse EndGetField(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetFieldsRequest) of message GetFieldsRequest does not match the default value (GetFields)
        [OperationContractAttribute(Action="http://melmeto.com/GetFields", ReplyAction="*")]
        GetFieldsResponse GetFields(GetFieldsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetFieldsRequest) of message GetFieldsRequest does not match the default value (GetFields)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetFields", ReplyAction="*")]
        System.IAsyncResult BeginGetFields(GetFieldsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetFieldsResponse EndGetFields(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (ChangeTemplateRequest) of message ChangeTemplateRequest does not match the default value (ChangeTemplate)
        [OperationContractAttribute(Action="http://melmeto.com/ChangeTemplate", ReplyAction="*")]
        ChangeTemplateResponse ChangeTemplate(ChangeTemplateRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ChangeTemplateRequest) of message ChangeTemplateRequest does not match the default value (ChangeTemplate)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/ChangeTemplate", ReplyAction="*")]
        System.IAsyncResult BeginChangeTemplate(ChangeTemplateRequest request, System.AsyncCallback callback, object asyncState);
        
        ChangeTemplateResponse EndChangeTemplate(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetHistoryRequest) of message GetHistoryRequest does not match the default value (GetHistory)
        [OperationContractAttribute(Action="http://melmeto.com/GetHistory", ReplyAction="*")]
        GetHistoryResponse GetHistory(GetHistoryRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetHistoryRequest) of message GetHistoryRequest does not match the default value (GetHistory)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetHistory", ReplyAction="*")]
        System.IAsyncResult BeginGetHistory(GetHistoryRequest request, System.AsyncCallback callback, object asyncState);
        
        GetHistoryResponse EndGetHistory(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAncestorsRequest) of message GetAncestorsRequest does not match the default value (GetAncestors)
        [OperationContractAttribute(Action="http://melmeto.com/GetAncestors", ReplyAction="*")]
        GetAncestorsResponse GetAncestors(GetAncestorsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAncestorsRequest) of message GetAncestorsRequest does not match the default value (GetAncestors)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/GetAncestors", ReplyAction="*")]
        System.IAsyncResult BeginGetAncestors(GetAncestorsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAncestorsResponse EndGetAncestors(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SearchSitecoreDatabaseRequest) of message SearchSitecoreDatabaseRequest does not match the default value (SearchSitecoreDatabase)
        [OperationContractAttribute(Action="http://melmeto.com/SearchSitecoreDatabase", ReplyAction="*")]
        SearchSitecoreDatabaseResponse SearchSitecoreDatabase(SearchSitecoreDatabaseRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SearchSitecoreDatabaseRequest) of message SearchSitecoreDatabaseRequest does not match the default value (SearchSitecoreDatabase)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/SearchSitecoreDatabase", ReplyAction="*")]
        System.IAsyncResult BeginSearchSitecoreDatabase(SearchSitecoreDatabaseRequest request, System.AsyncCallback callback, object asyncState);
        
        SearchSitecoreDatabaseResponse EndSearchSitecoreDatabase(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (CacheClearRequest) of message CacheClearRequest does not match the default value (CacheClear)
        [OperationContractAttribute(Action="http://melmeto.com/CacheClear", ReplyAction="*")]
        CacheClearResponse CacheClear(CacheClearRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (CacheClearRequest) of message CacheClearRequest does not match the default value (CacheClear)
        [OperationContractAttribute(AsyncPattern=true, Action="http://melmeto.com/CacheClear", ReplyAction="*")]
        System.IAsyncResult BeginCacheClear(CacheClearRequest request, System.AsyncCallback callback, object asyncState);
        
        CacheClearResponse EndCacheClear(System.IAsyncResult result);
    }
}
