namespace SollaRo.RazlClient.Services {
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // The message contracts and completion arguments of the RazlServiceSoap operations, in the
    // form the generated client (RazlServiceSoapClient.cs) reads and fills them.

    [MessageContractAttribute(IsWrapped=false)]
    public partial class VersionRequest {
        [MessageBodyMemberAttribute(Name="Version", Namespace="http://melmeto.com/", Order=0)]
        public VersionRequestBody Body;
        /// <summary>
        /// Leaves Body null, so a caller using this constructor must assign Body before the request
        /// is sent.
        /// </summary>
        public VersionRequest() {
        }
        /// <summary>
        /// Stores the reference it is given rather than a copy, so changes made to that body object
        /// before sending still show up in the request.
        /// </summary>
        public VersionRequest(VersionRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class VersionRequestBody {
        /// <summary>
        /// IsRequired=true makes the serializer always write this element, and reading a message
        /// without it fails with a SerializationException. No Name is set, so the element takes the
        /// field's own name, and renaming the field changes the wire format. Order=0 puts it first.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class VersionResponse {
        /// <summary>
        /// The reply's body is read from the element of this name and namespace, so both must match
        /// what the service returns.
        /// </summary>
        [MessageBodyMemberAttribute(Name="VersionResponse", Namespace="http://melmeto.com/", Order=0)]
        public VersionResponseBody Body;
        /// <summary>
        /// Leaves Body null until it is assigned.
        /// </summary>
        public VersionResponse() {
        }
        /// <summary>
        /// Keeps the given body by reference.
        /// </summary>
        public VersionResponse(VersionResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class VersionResponseBody {
        /// <summary>
        /// This field is not required, so a reply without the element leaves it null.
        /// EmitDefaultValue=false also keeps a null value from being written, so callers must allow
        /// for a null VersionResult.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public VersionInfo VersionResult;
    }

    public partial class VersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the raw outputs of the finished call. Only element 0 is ever read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Exception, cancellation flag and user state go to the base class. The results array is
        /// kept as given, so it may be null when the call failed.
        /// </summary>
        public VersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the call's single output, typed as the operation's result.
        /// </summary>
        public VersionInfo Result {
            get {
                // Throws a TargetInvocationException that wraps Error when an error was recorded;
                // otherwise, if the call was cancelled, throws an InvalidOperationException.
                // Either way, a failed call never reaches the array below.
                base.RaiseExceptionIfNecessary();
                // If the call succeeded, the first slot is cast. A null array throws
                // NullReferenceException, an empty one throws IndexOutOfRangeException, a value of
                // another type throws InvalidCastException, and a null slot returns null.
                return ((VersionInfo)(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetSitecoreDatabasesRequest {
        /// <summary>
        /// Unwrapped body element "GetSitecoreDatabases" in the service namespace. As with every
        /// request here, the class name itself is not sent.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetSitecoreDatabases", Namespace="http://melmeto.com/", Order=0)]
        public GetSitecoreDatabasesRequestBody Body;
        /// <summary>
        /// Body stays null until assigned.
        /// </summary>
        public GetSitecoreDatabasesRequest() {
        }
        /// <summary>
        /// Keeps the supplied body by reference.
        /// </summary>
        public GetSitecoreDatabasesRequest(GetSitecoreDatabasesRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetSitecoreDatabasesRequestBody {
        /// <summary>
        /// The access key is this operation's only parameter and must always be present.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetSitecoreDatabasesResponse {
        /// <summary>
        /// The reply element "GetSitecoreDatabasesResponse" is the one read into Body.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetSitecoreDatabasesResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetSitecoreDatabasesResponseBody Body;
        /// <summary>
        /// Body stays null until it is filled.
        /// </summary>
        public GetSitecoreDatabasesResponse() {
        }
        /// <summary>
        /// Stores the given body unchanged.
        /// </summary>
        public GetSitecoreDatabasesResponse(GetSitecoreDatabasesResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetSitecoreDatabasesResponseBody {
        /// <summary>
        /// An absent element leaves this array null, while an element present with no children
        /// gives an empty array. Callers should handle both.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DatabaseInfo[] GetSitecoreDatabasesResult;
    }

    public partial class GetSitecoreDatabasesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Raw outputs, of which only index 0 is used.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Forwards the error, cancellation and state to the base class and keeps results as
        /// passed.
        /// </summary>
        public GetSitecoreDatabasesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Gives the database list, and throws first if the call failed or was cancelled.
        /// </summary>
        public DatabaseInfo[] Result {
            get {
                // Throws the wrapped error before cancellation is checked, so a call that both
                // failed and was cancelled reports the error.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to DatabaseInfo[]. A null slot comes back as null.
                return ((DatabaseInfo[])(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetSitecoreItemsRequest {
        /// <summary>
        /// Body element "GetSitecoreItems". It carries three parameters, written in the Order of
        /// their fields.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetSitecoreItems", Namespace="http://melmeto.com/", Order=0)]
        public GetSitecoreItemsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetSitecoreItemsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetSitecoreItemsRequest(GetSitecoreItemsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetSitecoreItemsRequestBody {
        /// <summary>
        /// Required and first, like the access key of every request body here.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// EmitDefaultValue=false means a null database name is left out of the message entirely,
        /// so the service sees no element rather than an empty one. An empty string, unlike null,
        /// is still written.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required Guid, written third. Being a value type, it is always sent.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid parentId;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetSitecoreItemsResponse {
        /// <summary>
        /// Reply element "GetSitecoreItemsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetSitecoreItemsResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetSitecoreItemsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetSitecoreItemsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetSitecoreItemsResponse(GetSitecoreItemsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetSitecoreItemsResponseBody {
        /// <summary>
        /// Null when the service omits the element, so check it before enumerating.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ItemProperties[] GetSitecoreItemsResult;
    }

    public partial class GetSitecoreItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only element 0 of this array is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results unchanged and passes the rest to the base class.
        /// </summary>
        public GetSitecoreItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the item array from slot 0, after checking for an error or cancellation.
        /// </summary>
        public ItemProperties[] Result {
            get {
                // Throws if the call failed or was cancelled, before the array is touched.
                base.RaiseExceptionIfNecessary();
                // Throws an invalid cast if slot 0 holds anything other than ItemProperties[] or
                // null.
                return ((ItemProperties[])(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetReferencedItemsRequest {
        /// <summary>
        /// Body element "GetReferencedItems", with the same three-field layout as GetReferredItems.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetReferencedItems", Namespace="http://melmeto.com/", Order=0)]
        public GetReferencedItemsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetReferencedItemsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetReferencedItemsRequest(GetReferencedItemsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetReferencedItemsRequestBody {
        /// <summary>
        /// Required access key at position 0.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// A null database is omitted from the message rather than sent empty.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// The item's Guid. It is required and always written third.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetReferencedItemsResponse {
        /// <summary>
        /// Reply element "GetReferencedItemsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetReferencedItemsResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetReferencedItemsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetReferencedItemsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetReferencedItemsResponse(GetReferencedItemsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetReferencedItemsResponseBody {
        /// <summary>
        /// A missing element leaves this null. An empty element gives a zero-length array.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ItemProperties[] GetReferencedItemsResult;
    }

    public partial class GetReferencedItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Raw outputs; only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Keeps results as given.
        /// </summary>
        public GetReferencedItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the referenced items from slot 0.
        /// </summary>
        public ItemProperties[] Result {
            get {
                // A recorded error or cancellation throws here.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to ItemProperties[].
                return ((ItemProperties[])(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetReferredItemsRequest {
        /// <summary>
        /// Body element "GetReferredItems". Its parameters are laid out the same way as
        /// GetReferencedItems but are sent under a different element name.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetReferredItems", Namespace="http://melmeto.com/", Order=0)]
        public GetReferredItemsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetReferredItemsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetReferredItemsRequest(GetReferredItemsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetReferredItemsRequestBody {
        /// <summary>
        /// Required at Order 0.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted from the message when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid at Order 2.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetReferredItemsResponse {
        /// <summary>
        /// Reply element "GetReferredItemsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetReferredItemsResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetReferredItemsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetReferredItemsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetReferredItemsResponse(GetReferredItemsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetReferredItemsResponseBody {
        /// <summary>
        /// Null if the reply carries no result element.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ItemProperties[] GetReferredItemsResult;
    }

    public partial class GetReferredItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is used.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results and forwards the rest.
        /// </summary>
        public GetReferredItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the items from slot 0 once the error and cancellation checks pass.
        /// </summary>
        public ItemProperties[] Result {
            get {
                // Throws for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to ItemProperties[].
                return ((ItemProperties[])(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class MoveItemRequest {
        /// <summary>
        /// Body element "MoveItem". Its reply body has no fields, so no result is returned.
        /// </summary>
        [MessageBodyMemberAttribute(Name="MoveItem", Namespace="http://melmeto.com/", Order=0)]
        public MoveItemRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public MoveItemRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public MoveItemRequest(MoveItemRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class MoveItemRequestBody {
        /// <summary>
        /// Required access key, first.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// A null database is left out.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// The item to move. It is required and written third.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
        /// <summary>
        /// Required destination parent, written fourth. Order 3 fixes its position after itemId.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=3)]
        public System.Guid newParentId;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class MoveItemResponse {
        /// <summary>
        /// Reply element "MoveItemResponse". Its body class declares no members, so only the
        /// element itself is read.
        /// </summary>
        [MessageBodyMemberAttribute(Name="MoveItemResponse", Namespace="http://melmeto.com/", Order=0)]
        public MoveItemResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public MoveItemResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public MoveItemResponse(MoveItemResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class MoveItemResponseBody {
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetServerInformationRequest {
        /// <summary>
        /// Body element "GetServerInformation"; the access key is its only parameter.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetServerInformation", Namespace="http://melmeto.com/", Order=0)]
        public GetServerInformationRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetServerInformationRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetServerInformationRequest(GetServerInformationRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetServerInformationRequestBody {
        /// <summary>
        /// The only parameter. It is required.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetServerInformationResponse {
        /// <summary>
        /// Reply element "GetServerInformationResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetServerInformationResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetServerInformationResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetServerInformationResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetServerInformationResponse(GetServerInformationResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetServerInformationResponseBody {
        /// <summary>
        /// Left null when the service omits it.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ServerInformation GetServerInformationResult;
    }

    public partial class GetServerInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results and forwards the rest to the base class.
        /// </summary>
        public GetServerInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the ServerInformation from slot 0.
        /// </summary>
        public ServerInformation Result {
            get {
                // A recorded error or cancellation throws before the cast.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to ServerInformation.
                return ((ServerInformation)(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetMultipleItemPropertiesRequest {
        /// <summary>
        /// Body element "GetMultipleItemProperties". Its ids travel as one ArrayOfGuid value
        /// instead of a plain array.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetMultipleItemProperties", Namespace="http://melmeto.com/", Order=0)]
        public GetMultipleItemPropertiesRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetMultipleItemPropertiesRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetMultipleItemPropertiesRequest(GetMultipleItemPropertiesRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetMultipleItemPropertiesRequestBody {
        /// <summary>
        /// Required access key.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// A null database is omitted.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Not required, and omitted when null. A null itemIds therefore sends no id list at all,
        /// which differs from sending an empty one.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public ArrayOfGuid itemIds;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetMultipleItemPropertiesResponse {
        /// <summary>
        /// Reply element "GetMultipleItemPropertiesResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetMultipleItemPropertiesResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetMultipleItemPropertiesResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetMultipleItemPropertiesResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetMultipleItemPropertiesResponse(GetMultipleItemPropertiesResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetMultipleItemPropertiesResponseBody {
        /// <summary>
        /// Null when the element is absent. Nothing shown here ties the order of entries to the
        /// order of the requested ids.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ItemProperties[] GetMultipleItemPropertiesResult;
    }

    public partial class GetMultipleItemPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only element 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results as given.
        /// </summary>
        public GetMultipleItemPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the properties array after the error and cancellation checks.
        /// </summary>
        public ItemProperties[] Result {
            get {
                // Throws for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to ItemProperties[].
                return ((ItemProperties[])(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetItemPropertiesRequest {
        /// <summary>
        /// Body element "GetItemProperties", the single-item form that returns one ItemProperties
        /// rather than an array.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetItemProperties", Namespace="http://melmeto.com/", Order=0)]
        public GetItemPropertiesRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetItemPropertiesRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetItemPropertiesRequest(GetItemPropertiesRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetItemPropertiesRequestBody {
        /// <summary>
        /// Required first element.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Left out when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetItemPropertiesResponse {
        /// <summary>
        /// Reply element "GetItemPropertiesResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetItemPropertiesResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetItemPropertiesResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetItemPropertiesResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetItemPropertiesResponse(GetItemPropertiesResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetItemPropertiesResponseBody {
        /// <summary>
        /// A single object, which stays null if the reply omits it.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ItemProperties GetItemPropertiesResult;
    }

    public partial class GetItemPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is used.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results unchanged.
        /// </summary>
        public GetItemPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns one ItemProperties from slot 0.
        /// </summary>
        public ItemProperties Result {
            get {
                // Throws first for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to ItemProperties.
                return ((ItemProperties)(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetItemDetailsRequest {
        /// <summary>
        /// Body element "GetItemDetails".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetItemDetails", Namespace="http://melmeto.com/", Order=0)]
        public GetItemDetailsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetItemDetailsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetItemDetailsRequest(GetItemDetailsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetItemDetailsRequestBody {
        /// <summary>
        /// Required access key.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid at Order 2.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetItemDetailsResponse {
        /// <summary>
        /// Reply element "GetItemDetailsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetItemDetailsResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetItemDetailsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetItemDetailsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetItemDetailsResponse(GetItemDetailsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetItemDetailsResponseBody {
        /// <summary>
        /// Stays null when the element is missing.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ItemDetails GetItemDetailsResult;
    }

    public partial class GetItemDetailsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results as passed.
        /// </summary>
        public GetItemDetailsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the ItemDetails held in slot 0.
        /// </summary>
        public ItemDetails Result {
            get {
                // Throws for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to ItemDetails.
                return ((ItemDetails)(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetMultipleItemDetailsRequest {
        /// <summary>
        /// Body element "GetMultipleItemDetails". It returns ItemDetailsEx entries, unlike the
        /// single-item call, which returns ItemDetails.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetMultipleItemDetails", Namespace="http://melmeto.com/", Order=0)]
        public GetMultipleItemDetailsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetMultipleItemDetailsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetMultipleItemDetailsRequest(GetMultipleItemDetailsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetMultipleItemDetailsRequestBody {
        /// <summary>
        /// Required first element.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// The ids as an ArrayOfGuid. A null value is not written.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public ArrayOfGuid itemIds;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetMultipleItemDetailsResponse {
        /// <summary>
        /// Reply element "GetMultipleItemDetailsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetMultipleItemDetailsResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetMultipleItemDetailsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetMultipleItemDetailsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetMultipleItemDetailsResponse(GetMultipleItemDetailsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetMultipleItemDetailsResponseBody {
        /// <summary>
        /// Null if the reply leaves the element out.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ItemDetailsEx[] GetMultipleItemDetailsResult;
    }

    public partial class GetMultipleItemDetailsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Keeps results unchanged.
        /// </summary>
        public GetMultipleItemDetailsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the ItemDetailsEx array from slot 0.
        /// </summary>
        public ItemDetailsEx[] Result {
            get {
                // A recorded error or cancellation throws here.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to ItemDetailsEx[].
                return ((ItemDetailsEx[])(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class RemoveItemRequest {
        /// <summary>
        /// Body element "RemoveItem". Its reply body is empty.
        /// </summary>
        [MessageBodyMemberAttribute(Name="RemoveItem", Namespace="http://melmeto.com/", Order=0)]
        public RemoveItemRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public RemoveItemRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public RemoveItemRequest(RemoveItemRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class RemoveItemRequestBody {
        /// <summary>
        /// Required access key.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
        /// <summary>
        /// Required bool, written last. As a value type it is always sent, so false goes over the
        /// wire explicitly.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=3)]
        public bool recycle;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class RemoveItemResponse {
        /// <summary>
        /// Reply element "RemoveItemResponse". Its body has no members.
        /// </summary>
        [MessageBodyMemberAttribute(Name="RemoveItemResponse", Namespace="http://melmeto.com/", Order=0)]
        public RemoveItemResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public RemoveItemResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public RemoveItemResponse(RemoveItemResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class RemoveItemResponseBody {
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SetItemDetailsRequest {
        /// <summary>
        /// Body element "SetItemDetails". It has no result value.
        /// </summary>
        [MessageBodyMemberAttribute(Name="SetItemDetails", Namespace="http://melmeto.com/", Order=0)]
        public SetItemDetailsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SetItemDetailsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public SetItemDetailsRequest(SetItemDetailsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SetItemDetailsRequestBody {
        /// <summary>
        /// Required first element.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required target item Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
        /// <summary>
        /// The details to write. A null value is omitted rather than sent as nil.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public ItemDetails itemDetails;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SetItemDetailsResponse {
        /// <summary>
        /// Reply element "SetItemDetailsResponse". Its body has no fields.
        /// </summary>
        [MessageBodyMemberAttribute(Name="SetItemDetailsResponse", Namespace="http://melmeto.com/", Order=0)]
        public SetItemDetailsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SetItemDetailsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public SetItemDetailsResponse(SetItemDetailsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SetItemDetailsResponseBody {
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SetMultipleItemDetailsRequest {
        /// <summary>
        /// Body element "SetMultipleItemDetails", the batch form, which takes ItemDetailsEx
        /// entries.
        /// </summary>
        [MessageBodyMemberAttribute(Name="SetMultipleItemDetails", Namespace="http://melmeto.com/", Order=0)]
        public SetMultipleItemDetailsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SetMultipleItemDetailsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public SetMultipleItemDetailsRequest(SetMultipleItemDetailsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SetMultipleItemDetailsRequestBody {
        /// <summary>
        /// Required access key.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// The entries to write. A null array is left out, so an empty array is the way to send an
        /// explicit empty list.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public ItemDetailsEx[] itemsDetails;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SetMultipleItemDetailsResponse {
        /// <summary>
        /// Reply element "SetMultipleItemDetailsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="SetMultipleItemDetailsResponse", Namespace="http://melmeto.com/", Order=0)]
        public SetMultipleItemDetailsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SetMultipleItemDetailsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public SetMultipleItemDetailsResponse(SetMultipleItemDetailsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SetMultipleItemDetailsResponseBody {
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetItemPathIdsRequest {
        /// <summary>
        /// Body element "GetItemPathIds".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetItemPathIds", Namespace="http://melmeto.com/", Order=0)]
        public GetItemPathIdsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetItemPathIdsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetItemPathIdsRequest(GetItemPathIdsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetItemPathIdsRequestBody {
        /// <summary>
        /// Required first element.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetItemPathIdsResponse {
        /// <summary>
        /// Reply element "GetItemPathIdsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetItemPathIdsResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetItemPathIdsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetItemPathIdsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetItemPathIdsResponse(GetItemPathIdsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetItemPathIdsResponseBody {
        /// <summary>
        /// Returned as an ArrayOfGuid, the same type the multi-item requests send. It is null when
        /// absent.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ArrayOfGuid GetItemPathIdsResult;
    }

    public partial class GetItemPathIdsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results as given.
        /// </summary>
        public GetItemPathIdsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the ArrayOfGuid from slot 0.
        /// </summary>
        public ArrayOfGuid Result {
            get {
                // Throws for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to ArrayOfGuid.
                return ((ArrayOfGuid)(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SetFieldRequest {
        /// <summary>
        /// Body element "SetField". It carries seven parameters in Order 0 to 6.
        /// </summary>
        [MessageBodyMemberAttribute(Name="SetField", Namespace="http://melmeto.com/", Order=0)]
        public SetFieldRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SetFieldRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public SetFieldRequest(SetFieldRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SetFieldRequestBody {
        /// <summary>
        /// Required access key.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
        /// <summary>
        /// Required field Guid, written fourth.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=3)]
        public System.Guid fieldId;
        /// <summary>
        /// A string that is omitted when null, so a null languageId sends no language element.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string languageId;
        /// <summary>
        /// A nullable int marked required. Because EmitDefaultValue keeps its default of true, the
        /// element is always written, and null goes out as a nil element instead of being dropped.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=5)]
        public System.Nullable<int> versionNum;
        /// <summary>
        /// The value to store. It is omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public FieldData fieldData;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SetFieldResponse {
        /// <summary>
        /// Reply element "SetFieldResponse". Its body has no fields.
        /// </summary>
        [MessageBodyMemberAttribute(Name="SetFieldResponse", Namespace="http://melmeto.com/", Order=0)]
        public SetFieldResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SetFieldResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public SetFieldResponse(SetFieldResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SetFieldResponseBody {
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SetFieldsRequest {
        /// <summary>
        /// Body element "SetFields". It is like SetField, but takes no fieldId and sends an array
        /// of FieldData.
        /// </summary>
        [MessageBodyMemberAttribute(Name="SetFields", Namespace="http://melmeto.com/", Order=0)]
        public SetFieldsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SetFieldsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public SetFieldsRequest(SetFieldsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SetFieldsRequestBody {
        /// <summary>
        /// Required first element.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
        /// <summary>
        /// Left out when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string languageId;
        /// <summary>
        /// Always written. A null value is sent as nil.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=4)]
        public System.Nullable<int> versionNum;
        /// <summary>
        /// The fields to write. A null array is omitted.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public FieldData[] fields;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SetFieldsResponse {
        /// <summary>
        /// Reply element "SetFieldsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="SetFieldsResponse", Namespace="http://melmeto.com/", Order=0)]
        public SetFieldsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SetFieldsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public SetFieldsResponse(SetFieldsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SetFieldsResponseBody {
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetFieldRequest {
        /// <summary>
        /// Body element "GetField". Its parameters match SetField without the trailing fieldData.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetField", Namespace="http://melmeto.com/", Order=0)]
        public GetFieldRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetFieldRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetFieldRequest(GetFieldRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetFieldRequestBody {
        /// <summary>
        /// Required access key.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
        /// <summary>
        /// Required field Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=3)]
        public System.Guid fieldId;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string languageId;
        /// <summary>
        /// Required nullable int. Null is sent as a nil element, not omitted.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=5)]
        public System.Nullable<int> versionNum;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetFieldResponse {
        /// <summary>
        /// Reply element "GetFieldResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetFieldResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetFieldResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetFieldResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetFieldResponse(GetFieldResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetFieldResponseBody {
        /// <summary>
        /// Null when the reply has no element.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public FieldData GetFieldResult;
    }

    public partial class GetFieldCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results as passed.
        /// </summary>
        public GetFieldCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the FieldData from slot 0.
        /// </summary>
        public FieldData Result {
            get {
                // Throws for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to FieldData.
                return ((FieldData)(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetFieldsRequest {
        /// <summary>
        /// Body element "GetFields".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetFields", Namespace="http://melmeto.com/", Order=0)]
        public GetFieldsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetFieldsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetFieldsRequest(GetFieldsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetFieldsRequestBody {
        /// <summary>
        /// Required first element.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string languageId;
        /// <summary>
        /// Always written, as nil when null.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=4)]
        public System.Nullable<int> versionNum;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetFieldsResponse {
        /// <summary>
        /// Reply element "GetFieldsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetFieldsResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetFieldsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetFieldsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetFieldsResponse(GetFieldsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetFieldsResponseBody {
        /// <summary>
        /// Null when absent, and an empty array when the element is present but has no entries.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public FieldData[] GetFieldsResult;
    }

    public partial class GetFieldsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Keeps results unchanged.
        /// </summary>
        public GetFieldsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the FieldData array from slot 0.
        /// </summary>
        public FieldData[] Result {
            get {
                // Throws for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to FieldData[].
                return ((FieldData[])(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class ChangeTemplateRequest {
        /// <summary>
        /// Body element "ChangeTemplate". Its reply body is empty.
        /// </summary>
        [MessageBodyMemberAttribute(Name="ChangeTemplate", Namespace="http://melmeto.com/", Order=0)]
        public ChangeTemplateRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public ChangeTemplateRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public ChangeTemplateRequest(ChangeTemplateRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class ChangeTemplateRequestBody {
        /// <summary>
        /// Required access key.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required item Guid.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid itemId;
        /// <summary>
        /// Required template Guid, written fourth.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=3)]
        public System.Guid newTemplateId;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class ChangeTemplateResponse {
        /// <summary>
        /// Reply element "ChangeTemplateResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="ChangeTemplateResponse", Namespace="http://melmeto.com/", Order=0)]
        public ChangeTemplateResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public ChangeTemplateResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public ChangeTemplateResponse(ChangeTemplateResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class ChangeTemplateResponseBody {
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetHistoryRequest {
        /// <summary>
        /// Body element "GetHistory". Its fields are written in the order accessGuid, database,
        /// period, to, from.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetHistory", Namespace="http://melmeto.com/", Order=0)]
        public GetHistoryRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetHistoryRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetHistoryRequest(GetHistoryRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetHistoryRequestBody {
        /// <summary>
        /// Required first element.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required int, so 0 is still written.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public int period;
        /// <summary>
        /// Required DateTime. It is always sent, and its Kind affects how the serializer writes the
        /// time.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=3)]
        public System.DateTime to;
        /// <summary>
        /// Required but nullable. A missing start goes out as a nil element, written after `to`
        /// because of its Order of 4.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=4)]
        public System.Nullable<System.DateTime> from;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetHistoryResponse {
        /// <summary>
        /// Reply element "GetHistoryResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetHistoryResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetHistoryResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetHistoryResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetHistoryResponse(GetHistoryResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetHistoryResponseBody {
        /// <summary>
        /// Returned as one string, which is null when the element is absent.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetHistoryResult;
    }

    public partial class GetHistoryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results as passed.
        /// </summary>
        public GetHistoryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the history string from slot 0.
        /// </summary>
        public string Result {
            get {
                // Throws for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to string. A null slot gives null.
                return ((string)(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetAncestorsRequest {
        /// <summary>
        /// Body element "GetAncestors". It takes both an id and a path.
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetAncestors", Namespace="http://melmeto.com/", Order=0)]
        public GetAncestorsRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetAncestorsRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public GetAncestorsRequest(GetAncestorsRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetAncestorsRequestBody {
        /// <summary>
        /// Required access key.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
        /// <summary>
        /// Required Guid, always written third.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.Guid id;
        /// <summary>
        /// Optional string. A null path is left out of the message.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string path;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class GetAncestorsResponse {
        /// <summary>
        /// Reply element "GetAncestorsResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="GetAncestorsResponse", Namespace="http://melmeto.com/", Order=0)]
        public GetAncestorsResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public GetAncestorsResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public GetAncestorsResponse(GetAncestorsResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class GetAncestorsResponseBody {
        /// <summary>
        /// A single string, which is null when absent.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetAncestorsResult;
    }

    public partial class GetAncestorsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Stores results unchanged.
        /// </summary>
        public GetAncestorsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the string from slot 0.
        /// </summary>
        public string Result {
            get {
                // Throws for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to string.
                return ((string)(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SearchSitecoreDatabaseRequest {
        /// <summary>
        /// Body element "SearchSitecoreDatabase".
        /// </summary>
        [MessageBodyMemberAttribute(Name="SearchSitecoreDatabase", Namespace="http://melmeto.com/", Order=0)]
        public SearchSitecoreDatabaseRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SearchSitecoreDatabaseRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public SearchSitecoreDatabaseRequest(SearchSitecoreDatabaseRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SearchSitecoreDatabaseRequestBody {
        /// <summary>
        /// Required first element.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Named databaseName rather than database like the other bodies, and the element name
        /// follows the field name. Renaming this field to match the others would change what the
        /// service receives.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string databaseName;
        /// <summary>
        /// Omitted when null, so a null search text sends no element at all.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string searchText;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class SearchSitecoreDatabaseResponse {
        /// <summary>
        /// Reply element "SearchSitecoreDatabaseResponse".
        /// </summary>
        [MessageBodyMemberAttribute(Name="SearchSitecoreDatabaseResponse", Namespace="http://melmeto.com/", Order=0)]
        public SearchSitecoreDatabaseResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public SearchSitecoreDatabaseResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public SearchSitecoreDatabaseResponse(SearchSitecoreDatabaseResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class SearchSitecoreDatabaseResponseBody {
        /// <summary>
        /// Null when the element is absent, and empty when it is present with no entries.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ItemProperties[] SearchSitecoreDatabaseResult;
    }

    public partial class SearchSitecoreDatabaseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read.
        /// </summary>
        private object[] results;
        /// <summary>
        /// Keeps results as passed.
        /// </summary>
        public SearchSitecoreDatabaseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        /// <summary>
        /// Returns the matches from slot 0.
        /// </summary>
        public ItemProperties[] Result {
            get {
                // Throws for a failed or cancelled call.
                base.RaiseExceptionIfNecessary();
                // Casts slot 0 to ItemProperties[].
                return ((ItemProperties[])(this.results[0]));
            }
        }
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class CacheClearRequest {
        /// <summary>
        /// Body element "CacheClear". Its reply body is empty.
        /// </summary>
        [MessageBodyMemberAttribute(Name="CacheClear", Namespace="http://melmeto.com/", Order=0)]
        public CacheClearRequestBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public CacheClearRequest() {
        }
        /// <summary>
        /// Stores the body reference.
        /// </summary>
        public CacheClearRequest(CacheClearRequestBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class CacheClearRequestBody {
        /// <summary>
        /// Required access key.
        /// </summary>
        [DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Guid accessGuid;
        /// <summary>
        /// Omitted when null, so the message then carries only the access key.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string database;
    }

    [MessageContractAttribute(IsWrapped=false)]
    public partial class CacheClearResponse {
        /// <summary>
        /// Reply element "CacheClearResponse". Its body has no members.
        /// </summary>
        [MessageBodyMemberAttribute(Name="CacheClearResponse", Namespace="http://melmeto.com/", Order=0)]
        public CacheClearResponseBody Body;
        /// <summary>
        /// Body starts null.
        /// </summary>
        public CacheClearResponse() {
        }
        /// <summary>
        /// Keeps the given body.
        /// </summary>
        public CacheClearResponse(CacheClearResponseBody Body) {
            this.Body = Body;
        }
    }

    [DataContractAttribute(Namespace="http://melmeto.com/")]
    public partial class CacheClearResponseBody {
    }
}
