namespace SollaRo.RazlClient.Services {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RazlServiceSoapClient : System.ServiceModel.ClientBase<RazlServiceSoap>, RazlServiceSoap {
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginVersionDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndVersionDelegate;
        private System.Threading.SendOrPostCallback onVersionCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetSitecoreDatabasesDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetSitecoreDatabasesDelegate;
        private System.Threading.SendOrPostCallback onGetSitecoreDatabasesCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetSitecoreItemsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetSitecoreItemsDelegate;
        private System.Threading.SendOrPostCallback onGetSitecoreItemsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetReferencedItemsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetReferencedItemsDelegate;
        private System.Threading.SendOrPostCallback onGetReferencedItemsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetReferredItemsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetReferredItemsDelegate;
        private System.Threading.SendOrPostCallback onGetReferredItemsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginMoveItemDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndMoveItemDelegate;
        private System.Threading.SendOrPostCallback onMoveItemCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetServerInformationDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetServerInformationDelegate;
        private System.Threading.SendOrPostCallback onGetServerInformationCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetMultipleItemPropertiesDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetMultipleItemPropertiesDelegate;
        private System.Threading.SendOrPostCallback onGetMultipleItemPropertiesCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetItemPropertiesDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetItemPropertiesDelegate;
        private System.Threading.SendOrPostCallback onGetItemPropertiesCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetItemDetailsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetItemDetailsDelegate;
        private System.Threading.SendOrPostCallback onGetItemDetailsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetMultipleItemDetailsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetMultipleItemDetailsDelegate;
        private System.Threading.SendOrPostCallback onGetMultipleItemDetailsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginRemoveItemDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndRemoveItemDelegate;
        private System.Threading.SendOrPostCallback onRemoveItemCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginSetItemDetailsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndSetItemDetailsDelegate;
        private System.Threading.SendOrPostCallback onSetItemDetailsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginSetMultipleItemDetailsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndSetMultipleItemDetailsDelegate;
        private System.Threading.SendOrPostCallback onSetMultipleItemDetailsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetItemPathIdsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetItemPathIdsDelegate;
        private System.Threading.SendOrPostCallback onGetItemPathIdsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginSetFieldDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndSetFieldDelegate;
        private System.Threading.SendOrPostCallback onSetFieldCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginSetFieldsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndSetFieldsDelegate;
        private System.Threading.SendOrPostCallback onSetFieldsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetFieldDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetFieldDelegate;
        private System.Threading.SendOrPostCallback onGetFieldCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetFieldsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetFieldsDelegate;
        private System.Threading.SendOrPostCallback onGetFieldsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginChangeTemplateDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndChangeTemplateDelegate;
        private System.Threading.SendOrPostCallback onChangeTemplateCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetHistoryDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetHistoryDelegate;
        private System.Threading.SendOrPostCallback onGetHistoryCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginGetAncestorsDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndGetAncestorsDelegate;
        private System.Threading.SendOrPostCallback onGetAncestorsCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginSearchSitecoreDatabaseDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndSearchSitecoreDatabaseDelegate;
        private System.Threading.SendOrPostCallback onSearchSitecoreDatabaseCompletedDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate onBeginCacheClearDelegate;
        private System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate onEndCacheClearDelegate;
        private System.Threading.SendOrPostCallback onCacheClearCompletedDelegate;
        public event System.EventHandler<VersionCompletedEventArgs> VersionCompleted;
        public event System.EventHandler<GetSitecoreDatabasesCompletedEventArgs> GetSitecoreDatabasesCompleted;
        public event System.EventHandler<GetSitecoreItemsCompletedEventArgs> GetSitecoreItemsCompleted;
        public event System.EventHandler<GetReferencedItemsCompletedEventArgs> GetReferencedItemsCompleted;
        public event System.EventHandler<GetReferredItemsCompletedEventArgs> GetReferredItemsCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> MoveItemCompleted;
        public event System.EventHandler<GetServerInformationCompletedEventArgs> GetServerInformationCompleted;
        public event System.EventHandler<GetMultipleItemPropertiesCompletedEventArgs> GetMultipleItemPropertiesCompleted;
        public event System.EventHandler<GetItemPropertiesCompletedEventArgs> GetItemPropertiesCompleted;
        public event System.EventHandler<GetItemDetailsCompletedEventArgs> GetItemDetailsCompleted;
        public event System.EventHandler<GetMultipleItemDetailsCompletedEventArgs> GetMultipleItemDetailsCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveItemCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetItemDetailsCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetMultipleItemDetailsCompleted;
        public event System.EventHandler<GetItemPathIdsCompletedEventArgs> GetItemPathIdsCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetFieldCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetFieldsCompleted;
        public event System.EventHandler<GetFieldCompletedEventArgs> GetFieldCompleted;
        public event System.EventHandler<GetFieldsCompletedEventArgs> GetFieldsCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ChangeTemplateCompleted;
        public event System.EventHandler<GetHistoryCompletedEventArgs> GetHistoryCompleted;
        public event System.EventHandler<GetAncestorsCompletedEventArgs> GetAncestorsCompleted;
        public event System.EventHandler<SearchSitecoreDatabaseCompletedEventArgs> SearchSitecoreDatabaseCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CacheClearCompleted;
        public RazlServiceSoapClient() {
        }
        public RazlServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        public RazlServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public RazlServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public RazlServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VersionResponse RazlServiceSoap.Version(VersionRequest request) {
            return base.Channel.Version(request);
        }

        public VersionInfo Version(System.Guid accessGuid) {
            VersionRequest inValue = new VersionRequest();
            inValue.Body = new VersionRequestBody();
            inValue.Body.accessGuid = accessGuid;
            VersionResponse retVal = ((RazlServiceSoap)(this)).Version(inValue);
            return retVal.Body.VersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginVersion(VersionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginVersion(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginVersion(System.Guid accessGuid, System.AsyncCallback callback, object asyncState) {
            VersionRequest inValue = new VersionRequest();
            inValue.Body = new VersionRequestBody();
            inValue.Body.accessGuid = accessGuid;
            return ((RazlServiceSoap)(this)).BeginVersion(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VersionResponse RazlServiceSoap.EndVersion(System.IAsyncResult result) {
            return base.Channel.EndVersion(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VersionInfo EndVersion(System.IAsyncResult result) {
            VersionResponse retVal = ((RazlServiceSoap)(this)).EndVersion(result);
            return retVal.Body.VersionResult;
        }

        private System.IAsyncResult OnBeginVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            return this.BeginVersion(accessGuid, callback, asyncState);
        }
        
        private object[] OnEndVersion(System.IAsyncResult result) {
            VersionInfo retVal = this.EndVersion(result);
            return new object[] {
                    retVal};
        }
        
        private void OnVersionCompleted(object state) {
            if ((this.VersionCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.VersionCompleted(this, new VersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void VersionAsync(System.Guid accessGuid) {
            this.VersionAsync(accessGuid, null);
        }
        
        public void VersionAsync(System.Guid accessGuid, object userState) {
            if ((this.onBeginVersionDelegate == null)) {
                this.onBeginVersionDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginVersion);
            }
            if ((this.onEndVersionDelegate == null)) {
                this.onEndVersionDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndVersion);
            }
            if ((this.onVersionCompletedDelegate == null)) {
                this.onVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnVersionCompleted);
            }
            base.InvokeAsync(this.onBeginVersionDelegate, new object[] {
                        accessGuid}, this.onEndVersionDelegate, this.onVersionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSitecoreDatabasesResponse RazlServiceSoap.GetSitecoreDatabases(GetSitecoreDatabasesRequest request) {
            return base.Channel.GetSitecoreDatabases(request);
        }
        
        public DatabaseInfo[] GetSitecoreDatabases(System.Guid accessGuid) {
            GetSitecoreDatabasesRequest inValue = new GetSitecoreDatabasesRequest();
            inValue.Body = new GetSitecoreDatabasesRequestBody();
            inValue.Body.accessGuid = accessGuid;
            GetSitecoreDatabasesResponse retVal = ((RazlServiceSoap)(this)).GetSitecoreDatabases(inValue);
            return retVal.Body.GetSitecoreDatabasesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetSitecoreDatabases(GetSitecoreDatabasesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSitecoreDatabases(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSitecoreDatabases(System.Guid accessGuid, System.AsyncCallback callback, object asyncState) {
            GetSitecoreDatabasesRequest inValue = new GetSitecoreDatabasesRequest();
            inValue.Body = new GetSitecoreDatabasesRequestBody();
            inValue.Body.accessGuid = accessGuid;
            return ((RazlServiceSoap)(this)).BeginGetSitecoreDatabases(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSitecoreDatabasesResponse RazlServiceSoap.EndGetSitecoreDatabases(System.IAsyncResult result) {
            return base.Channel.EndGetSitecoreDatabases(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DatabaseInfo[] EndGetSitecoreDatabases(System.IAsyncResult result) {
            GetSitecoreDatabasesResponse retVal = ((RazlServiceSoap)(this)).EndGetSitecoreDatabases(result);
            return retVal.Body.GetSitecoreDatabasesResult;
        }

        private System.IAsyncResult OnBeginGetSitecoreDatabases(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            return this.BeginGetSitecoreDatabases(accessGuid, callback, asyncState);
        }
        
        private object[] OnEndGetSitecoreDatabases(System.IAsyncResult result) {
            DatabaseInfo[] retVal = this.EndGetSitecoreDatabases(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetSitecoreDatabasesCompleted(object state) {
            if ((this.GetSitecoreDatabasesCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSitecoreDatabasesCompleted(this, new GetSitecoreDatabasesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSitecoreDatabasesAsync(System.Guid accessGuid) {
            this.GetSitecoreDatabasesAsync(accessGuid, null);
        }
        
        public void GetSitecoreDatabasesAsync(System.Guid accessGuid, object userState) {
            if ((this.onBeginGetSitecoreDatabasesDelegate == null)) {
                this.onBeginGetSitecoreDatabasesDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetSitecoreDatabases);
            }
            if ((this.onEndGetSitecoreDatabasesDelegate == null)) {
                this.onEndGetSitecoreDatabasesDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetSitecoreDatabases);
            }
            if ((this.onGetSitecoreDatabasesCompletedDelegate == null)) {
                this.onGetSitecoreDatabasesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSitecoreDatabasesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSitecoreDatabasesDelegate, new object[] {
                        accessGuid}, this.onEndGetSitecoreDatabasesDelegate, this.onGetSitecoreDatabasesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSitecoreItemsResponse RazlServiceSoap.GetSitecoreItems(GetSitecoreItemsRequest request) {
            return base.Channel.GetSitecoreItems(request);
        }
        
        public ItemProperties[] GetSitecoreItems(System.Guid accessGuid, string database, System.Guid parentId) {
            GetSitecoreItemsRequest inValue = new GetSitecoreItemsRequest();
            inValue.Body = new GetSitecoreItemsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.parentId = parentId;
            GetSitecoreItemsResponse retVal = ((RazlServiceSoap)(this)).GetSitecoreItems(inValue);
            return retVal.Body.GetSitecoreItemsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetSitecoreItems(GetSitecoreItemsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSitecoreItems(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSitecoreItems(System.Guid accessGuid, string database, System.Guid parentId, System.AsyncCallback callback, object asyncState) {
            GetSitecoreItemsRequest inValue = new GetSitecoreItemsRequest();
            inValue.Body = new GetSitecoreItemsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.parentId = parentId;
            return ((RazlServiceSoap)(this)).BeginGetSitecoreItems(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSitecoreItemsResponse RazlServiceSoap.EndGetSitecoreItems(System.IAsyncResult result) {
            return base.Channel.EndGetSitecoreItems(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ItemProperties[] EndGetSitecoreItems(System.IAsyncResult result) {
            GetSitecoreItemsResponse retVal = ((RazlServiceSoap)(this)).EndGetSitecoreItems(result);
            return retVal.Body.GetSitecoreItemsResult;
        }

        private System.IAsyncResult OnBeginGetSitecoreItems(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid parentId = ((System.Guid)(inValues[2]));
            return this.BeginGetSitecoreItems(accessGuid, database, parentId, callback, asyncState);
        }
        
        private object[] OnEndGetSitecoreItems(System.IAsyncResult result) {
            ItemProperties[] retVal = this.EndGetSitecoreItems(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetSitecoreItemsCompleted(object state) {
            if ((this.GetSitecoreItemsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSitecoreItemsCompleted(this, new GetSitecoreItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSitecoreItemsAsync(System.Guid accessGuid, string database, System.Guid parentId) {
            this.GetSitecoreItemsAsync(accessGuid, database, parentId, null);
        }
        
        public void GetSitecoreItemsAsync(System.Guid accessGuid, string database, System.Guid parentId, object userState) {
            if ((this.onBeginGetSitecoreItemsDelegate == null)) {
                this.onBeginGetSitecoreItemsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetSitecoreItems);
            }
            if ((this.onEndGetSitecoreItemsDelegate == null)) {
                this.onEndGetSitecoreItemsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetSitecoreItems);
            }
            if ((this.onGetSitecoreItemsCompletedDelegate == null)) {
                this.onGetSitecoreItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSitecoreItemsCompleted);
            }
            base.InvokeAsync(this.onBeginGetSitecoreItemsDelegate, new object[] {
                        accessGuid,
                        database,
                        parentId}, this.onEndGetSitecoreItemsDelegate, this.onGetSitecoreItemsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReferencedItemsResponse RazlServiceSoap.GetReferencedItems(GetReferencedItemsRequest request) {
            return base.Channel.GetReferencedItems(request);
        }
        
        public ItemProperties[] GetReferencedItems(System.Guid accessGuid, string database, System.Guid itemId) {
            GetReferencedItemsRequest inValue = new GetReferencedItemsRequest();
            inValue.Body = new GetReferencedItemsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            GetReferencedItemsResponse retVal = ((RazlServiceSoap)(this)).GetReferencedItems(inValue);
            return retVal.Body.GetReferencedItemsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetReferencedItems(GetReferencedItemsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReferencedItems(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReferencedItems(System.Guid accessGuid, string database, System.Guid itemId, System.AsyncCallback callback, object asyncState) {
            GetReferencedItemsRequest inValue = new GetReferencedItemsRequest();
            inValue.Body = new GetReferencedItemsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            return ((RazlServiceSoap)(this)).BeginGetReferencedItems(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReferencedItemsResponse RazlServiceSoap.EndGetReferencedItems(System.IAsyncResult result) {
            return base.Channel.EndGetReferencedItems(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ItemProperties[] EndGetReferencedItems(System.IAsyncResult result) {
            GetReferencedItemsResponse retVal = ((RazlServiceSoap)(this)).EndGetReferencedItems(result);
            return retVal.Body.GetReferencedItemsResult;
        }

        private System.IAsyncResult OnBeginGetReferencedItems(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            return this.BeginGetReferencedItems(accessGuid, database, itemId, callback, asyncState);
        }
        
        private object[] OnEndGetReferencedItems(System.IAsyncResult result) {
            ItemProperties[] retVal = this.EndGetReferencedItems(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetReferencedItemsCompleted(object state) {
            if ((this.GetReferencedItemsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetReferencedItemsCompleted(this, new GetReferencedItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReferencedItemsAsync(System.Guid accessGuid, string database, System.Guid itemId) {
            this.GetReferencedItemsAsync(accessGuid, database, itemId, null);
        }
        
        public void GetReferencedItemsAsync(System.Guid accessGuid, string database, System.Guid itemId, object userState) {
            if ((this.onBeginGetReferencedItemsDelegate == null)) {
                this.onBeginGetReferencedItemsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetReferencedItems);
            }
            if ((this.onEndGetReferencedItemsDelegate == null)) {
                this.onEndGetReferencedItemsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetReferencedItems);
            }
            if ((this.onGetReferencedItemsCompletedDelegate == null)) {
                this.onGetReferencedItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReferencedItemsCompleted);
            }
            base.InvokeAsync(this.onBeginGetReferencedItemsDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId}, this.onEndGetReferencedItemsDelegate, this.onGetReferencedItemsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReferredItemsResponse RazlServiceSoap.GetReferredItems(GetReferredItemsRequest request) {
            return base.Channel.GetReferredItems(request);
        }
        
        public ItemProperties[] GetReferredItems(System.Guid accessGuid, string database, System.Guid itemId) {
            GetReferredItemsRequest inValue = new GetReferredItemsRequest();
            inValue.Body = new GetReferredItemsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            GetReferredItemsResponse retVal = ((RazlServiceSoap)(this)).GetReferredItems(inValue);
            return retVal.Body.GetReferredItemsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetReferredItems(GetReferredItemsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReferredItems(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReferredItems(System.Guid accessGuid, string database, System.Guid itemId, System.AsyncCallback callback, object asyncState) {
            GetReferredItemsRequest inValue = new GetReferredItemsRequest();
            inValue.Body = new GetReferredItemsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            return ((RazlServiceSoap)(this)).BeginGetReferredItems(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReferredItemsResponse RazlServiceSoap.EndGetReferredItems(System.IAsyncResult result) {
            return base.Channel.EndGetReferredItems(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ItemProperties[] EndGetReferredItems(System.IAsyncResult result) {
            GetReferredItemsResponse retVal = ((RazlServiceSoap)(this)).EndGetReferredItems(result);
            return retVal.Body.GetReferredItemsResult;
        }

        private System.IAsyncResult OnBeginGetReferredItems(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            return this.BeginGetReferredItems(accessGuid, database, itemId, callback, asyncState);
        }
        
        private object[] OnEndGetReferredItems(System.IAsyncResult result) {
            ItemProperties[] retVal = this.EndGetReferredItems(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetReferredItemsCompleted(object state) {
            if ((this.GetReferredItemsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetReferredItemsCompleted(this, new GetReferredItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReferredItemsAsync(System.Guid accessGuid, string database, System.Guid itemId) {
            this.GetReferredItemsAsync(accessGuid, database, itemId, null);
        }
        
        public void GetReferredItemsAsync(System.Guid accessGuid, string database, System.Guid itemId, object userState) {
            if ((this.onBeginGetReferredItemsDelegate == null)) {
                this.onBeginGetReferredItemsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetReferredItems);
            }
            if ((this.onEndGetReferredItemsDelegate == null)) {
                this.onEndGetReferredItemsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetReferredItems);
            }
            if ((this.onGetReferredItemsCompletedDelegate == null)) {
                this.onGetReferredItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReferredItemsCompleted);
            }
            base.InvokeAsync(this.onBeginGetReferredItemsDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId}, this.onEndGetReferredItemsDelegate, this.onGetReferredItemsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MoveItemResponse RazlServiceSoap.MoveItem(MoveItemRequest request) {
            return base.Channel.MoveItem(request);
        }
        
        public void MoveItem(System.Guid accessGuid, string database, System.Guid itemId, System.Guid newParentId) {
            MoveItemRequest inValue = new MoveItemRequest();
            inValue.Body = new MoveItemRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.newParentId = newParentId;
            MoveItemResponse retVal = ((RazlServiceSoap)(this)).MoveItem(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginMoveItem(MoveItemRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveItem(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMoveItem(System.Guid accessGuid, string database, System.Guid itemId, System.Guid newParentId, System.AsyncCallback callback, object asyncState) {
            MoveItemRequest inValue = new MoveItemRequest();
            inValue.Body = new MoveItemRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.newParentId = newParentId;
            return ((RazlServiceSoap)(this)).BeginMoveItem(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MoveItemResponse RazlServiceSoap.EndMoveItem(System.IAsyncResult result) {
            return base.Channel.EndMoveItem(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndMoveItem(System.IAsyncResult result) {
            MoveItemResponse retVal = ((RazlServiceSoap)(this)).EndMoveItem(result);
        }

        private System.IAsyncResult OnBeginMoveItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            System.Guid newParentId = ((System.Guid)(inValues[3]));
            return this.BeginMoveItem(accessGuid, database, itemId, newParentId, callback, asyncState);
        }
        
        private object[] OnEndMoveItem(System.IAsyncResult result) {
            this.EndMoveItem(result);
            return null;
        }
        
        private void OnMoveItemCompleted(object state) {
            if ((this.MoveItemCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.MoveItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MoveItemAsync(System.Guid accessGuid, string database, System.Guid itemId, System.Guid newParentId) {
            this.MoveItemAsync(accessGuid, database, itemId, newParentId, null);
        }
        
        public void MoveItemAsync(System.Guid accessGuid, string database, System.Guid itemId, System.Guid newParentId, object userState) {
            if ((this.onBeginMoveItemDelegate == null)) {
                this.onBeginMoveItemDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginMoveItem);
            }
            if ((this.onEndMoveItemDelegate == null)) {
                this.onEndMoveItemDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndMoveItem);
            }
            if ((this.onMoveItemCompletedDelegate == null)) {
                this.onMoveItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveItemCompleted);
            }
            base.InvokeAsync(this.onBeginMoveItemDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId,
                        newParentId}, this.onEndMoveItemDelegate, this.onMoveItemCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetServerInformationResponse RazlServiceSoap.GetServerInformation(GetServerInformationRequest request) {
            return base.Channel.GetServerInformation(request);
        }
        
        public ServerInformation GetServerInformation(System.Guid accessGuid) {
            GetServerInformationRequest inValue = new GetServerInformationRequest();
            inValue.Body = new GetServerInformationRequestBody();
            inValue.Body.accessGuid = accessGuid;
            GetServerInformationResponse retVal = ((RazlServiceSoap)(this)).GetServerInformation(inValue);
            return retVal.Body.GetServerInformationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetServerInformation(GetServerInformationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServerInformation(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServerInformation(System.Guid accessGuid, System.AsyncCallback callback, object asyncState) {
            GetServerInformationRequest inValue = new GetServerInformationRequest();
            inValue.Body = new GetServerInformationRequestBody();
            inValue.Body.accessGuid = accessGuid;
            return ((RazlServiceSoap)(this)).BeginGetServerInformation(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetServerInformationResponse RazlServiceSoap.EndGetServerInformation(System.IAsyncResult result) {
            return base.Channel.EndGetServerInformation(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServerInformation EndGetServerInformation(System.IAsyncResult result) {
            GetServerInformationResponse retVal = ((RazlServiceSoap)(this)).EndGetServerInformation(result);
            return retVal.Body.GetServerInformationResult;
        }

        private System.IAsyncResult OnBeginGetServerInformation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            return this.BeginGetServerInformation(accessGuid, callback, asyncState);
        }
        
        private object[] OnEndGetServerInformation(System.IAsyncResult result) {
            ServerInformation retVal = this.EndGetServerInformation(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServerInformationCompleted(object state) {
            if ((this.GetServerInformationCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetServerInformationCompleted(this, new GetServerInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServerInformationAsync(System.Guid accessGuid) {
            this.GetServerInformationAsync(accessGuid, null);
        }
        
        public void GetServerInformationAsync(System.Guid accessGuid, object userState) {
            if ((this.onBeginGetServerInformationDelegate == null)) {
                this.onBeginGetServerInformationDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetServerInformation);
            }
            if ((this.onEndGetServerInformationDelegate == null)) {
                this.onEndGetServerInformationDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetServerInformation);
            }
            if ((this.onGetServerInformationCompletedDelegate == null)) {
                this.onGetServerInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServerInformationCompleted);
            }
            base.InvokeAsync(this.onBeginGetServerInformationDelegate, new object[] {
                        accessGuid}, this.onEndGetServerInformationDelegate, this.onGetServerInformationCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMultipleItemPropertiesResponse RazlServiceSoap.GetMultipleItemProperties(GetMultipleItemPropertiesRequest request) {
            return base.Channel.GetMultipleItemProperties(request);
        }
        
        public ItemProperties[] GetMultipleItemProperties(System.Guid accessGuid, string database, ArrayOfGuid itemIds) {
            GetMultipleItemPropertiesRequest inValue = new GetMultipleItemPropertiesRequest();
            inValue.Body = new GetMultipleItemPropertiesRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemIds = itemIds;
            GetMultipleItemPropertiesResponse retVal = ((RazlServiceSoap)(this)).GetMultipleItemProperties(inValue);
            return retVal.Body.GetMultipleItemPropertiesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetMultipleItemProperties(GetMultipleItemPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMultipleItemProperties(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMultipleItemProperties(System.Guid accessGuid, string database, ArrayOfGuid itemIds, System.AsyncCallback callback, object asyncState) {
            GetMultipleItemPropertiesRequest inValue = new GetMultipleItemPropertiesRequest();
            inValue.Body = new GetMultipleItemPropertiesRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemIds = itemIds;
            return ((RazlServiceSoap)(this)).BeginGetMultipleItemProperties(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMultipleItemPropertiesResponse RazlServiceSoap.EndGetMultipleItemProperties(System.IAsyncResult result) {
            return base.Channel.EndGetMultipleItemProperties(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ItemProperties[] EndGetMultipleItemProperties(System.IAsyncResult result) {
            GetMultipleItemPropertiesResponse retVal = ((RazlServiceSoap)(this)).EndGetMultipleItemProperties(result);
            return retVal.Body.GetMultipleItemPropertiesResult;
        }

        private System.IAsyncResult OnBeginGetMultipleItemProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            ArrayOfGuid itemIds = ((ArrayOfGuid)(inValues[2]));
            return this.BeginGetMultipleItemProperties(accessGuid, database, itemIds, callback, asyncState);
        }
        
        private object[] OnEndGetMultipleItemProperties(System.IAsyncResult result) {
            ItemProperties[] retVal = this.EndGetMultipleItemProperties(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMultipleItemPropertiesCompleted(object state) {
            if ((this.GetMultipleItemPropertiesCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMultipleItemPropertiesCompleted(this, new GetMultipleItemPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMultipleItemPropertiesAsync(System.Guid accessGuid, string database, ArrayOfGuid itemIds) {
            this.GetMultipleItemPropertiesAsync(accessGuid, database, itemIds, null);
        }
        
        public void GetMultipleItemPropertiesAsync(System.Guid accessGuid, string database, ArrayOfGuid itemIds, object userState) {
            if ((this.onBeginGetMultipleItemPropertiesDelegate == null)) {
                this.onBeginGetMultipleItemPropertiesDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetMultipleItemProperties);
            }
            if ((this.onEndGetMultipleItemPropertiesDelegate == null)) {
                this.onEndGetMultipleItemPropertiesDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetMultipleItemProperties);
            }
            if ((this.onGetMultipleItemPropertiesCompletedDelegate == null)) {
                this.onGetMultipleItemPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMultipleItemPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetMultipleItemPropertiesDelegate, new object[] {
                        accessGuid,
                        database,
                        itemIds}, this.onEndGetMultipleItemPropertiesDelegate, this.onGetMultipleItemPropertiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetItemPropertiesResponse RazlServiceSoap.GetItemProperties(GetItemPropertiesRequest request) {
            return base.Channel.GetItemProperties(request);
        }
        
        public ItemProperties GetItemProperties(System.Guid accessGuid, string database, System.Guid itemId) {
            GetItemPropertiesRequest inValue = new GetItemPropertiesRequest();
            inValue.Body = new GetItemPropertiesRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            GetItemPropertiesResponse retVal = ((RazlServiceSoap)(this)).GetItemProperties(inValue);
            return retVal.Body.GetItemPropertiesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetItemProperties(GetItemPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemProperties(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetItemProperties(System.Guid accessGuid, string database, System.Guid itemId, System.AsyncCallback callback, object asyncState) {
            GetItemPropertiesRequest inValue = new GetItemPropertiesRequest();
            inValue.Body = new GetItemPropertiesRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            return ((RazlServiceSoap)(this)).BeginGetItemProperties(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetItemPropertiesResponse RazlServiceSoap.EndGetItemProperties(System.IAsyncResult result) {
            return base.Channel.EndGetItemProperties(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ItemProperties EndGetItemProperties(System.IAsyncResult result) {
            GetItemPropertiesResponse retVal = ((RazlServiceSoap)(this)).EndGetItemProperties(result);
            return retVal.Body.GetItemPropertiesResult;
        }

        private System.IAsyncResult OnBeginGetItemProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            return this.BeginGetItemProperties(accessGuid, database, itemId, callback, asyncState);
        }
        
        private object[] OnEndGetItemProperties(System.IAsyncResult result) {
            ItemProperties retVal = this.EndGetItemProperties(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetItemPropertiesCompleted(object state) {
            if ((this.GetItemPropertiesCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetItemPropertiesCompleted(this, new GetItemPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetItemPropertiesAsync(System.Guid accessGuid, string database, System.Guid itemId) {
            this.GetItemPropertiesAsync(accessGuid, database, itemId, null);
        }
        
        public void GetItemPropertiesAsync(System.Guid accessGuid, string database, System.Guid itemId, object userState) {
            if ((this.onBeginGetItemPropertiesDelegate == null)) {
                this.onBeginGetItemPropertiesDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetItemProperties);
            }
            if ((this.onEndGetItemPropertiesDelegate == null)) {
                this.onEndGetItemPropertiesDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetItemProperties);
            }
            if ((this.onGetItemPropertiesCompletedDelegate == null)) {
                this.onGetItemPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemPropertiesDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId}, this.onEndGetItemPropertiesDelegate, this.onGetItemPropertiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetItemDetailsResponse RazlServiceSoap.GetItemDetails(GetItemDetailsRequest request) {
            return base.Channel.GetItemDetails(request);
        }
        
        public ItemDetails GetItemDetails(System.Guid accessGuid, string database, System.Guid itemId) {
            GetItemDetailsRequest inValue = new GetItemDetailsRequest();
            inValue.Body = new GetItemDetailsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            GetItemDetailsResponse retVal = ((RazlServiceSoap)(this)).GetItemDetails(inValue);
            return retVal.Body.GetItemDetailsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetItemDetails(GetItemDetailsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemDetails(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetItemDetails(System.Guid accessGuid, string database, System.Guid itemId, System.AsyncCallback callback, object asyncState) {
            GetItemDetailsRequest inValue = new GetItemDetailsRequest();
            inValue.Body = new GetItemDetailsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            return ((RazlServiceSoap)(this)).BeginGetItemDetails(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetItemDetailsResponse RazlServiceSoap.EndGetItemDetails(System.IAsyncResult result) {
            return base.Channel.EndGetItemDetails(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ItemDetails EndGetItemDetails(System.IAsyncResult result) {
            GetItemDetailsResponse retVal = ((RazlServiceSoap)(this)).EndGetItemDetails(result);
            return retVal.Body.GetItemDetailsResult;
        }

        private System.IAsyncResult OnBeginGetItemDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            return this.BeginGetItemDetails(accessGuid, database, itemId, callback, asyncState);
        }
        
        private object[] OnEndGetItemDetails(System.IAsyncResult result) {
            ItemDetails retVal = this.EndGetItemDetails(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetItemDetailsCompleted(object state) {
            if ((this.GetItemDetailsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetItemDetailsCompleted(this, new GetItemDetailsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetItemDetailsAsync(System.Guid accessGuid, string database, System.Guid itemId) {
            this.GetItemDetailsAsync(accessGuid, database, itemId, null);
        }
        
        public void GetItemDetailsAsync(System.Guid accessGuid, string database, System.Guid itemId, object userState) {
            if ((this.onBeginGetItemDetailsDelegate == null)) {
                this.onBeginGetItemDetailsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetItemDetails);
            }
            if ((this.onEndGetItemDetailsDelegate == null)) {
                this.onEndGetItemDetailsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetItemDetails);
            }
            if ((this.onGetItemDetailsCompletedDelegate == null)) {
                this.onGetItemDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemDetailsDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId}, this.onEndGetItemDetailsDelegate, this.onGetItemDetailsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMultipleItemDetailsResponse RazlServiceSoap.GetMultipleItemDetails(GetMultipleItemDetailsRequest request) {
            return base.Channel.GetMultipleItemDetails(request);
        }
        
        public ItemDetailsEx[] GetMultipleItemDetails(System.Guid accessGuid, string database, ArrayOfGuid itemIds) {
            GetMultipleItemDetailsRequest inValue = new GetMultipleItemDetailsRequest();
            inValue.Body = new GetMultipleItemDetailsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemIds = itemIds;
            GetMultipleItemDetailsResponse retVal = ((RazlServiceSoap)(this)).GetMultipleItemDetails(inValue);
            return retVal.Body.GetMultipleItemDetailsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetMultipleItemDetails(GetMultipleItemDetailsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMultipleItemDetails(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMultipleItemDetails(System.Guid accessGuid, string database, ArrayOfGuid itemIds, System.AsyncCallback callback, object asyncState) {
            GetMultipleItemDetailsRequest inValue = new GetMultipleItemDetailsRequest();
            inValue.Body = new GetMultipleItemDetailsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemIds = itemIds;
            return ((RazlServiceSoap)(this)).BeginGetMultipleItemDetails(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMultipleItemDetailsResponse RazlServiceSoap.EndGetMultipleItemDetails(System.IAsyncResult result) {
            return base.Channel.EndGetMultipleItemDetails(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ItemDetailsEx[] EndGetMultipleItemDetails(System.IAsyncResult result) {
            GetMultipleItemDetailsResponse retVal = ((RazlServiceSoap)(this)).EndGetMultipleItemDetails(result);
            return retVal.Body.GetMultipleItemDetailsResult;
        }

        private System.IAsyncResult OnBeginGetMultipleItemDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            ArrayOfGuid itemIds = ((ArrayOfGuid)(inValues[2]));
            return this.BeginGetMultipleItemDetails(accessGuid, database, itemIds, callback, asyncState);
        }
        
        private object[] OnEndGetMultipleItemDetails(System.IAsyncResult result) {
            ItemDetailsEx[] retVal = this.EndGetMultipleItemDetails(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMultipleItemDetailsCompleted(object state) {
            if ((this.GetMultipleItemDetailsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMultipleItemDetailsCompleted(this, new GetMultipleItemDetailsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMultipleItemDetailsAsync(System.Guid accessGuid, string database, ArrayOfGuid itemIds) {
            this.GetMultipleItemDetailsAsync(accessGuid, database, itemIds, null);
        }
        
        public void GetMultipleItemDetailsAsync(System.Guid accessGuid, string database, ArrayOfGuid itemIds, object userState) {
            if ((this.onBeginGetMultipleItemDetailsDelegate == null)) {
                this.onBeginGetMultipleItemDetailsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetMultipleItemDetails);
            }
            if ((this.onEndGetMultipleItemDetailsDelegate == null)) {
                this.onEndGetMultipleItemDetailsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetMultipleItemDetails);
            }
            if ((this.onGetMultipleItemDetailsCompletedDelegate == null)) {
                this.onGetMultipleItemDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMultipleItemDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginGetMultipleItemDetailsDelegate, new object[] {
                        accessGuid,
                        database,
                        itemIds}, this.onEndGetMultipleItemDetailsDelegate, this.onGetMultipleItemDetailsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveItemResponse RazlServiceSoap.RemoveItem(RemoveItemRequest request) {
            return base.Channel.RemoveItem(request);
        }
        
        public void RemoveItem(System.Guid accessGuid, string database, System.Guid itemId, bool recycle) {
            RemoveItemRequest inValue = new RemoveItemRequest();
            inValue.Body = new RemoveItemRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.recycle = recycle;
            RemoveItemResponse retVal = ((RazlServiceSoap)(this)).RemoveItem(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginRemoveItem(RemoveItemRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveItem(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveItem(System.Guid accessGuid, string database, System.Guid itemId, bool recycle, System.AsyncCallback callback, object asyncState) {
            RemoveItemRequest inValue = new RemoveItemRequest();
            inValue.Body = new RemoveItemRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.recycle = recycle;
            return ((RazlServiceSoap)(this)).BeginRemoveItem(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveItemResponse RazlServiceSoap.EndRemoveItem(System.IAsyncResult result) {
            return base.Channel.EndRemoveItem(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveItem(System.IAsyncResult result) {
            RemoveItemResponse retVal = ((RazlServiceSoap)(this)).EndRemoveItem(result);
        }

        private System.IAsyncResult OnBeginRemoveItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            bool recycle = ((bool)(inValues[3]));
            return this.BeginRemoveItem(accessGuid, database, itemId, recycle, callback, asyncState);
        }
        
        private object[] OnEndRemoveItem(System.IAsyncResult result) {
            this.EndRemoveItem(result);
            return null;
        }
        
        private void OnRemoveItemCompleted(object state) {
            if ((this.RemoveItemCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemoveItemAsync(System.Guid accessGuid, string database, System.Guid itemId, bool recycle) {
            this.RemoveItemAsync(accessGuid, database, itemId, recycle, null);
        }
        
        public void RemoveItemAsync(System.Guid accessGuid, string database, System.Guid itemId, bool recycle, object userState) {
            if ((this.onBeginRemoveItemDelegate == null)) {
                this.onBeginRemoveItemDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginRemoveItem);
            }
            if ((this.onEndRemoveItemDelegate == null)) {
                this.onEndRemoveItemDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndRemoveItem);
            }
            if ((this.onRemoveItemCompletedDelegate == null)) {
                this.onRemoveItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveItemCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveItemDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId,
                        recycle}, this.onEndRemoveItemDelegate, this.onRemoveItemCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetItemDetailsResponse RazlServiceSoap.SetItemDetails(SetItemDetailsRequest request) {
            return base.Channel.SetItemDetails(request);
        }
        
        public void SetItemDetails(System.Guid accessGuid, string database, System.Guid itemId, ItemDetails itemDetails) {
            SetItemDetailsRequest inValue = new SetItemDetailsRequest();
            inValue.Body = new SetItemDetailsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.itemDetails = itemDetails;
            SetItemDetailsResponse retVal = ((RazlServiceSoap)(this)).SetItemDetails(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginSetItemDetails(SetItemDetailsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetItemDetails(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetItemDetails(System.Guid accessGuid, string database, System.Guid itemId, ItemDetails itemDetails, System.AsyncCallback callback, object asyncState) {
            SetItemDetailsRequest inValue = new SetItemDetailsRequest();
            inValue.Body = new SetItemDetailsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.itemDetails = itemDetails;
            return ((RazlServiceSoap)(this)).BeginSetItemDetails(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetItemDetailsResponse RazlServiceSoap.EndSetItemDetails(System.IAsyncResult result) {
            return base.Channel.EndSetItemDetails(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetItemDetails(System.IAsyncResult result) {
            SetItemDetailsResponse retVal = ((RazlServiceSoap)(this)).EndSetItemDetails(result);
        }

        private System.IAsyncResult OnBeginSetItemDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            ItemDetails itemDetails = ((ItemDetails)(inValues[3]));
            return this.BeginSetItemDetails(accessGuid, database, itemId, itemDetails, callback, asyncState);
        }
        
        private object[] OnEndSetItemDetails(System.IAsyncResult result) {
            this.EndSetItemDetails(result);
            return null;
        }
        
        private void OnSetItemDetailsCompleted(object state) {
            if ((this.SetItemDetailsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetItemDetailsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetItemDetailsAsync(System.Guid accessGuid, string database, System.Guid itemId, ItemDetails itemDetails) {
            this.SetItemDetailsAsync(accessGuid, database, itemId, itemDetails, null);
        }
        
        public void SetItemDetailsAsync(System.Guid accessGuid, string database, System.Guid itemId, ItemDetails itemDetails, object userState) {
            if ((this.onBeginSetItemDetailsDelegate == null)) {
                this.onBeginSetItemDetailsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginSetItemDetails);
            }
            if ((this.onEndSetItemDetailsDelegate == null)) {
                this.onEndSetItemDetailsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndSetItemDetails);
            }
            if ((this.onSetItemDetailsCompletedDelegate == null)) {
                this.onSetItemDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetItemDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginSetItemDetailsDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId,
                        itemDetails}, this.onEndSetItemDetailsDelegate, this.onSetItemDetailsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetMultipleItemDetailsResponse RazlServiceSoap.SetMultipleItemDetails(SetMultipleItemDetailsRequest request) {
            return base.Channel.SetMultipleItemDetails(request);
        }
        
        public void SetMultipleItemDetails(System.Guid accessGuid, string database, ItemDetailsEx[] itemsDetails) {
            SetMultipleItemDetailsRequest inValue = new SetMultipleItemDetailsRequest();
            inValue.Body = new SetMultipleItemDetailsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemsDetails = itemsDetails;
            SetMultipleItemDetailsResponse retVal = ((RazlServiceSoap)(this)).SetMultipleItemDetails(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginSetMultipleItemDetails(SetMultipleItemDetailsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetMultipleItemDetails(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetMultipleItemDetails(System.Guid accessGuid, string database, ItemDetailsEx[] itemsDetails, System.AsyncCallback callback, object asyncState) {
            SetMultipleItemDetailsRequest inValue = new SetMultipleItemDetailsRequest();
            inValue.Body = new SetMultipleItemDetailsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemsDetails = itemsDetails;
            return ((RazlServiceSoap)(this)).BeginSetMultipleItemDetails(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetMultipleItemDetailsResponse RazlServiceSoap.EndSetMultipleItemDetails(System.IAsyncResult result) {
            return base.Channel.EndSetMultipleItemDetails(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetMultipleItemDetails(System.IAsyncResult result) {
            SetMultipleItemDetailsResponse retVal = ((RazlServiceSoap)(this)).EndSetMultipleItemDetails(result);
        }

        private System.IAsyncResult OnBeginSetMultipleItemDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            ItemDetailsEx[] itemsDetails = ((ItemDetailsEx[])(inValues[2]));
            return this.BeginSetMultipleItemDetails(accessGuid, database, itemsDetails, callback, asyncState);
        }
        
        private object[] OnEndSetMultipleItemDetails(System.IAsyncResult result) {
            this.EndSetMultipleItemDetails(result);
            return null;
        }
        
        private void OnSetMultipleItemDetailsCompleted(object state) {
            if ((this.SetMultipleItemDetailsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetMultipleItemDetailsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetMultipleItemDetailsAsync(System.Guid accessGuid, string database, ItemDetailsEx[] itemsDetails) {
            this.SetMultipleItemDetailsAsync(accessGuid, database, itemsDetails, null);
        }
        
        public void SetMultipleItemDetailsAsync(System.Guid accessGuid, string database, ItemDetailsEx[] itemsDetails, object userState) {
            if ((this.onBeginSetMultipleItemDetailsDelegate == null)) {
                this.onBeginSetMultipleItemDetailsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginSetMultipleItemDetails);
            }
            if ((this.onEndSetMultipleItemDetailsDelegate == null)) {
                this.onEndSetMultipleItemDetailsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndSetMultipleItemDetails);
            }
            if ((this.onSetMultipleItemDetailsCompletedDelegate == null)) {
                this.onSetMultipleItemDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetMultipleItemDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginSetMultipleItemDetailsDelegate, new object[] {
                        accessGuid,
                        database,
                        itemsDetails}, this.onEndSetMultipleItemDetailsDelegate, this.onSetMultipleItemDetailsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetItemPathIdsResponse RazlServiceSoap.GetItemPathIds(GetItemPathIdsRequest request) {
            return base.Channel.GetItemPathIds(request);
        }
        
        public ArrayOfGuid GetItemPathIds(System.Guid accessGuid, string database, System.Guid itemId) {
            GetItemPathIdsRequest inValue = new GetItemPathIdsRequest();
            inValue.Body = new GetItemPathIdsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            GetItemPathIdsResponse retVal = ((RazlServiceSoap)(this)).GetItemPathIds(inValue);
            return retVal.Body.GetItemPathIdsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetItemPathIds(GetItemPathIdsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemPathIds(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetItemPathIds(System.Guid accessGuid, string database, System.Guid itemId, System.AsyncCallback callback, object asyncState) {
            GetItemPathIdsRequest inValue = new GetItemPathIdsRequest();
            inValue.Body = new GetItemPathIdsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            return ((RazlServiceSoap)(this)).BeginGetItemPathIds(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetItemPathIdsResponse RazlServiceSoap.EndGetItemPathIds(System.IAsyncResult result) {
            return base.Channel.EndGetItemPathIds(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ArrayOfGuid EndGetItemPathIds(System.IAsyncResult result) {
            GetItemPathIdsResponse retVal = ((RazlServiceSoap)(this)).EndGetItemPathIds(result);
            return retVal.Body.GetItemPathIdsResult;
        }

        private System.IAsyncResult OnBeginGetItemPathIds(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            return this.BeginGetItemPathIds(accessGuid, database, itemId, callback, asyncState);
        }
        
        private object[] OnEndGetItemPathIds(System.IAsyncResult result) {
            ArrayOfGuid retVal = this.EndGetItemPathIds(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetItemPathIdsCompleted(object state) {
            if ((this.GetItemPathIdsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetItemPathIdsCompleted(this, new GetItemPathIdsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetItemPathIdsAsync(System.Guid accessGuid, string database, System.Guid itemId) {
            this.GetItemPathIdsAsync(accessGuid, database, itemId, null);
        }
        
        public void GetItemPathIdsAsync(System.Guid accessGuid, string database, System.Guid itemId, object userState) {
            if ((this.onBeginGetItemPathIdsDelegate == null)) {
                this.onBeginGetItemPathIdsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetItemPathIds);
            }
            if ((this.onEndGetItemPathIdsDelegate == null)) {
                this.onEndGetItemPathIdsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetItemPathIds);
            }
            if ((this.onGetItemPathIdsCompletedDelegate == null)) {
                this.onGetItemPathIdsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemPathIdsCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemPathIdsDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId}, this.onEndGetItemPathIdsDelegate, this.onGetItemPathIdsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetFieldResponse RazlServiceSoap.SetField(SetFieldRequest request) {
            return base.Channel.SetField(request);
        }
        
        public void SetField(System.Guid accessGuid, string database, System.Guid itemId, System.Guid fieldId, string languageId, System.Nullable<int> versionNum, FieldData fieldData) {
            SetFieldRequest inValue = new SetFieldRequest();
            inValue.Body = new SetFieldRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.fieldId = fieldId;
            inValue.Body.languageId = languageId;
            inValue.Body.versionNum = versionNum;
            inValue.Body.fieldData = fieldData;
            SetFieldResponse retVal = ((RazlServiceSoap)(this)).SetField(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginSetField(SetFieldRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetField(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetField(System.Guid accessGuid, string database, System.Guid itemId, System.Guid fieldId, string languageId, System.Nullable<int> versionNum, FieldData fieldData, System.AsyncCallback callback, object asyncState) {
            SetFieldRequest inValue = new SetFieldRequest();
            inValue.Body = new SetFieldRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.fieldId = fieldId;
            inValue.Body.languageId = languageId;
            inValue.Body.versionNum = versionNum;
            inValue.Body.fieldData = fieldData;
            return ((RazlServiceSoap)(this)).BeginSetField(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetFieldResponse RazlServiceSoap.EndSetField(System.IAsyncResult result) {
            return base.Channel.EndSetField(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetField(System.IAsyncResult result) {
            SetFieldResponse retVal = ((RazlServiceSoap)(this)).EndSetField(result);
        }

        private System.IAsyncResult OnBeginSetField(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            System.Guid fieldId = ((System.Guid)(inValues[3]));
            string languageId = ((string)(inValues[4]));
            System.Nullable<int> versionNum = ((System.Nullable<int>)(inValues[5]));
            FieldData fieldData = ((FieldData)(inValues[6]));
            return this.BeginSetField(accessGuid, database, itemId, fieldId, languageId, versionNum, fieldData, callback, asyncState);
        }
        
        private object[] OnEndSetField(System.IAsyncResult result) {
            this.EndSetField(result);
            return null;
        }
        
        private void OnSetFieldCompleted(object state) {
            if ((this.SetFieldCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetFieldCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetFieldAsync(System.Guid accessGuid, string database, System.Guid itemId, System.Guid fieldId, string languageId, System.Nullable<int> versionNum, FieldData fieldData) {
            this.SetFieldAsync(accessGuid, database, itemId, fieldId, languageId, versionNum, fieldData, null);
        }
        
        public void SetFieldAsync(System.Guid accessGuid, string database, System.Guid itemId, System.Guid fieldId, string languageId, System.Nullable<int> versionNum, FieldData fieldData, object userState) {
            if ((this.onBeginSetFieldDelegate == null)) {
                this.onBeginSetFieldDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginSetField);
            }
            if ((this.onEndSetFieldDelegate == null)) {
                this.onEndSetFieldDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndSetField);
            }
            if ((this.onSetFieldCompletedDelegate == null)) {
                this.onSetFieldCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetFieldCompleted);
            }
            base.InvokeAsync(this.onBeginSetFieldDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId,
                        fieldId,
                        languageId,
                        versionNum,
                        fieldData}, this.onEndSetFieldDelegate, this.onSetFieldCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetFieldsResponse RazlServiceSoap.SetFields(SetFieldsRequest request) {
            return base.Channel.SetFields(request);
        }
        
        public void SetFields(System.Guid accessGuid, string database, System.Guid itemId, string languageId, System.Nullable<int> versionNum, FieldData[] fields) {
            SetFieldsRequest inValue = new SetFieldsRequest();
            inValue.Body = new SetFieldsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.languageId = languageId;
            inValue.Body.versionNum = versionNum;
            inValue.Body.fields = fields;
            SetFieldsResponse retVal = ((RazlServiceSoap)(this)).SetFields(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginSetFields(SetFieldsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetFields(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetFields(System.Guid accessGuid, string database, System.Guid itemId, string languageId, System.Nullable<int> versionNum, FieldData[] fields, System.AsyncCallback callback, object asyncState) {
            SetFieldsRequest inValue = new SetFieldsRequest();
            inValue.Body = new SetFieldsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.languageId = languageId;
            inValue.Body.versionNum = versionNum;
            inValue.Body.fields = fields;
            return ((RazlServiceSoap)(this)).BeginSetFields(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetFieldsResponse RazlServiceSoap.EndSetFields(System.IAsyncResult result) {
            return base.Channel.EndSetFields(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetFields(System.IAsyncResult result) {
            SetFieldsResponse retVal = ((RazlServiceSoap)(this)).EndSetFields(result);
        }

        private System.IAsyncResult OnBeginSetFields(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            string languageId = ((string)(inValues[3]));
            System.Nullable<int> versionNum = ((System.Nullable<int>)(inValues[4]));
            FieldData[] fields = ((FieldData[])(inValues[5]));
            return this.BeginSetFields(accessGuid, database, itemId, languageId, versionNum, fields, callback, asyncState);
        }
        
        private object[] OnEndSetFields(System.IAsyncResult result) {
            this.EndSetFields(result);
            return null;
        }
        
        private void OnSetFieldsCompleted(object state) {
            if ((this.SetFieldsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetFieldsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetFieldsAsync(System.Guid accessGuid, string database, System.Guid itemId, string languageId, System.Nullable<int> versionNum, FieldData[] fields) {
            this.SetFieldsAsync(accessGuid, database, itemId, languageId, versionNum, fields, null);
        }
        
        public void SetFieldsAsync(System.Guid accessGuid, string database, System.Guid itemId, string languageId, System.Nullable<int> versionNum, FieldData[] fields, object userState) {
            if ((this.onBeginSetFieldsDelegate == null)) {
                this.onBeginSetFieldsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginSetFields);
            }
            if ((this.onEndSetFieldsDelegate == null)) {
                this.onEndSetFieldsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndSetFields);
            }
            if ((this.onSetFieldsCompletedDelegate == null)) {
                this.onSetFieldsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetFieldsCompleted);
            }
            base.InvokeAsync(this.onBeginSetFieldsDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId,
                        languageId,
                        versionNum,
                        fields}, this.onEndSetFieldsDelegate, this.onSetFieldsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetFieldResponse RazlServiceSoap.GetField(GetFieldRequest request) {
            return base.Channel.GetField(request);
        }
        
        public FieldData GetField(System.Guid accessGuid, string database, System.Guid itemId, System.Guid fieldId, string languageId, System.Nullable<int> versionNum) {
            GetFieldRequest inValue = new GetFieldRequest();
            inValue.Body = new GetFieldRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.fieldId = fieldId;
            inValue.Body.languageId = languageId;
            inValue.Body.versionNum = versionNum;
            GetFieldResponse retVal = ((RazlServiceSoap)(this)).GetField(inValue);
            return retVal.Body.GetFieldResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetField(GetFieldRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetField(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetField(System.Guid accessGuid, string database, System.Guid itemId, System.Guid fieldId, string languageId, System.Nullable<int> versionNum, System.AsyncCallback callback, object asyncState) {
            GetFieldRequest inValue = new GetFieldRequest();
            inValue.Body = new GetFieldRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.fieldId = fieldId;
            inValue.Body.languageId = languageId;
            inValue.Body.versionNum = versionNum;
            return ((RazlServiceSoap)(this)).BeginGetField(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetFieldResponse RazlServiceSoap.EndGetField(System.IAsyncResult result) {
            return base.Channel.EndGetField(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public FieldData EndGetField(System.IAsyncResult result) {
            GetFieldResponse retVal = ((RazlServiceSoap)(this)).EndGetField(result);
            return retVal.Body.GetFieldResult;
        }

        private System.IAsyncResult OnBeginGetField(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            System.Guid fieldId = ((System.Guid)(inValues[3]));
            string languageId = ((string)(inValues[4]));
            System.Nullable<int> versionNum = ((System.Nullable<int>)(inValues[5]));
            return this.BeginGetField(accessGuid, database, itemId, fieldId, languageId, versionNum, callback, asyncState);
        }
        
        private object[] OnEndGetField(System.IAsyncResult result) {
            FieldData retVal = this.EndGetField(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetFieldCompleted(object state) {
            if ((this.GetFieldCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetFieldCompleted(this, new GetFieldCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetFieldAsync(System.Guid accessGuid, string database, System.Guid itemId, System.Guid fieldId, string languageId, System.Nullable<int> versionNum) {
            this.GetFieldAsync(accessGuid, database, itemId, fieldId, languageId, versionNum, null);
        }
        
        public void GetFieldAsync(System.Guid accessGuid, string database, System.Guid itemId, System.Guid fieldId, string languageId, System.Nullable<int> versionNum, object userState) {
            if ((this.onBeginGetFieldDelegate == null)) {
                this.onBeginGetFieldDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetField);
            }
            if ((this.onEndGetFieldDelegate == null)) {
                this.onEndGetFieldDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetField);
            }
            if ((this.onGetFieldCompletedDelegate == null)) {
                this.onGetFieldCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetFieldCompleted);
            }
            base.InvokeAsync(this.onBeginGetFieldDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId,
                        fieldId,
                        languageId,
                        versionNum}, this.onEndGetFieldDelegate, this.onGetFieldCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetFieldsResponse RazlServiceSoap.GetFields(GetFieldsRequest request) {
            return base.Channel.GetFields(request);
        }
        
        public FieldData[] GetFields(System.Guid accessGuid, string database, System.Guid itemId, string languageId, System.Nullable<int> versionNum) {
            GetFieldsRequest inValue = new GetFieldsRequest();
            inValue.Body = new GetFieldsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.languageId = languageId;
            inValue.Body.versionNum = versionNum;
            GetFieldsResponse retVal = ((RazlServiceSoap)(this)).GetFields(inValue);
            return retVal.Body.GetFieldsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetFields(GetFieldsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetFields(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetFields(System.Guid accessGuid, string database, System.Guid itemId, string languageId, System.Nullable<int> versionNum, System.AsyncCallback callback, object asyncState) {
            GetFieldsRequest inValue = new GetFieldsRequest();
            inValue.Body = new GetFieldsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.languageId = languageId;
            inValue.Body.versionNum = versionNum;
            return ((RazlServiceSoap)(this)).BeginGetFields(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetFieldsResponse RazlServiceSoap.EndGetFields(System.IAsyncResult result) {
            return base.Channel.EndGetFields(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public FieldData[] EndGetFields(System.IAsyncResult result) {
            GetFieldsResponse retVal = ((RazlServiceSoap)(this)).EndGetFields(result);
            return retVal.Body.GetFieldsResult;
        }

        private System.IAsyncResult OnBeginGetFields(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            string languageId = ((string)(inValues[3]));
            System.Nullable<int> versionNum = ((System.Nullable<int>)(inValues[4]));
            return this.BeginGetFields(accessGuid, database, itemId, languageId, versionNum, callback, asyncState);
        }
        
        private object[] OnEndGetFields(System.IAsyncResult result) {
            FieldData[] retVal = this.EndGetFields(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetFieldsCompleted(object state) {
            if ((this.GetFieldsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetFieldsCompleted(this, new GetFieldsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetFieldsAsync(System.Guid accessGuid, string database, System.Guid itemId, string languageId, System.Nullable<int> versionNum) {
            this.GetFieldsAsync(accessGuid, database, itemId, languageId, versionNum, null);
        }
        
        public void GetFieldsAsync(System.Guid accessGuid, string database, System.Guid itemId, string languageId, System.Nullable<int> versionNum, object userState) {
            if ((this.onBeginGetFieldsDelegate == null)) {
                this.onBeginGetFieldsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetFields);
            }
            if ((this.onEndGetFieldsDelegate == null)) {
                this.onEndGetFieldsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetFields);
            }
            if ((this.onGetFieldsCompletedDelegate == null)) {
                this.onGetFieldsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetFieldsCompleted);
            }
            base.InvokeAsync(this.onBeginGetFieldsDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId,
                        languageId,
                        versionNum}, this.onEndGetFieldsDelegate, this.onGetFieldsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ChangeTemplateResponse RazlServiceSoap.ChangeTemplate(ChangeTemplateRequest request) {
            return base.Channel.ChangeTemplate(request);
        }
        
        public void ChangeTemplate(System.Guid accessGuid, string database, System.Guid itemId, System.Guid newTemplateId) {
            ChangeTemplateRequest inValue = new ChangeTemplateRequest();
            inValue.Body = new ChangeTemplateRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.newTemplateId = newTemplateId;
            ChangeTemplateResponse retVal = ((RazlServiceSoap)(this)).ChangeTemplate(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginChangeTemplate(ChangeTemplateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginChangeTemplate(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginChangeTemplate(System.Guid accessGuid, string database, System.Guid itemId, System.Guid newTemplateId, System.AsyncCallback callback, object asyncState) {
            ChangeTemplateRequest inValue = new ChangeTemplateRequest();
            inValue.Body = new ChangeTemplateRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.itemId = itemId;
            inValue.Body.newTemplateId = newTemplateId;
            return ((RazlServiceSoap)(this)).BeginChangeTemplate(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ChangeTemplateResponse RazlServiceSoap.EndChangeTemplate(System.IAsyncResult result) {
            return base.Channel.EndChangeTemplate(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndChangeTemplate(System.IAsyncResult result) {
            ChangeTemplateResponse retVal = ((RazlServiceSoap)(this)).EndChangeTemplate(result);
        }

        private System.IAsyncResult OnBeginChangeTemplate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid itemId = ((System.Guid)(inValues[2]));
            System.Guid newTemplateId = ((System.Guid)(inValues[3]));
            return this.BeginChangeTemplate(accessGuid, database, itemId, newTemplateId, callback, asyncState);
        }
        
        private object[] OnEndChangeTemplate(System.IAsyncResult result) {
            this.EndChangeTemplate(result);
            return null;
        }
        
        private void OnChangeTemplateCompleted(object state) {
            if ((this.ChangeTemplateCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ChangeTemplateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ChangeTemplateAsync(System.Guid accessGuid, string database, System.Guid itemId, System.Guid newTemplateId) {
            this.ChangeTemplateAsync(accessGuid, database, itemId, newTemplateId, null);
        }
        
        public void ChangeTemplateAsync(System.Guid accessGuid, string database, System.Guid itemId, System.Guid newTemplateId, object userState) {
            if ((this.onBeginChangeTemplateDelegate == null)) {
                this.onBeginChangeTemplateDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginChangeTemplate);
            }
            if ((this.onEndChangeTemplateDelegate == null)) {
                this.onEndChangeTemplateDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndChangeTemplate);
            }
            if ((this.onChangeTemplateCompletedDelegate == null)) {
                this.onChangeTemplateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnChangeTemplateCompleted);
            }
            base.InvokeAsync(this.onBeginChangeTemplateDelegate, new object[] {
                        accessGuid,
                        database,
                        itemId,
                        newTemplateId}, this.onEndChangeTemplateDelegate, this.onChangeTemplateCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetHistoryResponse RazlServiceSoap.GetHistory(GetHistoryRequest request) {
            return base.Channel.GetHistory(request);
        }
        
        public string GetHistory(System.Guid accessGuid, string database, int period, System.DateTime to, System.Nullable<System.DateTime> from) {
            GetHistoryRequest inValue = new GetHistoryRequest();
            inValue.Body = new GetHistoryRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.period = period;
            inValue.Body.to = to;
            inValue.Body.from = from;
            GetHistoryResponse retVal = ((RazlServiceSoap)(this)).GetHistory(inValue);
            return retVal.Body.GetHistoryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetHistory(GetHistoryRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetHistory(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetHistory(System.Guid accessGuid, string database, int period, System.DateTime to, System.Nullable<System.DateTime> from, System.AsyncCallback callback, object asyncState) {
            GetHistoryRequest inValue = new GetHistoryRequest();
            inValue.Body = new GetHistoryRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.period = period;
            inValue.Body.to = to;
            inValue.Body.from = from;
            return ((RazlServiceSoap)(this)).BeginGetHistory(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetHistoryResponse RazlServiceSoap.EndGetHistory(System.IAsyncResult result) {
            return base.Channel.EndGetHistory(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetHistory(System.IAsyncResult result) {
            GetHistoryResponse retVal = ((RazlServiceSoap)(this)).EndGetHistory(result);
            return retVal.Body.GetHistoryResult;
        }

        private System.IAsyncResult OnBeginGetHistory(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            int period = ((int)(inValues[2]));
            System.DateTime to = ((System.DateTime)(inValues[3]));
            System.Nullable<System.DateTime> from = ((System.Nullable<System.DateTime>)(inValues[4]));
            return this.BeginGetHistory(accessGuid, database, period, to, from, callback, asyncState);
        }
        
        private object[] OnEndGetHistory(System.IAsyncResult result) {
            string retVal = this.EndGetHistory(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetHistoryCompleted(object state) {
            if ((this.GetHistoryCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetHistoryCompleted(this, new GetHistoryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetHistoryAsync(System.Guid accessGuid, string database, int period, System.DateTime to, System.Nullable<System.DateTime> from) {
            this.GetHistoryAsync(accessGuid, database, period, to, from, null);
        }
        
        public void GetHistoryAsync(System.Guid accessGuid, string database, int period, System.DateTime to, System.Nullable<System.DateTime> from, object userState) {
            if ((this.onBeginGetHistoryDelegate == null)) {
                this.onBeginGetHistoryDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetHistory);
            }
            if ((this.onEndGetHistoryDelegate == null)) {
                this.onEndGetHistoryDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetHistory);
            }
            if ((this.onGetHistoryCompletedDelegate == null)) {
                this.onGetHistoryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetHistoryCompleted);
            }
            base.InvokeAsync(this.onBeginGetHistoryDelegate, new object[] {
                        accessGuid,
                        database,
                        period,
                        to,
                        from}, this.onEndGetHistoryDelegate, this.onGetHistoryCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAncestorsResponse RazlServiceSoap.GetAncestors(GetAncestorsRequest request) {
            return base.Channel.GetAncestors(request);
        }
        
        public string GetAncestors(System.Guid accessGuid, string database, System.Guid id, string path) {
            GetAncestorsRequest inValue = new GetAncestorsRequest();
            inValue.Body = new GetAncestorsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.id = id;
            inValue.Body.path = path;
            GetAncestorsResponse retVal = ((RazlServiceSoap)(this)).GetAncestors(inValue);
            return retVal.Body.GetAncestorsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginGetAncestors(GetAncestorsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAncestors(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAncestors(System.Guid accessGuid, string database, System.Guid id, string path, System.AsyncCallback callback, object asyncState) {
            GetAncestorsRequest inValue = new GetAncestorsRequest();
            inValue.Body = new GetAncestorsRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            inValue.Body.id = id;
            inValue.Body.path = path;
            return ((RazlServiceSoap)(this)).BeginGetAncestors(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAncestorsResponse RazlServiceSoap.EndGetAncestors(System.IAsyncResult result) {
            return base.Channel.EndGetAncestors(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAncestors(System.IAsyncResult result) {
            GetAncestorsResponse retVal = ((RazlServiceSoap)(this)).EndGetAncestors(result);
            return retVal.Body.GetAncestorsResult;
        }

        private System.IAsyncResult OnBeginGetAncestors(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            System.Guid id = ((System.Guid)(inValues[2]));
            string path = ((string)(inValues[3]));
            return this.BeginGetAncestors(accessGuid, database, id, path, callback, asyncState);
        }
        
        private object[] OnEndGetAncestors(System.IAsyncResult result) {
            string retVal = this.EndGetAncestors(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAncestorsCompleted(object state) {
            if ((this.GetAncestorsCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAncestorsCompleted(this, new GetAncestorsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAncestorsAsync(System.Guid accessGuid, string database, System.Guid id, string path) {
            this.GetAncestorsAsync(accessGuid, database, id, path, null);
        }
        
        public void GetAncestorsAsync(System.Guid accessGuid, string database, System.Guid id, string path, object userState) {
            if ((this.onBeginGetAncestorsDelegate == null)) {
                this.onBeginGetAncestorsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginGetAncestors);
            }
            if ((this.onEndGetAncestorsDelegate == null)) {
                this.onEndGetAncestorsDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndGetAncestors);
            }
            if ((this.onGetAncestorsCompletedDelegate == null)) {
                this.onGetAncestorsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAncestorsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAncestorsDelegate, new object[] {
                        accessGuid,
                        database,
                        id,
                        path}, this.onEndGetAncestorsDelegate, this.onGetAncestorsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SearchSitecoreDatabaseResponse RazlServiceSoap.SearchSitecoreDatabase(SearchSitecoreDatabaseRequest request) {
            return base.Channel.SearchSitecoreDatabase(request);
        }
        
        public ItemProperties[] SearchSitecoreDatabase(System.Guid accessGuid, string databaseName, string searchText) {
            SearchSitecoreDatabaseRequest inValue = new SearchSitecoreDatabaseRequest();
            inValue.Body = new SearchSitecoreDatabaseRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.databaseName = databaseName;
            inValue.Body.searchText = searchText;
            SearchSitecoreDatabaseResponse retVal = ((RazlServiceSoap)(this)).SearchSitecoreDatabase(inValue);
            return retVal.Body.SearchSitecoreDatabaseResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginSearchSitecoreDatabase(SearchSitecoreDatabaseRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchSitecoreDatabase(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchSitecoreDatabase(System.Guid accessGuid, string databaseName, string searchText, System.AsyncCallback callback, object asyncState) {
            SearchSitecoreDatabaseRequest inValue = new SearchSitecoreDatabaseRequest();
            inValue.Body = new SearchSitecoreDatabaseRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.databaseName = databaseName;
            inValue.Body.searchText = searchText;
            return ((RazlServiceSoap)(this)).BeginSearchSitecoreDatabase(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SearchSitecoreDatabaseResponse RazlServiceSoap.EndSearchSitecoreDatabase(System.IAsyncResult result) {
            return base.Channel.EndSearchSitecoreDatabase(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ItemProperties[] EndSearchSitecoreDatabase(System.IAsyncResult result) {
            SearchSitecoreDatabaseResponse retVal = ((RazlServiceSoap)(this)).EndSearchSitecoreDatabase(result);
            return retVal.Body.SearchSitecoreDatabaseResult;
        }

        private System.IAsyncResult OnBeginSearchSitecoreDatabase(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string databaseName = ((string)(inValues[1]));
            string searchText = ((string)(inValues[2]));
            return this.BeginSearchSitecoreDatabase(accessGuid, databaseName, searchText, callback, asyncState);
        }
        
        private object[] OnEndSearchSitecoreDatabase(System.IAsyncResult result) {
            ItemProperties[] retVal = this.EndSearchSitecoreDatabase(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchSitecoreDatabaseCompleted(object state) {
            if ((this.SearchSitecoreDatabaseCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchSitecoreDatabaseCompleted(this, new SearchSitecoreDatabaseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchSitecoreDatabaseAsync(System.Guid accessGuid, string databaseName, string searchText) {
            this.SearchSitecoreDatabaseAsync(accessGuid, databaseName, searchText, null);
        }
        
        public void SearchSitecoreDatabaseAsync(System.Guid accessGuid, string databaseName, string searchText, object userState) {
            if ((this.onBeginSearchSitecoreDatabaseDelegate == null)) {
                this.onBeginSearchSitecoreDatabaseDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginSearchSitecoreDatabase);
            }
            if ((this.onEndSearchSitecoreDatabaseDelegate == null)) {
                this.onEndSearchSitecoreDatabaseDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndSearchSitecoreDatabase);
            }
            if ((this.onSearchSitecoreDatabaseCompletedDelegate == null)) {
                this.onSearchSitecoreDatabaseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchSitecoreDatabaseCompleted);
            }
            base.InvokeAsync(this.onBeginSearchSitecoreDatabaseDelegate, new object[] {
                        accessGuid,
                        databaseName,
                        searchText}, this.onEndSearchSitecoreDatabaseDelegate, this.onSearchSitecoreDatabaseCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CacheClearResponse RazlServiceSoap.CacheClear(CacheClearRequest request) {
            return base.Channel.CacheClear(request);
        }
        
        public void CacheClear(System.Guid accessGuid, string database) {
            CacheClearRequest inValue = new CacheClearRequest();
            inValue.Body = new CacheClearRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            CacheClearResponse retVal = ((RazlServiceSoap)(this)).CacheClear(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RazlServiceSoap.BeginCacheClear(CacheClearRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCacheClear(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCacheClear(System.Guid accessGuid, string database, System.AsyncCallback callback, object asyncState) {
            CacheClearRequest inValue = new CacheClearRequest();
            inValue.Body = new CacheClearRequestBody();
            inValue.Body.accessGuid = accessGuid;
            inValue.Body.database = database;
            return ((RazlServiceSoap)(this)).BeginCacheClear(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CacheClearResponse RazlServiceSoap.EndCacheClear(System.IAsyncResult result) {
            return base.Channel.EndCacheClear(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndCacheClear(System.IAsyncResult result) {
            CacheClearResponse retVal = ((RazlServiceSoap)(this)).EndCacheClear(result);
        }

        private System.IAsyncResult OnBeginCacheClear(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid accessGuid = ((System.Guid)(inValues[0]));
            string database = ((string)(inValues[1]));
            return this.BeginCacheClear(accessGuid, database, callback, asyncState);
        }
        
        private object[] OnEndCacheClear(System.IAsyncResult result) {
            this.EndCacheClear(result);
            return null;
        }
        
        private void OnCacheClearCompleted(object state) {
            if ((this.CacheClearCompleted != null)) {
                System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RazlServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CacheClearCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CacheClearAsync(System.Guid accessGuid, string database) {
            this.CacheClearAsync(accessGuid, database, null);
        }
        
        public void CacheClearAsync(System.Guid accessGuid, string database, object userState) {
            if ((this.onBeginCacheClearDelegate == null)) {
                this.onBeginCacheClearDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.BeginOperationDelegate(this.OnBeginCacheClear);
            }
            if ((this.onEndCacheClearDelegate == null)) {
                this.onEndCacheClearDelegate = new System.ServiceModel.ClientBase<RazlServiceSoap>.EndOperationDelegate(this.OnEndCacheClear);
            }
            if ((this.onCacheClearCompletedDelegate == null)) {
                this.onCacheClearCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCacheClearCompleted);
            }
            base.InvokeAsync(this.onBeginCacheClearDelegate, new object[] {
                        accessGuid,
                        database}, this.onEndCacheClearDelegate, this.onCacheClearCompletedDelegate, userState);
        }
    }
}
