namespace Selnevel.elroVo.DMS.NewDM.UserGroup
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;

    /// <summary>
    /// Web reference proxy of the site's UserGroup service ("/_vti_bin/UserGroup.asmx"). Every
    /// call is a SOAP 1.1 request to Url: a server that does not answer gives the WebException of
    /// the HTTP request, and a fault the server returns gives a SoapException.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBinding(Name = "UserGroupSoap", Namespace = UserGroup.SERVICE_NAMESPACE)]
    public class UserGroup : SoapHttpClientProtocol
    {
        /// <summary>
        /// XML namespace of the service (the directory namespace CDtXmlParser names).
        /// </summary>
        internal const string SERVICE_NAMESPACE = "http://schemas.microsoft.com/sharepoint/soap/directory/";

        /// <summary>
        /// Gets the users of the site.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetUserCollectionFromSite", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetUserCollectionFromSite()
        {
            object[] results = this.Invoke("GetUserCollectionFromSite", new object[0]);
            return (XmlNode)results[0];
        }
    }
}
