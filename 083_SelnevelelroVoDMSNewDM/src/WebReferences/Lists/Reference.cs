namespace Selnevel.elroVo.DMS.NewDM.Lists
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;

    /// <summary>
    /// Web reference proxy of the site's Lists service ("/_vti_bin/Lists.asmx"). Every call is a
    /// SOAP 1.1 request to Url: a server that does not answer gives the WebException of the HTTP
    /// request, and a fault the server returns gives a SoapException.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBinding(Name = "ListsSoap", Namespace = Lists.SERVICE_NAMESPACE)]
    public class Lists : SoapHttpClientProtocol
    {
        /// <summary>
        /// XML namespace of the service (the one CDtXmlParser reads the replies with).
        /// </summary>
        internal const string SERVICE_NAMESPACE = "http://schemas.microsoft.com/sharepoint/soap/";

        /// <summary>
        /// Checks a file in.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "CheckInFile", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CheckInFile(string pageUrl, string comment, string CheckinType)
        {
            object[] results = this.Invoke("CheckInFile", new object[] { pageUrl, comment, CheckinType });
            return (bool)results[0];
        }

        /// <summary>
        /// Checks a file out.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "CheckOutFile", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CheckOutFile(string pageUrl, string checkoutToLocal, string lastmodified)
        {
            object[] results = this.Invoke("CheckOutFile", new object[] { pageUrl, checkoutToLocal, lastmodified });
            return (bool)results[0];
        }

        /// <summary>
        /// Undoes a check-out.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "UndoCheckOut", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UndoCheckOut(string pageUrl)
        {
            object[] results = this.Invoke("UndoCheckOut", new object[] { pageUrl });
            return (bool)results[0];
        }

        /// <summary>
        /// Gets the lists of the site.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetListCollection", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListCollection()
        {
            object[] results = this.Invoke("GetListCollection", new object[0]);
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Gets the schema of a list.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetList", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetList(string listName)
        {
            object[] results = this.Invoke("GetList", new object[] { listName });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Gets one content type of a list.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetListContentType", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListContentType(string listName, string contentTypeId)
        {
            object[] results = this.Invoke("GetListContentType", new object[] { listName, contentTypeId });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Gets the content types of a list.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetListContentTypes", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListContentTypes(string listName, string contentTypeId)
        {
            object[] results = this.Invoke("GetListContentTypes", new object[] { listName, contentTypeId });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Adds, updates or deletes list items by a batch.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "UpdateListItems", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode UpdateListItems(string listName, XmlNode updates)
        {
            object[] results = this.Invoke("UpdateListItems", new object[] { listName, updates });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Gets the versions of a field of a list item.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetVersionCollection", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetVersionCollection(string strlistID, string strlistItemID, string strFieldName)
        {
            object[] results = this.Invoke("GetVersionCollection", new object[] { strlistID, strlistItemID, strFieldName });
            return (XmlNode)results[0];
        }
    }
}
