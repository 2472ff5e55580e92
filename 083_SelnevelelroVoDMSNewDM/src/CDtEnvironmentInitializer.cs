using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.NewDM.Properties;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.NewDM.Lists;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary> 
    /// This class is for NewDM and provide the processing necessary for initialization.
    /// </summary>
    /// <remarks>
    /// <para>
    /// CDtEnvironmentInitializer is a NewDM package class
    /// which initializes a set of data necessary to operate the NewDM subsystem.
    /// </para>
    /// </remarks>
    internal class CDtEnvironmentInitializer : IDisposable
    {
        #region Constants, Fields, Properties

        /// <summary>
        /// Sent with every CanConnect request as the client kind.
        /// </summary>
        internal const int CLIENT_KIND = 0; // Client kind: elroVo ... 0

        /// <summary>
        /// Sent to GetNameRestrict as the restriction type.
        /// </summary>
        internal const int RESTRICTION_TYPE = 0;        // Restriction type : NewDM ... 0

        /// <summary>
        /// Shared by all instances.
        /// </summary>
        internal static CDtLogging s_log = new CDtLogging();

        /// <summary>
        /// Tried in this order by CanConnect, newest first. The first version the server accepts
        /// ends the search.
        /// </summary>
        internal readonly string[] m_protocolVersions = new string[] {"1.3", "1.2", "1.0"};

        private string m_cabinetPath;

        private ICredentials m_credential;

        private string m_connectionGroupName;

        private Lists.Lists m_listsService = null;
        /// <summary>
        /// Stays null until VersionInformation picks a version, unless the four-argument
        /// constructor supplies one. The WebDocumentService URL and the communicator calls depend
        /// on it.
        /// </summary>
        private string m_ifVersion = null;

        private CDtWebServiceCommunicator m_webServiceComunicator;

        private WebDocumentService.WebDocumentService m_webDocumentService;

        private bool m_disposed = false;

        /// <summary>
        /// Gets web service comunicator.
        /// </summary>
        private CDtWebServiceCommunicator webServiceCommunicator
        {
            get
            {
                if (m_webServiceComunicator == null)
                {
                    // Created on first use with the same credential and connection group as the
                    // proxies. VersionInformation later sets its IFVersion.
                    m_webServiceComunicator = new CDtWebServiceCommunicator(this.m_credential, this.m_connectionGroupName);
                }

                return m_webServiceComunicator;
            }
        }

        /// <summary> 
        /// Gets List service.
        /// </summary>
        private Lists.Lists ListsService
        {
            get
            {
                if (m_listsService == null)
                {
                    m_listsService = new Lists.Lists();
                    m_listsService.Url = (SitePath + "/_vti_bin/Lists.asmx");
                    m_listsService.Credentials = m_credential;
                    // Lets authenticated connections be reused across requests.
                    // ConnectionGroupName keeps that reuse inside one group.
                    m_listsService.UnsafeAuthenticatedConnectionSharing = true;
                    m_listsService.ConnectionGroupName= m_connectionGroupName;
                }
                return m_listsService;
            }
        }

        /// <summary> 
        /// Gets WebDocumentService.
        /// </summary>
        private WebDocumentService.WebDocumentService WebDocumentService
        {
            get
            {
                if (m_webDocumentService == null)
                {
                    m_webDocumentService = new WebDocumentService.WebDocumentService();
                    // The URL is fixed when the proxy is first created. A later change to
                    // IFVersion does not reach an existing proxy.
                    m_webDocumentService.Url = (SitePath + string.Format(System.Globalization.CultureInfo.InvariantCulture, "/_vti_bin/{0}", IFVersion));
                    m_webDocumentService.Credentials = m_credential;
                    m_webDocumentService.UnsafeAuthenticatedConnectionSharing = true;
                    m_webDocumentService.ConnectionGroupName = m_connectionGroupName;
                }
                return m_webDocumentService;
            }
        }

        /// <summary>
        /// Holds the protocol version of the server.
        /// </summary>
        public string ServerProtocol
        {
            get;
            set;
        }

        /// <summary>
        /// Currently connected information.
        /// </summary>
        private NewDMCanConnectInfo m_canConnectInfo = new NewDMCanConnectInfo();

        /// <summary> 
        /// Refers to information from DMS.
        /// </summary>
        public NewDMCanConnectInfo CanConnectInfo
        {
            get
            {
                // Filled only by a successful canConnect. Until then its properties are null.
                return m_canConnectInfo;
            }
        }


        /// <summary> 
        /// Gets DMS Site path (without end "/").
        /// </summary>
        private string SitePath
        {
            get
            {
                try
                {
                    // Example:
                    // m_cabinetPath = http://sample.com:80/sites/site/Documents
                    // return "http://sample.com:80/sites/site"
                    return m_cabinetPath.Substring(0, m_cabinetPath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
                }
                catch (ArgumentOutOfRangeException e)
                {
                    // Logged before being rethrown as a DMS-not-found error.
                    s_log.LogErrorException(e);

                    // Since this is an unexpected exception, it will be treated as a DMS not found
                    throw CDtDMSNotFoundException.NewInstance(e.Message, e);
                }               
            }
        }

        /// <summary> 
        /// Refers to the version information pertaining to the NewDM interface.
        /// </summary>
        public string IFVersion
        {
            get
            {
                return m_ifVersion;
            }
        }

        /// <summary> 
        /// Refers to the version information pertaining to DMS.
        /// </summary>
        public string InstallVersion
        {
            get;
            private set;
        }
        #endregion

        #region Constructors

        /// <summary> 
        /// Hidden default constructor.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Hidden default constructor is made private so that it is not used unnecessarily.
        /// </para>
        /// </remarks>
        private CDtEnvironmentInitializer()
        {
        }

        /// <summary> 
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Instantiation and initialization for this object.
        /// </para>
        /// </remarks>
        /// <param name="i_cabinetPath">
        ///     "+CabinetPath+StroageIdentifier.DMS_PATH_DELIM+DMSName",
        ///     e.g., the following format "http://sample.com:80/sites/topsite/docLibrary".
        /// </param>
        /// <param name="i_credential"> Information pertaining to the authenticated user. </param>
        /// <param name="i_connectionGroupName"> Gets out group name of HttpWebRequest. </param>
        public CDtEnvironmentInitializer(string i_cabinetPath, ICredentials i_credential, string i_connectionGroupName)
        {           
            // IFVersion stays null with this constructor, so VersionInformation must run before
            // the calls that send IFVersion.
            m_cabinetPath = i_cabinetPath;
            m_credential = i_credential;
            m_connectionGroupName = i_connectionGroupName;
        }

        /// <summary> 
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Instantiation and initialization for this object.
        /// </para>
        /// </remarks>
        /// <param name="i_cabinetPath">
        ///     "+CabinetPath+StroageIdentifier.DMS_PATH_DELIM+DMSName",
        ///     e.g., the following format "http://sample.com:80/sites/topsite/docLibrary".
        /// </param>
        /// <param name="i_credential"> Information pertaining to the authenticated user. </param>
        /// <param name="i_ifVersion"> Interface version. </param>
        /// <param name="i_connectionGroupName"> Gets out group name of HttpWebRequest. </param>
        public CDtEnvironmentInitializer(string i_cabinetPath, ICredentials i_credential, string i_ifVersion, string i_connectionGroupName)
        {           
            m_cabinetPath = i_cabinetPath;
            m_credential = i_credential;
            // For callers that already know the interface version and skip VersionInformation.
            m_ifVersion = i_ifVersion;
            m_connectionGroupName = i_connectionGroupName;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Gets the character restriction table from DMS.
        /// </summary>
        public string GetNameRestrict()
        {
            return webServiceCommunicator.GetNameRestrict(this.SitePath, RESTRICTION_TYPE, this.IFVersion);
        }

        /// <summary>
        /// Acquires the user ID to access DMS.
        /// </summary>
        public int GetCredentialUserId()
        {
            return webServiceCommunicator.GetAccessUserFromSite(this.SitePath, this.IFVersion).UserID;
        }

        /// <summary>
        /// Acquires the page/display format for the date/time information.
        /// </summary>
        public DateStringInfoItem DateStringInformation()
        {
            return webServiceCommunicator.GetDateStringInformation(this.SitePath, this.IFVersion);
        }

        /// <summary>
        /// Acquires the versions of DMS and NewDM.
        /// </summary>
        public VersionItem VersionInformation()
        {
            const string interfaceName = "WebDocumentService.asmx";
            // The version query uses a fixed interface name, because no interface version has been
            // chosen yet.
            VersionItem versionItem = webServiceCommunicator.GetVersionInformation(this.SitePath, interfaceName);

            this.InstallVersion = versionItem.InstallVersion;

            // The server's list is walked from its last entry backwards. The first entry that
            // occurs in any setting default value is chosen.
            string[] versions = versionItem.IFVersion.Reverse().ToArray();

            SettingsPropertyCollection properties = Properties.Settings.Default.Properties;
            foreach (string clientVersion in versions)
            {
                foreach (SettingsProperty property in properties)
                {
                    string endpointSettingUrl = property.DefaultValue as string;

                    // This is a plain substring test: a version matches any setting value that
                    // contains it anywhere. Settings whose default is not a string are skipped.
                    if (endpointSettingUrl != null && endpointSettingUrl.LastIndexOf(clientVersion, StringComparison.OrdinalIgnoreCase) != -1 )
                    {
                        this.m_ifVersion = clientVersion;
                        // The communicator must carry the chosen version, because its later calls
                        // depend on it.
                        webServiceCommunicator.IFVersion = this.IFVersion;
                        return versionItem;
                    }
                }
            }

            // Raised when no server version occurs in any setting. The exception carries the
            // server's install version and language.
            throw createInvalidLicenseException("Unknown interface version.", DtInvalidLicenseErrorType.UnknownVersion, versionItem, null);
        }

        /// <summary>
        /// Executes the confirmation process to determined whether it is able to connect to DMS and other operations.
        /// </summary>
        /// <remarks>
        /// Currently connected to DMS, it determines whether the program is available.
        /// </remarks>
        /// <param name="i_versionItem">
        /// Indicates the version information.
        /// </param>
        /// <returns>
        /// true: You can connect, false: Can not be connected
        /// </returns>
        public bool CanConnect(WebDocumentService.VersionItem i_versionItem)
        {
            // One response document is kept per refused protocol, in the order tried, so the cause
            // can be worked out afterwards.
            IList<XmlDocument> errorDocList = new List<XmlDocument>();
            XmlDocument errorDoc;

            foreach (string protocol in m_protocolVersions)
            {
                errorDoc = new XmlDocument();
                if (canConnect(protocol, errorDoc))
                {
                    return true;
                }
                errorDocList.Add(errorDoc);
            }

            // throwInvalidLicenseException always throws, so the false below is never returned.
            throwInvalidLicenseException(i_versionItem, errorDocList);

            return false;
        }

        /// <summary> 
        /// Gets list information defined in DMS.
        /// </summary>
        /// <returns>
        /// List information of DMS
        /// </returns>
        public XmlNodeList GetListCollection()
        {
            return webServiceCommunicator.GetListCollectionNode(this.SitePath).ChildNodes;
        }

        /// <summary> 
        /// Gets the list information of the corresponding GUID.
        /// </summary>
        /// <param name='i_guid'>
        /// ID of List GUID
        /// </param>
        /// <returns>
        /// List information
        /// </returns>
        public XmlNode GetList(string i_guid)
        {
            return webServiceCommunicator.GetListNode(this.SitePath, i_guid);
        }

        /// <summary> 
        /// Determine whether or not the CWS Document.
        /// </summary>
        /// <param name='i_guid'>
        /// ID of List GUID
        /// </param>
        /// <returns>
        /// It returns true if it is a CWSDocument, otherwise, false.
        /// </returns>
        public bool IsCWSDocument(string i_guid)
        {
            // Every content type of the list is fetched again one by one, because the Group
            // attribute is read from the single content type node. The loop returns at the first
            // type whose Group is exactly "CWS".
            System.Collections.IEnumerable contentTypes = CDtXmlParser.ParseContentTypesNode(webServiceCommunicator.GetListContentTypesNode(SitePath, i_guid, ""));
            foreach (XmlNode node in contentTypes)
            {
                string id = node.Attributes["ID"].Value;
                XmlNode contentType = webServiceCommunicator.GetListContentTypeNode(SitePath, i_guid, id);
                if ("CWS".Equals(contentType.Attributes["Group"].Value))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Internal Method

        /// <summary>
        /// Executes the confirmation process to determined whether it is able to connect to DMS and other operations.
        /// </summary>
        /// <remarks>
        /// Currently connected to DMS, it determines whether the program is available.
        /// </remarks>
        /// <param name="protocol">
        /// Indicates the version information.
        /// </param>
        /// <param name="doc">
        /// It sends out retrieved XML to "DMSComment".
        /// </param>
        /// <returns>
        /// You can connect: true, Can not be connected: false
        /// </returns>
        private bool canConnect(string protocol, XmlDocument doc)
        {
            // The product string is "Major.Minor.Revision", for example "3.1.2".
            CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
            string product = productInfo.MajorVersion + "." + productInfo.MinorVersion + "." + productInfo.Revision;
            string result = webServiceCommunicator.CanConnect(this.SitePath, CLIENT_KIND, product, protocol, productInfo.OriginalLocaleString, this.IFVersion);

            // Throws on malformed XML or a wrong root Name. Otherwise doc stays loaded, so
            // CanConnect can keep it even when the server refuses.
            loadCanConnectResult(doc, result);

            // bool.Parse accepts only "True" or "False" in any case. Other text throws
            // FormatException.
            bool isSucceed = bool.Parse(doc.GetElementsByTagName("TotalResult")[0].Attributes["Result"].Value);

            if (isSucceed)
            {
                // The prefixes are local to these queries. Only the namespace URIs must match the
                // server's response.
                XmlNamespaceManager xnm = new XmlNamespaceManager(doc.NameTable);
                xnm.AddNamespace("de", "http://www.iWDS.Default");
                xnm.AddNamespace("pr", "http://www.iWDS.Protocol");
                xnm.AddNamespace("la", "http://www.iWDS.Language");
                xnm.AddNamespace("cp", "http://www.iWDS.CopyProtect");
                xnm.AddNamespace("ts", "http://www.iWDS.ThumbnailSettings");

                XmlNode serverProtocol = doc.SelectSingleNode("/de:Root/de:Detail/pr:Protocol/pr:ServerProtocol", xnm);

                // The protocol is stored both here and in CanConnectInfo.
                this.ServerProtocol = serverProtocol.Attributes["Value"].Value;
                this.CanConnectInfo.ServerProtocol = serverProtocol.Attributes["Value"].Value;

                XmlNode serverLang = doc.SelectSingleNode("/de:Root/de:Detail/la:Language/la:ServerLanguage", xnm);
                this.CanConnectInfo.ServerLanguage = serverLang.Attributes["Value"].Value;

                XmlNode copyProtectType = doc.SelectSingleNode("/de:Root/de:Detail/cp:CopyProtect/cp:Type", xnm);
                this.CanConnectInfo.CopyProtectType = copyProtectType.Attributes["Value"].Value;

                XmlNode copyProtectLimit = doc.SelectSingleNode("/de:Root/de:Detail/cp:CopyProtect/cp:Limit", xnm);
                this.CanConnectInfo.CopyProtectLimit = copyProtectLimit.Attributes["Value"].Value;

                // Thumbnail settings are read only when the server protocol is above 1.1. For
                // older servers they stay null, and CanConnectInfo falls back to defaults.
                if (this.CanConnectInfo.IsServerProtocolV2)
                {
                    XmlNode sizeS = doc.SelectSingleNode("/de:Root/de:Detail/ts:ThumbnailSettings/ts:SizeS", xnm);
                    this.CanConnectInfo.ThumbnailSizeS = sizeS.Attributes["Setting"].Value;

                    XmlNode sizeM = doc.SelectSingleNode("/de:Root/de:Detail/ts:ThumbnailSettings/ts:SizeM", xnm);
                    this.CanConnectInfo.ThumbnailSizeM = sizeM.Attributes["Setting"].Value;

                    XmlNode sizeL = doc.SelectSingleNode("/de:Root/de:Detail/ts:ThumbnailSettings/ts:SizeL", xnm);
                    this.CanConnectInfo.ThumbnailSizeL = sizeL.Attributes["Setting"].Value;

                    XmlNode compressibility = doc.SelectSingleNode("/de:Root/de:Detail/ts:ThumbnailSettings/ts:Compressibility", xnm);
                    this.CanConnectInfo.ThumbnailCompressibility = compressibility.Attributes["Setting"].Value;

                    XmlNode fileFormat = doc.SelectSingleNode("/de:Root/de:Detail/ts:ThumbnailSettings/ts:FileFormat", xnm);
                    this.CanConnectInfo.ThumbnailFileFormat = fileFormat.Attributes["Setting"].Value;
                }
            }

            return isSucceed;
        }

        /// <summary>
        /// Read the actual destination of execution result of CanConnect.
        /// </summary>
        private static void loadCanConnectResult(XmlDocument doc, string canConnectResult)
        {
            try
            {
                // An XML parse error is reported as a CannotConnect licence error and keeps the
                // parse error as the inner exception.
                doc.LoadXml(canConnectResult);
            }
            catch (XmlException ex)
            {
                throw createInvalidLicenseException("can connect error. xml is illegal.", DtInvalidLicenseErrorType.CannotConnect, ex);
            }

            // The root element must carry Name="CanConnect". Any other response is treated as a
            // connection error.
            if (doc.DocumentElement.Attributes["Name"] == null
                || !"CanConnect".Equals(doc.DocumentElement.Attributes["Name"].Value))
            {
                throw createInvalidLicenseException("can connect error.", DtInvalidLicenseErrorType.CannotConnect, CDtDMSException.NewInstance("xml is wrong. " + canConnectResult.ToString()));
            }
        }

        /// <summary>
        /// Create XmlNamespaceManager for anlysing CanConnect results.
        /// </summary>
        private static XmlNamespaceManager createXmlNamespaceManager(XmlDocument errorDoc)
        {
            // Unlike the success path, this also maps the Installed and Cal namespaces, which are
            // read only when deciding why a connection failed.
            XmlNamespaceManager xnm = new XmlNamespaceManager(errorDoc.NameTable);
            xnm.AddNamespace("de", "http://www.iWDS.Default");
            xnm.AddNamespace("cp", "http://www.iWDS.CopyProtect");
            xnm.AddNamespace("la", "http://www.iWDS.Language");
            xnm.AddNamespace("pr", "http://www.iWDS.Protocol");
            xnm.AddNamespace("in", "http://www.iWDS.Installed");
            xnm.AddNamespace("ca", "http://www.iWDS.Cal");

            return xnm;
        }

        /// <summary>
        /// Determine the cause of the license problems and generates a CDtInvalidLicenseException.
        /// </summary>
        private static void throwInvalidLicenseException(WebDocumentService.VersionItem versionItem, IList<XmlDocument> docList)
        {
            XmlNamespaceManager xnm;
            // Carried across documents: a document without ErrorString keeps the text from an
            // earlier one.
            string dmsComment = null;

            foreach (XmlDocument doc in docList)
            {
                xnm = createXmlNamespaceManager(doc);
                XmlNode totalError = doc.SelectSingleNode("de:Root/de:TotalResult/de:ErrorString", xnm);

                if (totalError != null)
                {
                    dmsComment = totalError.Attributes["Value"].Value;
                }

                // The first document whose protocol check passed decides the cause. If no protocol
                // passed, the error is reported as an unsupported protocol.
                if (bool.Parse(doc.SelectSingleNode("de:Root/de:Detail/pr:Protocol", xnm).Attributes["Result"].Value))
                {
                    throwInvalidLicenseExceptionCaseProtocolIsTrue(versionItem, xnm, dmsComment, doc);
                }
            }

            throw createInvalidLicenseException("Unknown protocol version.", DtInvalidLicenseErrorType.UnknownProtocol, versionItem, dmsComment);
        }

        /// <summary>
        /// Determine the cause of the license problems and generates a CDtInvalidLicenseException when protocol = true.
        /// </summary>
        private static void throwInvalidLicenseExceptionCaseProtocolIsTrue(WebDocumentService.VersionItem versionItem, XmlNamespaceManager xnm, string dmsComment, XmlDocument errorDoc)
        {
            // Checked in a fixed order: language, copy protect, installed, CAL. The first failed
            // check decides the error type, and if all pass the generic CannotConnect is thrown.
            if (!bool.Parse(errorDoc.SelectSingleNode("de:Root/de:Detail/la:Language", xnm).Attributes["Result"].Value))
            {
                throw createInvalidLicenseException("Distinct language.", DtInvalidLicenseErrorType.DistinctLanguage, versionItem, dmsComment);
            }

            if (!bool.Parse(errorDoc.SelectSingleNode("de:Root/de:Detail/cp:CopyProtect", xnm).Attributes["Result"].Value))
            {
                throw createInvalidLicenseException("Invalid license at DMS.", DtInvalidLicenseErrorType.InvalidLicenseAtDMS, versionItem, dmsComment);
            }

            if (!bool.Parse(errorDoc.SelectSingleNode("de:Root/de:Detail/in:Installed", xnm).Attributes["Result"].Value))
            {
                throw createInvalidLicenseException("DMS not install.", DtInvalidLicenseErrorType.NotInstall, versionItem, dmsComment);
            }

            if (!bool.Parse(errorDoc.SelectSingleNode("de:Root/de:Detail/ca:Cal", xnm).Attributes["Result"].Value))
            {
                throw createInvalidLicenseException("This account doesn't have a CAL.", DtInvalidLicenseErrorType.UnavailableCAL, versionItem, dmsComment);
            }

            throw createInvalidLicenseException("can connect error.", DtInvalidLicenseErrorType.CannotConnect, versionItem, dmsComment);
        }

        /// <summary>
        /// Create an instance of CDtInvalidLicenseException.
        /// </summary>
        private static CDtInvalidLicenseException createInvalidLicenseException(string exMessage, DtInvalidLicenseErrorType errorType, System.Exception innerEx)
        {
            // Used when the failure happens before any version item is at hand, so no version,
            // locale or comment is attached.
            return CDtInvalidLicenseException.NewInstance(
                exMessage,
                errorType,
                i_dmsProductVersion: null,
                i_dmsLanguage: null,
                i_dmsComment: null,
                i_exception: innerEx);
        }

        /// <summary>
        /// Create an instance of CDtInvalidLicenseException.
        /// </summary>
        private static CDtInvalidLicenseException createInvalidLicenseException(string exMessage, DtInvalidLicenseErrorType errorType, WebDocumentService.VersionItem versionItem, string dmsComment)
        {
            // versionItem must not be null, because its install version and language are read
            // here.
            return CDtInvalidLicenseException.NewInstance(
                exMessage,
                errorType,
                i_dmsProductVersion: versionItem.InstallVersion,
                i_dmsLanguage: versionItem.InstallLanguage,
                i_dmsComment: dmsComment,
                i_exception: null);
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Cleans up resources.
        /// </summary>
        /// <param name="disposing">
        /// true, release all resources for which this object is responsible;
        /// false only to release the management for the resources held by derived class to access these aimed unmanaged resource,
        /// and references which are not responsible for itself to freed resource.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Guards against releasing twice when both Dispose and the finalizer run.
            if (!m_disposed)
            {
                m_disposed = true;
                // The service proxies are disposed only on an explicit Dispose. The finalizer path
                // leaves managed objects alone.
                if (disposing)
                {
                    if (m_listsService != null)
                    {
                        m_listsService.Dispose();
                    }
                    if (m_webDocumentService != null)
                    {
                        m_webDocumentService.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Clean up the resources that are held by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This destructor is only called during GC (garbage collection).
        /// </summary>
        /// <remarks>
        /// Calls Dispose (false) to release any unmanaged resources this instance retains,
        /// and discard the resources to allow for control if anyone uses the freed resources.
        /// </remarks>
        /// @spec@ Add destructor using response acknowledgment #293
        ~CDtEnvironmentInitializer()
        {
            // Passes false, so no other managed objects are touched from the finalizer thread.
            Dispose(false);
        }
        #endregion
    }

}
