namespace Selnevel.elroVo.DMS.NewDM.Versions
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;

    /// <summary>
    /// Web reference proxy of the site's Versions service ("/_vti_bin/Versions.asmx"). Every call
    /// is a SOAP 1.1 request to Url: a server that does not answer gives the WebException of the
    /// HTTP request, and a fault the server returns gives a SoapException.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBinding(Name = "VersionsSoap", Namespace = Versions.SERVICE_NAMESPACE)]
    public class Versions : SoapHttpClientProtocol
    {
        /// <summary>
        /// XML namespace of the service.
        /// </summary>
        internal const string SERVICE_NAMESPACE = "http://schemas.microsoft.com/sharepoint/soap/";

        /// <summary>
        /// Gets the versions of a file.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "GetVersions", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetVersions(string fileName)
        {
            object[] results = this.Invoke("GetVersions", new object[] { fileName });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Makes a former version of a file the current one.
        /// </summary>
        [SoapDocumentMethod(SERVICE_NAMESPACE + "RestoreVersion", RequestNamespace = SERVICE_NAMESPACE, ResponseNamespace = SERVICE_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode RestoreVersion(string fileName, string fileVersion)
        {
            object[] results = this.Invoke("RestoreVersion", new object[] { fileName, fileVersion });
            return (XmlNode)results[0];
        }
    }
}
