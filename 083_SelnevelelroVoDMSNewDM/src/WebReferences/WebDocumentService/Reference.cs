namespace Selnevel.elroVo.DMS.NewDM.WebDocumentService
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Web reference proxy of the NewDM document service (WebDocumentService.asmx or
    /// WebDocumentServiceTrans.asmx under the site's "/_vti_bin/"). Every call is a SOAP 1.1
    /// request to Url: a server that does not answer gives the WebException of the HTTP request,
    /// and a fault the server returns gives a SoapException.
    /// </summary>
    /// <remarks>
    /// The callers do not name the service's XML namespace; the SharePoint SOAP namespace is
    /// used, the one the service's site (its "_vti_bin" endpoints) and CDtXmlParser use.
    /// </remarks>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBinding(Name = "WebDocumentServiceSoap", Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class WebDocumentService : SoapHttpClientProtocol
    {
        /// <summary>
        /// XML namespace of the service's requests, replies and types.
        /// </summary>
        internal const string SERVICE_NAMESPACE = "http://schemas.microsoft.com/sharepoint/soap/";

        /// <summary>
        /// Gets the interface versions, install version, language and URL mapping of the server.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "VersionInformation", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public VersionItem VersionInformation()
        {
            object[] results = this.Invoke("VersionInformation", new object[0]);
            return (VersionItem)results[0];
        }

        /// <summary>
        /// Gets the server's date format, culture and time zone information.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "DateStringInformation", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DateStringInfoItem DateStringInformation()
        {
            object[] results = this.Invoke("DateStringInformation", new object[0]);
            return (DateStringInfoItem)results[0];
        }

        /// <summary>
        /// Gets the user that accesses the site.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "AccessUserFromSite", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UserInformationItem AccessUserFromSite()
        {
            object[] results = this.Invoke("AccessUserFromSite", new object[0]);
            return (UserInformationItem)results[0];
        }

        /// <summary>
        /// Gets the name restriction of the given type.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetNameRestrict", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetNameRestrict(int restrictionType)
        {
            object[] results = this.Invoke("GetNameRestrict", new object[] { restrictionType });
            return (string)results[0];
        }

        /// <summary>
        /// Asks whether the client may connect; the reply is the CanConnect result XML.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "CanConnect", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string CanConnect(int clientKind, string clientVersion, string protocolVersion, string language)
        {
            object[] results = this.Invoke("CanConnect", new object[] { clientKind, clientVersion, protocolVersion, language });
            return (string)results[0];
        }

        /// <summary>
        /// Creates a folder.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "CreateFolder", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CreateFolder(string destination, string name, string color)
        {
            object[] results = this.Invoke("CreateFolder", new object[] { destination, name, color });
            return (bool)results[0];
        }

        /// <summary>
        /// Asks whether the item can be removed.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "CanRemove", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CanRemove(string destination)
        {
            object[] results = this.Invoke("CanRemove", new object[] { destination });
            return (bool)results[0];
        }

        /// <summary>
        /// Updates the properties of an item.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "UpdateItemProperties", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UpdateItemProperties(string destination, ItemProperty[] properties, bool incrementVersion)
        {
            object[] results = this.Invoke("UpdateItemProperties", new object[] { destination, properties, incrementVersion });
            return (bool)results[0];
        }

        /// <summary>
        /// Deletes an item.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "DeleteListItem", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleteListItem(string destination, int operationKind)
        {
            object[] results = this.Invoke("DeleteListItem", new object[] { destination, operationKind });
            return (bool)results[0];
        }

        /// <summary>
        /// Moves an item.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "MoveItem", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool MoveItem(string source, string destination, bool overwrite)
        {
            object[] results = this.Invoke("MoveItem", new object[] { source, destination, overwrite });
            return (bool)results[0];
        }

        /// <summary>
        /// Copies an item.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "CopyItem", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CopyItem(string source, string destination, bool overwrite, bool recursive)
        {
            object[] results = this.Invoke("CopyItem", new object[] { source, destination, overwrite, recursive });
            return (bool)results[0];
        }

        /// <summary>
        /// Gets the items of a list that match a CAML query.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetListItems", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListItems(string listName, string viewName, XmlNode query, XmlNode viewFields, string rowLimit, XmlNode queryOptions, string webID)
        {
            object[] results = this.Invoke("GetListItems", new object[] { listName, viewName, query, viewFields, rowLimit, queryOptions, webID });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Asks whether a file can be uploaded to the destination.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "CanUpload", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CanUpload(string destination)
        {
            object[] results = this.Invoke("CanUpload", new object[] { destination });
            return (bool)results[0];
        }

        /// <summary>
        /// Gets one page of the recycle bin.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetRecycleBinItemList", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public RecycleBinItemList GetRecycleBinItemList(RecycleBinQuery query)
        {
            object[] results = this.Invoke("GetRecycleBinItemList", new object[] { query });
            return (RecycleBinItemList)results[0];
        }

        /// <summary>
        /// Restores recycle bin items.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "RestoreRecycleBinItems", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool RestoreRecycleBinItems(string[] idArray)
        {
            object[] results = this.Invoke("RestoreRecycleBinItems", new object[] { idArray });
            return (bool)results[0];
        }

        /// <summary>
        /// Deletes recycle bin items for good.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "DeleteRecycleBinItems", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleteRecycleBinItems(string[] idArray)
        {
            object[] results = this.Invoke("DeleteRecycleBinItems", new object[] { idArray });
            return (bool)results[0];
        }

        /// <summary>
        /// Runs a full text search.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "ExecuteSearchQuery", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SearchItemList ExecuteSearchQuery(SearchQuery query)
        {
            object[] results = this.Invoke("ExecuteSearchQuery", new object[] { query });
            return (SearchItemList)results[0];
        }

        /// <summary>
        /// Updates the properties of a file.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "UpdateFileProperties", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UpdateFileProperties(string destination, FileProperty[] properties)
        {
            object[] results = this.Invoke("UpdateFileProperties", new object[] { destination, properties });
            return (bool)results[0];
        }
    }

    /// <summary>
    /// Versions of the server.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class VersionItem
    {
        /// <summary>Interface (endpoint file) names the server offers.</summary>
        public string[] IFVersion { get; set; }

        /// <summary>Installed version of the server.</summary>
        public string InstallVersion { get; set; }

        /// <summary>Installed language of the server.</summary>
        public string InstallLanguage { get; set; }

        /// <summary>URLs mapped to the server.</summary>
        public string[] MappingInfo { get; set; }
    }

    /// <summary>
    /// Date format, culture and time zone of the server.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class DateStringInfoItem
    {
        /// <summary>Start of daylight time.</summary>
        public SwitchDate DaylightDate { get; set; }

        /// <summary>Minutes added to the time during daylight time.</summary>
        public int DaylightGapMinute { get; set; }

        /// <summary>Formats the server writes dates in.</summary>
        public string[] ExpectedPatterns { get; set; }

        /// <summary>Whether the server's time zone has daylight time.</summary>
        public bool HasDaylightTime { get; set; }

        /// <summary>Culture id of the server.</summary>
        public int Lcid { get; set; }

        /// <summary>Minutes from server time to UTC.</summary>
        public int MinuteToUtc { get; set; }

        /// <summary>Start of standard time.</summary>
        public SwitchDate StandardDate { get; set; }

        /// <summary>Minutes added to the time during standard time.</summary>
        public int StandardGapMinute { get; set; }
    }

    /// <summary>
    /// Moment of a daylight/standard time switch: the Week-th DayOfWeek of Month at Hour:Minute
    /// (Week 5 is the last).
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class SwitchDate
    {
        /// <summary>Month, 1 to 12.</summary>
        public int Month { get; set; }

        /// <summary>Week of the month, 1 to 5.</summary>
        public int Week { get; set; }

        /// <summary>Day of the week, Sunday = 0.</summary>
        public int DayOfWeek { get; set; }

        /// <summary>Hour.</summary>
        public int Hour { get; set; }

        /// <summary>Minute.</summary>
        public int Minute { get; set; }
    }

    /// <summary>
    /// User that accesses the site.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class UserInformationItem
    {
        /// <summary>User id.</summary>
        public int UserID { get; set; }
    }

    /// <summary>
    /// Property of an item to update.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class ItemProperty
    {
        /// <summary>Internal name of the property.</summary>
        public string PropertyName { get; set; }

        /// <summary>Value as text.</summary>
        public string PropertyValue { get; set; }

        /// <summary>1 for a property reference, else 0.</summary>
        public int PropertyType { get; set; }
    }

    /// <summary>
    /// Property of a file to update.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class FileProperty
    {
        /// <summary>Internal name of the property.</summary>
        public string PropertyName { get; set; }

        /// <summary>Value as text.</summary>
        public string PropertyValue { get; set; }
    }

    /// <summary>
    /// Query for one page of the recycle bin.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class RecycleBinQuery
    {
        /// <summary>Position returned by the previous page, null for the first.</summary>
        public string ItemCollectionPosition { get; set; }

        /// <summary>Field to sort by.</summary>
        public string OrderBy { get; set; }

        /// <summary>Whether to sort ascending.</summary>
        public bool IsAscending { get; set; }

        /// <summary>Maximum number of rows.</summary>
        public int RowLimit { get; set; }
    }

    /// <summary>
    /// One page of the recycle bin.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class RecycleBinItemList
    {
        /// <summary>Number of items in the page.</summary>
        public int Count { get; set; }

        /// <summary>Position of the next page, null after the last.</summary>
        public string ItemCollectionPosition { get; set; }

        /// <summary>Items of the page.</summary>
        public RecycleBinItem[] RecycleBinItemArray { get; set; }
    }

    /// <summary>
    /// Item in the recycle bin.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class RecycleBinItem
    {
        /// <summary>Id of the recycle bin entry.</summary>
        public string ID { get; set; }

        /// <summary>Name of the author.</summary>
        public string CreatedByName { get; set; }

        /// <summary>When it was deleted.</summary>
        public System.DateTime DeletedDate { get; set; }

        /// <summary>Folder it was deleted from, relative to the web application.</summary>
        public string DirName { get; set; }

        /// <summary>File or folder name.</summary>
        public string LeafName { get; set; }

        /// <summary>Size in bytes.</summary>
        public long Size { get; set; }

        /// <summary>Kind of item; 1 and 2 are folders.</summary>
        public int ItemType { get; set; }
    }

    /// <summary>
    /// Full text search query.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class SearchQuery
    {
        /// <summary>"AllKeywords" or "AnyKeyword".</summary>
        public string KeywordInclusion { get; set; }

        /// <summary>Query text.</summary>
        public string QueryText { get; set; }

        /// <summary>Maximum number of rows.</summary>
        public int RowLimit { get; set; }

        /// <summary>Index of the first row.</summary>
        public int StartRow { get; set; }
    }

    /// <summary>
    /// Hits of a full text search.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class SearchItemList
    {
        /// <summary>Number of hits returned.</summary>
        public int Count { get; set; }

        /// <summary>The hits.</summary>
        public SearchItem[] SearchItemArray { get; set; }
    }

    /// <summary>
    /// Hit of a full text search.
    /// </summary>
    [XmlType(Namespace = WebDocumentService.SERVICE_NAMESPACE)]
    public class SearchItem
    {
        /// <summary>URL of the hit.</summary>
        public string Path { get; set; }

        /// <summary>1 when the hit stands for a collapsed group of duplicates.</summary>
        public long CollapsingStatus { get; set; }
    }
}
