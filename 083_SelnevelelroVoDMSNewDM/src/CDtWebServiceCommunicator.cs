/*
 * Wraps operations of a remote document web service. Each call builds a short-lived
 * CDtWebServiceWrapper from a URL, the stored Credential, a timeout from CDtTimeoutSettingReader,
 * the ConnectionGroupName and sometimes an interface version, makes one request, then disposes the
 * wrapper. Failures become the program's own exceptions: a SoapException's error code passes a
 * standard table and then one of several product tables, a WebException is mapped by HTTP status
 * or connection failure, and an InvalidOperationException is rewrapped. Two search calls run on a
 * task and poll a caller-owned cancel flag, aborting the request when it is set. Besides the three
 * instance properties, only the static logger is shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;
using System.Net;
using System.Web.Services.Protocols;
using Selnevel.elroVo.DMS.Exception;
using System.Threading.Tasks;
using System.Threading;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Keeps no open connection between calls. Every method creates and disposes its own wrapper,
    /// so one instance can serve many calls. Credential, ConnectionGroupName and IFVersion are read
    /// at the moment of each call, so changing them affects only later calls.
    /// </summary>
    [CDtClassIdAttribute((byte)4, (byte)3, (byte)18)]
    class CDtWebServiceCommunicator
    {
        /// <summary>
        /// One logger serves all instances and the static parse helpers. Both the catching method
        /// and the parse helper log the same exception, so one fault produces several log entries.
        /// </summary>
        internal static CDtLogging s_log = new CDtLogging();
        /// <summary>
        /// CreateFolder, the search calls, the recycle bin calls and the other item operations pass
        /// this interface version to the five-argument wrapper constructor. Calls that build the
        /// four-argument wrapper do not read it, and neither do calls that take their own
        /// i_ifVersion parameter.
        /// </summary>
        private string m_ifVersion = "WebDocumentService.asmx";

        /// <summary>
        /// default constructor
        /// </summary>
        public CDtWebServiceCommunicator()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_credential">credential</param>
        /// <param name="i_connectionGroupName">connection group name</param>
        public CDtWebServiceCommunicator(ICredentials i_credential, string i_connectionGroupName)
        {
            // Neither value is checked. A null is stored as is and handed to every wrapper created
            // later.
            this.Credential = i_credential;
            this.ConnectionGroupName = i_connectionGroupName;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_credential">credential</param>
        /// <param name="i_ifVersion">IfVersion</param>
        public CDtWebServiceCommunicator(ICredentials i_credential, string i_ifVersion, string i_connectionGroupName)
            : this(i_credential, i_connectionGroupName)
        {
            // Runs after the chained constructor has set the credential and group name, and
            // replaces the field's default. Passing null leaves IFVersion null for every later
            // call that reads it.
            this.IFVersion = i_ifVersion;
        }

        /// <summary>
        /// Credential
        /// </summary>
        public ICredentials Credential { get; set; }

        /// <summary>
        /// Connection Group Name 
        /// </summary>
        public string ConnectionGroupName { get; set; }

        /// <summary>
        /// IFVersion
        /// </summary>
        public string IFVersion
        {
            // Plain accessors over m_ifVersion, with no validation on either side.
            get { return this.m_ifVersion; }
            set { this.m_ifVersion = value; }
        }

        /// <summary>
        /// GetListCollection
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <returns>Result XML</returns>
        public XmlNode GetListCollectionNode(string i_webServiceUrl)
        {
            // The timeout is fetched on every call rather than cached here, so each request uses
            // the value the reader returns at that moment.
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode resultNode = null;
            // Built with the four-argument constructor, so IFVersion is not handed to the wrapper.
            // The using block disposes the wrapper whether the call returns or throws.
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, ConnectionGroupName))
            {
                try
                {
                    // If this call throws, each handler below throws in turn and any other
                    // exception type propagates. So the initial null is returned only when the
                    // service call itself yields null.
                    resultNode = service.GetListCollection();
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    // The order matters. parseSoapException either throws a specific exception or
                    // returns, and it returns only when Detail is non-null, so the generic throw
                    // that follows can read Detail.OuterXml without a check. The
                    // EnvironmentIntializer table maps fewer codes than the Custom one, and its
                    // unmatched 0x777 codes end as a plain CDtDMSException carrying the code.
                    parseSoapException(exception, ParseSoapExceptionType.EnvironmentIntializer);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    // parseWebException throws a more specific exception for 401, 404, 410, 302
                    // and 507 responses and for connection failures. For anything else it returns,
                    // and the bare throw rethrows the original WebException with its stack trace
                    // intact.
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    // Only the message is carried over; unlike the SOAP path, the original
                    // exception is not passed on as the inner exception.
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return resultNode;
        }

        /// <summary>
        /// single list's list collection (Library + List single)
        /// </summary>
        /// <param name="i_webServiceUrl"></param>
        /// <param name="i_libraryGuid"></param>
        /// <returns></returns>
        public XmlNode GetListNode(string i_webServiceUrl, String i_libraryGuid)
        {
            // Convenience overload that forwards i_log as true.
            return GetListNode(i_webServiceUrl, i_libraryGuid, true);
        }

        /// <summary>
        /// single list's list collection (Library + List single)
        /// </summary>
        /// <param name="i_webServiceUrl"></param>
        /// <param name="i_libraryGuid"></param>
        /// <returns></returns>
        public XmlNode GetListNode(string i_webServiceUrl, String i_libraryGuid, bool i_log)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode resultNode = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, ConnectionGroupName))
            {
                try
                {
                    // i_log is forwarded unchanged to the wrapper, and the library id string is
                    // not validated here.
                    resultNode = service.GetList(i_libraryGuid, i_log);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    // Uses the EnvironmentIntializer table, like the list-collection lookup. An
                    // unknown-site code (0x77700002) therefore ends as a generic CDtDMSException
                    // rather than the CDtItemNotFoundException the Custom table would raise.
                    parseSoapException(exception, ParseSoapExceptionType.EnvironmentIntializer);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return resultNode;
        }

        /// <summary>
        /// GetListContentType
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <param name="i_listName">List name to generate content type</param>
        /// <param name="i_contetnsTypeId">Content type ID to generate content type</param>
        /// <returns>Result XML</returns>
        public XmlNode GetListContentTypeNode(string i_webServiceUrl, string i_listName, string i_contetnsTypeId)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode resultNode = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, ConnectionGroupName))
            {
                try
                {
                    // Asks the wrapper for one content type by list name and id. Error handling is
                    // identical to the other metadata reads.
                    resultNode = service.GetListContentType(i_listName, i_contetnsTypeId);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception, ParseSoapExceptionType.EnvironmentIntializer);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return resultNode;
        }

        /// <summary>
        /// GetListContentTypes
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <param name="i_listName">List name to generate content type</param>
        /// <param name="i_contetnsTypeId">Content type ID to generate content type</param>
        /// <returns>Result XML</returns>
        public XmlNode GetListContentTypesNode(string i_webServiceUrl, string i_listName, string i_contetnsTypeId)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode resultNode = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, ConnectionGroupName))
            {
                try
                {
                    // Plural counterpart of GetListContentTypeNode with the same parameters; only
                    // the wrapper method differs.
                    resultNode = service.GetListContentTypes(i_listName, i_contetnsTypeId);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception, ParseSoapExceptionType.EnvironmentIntializer);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return resultNode;
        }

        /// <summary>
        /// UpdateListItems
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <param name="i_updates">update</param>
        /// <returns>YResult XML</returns>
        public XmlNode UpdateListItemsNode(string i_webServiceUrl, string i_listName, XmlNode i_updates)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode resultNode = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, ConnectionGroupName))
            {
                try
                {
                    // i_updates is passed through as given; its XML is built by the caller.
                    resultNode = service.UpdateListItems(i_listName, i_updates);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    // The one-argument overload selects the Custom table. That table maps more
                    // product codes, such as duplicates and timestamp conflicts, than the
                    // EnvironmentIntializer table used by the read calls above.
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return resultNode;
        }

        /// <summary>
        /// CheckInFile
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <param name="i_pageUrl">pageUrl</param>
        /// <param name="i_checkinComment">checkinComment</param>
        /// <param name="i_checkInType">checkInType</param>
        /// <returns>Result Boolean</returns>
        public bool CheckInFile(string i_webServiceUrl, string i_pageUrl, string i_checkinComment, string i_checkInType)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool isSuccess = false;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout,
                ConnectionGroupName))
            {
                try
                {
                    // A false result can come only from the service; failures surface as
                    // exceptions rather than as false.
                    isSuccess = service.CheckInFile(i_pageUrl, i_checkinComment, i_checkInType);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// CheckOutFile
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <param name="i_pageUrl">pageUrl</param>
        /// <param name="i_checkoutToLocal">checkoutToLocal</param>
        /// <param name="i_lastmodified">last modified</param>
        /// <returns>Result Boolean</returns>
        public bool CheckOutFile(string i_webServiceUrl, string i_pageUrl, string i_checkoutToLocal, string i_lastmodified)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool isSuccess = false;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout,
                ConnectionGroupName))
            {
                try
                {
                    // i_checkoutToLocal and i_lastmodified are strings passed through untouched,
                    // with no format check here.
                    isSuccess = service.CheckOutFile(i_pageUrl, i_checkoutToLocal, i_lastmodified);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// UndoCheckOut
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <param name="i_pageUrl">pageUrl</param>
        /// <returns>Result Boolean</returns>
        public bool UndoCheckOut(string i_webServiceUrl, string i_pageUrl)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool isSuccess = false;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout,
                ConnectionGroupName))
            {
                try
                {
                    // Same pattern as check-in and check-out: a bool from the service, and the
                    // Custom table for SOAP faults.
                    isSuccess = service.UndoCheckOut(i_pageUrl);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// GetVersionInformation
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <returns>VersionItem</returns>
        public VersionItem GetVersionInformation(string i_webServiceUrl, string i_ifVersion)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            VersionItem versionItem = null;
            // Uses the caller's i_ifVersion rather than the IFVersion property, and does not store
            // it on the instance.
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, i_ifVersion, ConnectionGroupName))
            {
                try
                {
                    // The service's VersionItem is returned as is, without inspection.
                    versionItem = service.GetVersionInformation();
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception, ParseSoapExceptionType.EnvironmentIntializer);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return versionItem;
        }

        /// <summary>
        /// GetDateStringInformation
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <returns>DateStringInfoItem</returns>
        public DateStringInfoItem GetDateStringInformation(string i_webServiceUrl, string i_ifVersion)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            DateStringInfoItem dateStringInfoItem = null;
            // Like GetVersionInformation, takes the interface version per call and maps faults
            // with the EnvironmentIntializer table.
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, i_ifVersion,
                ConnectionGroupName))
            {
                try
                {
                    dateStringInfoItem = service.GetDateStringInformation();
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception, ParseSoapExceptionType.EnvironmentIntializer);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return dateStringInfoItem;
        }

        /// <summary>
        /// GetAccessUserFromSite
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <returns>UserInformationItem</returns>
        public UserInformationItem GetAccessUserFromSite(string i_webServiceUrl, string i_ifVersion)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            UserInformationItem customUserInformation = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, i_ifVersion, ConnectionGroupName))
            {
                try
                {
                    // The result object is returned without inspection; null is possible only if
                    // the service yields null.
                    customUserInformation = service.GetAccessUserFromSite();
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception, ParseSoapExceptionType.EnvironmentIntializer);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return customUserInformation;
        }

        /// <summary>
        /// GetNameRestrict 
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <param name="i_restrictionType">regular expression pattern</param>
        /// <returns>regular expression</returns>
        /// <remarks>
        /// NewDM ファイル名制限取得処理
        /// </remarks>
        public string GetNameRestrict(string i_webServiceUrl, int i_restrictionType, string i_ifVersion)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            string restrictionPattern = null;
            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, i_ifVersion, ConnectionGroupName))
            {
                try
                {
                    // i_restrictionType is forwarded as an integer with no range check. The
                    // returned pattern string is neither compiled nor checked here.
                    restrictionPattern = service.GetNameRestrict(i_restrictionType);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception, ParseSoapExceptionType.EnvironmentIntializer);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }
            return restrictionPattern;
        }

          /// <summary>
        /// CanConnect
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <param name="i_clientKind">Kind of client application which is used to connect server.</param>
        /// <param name="i_clientVersion">X.x.x</param>
        /// <param name="i_protocolVersion">Version of web service protocol for the client.</param>
        /// <param name="i_language">Language ID of the client</param>
        /// <returns>Acceptable language</returns>
        public string CanConnect(string i_webServiceUrl, int i_clientKind, string i_clientVersion, string i_protocolVersion, string i_language, string i_ifVersion)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            string availableLanguage = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, i_ifVersion, ConnectionGroupName))
            {
                try
                {
                    // The service's answer string is returned unchanged; interpreting a null or
                    // unexpected value is left to the caller.
                    availableLanguage = service.CanConnect(i_clientKind, i_clientVersion, i_protocolVersion, i_language);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception, ParseSoapExceptionType.EnvironmentIntializer);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return availableLanguage;
        }

        /// <summary>
        /// create document folder
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <param name="i_destination">Destination(folder path of create)</param>
        /// <param name="i_name">Name of folder</param>
        /// <param name="i_color">Color of folder</param>
        /// <returns>create result</returns>
        public bool CreateFolder(string i_webServiceUrl, string i_destination, string i_name, string i_color)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool createResult = false;

            // From here on, most item operations pass this.IFVersion to the five-argument wrapper
            // constructor.
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // i_destination, i_name and i_color are sent as strings with no validation
                    // here.
                    createResult = service.CreateFolder(i_destination, i_name, i_color);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    // Uses the Custom table. An existing folder (0x77702008) becomes
                    // CDtDuplicatedException, with the location read from the fault detail.
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return createResult;
        }

        /// <summary>
        /// 削除可否検証処理(CanRemove)
        /// </summary>
        /// <param name="i_webServiceUrl">WebサービスのURL</param>
        /// <param name="i_destination">削除可否の検証対象</param>
        /// <returns>削除可否</returns>
        public bool CanRemove(string i_webServiceUrl, string i_destination)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool isAbleRemove = false;

            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // Only asks the service whether i_destination may be removed; nothing is
                    // deleted by this call.
                    isAbleRemove = service.CanRemove(i_destination);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isAbleRemove;
        }

        /// <summary>
        /// プロパティ更新処理(UpdateItemProperties)
        /// </summary>
        /// <param name="i_webServiceUrl">WebサービスのURL</param>
        /// <param name="i_destination">対象のドキュメントまたはフォルダのパス</param>
        /// <param name="i_properties">更新プロパティ情報の配列</param>
        /// <returns>処理結果(true:完了 false:終了)</returns>
        public bool UpdateItemProperties(string i_webServiceUrl, string i_destination, ItemProperty[] i_properties, bool i_incrementVersion)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool requestResResult = false;

            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // i_incrementVersion is forwarded. SOAP faults here go through the Custom
                    // table, whereas UpdateFileProperties uses the UpdateItemPropertiesClient
                    // table, so one code can map differently: 0x77700013 is
                    // CDtItemNotFoundException here but CDtDMSArgumentException there.
                    requestResResult = service.UpdateItemProperties(i_destination, i_properties, i_incrementVersion);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return requestResResult;
        }

        /// <summary>
        /// 削除処理(DeleteListItem)
        /// </summary>
        /// <param name="i_webServiceUrl">WebサービスのURL</param>
        /// <param name="i_destination">削除対象情報</param>
        /// <param name="i_operationKind">操作種別</param>
        /// <returns>削除結果</returns>
        public bool DeleteListItem(string i_webServiceUrl, string i_destination, int i_operationKind)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool isSuccess = false;
            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // i_operationKind is forwarded as an integer with no range check.
                    isSuccess = service.DeleteListItem(i_destination, i_operationKind);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// ドキュメント移動処理
        /// </summary>
        /// <param name="i_webServiceUrl">WebサービスのURL</param>
        /// <param name="i_source">更新対象選択情報</param>
        /// <param name="i_destination">更新先パス</param>
        /// <param name="i_overwrite">上書可否</param>
        /// <returns>更新結果</returns>
        public bool MoveItem(string i_webServiceUrl, string i_source, string i_destination, bool i_overwrite)
        {
            // 移動は時間が掛かるため、専用の設定値を使う
            int timeout = CDtTimeoutSettingReader.GetMoveItemTimeout();
            bool isSuccess = false;
            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // Uses the move-specific timeout and the standard error mapping. MoveItemEx
                    // makes the same wrapper call but adds extension-code mapping.
                    isSuccess = service.MoveItem(i_source, i_destination, i_overwrite);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// ドキュメント複製処理
        /// </summary>
        /// <param name="i_webServiceUrl">WebサービスのURL</param>
        /// <param name="i_source">複製元選択情報</param>
        /// <param name="i_destination">複製先パス</param>
        /// <param name="i_overwrite">上書可否</param>
        /// <param name="i_recursive">サブフォルダを含む場合はextrue、含まない場合はfalse</param>
        /// <returns>複製結果</returns>
        public bool CopyItem(string i_webServiceUrl, string i_source, string i_destination, bool i_overwrite, bool i_recursive)
        {
            // Copy has its own timeout setting, separate from both the default and the move
            // timeout.
            int timeout = CDtTimeoutSettingReader.GetCopyItemTimeout();
            bool isSuccess = false;
            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // i_recursive is forwarded as is, alongside i_overwrite.
                    isSuccess = service.CopyItem(i_source, i_destination, i_overwrite, i_recursive);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// MoveItem拡張
        /// </summary>
        /// <param name="i_webServiceUrl">WebサービスのURL</param>
        /// <param name="i_source">更新対象選択情報</param>
        /// <param name="i_destination">更新先パス</param>
        /// <param name="i_overwrite">上書可否</param>
        /// <returns>更新結果</returns>
        public bool MoveItemEx(string i_webServiceUrl, string i_source, string i_destination, bool i_overwrite)
        {
            // Same timeout and wrapper call as MoveItem; only the error mapping differs.
            int timeout = CDtTimeoutSettingReader.GetMoveItemTimeout();
            bool isSuccess = false;
            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout,
                this.IFVersion, ConnectionGroupName))

            {
                try
                {
                    isSuccess = service.MoveItem(i_source, i_destination, i_overwrite);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    // The extension table runs first, so its two codes win over the later tables.
                    // 0x777BE003 becomes CDtCredentialException here, whereas the Custom table
                    // alone would reach its 0x777 prefix branch and throw a plain CDtDMSException.
                    // Other codes fall through to the usual chain.
                    parseNewDmExtensionFunctionException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    // Differs from parseWebException only for 401, which becomes
                    // CDtUnauthorizedAccessException instead of CDtCredentialException.
                    parseExtensionFunctionWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// CopyItem拡張
        /// </summary>
        /// <param name="i_webServiceUrl">WebサービスのURL</param>
        /// <param name="i_source">複製元選択情報</param>
        /// <param name="i_destination">複製先パス</param>
        /// <param name="i_overwrite">上書可否</param>
        /// <param name="i_recursive">サブフォルダを含む場合はextrue、含まない場合はfalse</param>
        /// <returns>複製結果</returns>
        public bool CopyItemEx(string i_webServiceUrl, string i_source, string i_destination, bool i_overwrite, bool i_recursive)
        {
            // Mirrors MoveItemEx for copying, using the copy timeout.
            int timeout = CDtTimeoutSettingReader.GetCopyItemTimeout();
            bool isSuccess = false;
            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout,
                this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    isSuccess = service.CopyItem(i_source, i_destination, i_overwrite, i_recursive);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    // Same extension-code step as MoveItemEx: 0x777B2009 becomes
                    // CDtUnauthorizedAccessException before the general tables see it.
                    parseNewDmExtensionFunctionException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseExtensionFunctionWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// 取得処理(GetListItems)
        /// </summary>
        /// <param name="i_webServiceUrl">WebサービスのURL</param>
        /// <param name="i_listName">ライブラリ名</param>
        /// <param name="i_viewName">ビュー名</param>
        /// <param name="i_query">検索条件</param>
        /// <param name="i_viewFields">表示する項目名</param>
        /// <param name="i_rowLimit">取得行数制限</param>
        /// <param name="i_queryOptions">検索オプション情報</param>
        /// <returns>取得情報</returns>
        public XmlNode GetListItemsNode(string i_webServiceUrl, string i_listName, string i_viewName,
                                                  XmlNode i_query, XmlNode i_viewFields, string i_rowLimit, XmlNode i_queryOptions, string i_webID)
        {
            // Synchronous form of the list-item query, with the default timeout and no
            // cancellation. AttributeSearch makes the same wrapper call through the polling
            // helper.
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode condListNode = null;
            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // i_query, i_viewFields and i_queryOptions are XML fragments passed through
                    // unchanged, and i_rowLimit stays a string.
                    condListNode = service.GetListItems(i_listName, i_viewName, i_query, i_viewFields, i_rowLimit, i_queryOptions, i_webID);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return condListNode;
        }

        /// <summary>
        /// CanUpload
        /// </summary>
        /// <param name="i_destination">アップロード可否検証対象パス</param>
        /// <returns>アップロード可否</returns>
        public bool CanUpload(string i_webServiceUrl, string i_destination)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool isAbleRemove = false;

            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // Only checks whether an upload to i_destination is allowed; the variable
                    // holds that answer.
                    isAbleRemove = service.CanUpload(i_destination);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isAbleRemove;
        }

        /// <summary>
        /// ゴミ箱情報取得処理
        /// </summary>
        /// <returns></returns>
        public RecycleBinItemList GetRecycleBinItemList(string i_webServiceUrl, RecycleBinQuery i_query)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            RecycleBinItemList ret = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout,
                this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // i_query is passed to the wrapper unchanged.
                    ret = service.GetRecycleBinItemList(i_query);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    // RecycleBinClient runs the Custom table and then the recycle bin table, which
                    // throws for every code it sees. Any fault not matched earlier therefore
                    // becomes a CDtDMSException built from the fault message rather than from the
                    // detail XML.
                    parseSoapException(exception, ParseSoapExceptionType.RecycleBinClient);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return ret;
        }

        /// <summary>
        /// Restore recyle bin items
        /// </summary>
        /// <param name="i_idArray">restore item ids</param>
        /// <returns></returns>
        public bool RestoreRecycleBinItems(string i_webServiceUrl, string[] i_idArray)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool isSuccess = false;
            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout,
                this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // The id array is forwarded as given; a null or empty array is not handled
                    // here.
                    isSuccess = service.RestoreRecycleBinItems(i_idArray);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception, ParseSoapExceptionType.RecycleBinClient);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Delete recyle bin items
        /// </summary>
        /// <param name="i_idArray">restore item ids</param>
        /// <returns></returns>
        public bool DeleteRecycleBinItems(string i_webServiceUrl, string[] i_idArray)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool isSuccess = false;
            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout,
                this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // Same flow as restore, with the same recycle bin error mapping.
                    isSuccess = service.DeleteRecycleBinItems(i_idArray);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception, ParseSoapExceptionType.RecycleBinClient);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// 検索処理_属性検索(Extension Function)(AttributeSearch)
        /// </summary>
        /// <param name="i_listName">requst list name(content type, library name, document path...)</param>
        /// <param name="i_viewName">ビュー名</param>
        /// <param name="i_query">search condition</param>
        /// <param name="i_viewFields">return fields</param>
        /// <param name="i_rowLimit">取得行数制限</param>
        /// <param name="i_queryOptions">検索オプション情報</param>
        /// <param name="io_cancel">cancel flag</param>
        /// <returns>search result</returns>
        /// <remarks>
        /// NewDM SDK Extension Function version 1.1.0.0
        /// </remarks>
        public XmlNode AttributeSearch(string i_webServiceUrl, string i_listName, string i_viewName, XmlNode i_query, XmlNode i_viewFields,
            string i_rowLimit, XmlNode i_queryOptions, string i_webID, ref bool io_cancel)
        {
            // Searches use their own timeout setting. This timeout, enforced by the wrapper, is
            // the only time limit, because the polling loop has none.
            int timeout = CDtTimeoutSettingReader.GetSearchTimeout();
            XmlNode condListNode = null;

            // Created outside any using so the same reference can be handed to
            // executeWebServiceRequest for aborting. The using inside the lambda disposes it on
            // the task once the request ends. If this constructor throws, no task is started.
            CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName);

            // The lambda writes condListNode, which is read after the helper returns. The helper
            // returns normally only when the task finished without error and io_cancel is still
            // false; otherwise it throws, so a cancelled search never returns a result.
            executeWebServiceRequest(() =>
            {
                // Webサービスを呼び出す。
                using (service)
                {
                    try
                    {
                        // Exceptions thrown here are raised inside the task. Task.Wait wraps them
                        // in AggregateException and the helper rethrows the inner one, so callers
                        // see the same types as from the synchronous methods unless cancellation
                        // was requested.
                        condListNode = service.GetListItems(i_listName, i_viewName, i_query, i_viewFields, i_rowLimit, i_queryOptions, i_webID);
                    }
                    catch (SoapException exception)
                    {
                        s_log.LogErrorException(exception);
                        parseSoapException(exception);
                        throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                    }
                    catch (WebException exception)
                    {
                        s_log.LogErrorException(exception);
                        parseWebException(exception);
                        throw;
                    }
                    catch (InvalidOperationException exception)
                    {
                        s_log.LogErrorException(exception);
                        throw CDtDMSException.NewInstance(exception.Message);
                    }
                } 
            }, service, ref io_cancel);

            // Null only when the service returned null.
            return condListNode;
        }

        /// <summary>
        /// Execute Search Query
        /// </summary>
        /// <param name="i_query">Converted Search Query from XML</param>
        /// <param name="io_cancel">Cancel Flag</param>
        /// <returns></returns>
        public SearchItemList ExecuteSearchQuery(string i_webServiceUrl, SearchQuery i_query, ref bool io_cancel)
        {
            int timeout = CDtTimeoutSettingReader.GetSearchTimeout();
            SearchItemList ret = null;

            // Like AttributeSearch, created outside a using so the helper can reach it for
            // aborting; it is disposed inside the task.
            CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout,
                IFVersion, ConnectionGroupName);

            // Same task-and-poll pattern as AttributeSearch; ret is read only after the helper
            // returns normally.
            executeWebServiceRequest(() =>
            {
                // Webサービスを呼び出す。
                using (service)
                {
                    try
                    {
                        // The converted query object is forwarded unchanged.
                        ret = service.ExecuteSearchQuery(i_query);
                    }
                    catch (SoapException exception)
                    {
                        s_log.LogErrorException(exception);
                        parseSoapException(exception);
                        throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                    }
                    catch (WebException exception)
                    {
                        s_log.LogErrorException(exception);
                        parseWebException(exception);
                        throw;
                    }
                    catch (InvalidOperationException exception)
                    {
                        s_log.LogErrorException(exception);
                        throw CDtDMSException.NewInstance(exception.Message);
                    }
                }
            }, service, ref io_cancel);

            // Null only when the service returned null.
            return ret;
        }

        /// <summary>
        /// Execute WebService Request
        /// </summary>
        /// <param name="i_webServiceRequestAction"></param>
        private static void executeWebServiceRequest(Action i_webServiceRequestAction,
            CDtWebServiceWrapper io_service, ref bool io_cancel)
        {
            // Starts the request with Task.Factory.StartNew and polls it every 50 ms, so the
            // caller's cancel flag can be acted on while the request is blocked. io_cancel refers
            // to the caller's own variable, so a change made to that variable during the call is
            // seen on the next pass.
            Task requestTask = null;
            // Loop condition. It becomes true when Wait reports completion or when a task fault is
            // caught.
            bool requestTaskCompleted = false;

            try
            {
                // Running Web Service Request in task
                requestTask = Task.Factory.StartNew(i_webServiceRequestAction);

                // Trace of a cancellation with the flag set 120 ms in. The passes ending at 50 and
                // 100 ms find it false. The pass ending at 150 ms sees it and calls Abort. Once
                // the task then ends, Wait either returns true or throws AggregateException, and
                // both lead to OperationCanceledException.
                do
                {
                    // Wait(50) returns false after 50 ms if the task is still running and true
                    // once it has completed. It throws AggregateException if the task faulted.
                    try
                    {
                        // Wait end of Task, break loop if task is completed
                        requestTaskCompleted = requestTask.Wait(50);
                        // Even a successful completion is turned into OperationCanceledException
                        // when the flag is set, so a result produced after a cancel request is
                        // discarded.
                        if (requestTaskCompleted)
                        {
                            // task is canceled...
                            if (io_cancel)
                            {
                                throw new OperationCanceledException("WebService Request was canceled");
                            }

                            break;
                        }
                    }
                    catch (AggregateException exception)
                    {
                        // Marks completion before throwing; the faulted task has finished, so the
                        // finally block can dispose it.
                        requestTaskCompleted = true;
                        if (io_cancel)
                        {
                            // With cancel set, any failure is reported as a cancellation that
                            // keeps the task's first inner exception.
                            throw new OperationCanceledException("WebService Request was Aborted", exception.InnerException);
                        }
                        else
                        {
                            // Otherwise the task's first inner exception is thrown directly. The
                            // caller sees the CDtDMSException, WebException or other exception
                            // raised in the lambda, not an AggregateException.
                            throw exception.InnerException;
                        }
                    }
                    // has canceled?
                    // abort web request
                    if (io_cancel)
                    {
                        // Reached only while the task is still running. Abort is attempted on
                        // every 50 ms pass while the flag stays set. Failures from Abort are
                        // logged and ignored, so the loop keeps waiting until the task ends.
                        if (io_service != null && io_service.WebDocumentSerive != null)
                        {
                            try
                            {
                                io_service.WebDocumentSerive.Abort();
                            }
                            catch (System.Exception exception)
                            {
                                s_log.LogErrorException(exception);
                            }
                        }
                    }

                } while (requestTaskCompleted == false);
            }
            finally
            {
                // Task.Dispose throws InvalidOperationException for a task that has not completed.
                // That is logged instead of being allowed to replace an exception already on its
                // way out.
                if (requestTask != null)
                {
                    try
                    {
                        requestTask.Dispose();
                    }
                    catch (InvalidOperationException exception)
                    {
                        s_log.LogErrorException(exception);
                    }

                    requestTask = null;
                }
            }
        }

        /// <summary>
        /// ファイルプロパティ更新
        /// </summary>
        /// <param name="i_destination">対象のドキュメントまたはフォルダのパス</param>
        /// <param name="i_properties">更新プロパティ情報の配列</param>
        /// <returns>処理結果(true:完了 false:終了)</returns>
        public bool UpdateFileProperties(string i_webServiceUrl, string i_destination, FileProperty[] i_properties)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            bool requestResResult = false;

            // Webサービスを呼び出す。
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, this.IFVersion, ConnectionGroupName))
            {
                try
                {
                    // The FileProperty array is forwarded as given.
                    requestResResult = service.UpdateFileProperties(i_destination, i_properties);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    // In the UpdateItemPropertiesClient table, ERROR_NO_SESSION,
                    // ERROR_OBJECT_NOT_FOUND and the timestamp conflict get specific types. Other
                    // 0x777 codes become a generic CDtDMSException carrying the code.
                    parseSoapException(exception, ParseSoapExceptionType.UpdateItemPropertiesClient);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return requestResResult;
        }

        /// <summary>
        /// Get versions
        /// </summary>
        /// <param name="i_webServiceUrl">web service url</param>
        /// <param name="i_fileName">file name for getting version</param>
        /// <returns>versions</returns>
        /// <remarks>
        /// NewDM Extension
        /// </remarks>
        public XmlNode GetVersionsNode(string i_webServiceUrl, string i_fileName)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode resultNode = null;
            // Built with the four-argument wrapper, so IFVersion is not passed; faults use the
            // Custom table.
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, ConnectionGroupName))
            {
                try
                {
                    resultNode = service.GetVersions(i_fileName);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return resultNode;
        }

        /// <summary>
        /// Restore version
        /// </summary>
        /// <param name="i_webServiceUrl">webService Url</param>
        /// <param name="i_fileName">file name for getting version</param>
        /// <param name="i_fileVersion">version</param>
        /// <returns>restored file information</returns>
        /// <remarks>
        /// NewDM Extension
        /// </remarks>
        public XmlNode RestoreVersionNode(string i_webServiceUrl, string i_fileName, string i_fileVersion)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode resultNode = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, ConnectionGroupName))
            {
                try
                {
                    // i_fileVersion is passed as a string with no format check here.
                    resultNode = service.RestoreVersion(i_fileName, i_fileVersion);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }
            return resultNode;
        }

        /// <summary>
        /// Get Version Collection
        /// </summary>
        /// <param name="i_webServiceUrl">web service url</param>
        /// <param name="i_strlistID">list id</param>
        /// <param name="i_strlistItemID">list item id</param>
        /// <param name="i_strFieldName">list field name</param>
        /// <returns>version collection</returns>
        public XmlNode GetVersionCollectionNode(string i_webServiceUrl, string i_strlistID, string i_strlistItemID, string i_strFieldName)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode resultNode = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, ConnectionGroupName))
            {
                try
                {
                    // The three string ids are forwarded as given.
                    resultNode = service.GetVersionCollection(i_strlistID, i_strlistItemID, i_strFieldName);
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }
            return resultNode;
        }

        /// <summary>
        /// GetUserCollectionFromSite
        /// </summary>
        /// <param name="i_webServiceUrl">webServiceUrl</param>
        /// <returns>Result XML</returns>
        public XmlNode GetUserCollectionFromSiteNode(string i_webServiceUrl)
        {
            int timeout = CDtTimeoutSettingReader.GetTimeout();
            XmlNode resultNode = null;
            using (CDtWebServiceWrapper service = new CDtWebServiceWrapper(i_webServiceUrl, this.Credential, timeout, ConnectionGroupName))
            {
                try
                {
                    // The site's user collection is returned as raw XML.
                    resultNode = service.GetUserCollectionFromSite();
                }
                catch (SoapException exception)
                {
                    s_log.LogErrorException(exception);
                    parseSoapException(exception);
                    throw CDtDMSException.NewInstance(exception.Detail.OuterXml, exception);
                }
                catch (WebException exception)
                {
                    s_log.LogErrorException(exception);
                    parseWebException(exception);
                    throw;
                }
                catch (InvalidOperationException exception)
                {
                    s_log.LogErrorException(exception);
                    throw CDtDMSException.NewInstance(exception.Message);
                }
            }

            return resultNode;
        }

        /// <summary>
        /// parse soap exception
        /// </summary>
        /// <param name="ex">soap exception</param>
        private void parseSoapException(SoapException ex)
        {
            // Custom is the table used by every operation that does not ask for another.
            this.parseSoapException(ex, ParseSoapExceptionType.Custom);
        }

        /// <summary>
        /// Selects which product table parseSoapException applies after the standard one. None, and
        /// any value not listed in its switch, falls to the default branch, which uses the Custom
        /// table.
        /// </summary>
        private enum ParseSoapExceptionType
        {
            None = 0,
            Custom,
            EnvironmentIntializer,
            UpdateItemPropertiesClient,
            RecycleBinClient,
        }

        /// <summary>
        /// parse soap exception
        /// </summary>
        /// <param name="ex">soap exception</param>
        private void parseSoapException(SoapException ex, ParseSoapExceptionType parseType)
        {
            // Callers have already logged the exception; it is logged again here before the code
            // is extracted.
            s_log.LogErrorException(ex);

            // The code may be null. A null matches no case in the switches below, and the 0x777
            // prefix checks guard against it.
            string errorCode = CDtXmlParser.ParseErrorCodeFromSoapException(ex);

            // Records the extracted code through LogLocalFunctionEnd.
            s_log.LogLocalFunctionEnd("NewDM SoapException Errorcode:=" + errorCode, null, null);

            // The standard table runs first for every type, so a code known to both it and a
            // product table is decided here. For example, 0x80070050 is thrown as
            // CDtDuplicatedException with the detail location before the recycle bin table is
            // consulted.
            parseWssStandardSoapException(errorCode, ex);

            // Each table either throws or returns. When all of them return, this method returns
            // and the caller throws the generic CDtDMSException with the detail XML, or throws it
            // here with the message for a fault without a detail element.
            switch (parseType)
            {
                case ParseSoapExceptionType.Custom:
                    parseNewDmCustomSoapException(errorCode, ex);
                    break;
                case ParseSoapExceptionType.EnvironmentIntializer:
                    parseNewDmEnvironmentInitializerSoapException(errorCode, ex);
                    break;
                case ParseSoapExceptionType.UpdateItemPropertiesClient:
                    parseNewDmUpdateItemPropertiesClientCustomSoapException(errorCode, ex);
                    break;
                case ParseSoapExceptionType.RecycleBinClient:
                    parseNewDmCustomSoapException(errorCode, ex);
                    parseNewDmRecycleBinClientCustomSoapException(errorCode, ex);
                    break;
                default:
                    parseNewDmCustomSoapException(errorCode, ex);
                    break;
            }
            // Guards the callers, which read Detail.OuterXml after this returns; a fault without
            // detail is thrown with its message instead.
            if (ex.Detail == null)
            {
                throw CDtDMSException.NewInstance(ex.Message, ex);
            }
        }

        /// <summary>
        /// Error code define value of WSS.
        /// </summary>
        /// <param name="errorCode">error code</param>
        /// <param name="ex">SOAP Exception</param>
        private static void parseWssStandardSoapException(string errorCode, SoapException ex)
        {
            // check error code exists
            switch (errorCode)
            {
                // File not found exception
                case "0x80070002":  // HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND)
                case "0x81070906":  // SP2010 : FileNotFoundException
                case "0x8107021d":  // SP2010 : DocumentVersionNotFoundException
                    // Codes are compared as exact, case-sensitive strings, so the hex letters must
                    // match the form the parser returns: "0x8107021d" matches, "0x8107021D" would
                    // not. The 0x777 prefix checks in the product tables ignore case.
                    throw CDtItemNotFoundException.NewInstance(errorCode, ex);

                case "0x81020026":  // SP2013 : FileNotFoundException
                    // This code becomes CDtDMSNotFoundException, while the file-not-found codes
                    // above become CDtItemNotFoundException.
                    throw CDtDMSNotFoundException.NewInstance(errorCode, ex);

                // Access denied exception 
                case "0x80070005":  // HRESULT_FROM_WIN32(ERROR_ACCESS_DENIED)
                    throw CDtAccessDeniedException.NewInstance(errorCode, ex);

                // Item locked exception
                case "0x8107090e":  // SP2010 : FileCheckedOutException
                case "0x81020036":  // SP2013 : FileCheckedOutException
                    throw CDtItemLockedException.NewInstance(errorCode, ex);

                // Properties error
                case "0x82000009":  // list item or library item missing required property
                    throw CDtDMSPropertyException.NewInstance(errorCode, ex);

                // Duplicated exception
                case "0x81020067":  // Item already exist.
                case "0x80070050":  // HRESULT_FROM_WIN32(ERROR_FILE_EXISTS)
                    // The location is taken from the fault detail's errorstring node, or is empty
                    // when that node is missing.
                    throw CDtDuplicatedException.NewInstance(errorCode, getErrorLocation(ex), ex);

                case "0x81070902":  // Item already exist. message: A duplicate document has been uploaded concurrently.
                    // Thrown with an empty location; the detail is not consulted for this code.
                    throw CDtDuplicatedException.NewInstance(errorCode, string.Empty, ex);

                // SMS Not Support
                case "0x8107218a":  // SP2010 : Errors in publishing operations.
                case "0x80070032":  // SP2013 : Not supported in this environment.
                    // Publishing errors and not-supported faults both map to
                    // CDtInvalidOperationException.
                    throw CDtInvalidOperationException.NewInstance(errorCode, ex);

                case "0x81020066":  // SP2013 : DBLockedException
                    throw CDtDBLockedException.NewInstance(errorCode, ex);

                // Special Charactor exception 
                default:
                    // Any other code is checked against the argument table. If that also returns,
                    // this method returns and the product table chosen by parseSoapException
                    // decides.
                    parseWssStandardArgumentException(errorCode, ex);
                    break;
            }
        }

        /// <summary>
        /// パラメーター無効エラーを判別処理
        /// </summary>
        /// <param name="errorCode">パラメーター無効エラーを判別処理</param>
        /// <param name="ex">例外</param>
        private static void parseWssStandardArgumentException(string errorCode,System.Exception ex)
        {
            // Every listed code throws CDtDMSArgumentException; any other code, null included,
            // returns without effect. The hex letters appear in mixed case (for example
            // "0x8002000A" and "0x8107026f"), which matters because the match is case-sensitive.
            switch (errorCode)
            {
                case "0x80070001":
                case "0x80020005":
                case "0x8002000A":
                case "0x81020018":
                case "0x8102001A":
                case "0x8102001C":
                case "0x81020030":
                case "0x81020037":
                case "0x81020073":
                case "0x8107026f":
                case "0x81070968":
                case "0x81072114":
                case "0x82000001":
                    throw CDtDMSArgumentException.NewInstance(errorCode, ex);
            }
        }

        /// <summary>
        /// parse NewDM soap exception
        /// </summary>
        /// <param name="errorCode">error code</param>
        /// <param name="ex">SOAP Exception</param>
        protected virtual void parseNewDmCustomSoapException(string errorCode, SoapException ex)
        {
            // check error code exists
            switch (errorCode)
            {
                // Access denied exception 
                case "0x77700001":  // ERROR_UNAUTHORIZED_SITE
                case "0x77701005":  // ERROR_SECURITY_CHECK_ODMA_PROFILE
                    // Both codes become CDtAccessDeniedException. As a protected virtual method,
                    // this whole table can be replaced by a subclass. The Custom, RecycleBinClient
                    // and default paths of parseSoapException call it.
                    throw CDtAccessDeniedException.NewInstance(errorCode, ex);

                // File not found exception
                case "0x77700002":  // ERROR_UNKNOWN_SITE
                case "0x77700013":  // ERROR_OBJECT_NOT_FOUND
                case "0x77700016":  // ERROR_PARENT_FOLDER_NOT_FOUND
                case "0x77702002":  // ERROR_INVALID_TYPE
                case "0x77702005":  // ERROR_INVALID_FOLDER
                case "0x77700a03":  // ERROR_CHECKOUT_TO_LOCAL_ID_IS_NULL or EMPTY
                    // Six codes, including unknown site and missing parent folder, all surface as
                    // CDtItemNotFoundException.
                    throw CDtItemNotFoundException.NewInstance(errorCode, ex);

                // Unauthorized exception 
                case "0x77701001":  // ERROR_NO_SESSION
                case "0x77701002":  // ERROR_INVALID_SESSION
                case "0x77701003":  // ERROR_SESSION_EXPIRED
                case "0x77701004":  // ERROR_SECURITY_CHECK_SECRET_WORD
                case "0x77702001":  // ERROR_BAD_ROLE
                    // Session, secret-word and role failures share CDtUnauthorizedAccessException.
                    throw CDtUnauthorizedAccessException.NewInstance(errorCode, ex);

                // DMS Not Found Exception
                case "0x77703010":  // ERROR_DMS_NO_ITEM
                    throw CDtDMSNotFoundException.NewInstance(errorCode, ex);

                // Duplicated exception
                case "0x77702008":  // ERROR_FOLDER_ALREADY_EXISTS
                case "0x77700a01":  // ERROR_ITEM_ALREADY_EXIST 
                case "0x77700a05":  // ERROR_VALUE_ALREADY_EXIST
                case "0x77700a06":  // ERROR_ASSOCIATE_ALREADY_EXIST
                    // Duplicates carry the errorstring location read from the fault detail.
                    throw CDtDuplicatedException.NewInstance(errorCode, getErrorLocation(ex), ex);

                // Data Modified Exception
                case "0x77700015":  // ERROR_UPDATE_CHECK_TIMESTAMP
                    // A failed timestamp check becomes CDtDMSDataModifiedException, distinct from
                    // the not-found and argument types.
                    throw CDtDMSDataModifiedException.NewInstance(errorCode, ex);

                // Another CDtArgumentException error codes
                default:
                    // Check Argument errors
                    parseNewDmCustomArgumentException(errorCode, ex);
                    
                    // 0x777 Exception
                    if (errorCode != null && errorCode.StartsWith("0x777", StringComparison.OrdinalIgnoreCase))
                    {
                        // Worked case: "0x777AB123" matches no case and is not in the argument
                        // table, but it starts with "0x777", compared ignoring case, so it throws
                        // CDtDMSException carrying the code. A code outside that family, such as
                        // "0x80004005", returns and leaves the decision to parseSoapException and
                        // its caller.
                        throw CDtDMSException.NewInstance(errorCode, ex);
                    }
                    
                    // Reached only for codes outside the 0x777 family, or null.
                    break;
            }
        }

        /// <summary>
        /// parse NewDM Environment Initializer soap exception
        /// </summary>
        /// <param name="errorCode">error code</param>
        /// <param name="ex">SOAP Exception</param>
        protected virtual void parseNewDmEnvironmentInitializerSoapException(string errorCode, SoapException ex)
        {
            // check error code exists
            switch (errorCode)
            {
                // Access denied exception 
                case "0x77700001":  // ERROR_UNAUTHORIZED_SITE
                    // Narrower table: only ERROR_UNAUTHORIZED_SITE becomes access denied here.
                    // 0x77701005, which the Custom table maps to access denied, falls to the
                    // prefix branch in this table.
                    throw CDtAccessDeniedException.NewInstance(errorCode, ex);

                // File not found exception
                case "0x77702002":  // ERROR_INVALID_TYPE
                    // Only the invalid-type code maps to CDtItemNotFoundException in this table;
                    // the other not-found codes of the Custom table do not.
                    throw CDtItemNotFoundException.NewInstance(errorCode, ex);

                // Unauthorized exception 
                case "0x77701001":  // ERRORERROR_NO_SESSION
                case "0x77701002":  // ERROR_INVALID_SESSION
                case "0x77701003":  // ERROR_SESSION_EXPIRED
                case "0x77701004":  // ERROR_SECURITY_CHECK_SECRET_WORD
                case "0x77702001":  // ERROR_BAD_ROLE
                    throw CDtUnauthorizedAccessException.NewInstance(errorCode, ex);

                // DMS Not Found Exception
                case "0x77703010":  // ERROR_DMS_NO_ITEM
                    throw CDtDMSNotFoundException.NewInstance(errorCode, ex);

                // Special Charactor exception 
                default:
                    // Check Argument errors
                    parseNewDmCustomArgumentException(errorCode, ex);
                    
                    // 0x777 Exception
                    if (errorCode != null && errorCode.StartsWith("0x777", StringComparison.OrdinalIgnoreCase))
                    {
                        // Every other 0x777 code, including duplicates and timestamp conflicts,
                        // becomes a plain CDtDMSException here.
                        throw CDtDMSException.NewInstance(errorCode, ex);
                    }
                    
                    break;
            }
        }

        /// <summary>
        /// parse NewDM Environment Update Item Properties client soap exception
        /// </summary>
        /// <param name="errorCode">error code</param>
        /// <param name="ex">SOAP Exception</param>
        protected virtual void parseNewDmUpdateItemPropertiesClientCustomSoapException(string errorCode, SoapException ex)
        {
            switch (errorCode)
            {
                // Unauthorized exception 
                case "0x77701001":  // ERROR_NO_SESSION
                    // Only ERROR_NO_SESSION maps to unauthorized here; the other session codes
                    // reach the prefix branch.
                    throw CDtUnauthorizedAccessException.NewInstance(errorCode, ex);
                case "0x77700013":  // ERROR_OBJECT_NOT_FOUND
                    // In this table a missing object is reported as an argument error rather than
                    // as not-found.
                    throw CDtDMSArgumentException.NewInstance(errorCode, ex);

                // Data Modified Exception
                case "0x77700015":  // ERROR_UPDATE_CHECK_TIMESTAMP
                    throw CDtDMSDataModifiedException.NewInstance(errorCode, ex);

                // Special Charactor exception 
                default:
                    // Check Argument errors
                    parseNewDmCustomArgumentException(errorCode, ex);
                    
                    // 0x777 Exception
                    if (errorCode != null && errorCode.StartsWith("0x777", StringComparison.OrdinalIgnoreCase))
                    {
                        // Remaining 0x777 codes become a generic CDtDMSException carrying the
                        // code.
                        throw CDtDMSException.NewInstance(errorCode, ex);
                    }
                    
                    break;
            }
        }

        /// <summary>
        /// parse recycle bin client exception.
        /// </summary>
        /// <param name="errorCode">error code</param>
        /// <param name="ex">SOAP Exception</param>
        protected virtual void parseNewDmRecycleBinClientCustomSoapException(string errorCode, SoapException ex)
        {
            // Never returns: the file-exists code gets an empty location, and every other code,
            // null included, becomes CDtDMSException with the fault message.
            if (errorCode == "0x80070050")
            {
                throw CDtDuplicatedException.NewInstance(errorCode, string.Empty, ex);
            }
            else
            {
                // 上記以外はNewDM標準。
                throw CDtDMSException.NewInstance(ex.Message, ex);
            }
        }

        /// <summary>
        /// パラメーター無効エラーを判別処理
        /// </summary>
        /// <param name="errorCode">パラメーター無効エラーを判別処理</param>
        /// <param name="ex">例外</param>
        protected static void parseNewDmCustomArgumentException(string errorCode,System.Exception ex)
        {
            // The three product tables call this from their default branches, so a code listed
            // here is an argument error in all of them. It runs before their 0x777 prefix checks,
            // because every code listed here also starts with 0x777 and would otherwise become a
            // generic CDtDMSException.
            switch (errorCode)
            {
                // Argument exception 
                case "0x77700003":  // ERROR_OBJECT_TYPE
                case "0x77700004":  // ERROR_ILLEGAL_OPERATION
                case "0x77700005":  // ERROR_DOCUMENT_CHECKED_OUT
                case "0x77700006":  // ERROR_DOCUMENT_DELETED
                case "0x77700007":  // ERROR_DOCUMENT_LIMIT
                case "0x77700008":  // ERROR_LIBRARY_AREA_FIXED
                case "0x77700009":  // ERROR_LIBRARY_INVALID
                case "0x77700010":  // ERROR_LIBRARY_INVALID_PATH
                case "0x77700011":  // ERROR_LIBRARY_INVALID_FOLDER_NAME
                case "0x77700012":  // ERROR_FOLDER_DELETED
                case "0x77700014":  // ERROR_UPDATE_DOCUMENT_VERSION
                case "0x77700a02":  // ERROR_CHECKINTYPE_INVALID
                case "0x77700a04":  // ERROR_NAME_LENGTHOVER_MAX
                    throw CDtDMSArgumentException.NewInstance(errorCode, ex);
                // Special Charactor exception 
                default:
                    break;
            }
        }

        /// <summary>
        /// parse NewDM Extension function exception
        /// </summary>
        /// <param name="ex">SOAP Exception</param>
        /// <remarks>
        /// NewDM拡張関数エラー解析処理
        /// </remarks>
        private static void parseNewDmExtensionFunctionException(SoapException ex)
        {
            // エラーコード取得
            string errorCode = CDtXmlParser.ParseErrorCodeFromSoapException(ex);

            // エラーごとの処理へ
            switch (errorCode)
            {
                // ログイン失敗
                case "0x777BE003":
                    // The error code is parsed again here, independently of parseSoapException,
                    // and compared case-sensitively, so a lower-case "0x777be003" would not match.
                    // Any other code returns and the normal SOAP chain follows.
                    throw CDtCredentialException.NewInstance(errorCode, ex);

                // 削除権限無しエラー
                case "0x777B2009":
                    // This code becomes CDtUnauthorizedAccessException before the Custom table
                    // could turn it into a generic CDtDMSException.
                    throw CDtUnauthorizedAccessException.NewInstance(errorCode, ex);
                default:
                    break;
            }
        }

        /// <summary>
        /// parse web exception
        /// </summary>
        /// <param name="ex">web exception</param>
        private static void parseWebException(WebException ex)
        {
            // Logged again here, although callers have already logged it.
            s_log.LogErrorException(ex);
            // For ProtocolError, the response is cast to HttpWebResponse to read the HTTP status.
            if (WebExceptionStatus.ProtocolError.Equals(ex.Status))
            {
                // check for detail about exception caused by web error
                System.Net.HttpStatusCode statusCode = ((HttpWebResponse)ex.Response).StatusCode;

                // Statuses not listed return, leaving the caller to rethrow the original
                // WebException; a 500 response, for example, passes through unchanged.
                switch (statusCode)
                {
                    // Unauthorized(401) 
                    case HttpStatusCode.Unauthorized:
                        throw CDtCredentialException.NewInstance(ex.Message, ex);
                    // Gone(410) 
                    case HttpStatusCode.Gone:
                        throw CDtItemNotFoundException.NewInstance(ex.Message, ex);
                    // Not Found(404) 
                    case HttpStatusCode.NotFound:
                        throw CDtDMSNotFoundException.NewInstance(ex.Message, ex);
                    // Found（302）
                    // Time out
                    case HttpStatusCode.Found:
                        // A 302 becomes a new WebException with status Timeout and the original as
                        // its inner exception. Because it is thrown here, the caller's bare
                        // rethrow is not reached for it.
                        throw new WebException("HttpStatusCode=[302] Server Timeout.", ex, WebExceptionStatus.Timeout, null);
                    // Time out(HttpStatusCode.InsufficientStorage)
                    case (HttpStatusCode)507:
                        // SP2013 DBLockedException
                        throw CDtDBLockedException.NewInstance(ex.Message, ex);
                    default:
                        break;
                }
            }
            else if (WebExceptionStatus.ConnectFailure.Equals(ex.Status))
            {
                // A connection that could not be established is reported as
                // CDtDMSNotFoundException. Other statuses, such as Timeout, fall through and are
                // rethrown by the caller.
                throw CDtDMSNotFoundException.NewInstance(ex.Message, ex);
            }
        }

        /// <summary>
        /// Parse Extension Function WebException
        /// </summary>
        /// <param name="ex">web exception</param>
        private static void parseExtensionFunctionWebException(WebException ex)
        {
            // Follows parseWebException except for the 401 mapping.
            s_log.LogErrorException(ex);
            if (WebExceptionStatus.ProtocolError.Equals(ex.Status))
            {
                // Web errorが原因した例外の詳細情報を確認する
                HttpStatusCode statusCode = ((HttpWebResponse)ex.Response).StatusCode;
                switch (statusCode)
                {
                    // Unauthorized(401)
                    case HttpStatusCode.Unauthorized:
                        // Here 401 means unauthorized access; in parseWebException it means a
                        // credential failure.
                        throw CDtUnauthorizedAccessException.NewInstance(ex.Message, ex);
                    // Gone(410) 
                    case HttpStatusCode.Gone:
                        throw CDtItemNotFoundException.NewInstance(ex.Message, ex);
                    // Not Found(404) 
                    case HttpStatusCode.NotFound:
                        throw CDtDMSNotFoundException.NewInstance(ex.Message, ex);
                    // Found（302）
                    // Time out
                    case HttpStatusCode.Found:
                        throw new WebException("HttpStatusCode=[302] Server Timeout.", ex, WebExceptionStatus.Timeout, null);
                    // Time out(HttpStatusCode.InsufficientStorage)
                    case (HttpStatusCode)507:
                        // SP2013 DBLockedException
                        throw CDtDBLockedException.NewInstance(ex.Message, ex);
                    default:
                        break;
                }
            }
            else if (WebExceptionStatus.ConnectFailure.Equals(ex.Status))
            {
                throw CDtDMSNotFoundException.NewInstance(ex.Message, ex);
            }
        }

        /// <summary>
        /// get error location
        /// </summary>
        /// <param name="ex">SoapException</param>
        /// <returns>error loacation</returns>
        private static string getErrorLocation(SoapException ex)
        {
            // The XPath is absolute, so it is evaluated from the root of the document that owns
            // Detail, not relative to Detail. InnerXml keeps any markup inside the node.
            XmlNode exceptionNode = ex.Detail.SelectSingleNode("/errorstring");

            if (exceptionNode != null)
            {
                return exceptionNode.InnerXml;
            }
            else
            {
                // With no errorstring node, the location is an empty string.
                return string.Empty;
            }
        }
    }
}
