/*
 * Holds the connection state for one document library and loads it from the server when it is
 * first needed. Setting Credential or CabinetPath only clears the initialized flags. The next read
 * of WebAppPath, RootFolder, SitePath, GUID, IFVersion, InstallVersion, ServerDateInfo or
 * BasicItemProperties runs executeInitialization. That finds the library in the server's list
 * collection, caches its GetList node, and merges the server's field definitions and a local
 * template into the property lists. Cabinet properties, capability, extension properties and the
 * name restriction are built later from that cached node and kept until Clear nulls them. Instance
 * state is guarded by thisLock, while the glossary dictionary is static and loaded once for all
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Services;
using System.Windows;
using System.Xml;
using System.Text.RegularExpressions;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;
using System.Security.Cryptography;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Define NewDM 's client environment
    /// <para lang="ja">NewDMのクライアント環境を定義する(NewDM)</para>
    /// </summary>
    internal class CDtClientEnvironment
    {
        /// <summary>
        /// LOGクラスを定義（NewDM）
        /// </summary>
        internal static CDtLogging s_log = new CDtLogging();

        /// <summary>
        /// login user ID
        /// </summary>
        private int m_credentialUserId = DEFAULT_USER_ID;

        /// <summary>
        /// Glossary resource name
        /// </summary>
        private const string GLOSSARY_NAME = "gl_elrovo_plugin_newdm.xaml";

        /// <summary>
        /// Default user ID
        /// </summary>
        private const int DEFAULT_USER_ID = -1;

        /// <summary>
        /// Plugin folder
        /// </summary>
        private static readonly string PLUGIN_FOLDER = "Plugin" + Path.DirectorySeparatorChar + "iWDS";

        /// <summary>
        /// Loading glossary resource file thread locker
        /// </summary>
        private static object s_glLoadLock = new object();

        /// <summary>
        /// Server prokotol 1.1
        /// </summary>
        private const string SERVER_PROTOCOL_V11 = "1.1";

        /// <summary>
        /// lock object
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// Template file name.
        /// </summary>
        private const string TEMPLATE_FILE = "dt.iwu.template";

        /// <summary>
        /// Number type
        /// </summary>
        private static Type s_numberType = Type.GetType("System.Double");

        /// <summary>
        /// DateTime type
        /// </summary>
        private static Type s_dateType = Type.GetType("System.DateTime");

        /// <summary>
        /// Bool type
        /// </summary>
        private static Type s_boolType = Type.GetType("System.Boolean");

        /// <summary>
        /// Default type
        /// </summary>
        private static Type s_defaultType = Type.GetType("System.String");

        /// <summary>
        /// glossary resource file load manage flag
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        private static ResourceDictionary s_glossaryResourceDic = null;

        /// <summary>
        /// Cabinet path
        /// </summary>
        private String m_cabinetPath;

        /// <summary>
        /// Web application path
        /// </summary>
        private String m_webAppPath;

        /// <summary>
        /// Full url 
        /// </summary>
        private String m_webFullUrl;

        /// <summary>
        /// Root folder
        /// </summary>
        private string m_rootFolder;

        /// <summary>
        /// Credential
        /// </summary>
        private ICredentials m_credential;

        /// <summary>
        /// The connection group name . Only NewDM.
        /// </summary>
        private string m_connectionGroupName;

        /// <summary>
        /// ID of document library
        /// </summary>
        private string m_guid;

        /// <summary>
        /// Server date
        /// </summary>
        private DateStringInfoItem m_serverDateInfo;

        /// <summary>
        /// Cabinet's property definition
        /// </summary>
        private IList<CDtItemProperty> m_cabinetPropertyDefinition;

        /// <summary>
        /// Cabinet's property
        /// </summary>
        private IList<CDtItemProperty> m_cabinetProperties;

        /// <summary>
        /// Cabinet's capability
        /// </summary>
        private CDtCabinetCapability m_cabinetCapability;

        /// <summary>
        /// The item property extended except is not basic item property.
        /// </summary>
        private IList<CDtItemProperty> m_extensionItemProperties;

        /// <summary>
        /// The cabinet item property definition.
        /// </summary>
        private CDtCabinetItemPropertyDefinition m_propertyDefinition;

        /// <summary>
        /// The item property extended except is not basic item property in file definition.
        /// </summary>
        private IList<CDtItemProperty> m_extensionItemPropertiesFileDefine;

        /// <summary>
        /// IF version
        /// </summary>
        private string m_ifVersion;

        /// <summary>
        /// Install version
        /// </summary>
        private string m_installVersion;

        /// <summary>
        /// Initialization execution status.
        /// </summary>
        private bool IsInitialized { get; set; }

        /// <summary>
        /// Client whether to connect to the server
        /// </summary>
        private bool CanConnect { get; set; }

        /// <summary>
        /// Credential
        /// </summary>
        public ICredentials Credential
        {
            get { return m_credential; }
            // Stores the credential and passes it to the web service communicator if one already
            // exists. It then clears the connected and initialized flags and the cached user ID,
            // so the next initializing read reconnects with the new login. Cached lists such as
            // CabinetCapability or NameRestrict are not dropped here; only Clear nulls them.
            set
            {
                m_credential = value;

                if (m_webServiceComunicator != null)
                {
                    m_webServiceComunicator.Credential = value;
                }

                resetInitializedStatus();
            }
        }

        /// <summary>
        /// get catch unique class name
        /// </summary>
        public string ConnectionGroupName
        {
            // Null until UpdateConnectionGroupName or SetConnectionGroupName has run, and null
            // again after Clear. Initializers and the communicator created in that state receive a
            // null group name.
            get { return m_connectionGroupName; }
        }

        /// <summary>
        /// Cabinet path
        /// </summary>
        public String CabinetPath
        {
            get { return m_cabinetPath; }
            set
            {
                // The value passes through CDtItemParser.TrimSlash before it is stored.
                // checkLibraryValidity matches this stored form by suffix, and
                // setCWSDocumentInformation cuts it to get the web application path.
                m_cabinetPath = CDtItemParser.TrimSlash(value);
                resetInitializedStatus();
            }
        }

        /// <summary>
        /// Web application path
        /// </summary>
        public String WebAppPath
        {
            get
            {
                // Reading this runs initialization if needed, so it can throw the not-found
                // exception from checkLibraryValidity or any error raised by the initializer.
                executeInitialization();
                return m_webAppPath;
            }
        }

        /// <summary>
        /// Root folder
        /// </summary>
        public String RootFolder
        {
            get
            {
                executeInitialization();
                return m_rootFolder;
            }
        }

        /// <summary>
        /// Site path
        /// </summary>
        public String SitePath
        {
            get
            {
                executeInitialization();
                // Plain concatenation with no separator added. A web application root "X" and a
                // full URL of "/sites/a" give "X/sites/a", so the stored URL must bring its own
                // leading slash.
                return m_webAppPath + m_webFullUrl;
            }
        }


        /// <summary>
        /// updata connection group name.
        /// </summary>
        public void UpdateConnectionGroupName()
        {
            string strKey = string.Empty;
            string result = string.Empty;
            NetworkCredential nc = this.Credential as NetworkCredential;
            if (nc != null && !string.IsNullOrEmpty(nc.UserName))
            {
                // A new GUID is appended on every call, so each call gives a different group name
                // even for the same cabinet path and user.
                strKey = CabinetPath + nc.UserName + Guid.NewGuid().ToString();
            }
            else
            {
                // With no NetworkCredential user name, the key is built from the path and a GUID
                // only, and a level-2 log entry records the missing credential.
                s_log.LogComment(2u, "UpdateConnectionGroupName : Can't get credential Info");
                strKey = CabinetPath + Guid.NewGuid().ToString();
            }

            using (SHA1 sha = new SHA1Managed())
            {
                // The UTF-8 bytes of the key are hashed to a 20-byte SHA-1 digest.
                byte[] ret = sha.ComputeHash(Encoding.UTF8.GetBytes(strKey));
                // The raw digest bytes are decoded with the system default encoding into a string,
                // and that string becomes the group name; it is not a hex rendering of the hash.
                result = Encoding.Default.GetString(ret);
            }
            // Only the field changes here. An existing communicator keeps its old group name
            // unless SetConnectionGroupName is called instead.
            m_connectionGroupName = result;
        }


        /// <summary>
        /// Server date information
        /// </summary>
        public DateStringInfoItem ServerDateInfo
        {
            get
            {
                // Set from the initializer's DateStringInformation during initialization, so the
                // first read pays for a full server round of initialization.
                executeInitialization();
                return m_serverDateInfo;
            }
        }

        /// <summary>
        /// Login user ID
        /// </summary>
        internal int CredentialUserId
        {
            get
            {
                // DEFAULT_USER_ID (-1) marks a value not yet fetched. resetInitializedStatus puts
                // it back to -1 whenever Credential or CabinetPath changes, so the ID is fetched
                // again for the new login.
                lock (this.thisLock)
                {
                    if (this.m_credentialUserId == CDtClientEnvironment.DEFAULT_USER_ID)
                    {
                        // Reading IFVersion here starts full initialization first if it has not
                        // run yet. That path locks the same thisLock already held, which is
                        // allowed because the lock is reentrant on the same thread.
                        using (CDtEnvironmentInitializer initilizer = new CDtEnvironmentInitializer(CabinetPath, Credential, IFVersion, ConnectionGroupName))
                        {
                            this.canConnect(initilizer);
                            // If the server itself answers -1, the sentinel stays in place and the
                            // next read queries the server again.
                            this.m_credentialUserId = initilizer.GetCredentialUserId();
                        }
                    }
                    return this.m_credentialUserId;
                }
            }
        }

        /// <summary>
        /// Document library ID
        /// </summary>
        public string GUID
        {
            get
            {
                executeInitialization();
                return m_guid;
            }
        }

        /// <summary>
        /// Cabinet's property
        /// </summary>
        public IList<CDtItemProperty> CabinetProperties
        {
            get
            {
                // Built on first read from the cached GetList node and the cabinet property
                // definition. This getter does not start initialization itself, so an initializing
                // accessor must have run before it for those fields to be set.
                if (m_cabinetProperties == null)
                {
                    lock (this.thisLock)
                    {
                        setCabinetProperties();
                    }
                }
                return m_cabinetProperties;
            }
        }

        /// <summary>
        /// Cabinet's capability
        /// </summary>
        public CDtCabinetCapability CabinetCapability
        {
            get
            {
                // Built once from the cached GetList node and CanConnectInfo, both of which are
                // set only by initialization. It is kept until Clear sets it back to null.
                if (m_cabinetCapability == null)
                {
                    lock (this.thisLock)
                    {
                        setCabinetCapability();
                    }
                }
                return m_cabinetCapability;
            }
        }

        /// <summary>
        /// Basic item propery List
        /// </summary>
        public IList<CDtItemProperty> BasicItemProperties
        {
            get
            {
                // Initialization replaces this list with the one from the chosen setting file
                // class. setItemPropertiesFromGetList and adjustItemPropertiesAttributes then
                // update its entries in place.
                this.executeInitialization();
                return m_basicItemProperties;
            }
        }

        /// <summary>
        /// Basic item property List.
        /// </summary>
        private IList<CDtItemProperty> m_basicItemProperties = new List<CDtItemProperty>();

        /// <summary>
        /// Extended item property List except is not basic item property.
        /// </summary>
        public IList<CDtItemProperty> ExtensionItemProperties
        {
            get
            {
                // Like CabinetProperties, this is built from fields set during initialization and
                // does not trigger initialization on its own.
                if (m_extensionItemProperties == null)
                {
                    lock (this.thisLock)
                    {
                        setExtensionItemProperties();
                    }
                }
                return m_extensionItemProperties;
            }
        }

        /// <summary>
        /// The cabinet item property definition.
        /// </summary>
        public CDtCabinetItemPropertyDefinition CabinetItemPropertyDefinition
        {
            get
            {
                if (m_propertyDefinition == null)
                {
                    lock (thisLock)
                    {
                        // setExtensionItemProperties runs before BasicItemProperties is read, so
                        // it works with whatever m_getListNode and file-defined list exist at that
                        // point. The extension list is rebuilt here even if
                        // ExtensionItemProperties had already cached it.
                        this.setExtensionItemProperties();
                        m_propertyDefinition = new CDtCabinetItemPropertyDefinition(BasicItemProperties, m_extensionItemProperties);
                    }
                }
                return m_propertyDefinition;
            }
        }

        /// <summary>
        /// Name restrict
        /// </summary>
        public string NameRestrict
        {
            get
            {
                // Fetched once through a new initializer and kept until Clear. Passing IFVersion
                // to the constructor triggers initialization first if it has not run.
                if (m_nameRestrict == null)
                {
                    lock (thisLock)
                    {
                        using (CDtEnvironmentInitializer initializer = new CDtEnvironmentInitializer(CabinetPath, Credential, IFVersion, ConnectionGroupName))
                        {
                            canConnect(initializer);
                            m_nameRestrict = initializer.GetNameRestrict();
                        }
                    }
                }
                return m_nameRestrict;
            }
        }

        /// <summary>
        /// set forced_name.
        /// </summary>
        private string m_nameRestrict;

        /// <summary>
        /// IF version.
        /// </summary>
        public string IFVersion
        {
            get
            {
                // Filled from the initializer during initialization. initialize itself builds its
                // initializer without this value, because reading it there would start
                // initialization again.
                executeInitialization();
                return m_ifVersion;
            }
        }

        /// <summary>
        /// Install version
        /// </summary>
        public string InstallVersion
        {
            get
            {
                executeInitialization();
                return m_installVersion;
            }
        }

        /// <summary>
        /// Property of get_list_can_connect
        /// </summary>
        public NewDMCanConnectInfo CanConnectInfo { get; set; }

        /// <summary>
        /// Web Service communicator.
        /// </summary>
        public CDtWebServiceCommunicator WebServiceCommunicator
        {
            get
            {
                // Created on first use with the current Credential, IFVersion (which forces
                // initialization) and group name. Later changes reach it only through the
                // Credential setter and SetConnectionGroupName.
                if (m_webServiceComunicator == null)
                {
                    m_webServiceComunicator = new CDtWebServiceCommunicator(Credential, this.IFVersion, this.ConnectionGroupName);
                }

                return m_webServiceComunicator;
            }
        }

        /// <summary>
        /// The GetList response node of the matched library, stored by initializeCore and read by
        /// setExtensionItemProperties, setCabinetProperties and setCabinetCapability. Clear sets it
        /// to null.
        /// </summary>
        private XmlNode m_getListNode;
        /// <summary>
        /// Version informationf
        /// </summary>
        private VersionItem m_versionInformation;

        /// <summary>
        /// Mediator of web service.
        /// </summary>
        private CDtWebServiceCommunicator m_webServiceComunicator;

        /// <summary>
        /// Glossary resource object (NewDM)
        /// </summary>
        private static ResourceDictionary GlossaryResourceDic
        {
            get
            {
                // Double-checked locking: the unlocked null test skips the lock after the first
                // load, and the second test inside the lock stops two threads from both loading
                // the dictionary.
                if (s_glossaryResourceDic == null)
                {
                    lock (CDtClientEnvironment.s_glLoadLock)
                    {
                        if (s_glossaryResourceDic == null)
                        {
                            // Loaded once per process and shared by every instance. A null result
                            // leaves the field null, so the load is tried again on the next
                            // access.
                            s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(CDtClientEnvironment.GLOSSARY_NAME);
                        }
                    }
                }
                return s_glossaryResourceDic;
            }
        }

        /// <summary>
        /// Check Cabinet exists
        /// </summary>
        public void CheckCabinetExists()
        {
            // Initialization throws the not-found exception when the cabinet path matches no
            // visible library, so returning normally means the cabinet was found. An already
            // initialized instance returns at once without asking the server again.
            this.executeInitialization();
        }

        /// <summary>
        /// Initialize status is reset
        /// </summary>
        private void resetInitializedStatus()
        {
            // Clearing CanConnect makes the next canConnect call query version information again.
            // The user ID sentinel forces CredentialUserId to refetch.
            CanConnect = false;
            IsInitialized = false;
            m_credentialUserId = DEFAULT_USER_ID;
        }

        /// <summary>
        /// Clear all Client Environment
        /// </summary>
        public void Clear()
        {
            // Besides the flags, this nulls every lazily built cache so the next reads rebuild
            // them. The group name is cleared too, so SetConnectionGroupName must run again before
            // new initializers get a non-null name. The basic and file-defined lists, GUID and
            // paths are left alone and are overwritten by the next initialization.
            resetInitializedStatus();
            m_cabinetCapability = null;
            m_cabinetProperties = null;
            m_cabinetPropertyDefinition = null;
            m_propertyDefinition = null;
            m_extensionItemProperties = null;
            m_nameRestrict = null;
            m_getListNode = null;
            m_versionInformation = null;
            this.m_connectionGroupName = null;
        }

        /// <summary>
        /// set 'm_connectionGroupName'
        /// </summary>
        public void SetConnectionGroupName()
        {
            // Generates a new group name and pushes it to an existing communicator. A communicator
            // created later picks it up through its constructor.
            UpdateConnectionGroupName();
            if (m_webServiceComunicator != null)
            {
                m_webServiceComunicator.ConnectionGroupName = m_connectionGroupName;
            }
        }

        /// <summary>
        /// Execute initialize
        /// </summary>
        private void executeInitialization()
        {
            // All initialization runs under thisLock, so concurrent readers wait for one thread to
            // finish it.
            lock (this.thisLock)
            {
                if (!IsInitialized)
                {
                    // IsInitialized becomes true only at the end of setCWSDocumentInformation. If
                    // any step throws, the next access starts initialization again from the
                    // beginning.
                    initialize();
                }
            }
        }

        /// <summary>
        /// Execute initialize
        /// </summary>
        private void initialize()
        {
            // Uses the constructor without an interface version. Reading IFVersion here would call
            // executeInitialization again on the same thread while IsInitialized is still false.
            using (CDtEnvironmentInitializer initilizer = new CDtEnvironmentInitializer(CabinetPath, Credential, ConnectionGroupName))
            {
                initializeCore(initilizer);
            }

        }
        /// <summary>
        /// Execute initialization
        /// </summary>
        /// <param name="initializer">initializer</param>
        private void initializeCore(CDtEnvironmentInitializer initializer)
        {
            // Connects first, so the version information and CanConnectInfo are in place before
            // any later step, and before setCabinetCapability reads IsThumbnailSizeL.
            this.canConnect(initializer);
            this.CanConnectInfo = initializer.CanConnectInfo;

            CDtItemPropertyNewDMSettingFile dtItemPropertyNewDMSettingFile = null;
            double serverProtocol;
            // A fresh NumberFormatInfo uses the invariant '.' decimal separator, so "1.1" parses
            // the same way on every machine. Text that does not parse falls back to the base
            // setting file class.
            if (Double.TryParse(initializer.ServerProtocol, NumberStyles.Float, new NumberFormatInfo(), out serverProtocol))
            {
                // The version bands are: above 1.2 uses V13, above 1.0 up to 1.2 uses V11, and the
                // rest uses the base class. So "1.3" picks V13, while "1.2" and "1.1" pick V11,
                // and "1.0" picks the base class.
                if (serverProtocol > 1.2)
                {
                    dtItemPropertyNewDMSettingFile = new CDtItemPropertyNewDMSettingFileV13();
                }
                else
                if (serverProtocol > 1.0)
                {
                    dtItemPropertyNewDMSettingFile = new CDtItemPropertyNewDMSettingFileV11();
                }
                else
                {
                    dtItemPropertyNewDMSettingFile = new CDtItemPropertyNewDMSettingFile();
                }
            }
            else
            {
                dtItemPropertyNewDMSettingFile = new CDtItemPropertyNewDMSettingFile();
            }

            // Captured here, so IFVersion and InstallVersion reflect the server answer from this
            // initialization run.
            m_installVersion = initializer.InstallVersion;
            m_ifVersion = initializer.IFVersion;
            m_serverDateInfo = initializer.DateStringInformation();

            // These three lists belong to the setting file object. Their entries are modified in
            // place later by setItemPropertiesFromGetList and adjustItemPropertiesAttributes.
            m_basicItemProperties = dtItemPropertyNewDMSettingFile.BasicItemProperties;
            m_extensionItemPropertiesFileDefine = dtItemPropertyNewDMSettingFile.ExtensionItemProperties;
            m_cabinetPropertyDefinition = dtItemPropertyNewDMSettingFile.CabinetProperties;

            // Sets the GUID, root folder and full URL of the matching library, or throws the
            // not-found exception if none matches.
            checkLibraryValidity(initializer.GetListCollection(), CabinetPath, out m_guid, out m_rootFolder, out m_webFullUrl);

            // Fetched by the matched GUID. The same node feeds both setCWSDocumentInformation and,
            // through m_getListNode, the lazy property builders.
            XmlNode getListNode = initializer.GetList(m_guid);

            // NewDMのみ
            if (dtItemPropertyNewDMSettingFile.IsBenevenutoLibraryCheck && !initializer.IsCWSDocument(m_guid))
            {
                // When the setting file asks for the library check and the server does not confirm
                // the GUID as such a document, initialization stops here and IsInitialized stays
                // false.
                throw CDtDMSNotFoundException.NewInstance("Cabinet not found: " + CabinetPath);
            }
            else
            {
                // Sets IsInitialized true inside that call, before the GetList node is cached on
                // the next line.
                this.setCWSDocumentInformation(getListNode);
                m_getListNode = getListNode;
                return;
            }
        }

        /// <summary>
        /// check cabinet exists
        /// </summary>
        private static void checkLibraryValidity(XmlNodeList i_listCollectionNode, string i_libraryPath, out string o_guid, out string o_rootFolder, out string o_webFullUrl)
        {
            // o_webFullUrl is assigned only when a match is found; every other path ends in the
            // throw below.
            o_guid = string.Empty;
            o_rootFolder = string.Empty;

            // ドキュメントライブラリの検査.
            foreach (XmlNode item in i_listCollectionNode)
            {
                // Lists whose hidden attribute equals the true value, compared without regard to
                // case, are never candidates.
                if (String.Equals(item.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_HIDDEN].Value,
                    CDtNewDMConsts.ATTRIBUTE_VALUE_TRUE, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                String guid = item.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_ID].Value;
                string webFullUrl = item.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_WEBFULLURL].Value;

                System.Xml.XmlAttribute ndRootFolder = item.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_DEFAULTVIEWURL];
                if (ndRootFolder != null)
                {
                    String rootFolder = String.Empty;
                    System.Text.RegularExpressions.Match reMatch
                        = System.Text.RegularExpressions.Regex.Match(ndRootFolder.Value, "^(.*)/Forms/.*$");
                    // The regex keeps everything before the last "/Forms/" segment of the default
                    // view URL. For example, "/sites/a/Docs/Forms/AllItems.aspx" gives
                    // "/sites/a/Docs". A view URL with no "/Forms/" segment is skipped.
                    if (reMatch.Success)
                    {
                        rootFolder = reMatch.Groups[1].ToString();
                        // The match is a case-insensitive suffix test. A cabinet path ending in
                        // "/sites/a/docs" matches the root folder "/sites/a/Docs".
                        if (i_libraryPath.EndsWith(rootFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            o_guid = guid;
                            o_rootFolder = rootFolder;
                            o_webFullUrl = webFullUrl;

                            // The first visible list that matches wins, so later lists with a
                            // matching suffix are ignored.
                            return;
                        }
                    }
                }
            }
            // Reached when no visible list has a matching root folder, including when the
            // collection is empty.
            throw CDtDMSNotFoundException.NewInstance("Cabinet not found: " + i_libraryPath);
        }

        /// <summary>
        /// Set Cabinet information
        /// </summary>
        /// <param name="ndGetListLists">Lists node of GetList.</param>
        private void setCWSDocumentInformation(XmlNode ndGetListLists)
        {
            // Cuts the cabinet path just before the last case-insensitive occurrence of the root
            // folder. For example, "X/sites/a/Docs" with root folder "/sites/a/Docs" gives "X",
            // the web application root.
            m_webAppPath = CabinetPath.Substring(0, CabinetPath.LastIndexOf(m_rootFolder, StringComparison.OrdinalIgnoreCase));

            // Server field data is applied first and the template's display names second. If both
            // set the same property, the template's display name is the one kept.
            setItemPropertiesFromGetList(ndGetListLists);

            //サーバーから取得したItemPropertyに表示定義ファイルで定義してある情報を追加する
            adjustItemPropertiesAttributes(this.loadAdjustItemPropertyTemplate());

            // The only place the initialized flag is set, so reaching here marks a complete
            // initialization.
            IsInitialized = true;
        }

        /// <summary>
        /// 開いているアイテムを表示するTemplateをロードします。
        /// </summary>
        protected virtual XmlNode loadAdjustItemPropertyTemplate()
        {
            XmlNode node = null;
            // The template is looked up in the common application data path of the plugin folder
            // for the current locale.
            string commonApplicationPath = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER, LocaleType.Current);
            string path = commonApplicationPath + Path.AltDirectorySeparatorChar + TEMPLATE_FILE;
            // A missing template file is not an error: null is returned, and
            // adjustItemPropertiesAttributes then leaves all display names as they are.
            if (File.Exists(path))
            {
                XmlDocument template = new XmlDocument();
                try
                {
                    template.Load(path);
                }
                catch (XmlException)
                {
                    // A template that exists but is not well-formed XML is reported as a missing
                    // property definition file.
                    throw CDtDMSException.NewInstance("Not Found property definition file.: " + path);
                }

                // Only a clone of the root element is returned, so the result does not belong to
                // the loaded document.
                node = template.DocumentElement.Clone();
            }

            return node;
        }

        /// <summary>
        /// 取得型オブジェクトプロパティリストのItemProperty要素からユーザーが追加した属性を反映させます(NewDM)
        /// </summary>
        private void adjustItemPropertiesAttributes(XmlNode ndGetList)
        {
            // Without a template no display names change.
            if (ndGetList == null)
            {
                return;
            }

            // Each property takes the display name of the first template node whose name attribute
            // equals its Item. Properties with no matching node keep their current display name.
            XmlNodeList itemPropertiesDef = ndGetList.SelectNodes(CDtNewDMConsts.TEMP_FILE_XPATH_PROPERTYDESCRIPTIONS_ITEMPROPERTY);
            foreach (CDtItemProperty basicItem in m_basicItemProperties)
            {
                foreach (XmlNode itemPrDef in itemPropertiesDef)
                {
                    if (basicItem.Item.Equals(itemPrDef.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_NAME].Value))
                    {
                        // The first child of the template node holds a glossary ID, which
                        // getDisplayName turns into the localized text.
                        basicItem.DisplayName = getDisplayName(itemPrDef.FirstChild.Value, GlossaryResourceDic);
                        break;
                    }
                }
            }

            foreach (CDtItemProperty extendItem in m_extensionItemPropertiesFileDefine)
            {
                foreach (XmlNode itemPrDef in itemPropertiesDef)
                {
                    if (extendItem.Item.Equals(itemPrDef.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_NAME].Value))
                    {
                        extendItem.DisplayName = getDisplayName(itemPrDef.FirstChild.Value, GlossaryResourceDic);
                        break;
                    }
                }
            }

            // Cabinet properties are matched against a separate template path with their own name
            // attribute constant.
            XmlNodeList cabinetItemPropertiesDefinies = ndGetList.SelectNodes(CDtNewDMConstsForXmlParse.TEMP_FILE_XPATH_CABINETPROPERTIES_ITEMPROPERTY);
            foreach (CDtItemProperty cabinetProperity in m_cabinetPropertyDefinition)
            {
                foreach (XmlNode itemPrDef in cabinetItemPropertiesDefinies)
                {
                    if (cabinetProperity.Item.Equals(itemPrDef.Attributes[CDtNewDMConstsForXmlParse.KEY_ATTRIBUTE_NAME].Value))
                    {
                        cabinetProperity.DisplayName = getDisplayName(itemPrDef.FirstChild.Value, GlossaryResourceDic);
                        break;
                    }
                }
            }
        }

        #region -getDisplayName
        /// <summary>
        /// set to DiaplayName from resource by glossary ID
        /// </summary>
        /// <param name="i_glId">glossary ID</param>
        /// <param name="i_resourceDic">resource dictionary</param>
        /// <returns>DiaplayName</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private static string getDisplayName(string i_glId, ResourceDictionary i_resourceDic)
        {
            // A template node without text, or a glossary that failed to load, ends the adjustment
            // with this argument exception.
            if (i_glId == null || i_resourceDic == null)
            {
                throw Exception.CDtArgumentException.NewInstance("ConvertXmlElementToItemPropertyWithValue:Argument parameter is null");
            }

            // A glossary ID missing from the dictionary falls back to the ID itself. For example,
            // an unknown ID "gl_x" is shown as "gl_x".
            if (i_resourceDic[i_glId] == null)
            {
                return i_glId;
            }

            // A resource that is present but is not a string gives null through the as-cast.
            return i_resourceDic[i_glId] as string;
        }
        #endregion

        /// <summary>
        /// Set ItemProperty List from  GetList API's node.
        /// </summary>
        /// <param name="ndGetList">GetList</param>
        private void setItemPropertiesFromGetList(XmlNode ndGetList)
        {
            // The fields node list is read once and scanned for each property below.
            XmlNodeList nlFieldsNode = CDtXmlParser.ParseListFieldsNodes(ndGetList);

            // 基本項目のプロパティ情報を取得します
            foreach (CDtItemProperty item in m_basicItemProperties)
            {
                // タイトルは新規Item作成時に多言語から取得するのでここでは何もしない

                if (item.Format.FullName == CDtNewDMConsts.CLASS_TYPE_STRING)
                {
                    // String-typed basic properties default to Text. A matching server
                    // field below may change that.
                    item.TextType = DtTextType.Text;
                }

                foreach (XmlNode nodeField in nlFieldsNode)
                {
                    // Basic properties are matched to server fields by canonical name with a
                    // case-sensitive compare. The first matching field wins because of the break
                    // at the end of this block.
                    if (item.CanonicalName.Equals(nodeField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_NAME].Value))
                    {
                        // Required becomes true only when the required attribute is present and
                        // equals the true value, ignoring case.
                        item.IsRequired = convertIsRequiredAttribute(nodeField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_REQUIRED]);
                        String ftype = nodeField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_TYPE].Value;
                        switch (ftype)
                        {
                            case CDtNewDMConsts.PROPERTY_FORMAT_TEXT:
                                item.TextType = DtTextType.Text;
                                break;
                            case CDtNewDMConsts.PROPERTY_FORMAT_NOTE:
                                item.TextType = DtTextType.Note;
                                break;
                            case CDtNewDMConsts.PROPERTY_FORMAT_DATETIME:
                                XmlAttribute format = nodeField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_FORMAT];
                                if (format != null)
                                {
                                    if (CDtNewDMConsts.KEY_NEWDM_DATEONLY.Equals(format.Value, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // DateOnly is only ever set to true here, never reset to
                                        // false, so a value already true stays true.
                                        item.DateOnly = true;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                }
            }

            // 基本項目以外のアイテムプロパティ情報を取得
            // 型定義ファイルで定義した型のみ追加する(ファイル型定義では必須チェック条件、追加のみを定義しています）
            foreach (CDtItemProperty item in m_extensionItemPropertiesFileDefine)
            {
                foreach (XmlNode nodeField in nlFieldsNode)
                {
                    // File-defined extension properties take only their required flag, text type
                    // and date-only flag from the server. Properties with no matching field keep
                    // their file settings.
                    if (item.CanonicalName.Equals(nodeField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_NAME].Value))
                    {
                        item.IsRequired = convertIsRequiredAttribute(nodeField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_REQUIRED]);
                        String ftype = nodeField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_TYPE].Value;
                        switch (ftype)
                        {
                            case CDtNewDMConsts.PROPERTY_FORMAT_TEXT:
                                item.TextType = DtTextType.Text;
                                break;
                            case CDtNewDMConsts.PROPERTY_FORMAT_NOTE:
                                // Only the annotation property gets the Annotation text type;
                                // other note fields get Note. The break inside the if
                                // leaves the switch.
                                if (CDtNewDMConsts.ANNOTATION_ITEM.Equals(item.Item, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Ends the switch case early, so the Note assignment below is
                                    // skipped for the annotation property.
                                    item.TextType = DtTextType.Annotation;
                                    break;
                                }
                                item.TextType = DtTextType.Note;
                                break;
                            case CDtNewDMConsts.PROPERTY_FORMAT_DATETIME:
                                XmlAttribute format = nodeField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_FORMAT];
                                if (format != null)
                                {
                                    if (CDtNewDMConsts.KEY_NEWDM_DATEONLY.Equals(format.Value, StringComparison.OrdinalIgnoreCase))
                                    {
                                        item.DateOnly = true;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        // Stops at the first field with this canonical name.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Set extended Item Property List except is not basic item property.
        /// </summary>
        private void setExtensionItemProperties()
        {
            // The list starts as a copy of the file-defined extensions. Server fields are appended
            // after them, so file-defined entries always come first.
            m_extensionItemProperties = new List<CDtItemProperty>();
            ((List<CDtItemProperty>)m_extensionItemProperties).AddRange(m_extensionItemPropertiesFileDefine);

            // 拡張アイテムプロパティ情報を取得する
            XmlNodeList ndFieldsNodes = CDtXmlParser.ParseListExtensionFieldsNodes(m_getListNode);

            // One log line is built per field and logged in the finally block, even when parsing
            // that field throws.
            StringBuilder loggingStr = new StringBuilder();
            int loggingCount = 0;

            // 取得したリスト情報の分だけループ
            String attrValue = null;
            XmlAttribute attrRead = null;
            CDtItemProperty itemProperty;
            NumberFormatInfo numberFormatProvider = new NumberFormatInfo();
            foreach (XmlNode ndField in ndFieldsNodes)
            {
                try
                {
                    loggingStr.Append(String.Format(CultureInfo.CurrentCulture, "ExtensionFilelds[{0}]:", loggingCount));

                    // Each server field becomes a new property object. Name, display name and type
                    // are read with direct attribute access, so every field must carry them.
                    itemProperty = new CDtItemPropertyNewDM();

                    attrValue = ndField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_NAME].Value;
                    loggingStr.Append(CDtNewDMConsts.KEY_ATTRIBUTE_NAME).Append(CDtNewDMConsts.ARROW).Append(attrValue);
                    itemProperty.CanonicalName = attrValue;

                    attrValue = ndField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_DISPLAYNAME].Value;
                    loggingStr.Append(CDtNewDMConsts.CONNECTOR_DELIMITER).Append(CDtNewDMConsts.KEY_ATTRIBUTE_DISPLAYNAME).Append(CDtNewDMConsts.ARROW).Append(attrValue);
                    itemProperty.DisplayName = attrValue;

                    // Server-defined extension fields are always visible and editable by both
                    // system and user, and they apply to files and folders.
                    itemProperty.IsVisible = true;
                    itemProperty.IsSystemEditable = true;
                    itemProperty.IsUserEditable = true;
                    itemProperty.Owner = DtPropertyOwner.FILE | DtPropertyOwner.FOLDER;
                    attrValue = ndField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_TYPE].Value;

                    loggingStr.Append(CDtNewDMConsts.CONNECTOR_DELIMITER).Append(CDtNewDMConsts.KEY_ATTRIBUTE_TYPE).Append(CDtNewDMConsts.ARROW).Append(attrValue);

                    // The server type string chooses the .NET type used as Format. Unknown types
                    // fall to the default branch and are treated as strings.
                    switch (attrValue)
                    {
                        #region テキストの場合
                        case CDtNewDMConsts.PROPERTY_FORMAT_TEXT:
                            itemProperty.Format = s_defaultType;
                            attrValue = ndField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_MAXLENGTH].Value;
                            loggingStr.Append(CDtNewDMConsts.CONNECTOR_DELIMITER).Append(CDtNewDMConsts.KEY_ATTRIBUTE_MAXLENGTH).Append(CDtNewDMConsts.ARROW).Append(attrValue);
                            // A text field must carry a maximum length that parses as an integer
                            // with the invariant format; otherwise parsing throws and the whole
                            // build stops.
                            itemProperty.MaxLength = Int32.Parse(attrValue, numberFormatProvider);
                            itemProperty.TextType = DtTextType.Text;
                            break;
                        #endregion

                        #region メモの場合
                        case CDtNewDMConsts.PROPERTY_FORMAT_NOTE:
                            itemProperty.Format = s_defaultType;
                            itemProperty.TextType = DtTextType.Note;
                            break;
                        #endregion

                        #region 数値の場合
                        case CDtNewDMConsts.PROPERTY_FORMAT_NUMBER:
                            itemProperty.Format = s_numberType;

                            attrRead = ndField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_MIN];
                            if (attrRead != null)
                            {
                                attrValue = attrRead.Value;
                                loggingStr.Append(CDtNewDMConsts.CONNECTOR_DELIMITER).Append(CDtNewDMConsts.KEY_ATTRIBUTE_MIN).Append(CDtNewDMConsts.ARROW).Append(attrValue);
                                // Minimum and maximum are optional and are parsed as doubles with
                                // the invariant format, so "1.5" means one and a half.
                                itemProperty.MinValue = Double.Parse(attrRead.Value, numberFormatProvider);
                            }

                            attrRead = ndField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_MAX];
                            if (attrRead != null)
                            {
                                attrValue = attrRead.Value;
                                loggingStr.Append(CDtNewDMConsts.CONNECTOR_DELIMITER).Append(CDtNewDMConsts.KEY_ATTRIBUTE_MAX).Append(CDtNewDMConsts.ARROW).Append(attrValue);
                                itemProperty.MaxValue = Double.Parse(attrRead.Value, numberFormatProvider);
                            }

                            break;
                        #endregion

                        #region 日時の場合
                        case CDtNewDMConsts.PROPERTY_FORMAT_DATETIME:
                            itemProperty.Format = s_dateType;

                            attrRead = ndField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_FORMAT];
                            if (attrRead != null)
                            {
                                attrValue = attrRead.Value;
                                loggingStr.Append(CDtNewDMConsts.CONNECTOR_DELIMITER).Append(CDtNewDMConsts.KEY_ATTRIBUTE_FORMAT).Append(CDtNewDMConsts.ARROW).Append(attrValue);
                                // The date-only flag is set when the format attribute equals the
                                // date-only key, ignoring case; any other format leaves date and
                                // time.
                                if (CDtNewDMConsts.KEY_NEWDM_DATEONLY.Equals(attrValue, StringComparison.OrdinalIgnoreCase))
                                {
                                    itemProperty.DateOnly = true;
                                }
                            }

                            break;
                        #endregion

                        #region ブールの場合
                        case CDtNewDMConsts.PROPERTY_FORMAT_BOOLEAN:
                            itemProperty.Format = s_boolType;
                            break;
                        #endregion

                        #region プルダウン選択肢の場合
                        case CDtNewDMConsts.PROPERTY_FORMAT_CHOICE:
                            itemProperty.Format = s_defaultType;
                            // Choices are the inner texts of the choice nodes, kept in server
                            // order.
                            XmlNodeList ndSelectOptions = CDtXmlParser.ParseFieldChoiceNodes(ndField);
                            List<Object> choices = new List<Object>(ndSelectOptions.Count);

                            loggingStr.Append(CDtNewDMConsts.CONNECTOR_DELIMITER).Append(CDtNewDMConsts.NEWDM_CHOICE_ITEM).Append(CDtNewDMConsts.ARROW);
                            foreach (XmlNode item in ndSelectOptions)
                            {
                                attrValue = item.InnerText;
                                loggingStr.Append(CDtNewDMConsts.START_BRACKET).Append(attrValue).Append(CDtNewDMConsts.END_BRACKET);
                                choices.Add(attrValue);
                            }

                            itemProperty.SetChoiceItems(choices);
                            break;
                        #endregion

                        #region デフォルト指定の場合
                        default:
                            // Unknown types get the string type and no length, range or choices.
                            itemProperty.Format = s_defaultType;
                            break;
                            #endregion
                    }

                    // Item is CanonicalName except
                    itemProperty.Item = itemProperty.CanonicalName;
                    // Item equals CanonicalName for server extension fields, and the property is
                    // marked as an extension item property.
                    itemProperty.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
                    attrRead = ndField.Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_REQUIRED];
                    if (attrRead != null)
                    {
                        attrValue = attrRead.Value;
                        loggingStr.Append(CDtNewDMConsts.CONNECTOR_DELIMITER).Append(CDtNewDMConsts.KEY_ATTRIBUTE_REQUIRED).Append(CDtNewDMConsts.ARROW).Append(attrValue);
                    }
                    // A missing required attribute yields false.
                    itemProperty.IsRequired = convertIsRequiredAttribute(attrRead);

                    // Skips a server field when Contains finds an equal entry already in the list,
                    // such as a file-defined property, so that entry is not added twice.
                    if (!m_extensionItemProperties.Contains(itemProperty))
                    {
                        m_extensionItemProperties.Add(itemProperty);
                    }
                }
                finally
                {
                    // Runs after every field, even one that throws: it logs the text collected so
                    // far, advances the index and clears the buffer. The exception still
                    // propagates and ends the loop.
                    if (loggingStr != null)
                    {
                        s_log.LogComment("GetList_ExtensionProp-", loggingStr.ToString(), 2u);
                        loggingCount++;
                        loggingStr.Remove(0, loggingStr.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Convert XmlAttribute to bool.
        /// </summary>
        private static bool convertIsRequiredAttribute(XmlAttribute attr)
        {
            // Example: "TRUE" gives true, "false" gives false, and a null attribute gives false.
            return attr != null && String.Equals(attr.Value, CDtNewDMConsts.REQUIRED_ATTR_VALUE_TRUE,
                                              StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Set cabinet property.
        /// </summary>
        private void setCabinetProperties()
        {
            // Reads the properties node list of the cached GetList node.
            XmlNodeList nlPropertiesNode = CDtXmlParser.ParseListPropertyNodes(m_getListNode);
            m_cabinetProperties = new List<CDtItemProperty>();
            foreach (CDtItemProperty item in m_cabinetPropertyDefinition)
            {
                CDtItemProperty copyItem = item.CloneExceptValue();
                // Each value is read from the first properties node's attribute named by the
                // canonical name. Copies are made without values so the shared definitions stay
                // untouched.
                copyItem.Value = nlPropertiesNode[0].Attributes[copyItem.CanonicalName].Value;
                m_cabinetProperties.Add(copyItem);
            }
        }

        /// <summary>
        /// Set cabinet capability.
        /// </summary>
        private void setCabinetCapability()
        {
            // A fresh capability object is built on each call; the getter caches it until Clear.
            m_cabinetCapability = new CDtCabinetCapability();

            XmlNodeList nlPropertiesNode = CDtXmlParser.ParseListPropertyNodes(m_getListNode);

            // NewDMの文書管理体制依存情報
            // Check the mandatory check out
            XmlAttribute value = nlPropertiesNode[0].Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_ENABLEMODERATION];
            // If the value canot be found , the value is set false,that means the document library doesnot enable me
            if (value != null && String.Equals(value.Value, CDtNewDMConsts.ATTRIBUTE_VALUE_TRUE, StringComparison.OrdinalIgnoreCase))
            {
                // Moderation being on in the library turns on the authorized-function capability;
                // a missing or non-true attribute turns it off.
                m_cabinetCapability.AuthorizedFunction = true;
            }
            else
            {
                m_cabinetCapability.AuthorizedFunction = false;
            }

            // If the EnableModeration is false, WebDav file is checked out automatically by OpenFile or UploadFile
            // The checkin management have the three pattern of behaviors, they are CheckinRequried, CheckinAfterAppendVersion, CheckinAfterReplaceVersion()
            m_cabinetCapability.CheckinManagement = true;

            // Check the mandatory check out
            value = nlPropertiesNode[0].Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_REQUIRECHECKOUT];
            // If the value canot be found , the value is set false,that means the document library doesnot enable me
            if (value != null && String.Equals(value.Value, CDtNewDMConsts.ATTRIBUTE_VALUE_TRUE, StringComparison.OrdinalIgnoreCase))
            {
                // Mandatory checkout follows the library's require-checkout attribute in the same
                // way, defaulting to off.
                m_cabinetCapability.RequireCheckout = true;
            }
            else
            {
                m_cabinetCapability.RequireCheckout = false;
            }
            // These capabilities are fixed for this library type and do not depend on the server
            // answer.
            m_cabinetCapability.LicenseManagement = true;
            m_cabinetCapability.FileDirectReference = false;

            value = nlPropertiesNode[0].Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_ENABLEVERSIONING];
            // Minor versioning only counts when versioning is on. true/true gives
            // MAJOR_AND_MINOR, true with anything else gives MAJOR_ONLY, and
            // otherwise NONE.
            if (value != null && String.Equals(value.Value, CDtNewDMConsts.ATTRIBUTE_VALUE_TRUE, StringComparison.OrdinalIgnoreCase))
            {
                // EnableMinorVersion
                value = nlPropertiesNode[0].Attributes[CDtNewDMConsts.KEY_ATTRIBUTE_ENABLEMINORVERSION];
                if (value != null && String.Equals(value.Value, CDtNewDMConsts.ATTRIBUTE_VALUE_TRUE, StringComparison.OrdinalIgnoreCase))
                {
                    m_cabinetCapability.HistoryManagement = DtHistoryManagementType.MAJOR_AND_MINOR;
                }
                else
                {
                    m_cabinetCapability.HistoryManagement = DtHistoryManagementType.MAJOR_ONLY;
                }
            }
            else
            {
                m_cabinetCapability.HistoryManagement = DtHistoryManagementType.NONE;
            }
            // True when the web application root shares scheme, host and port with one of the
            // server's mapping entries.
            m_cabinetCapability.AcceptIPAddress = enableAlternateAccessMappings();
            m_cabinetCapability.LocationIgnorecase = true;
            m_cabinetCapability.AcceptLocationSharing = true;
            m_cabinetCapability.PropertySet = DtPropertySet.NewDM;
            m_cabinetCapability.FolderColorManagement = true;
            m_cabinetCapability.RecycleBinManagement = true;
            m_cabinetCapability.AnnotationStringManagement = true;
            m_cabinetCapability.ItemListMaxCount = 100;
            m_cabinetCapability.ThumbnailManagement = DtAccessibility.Gettable | DtAccessibility.Settable;
            m_cabinetCapability.ViewLogOnUserName = false;
            m_cabinetCapability.CanSimpleSearch = true;
            m_cabinetCapability.CanAttributeSearch = true;
            // Large thumbnails are disabled unless the connect information reports support for
            // size L. CanConnectInfo must therefore have been set by initialization.
            m_cabinetCapability.DisableLargeThumbnail = !CanConnectInfo.IsThumbnailSizeL;
            m_cabinetCapability.SupportedExtensionFunction = true;
            m_cabinetCapability.UndoCheckoutManagement = true;
            m_cabinetCapability.CompleteDeleteManagement = false;
        }

        /// <summary>
        /// return EnableAlternateAccessMappingPath of document library
        /// <para lang="ja">ドキュメントライブラリのAlternateAccessMappingPathを取得する</para>
        /// </summary>
        /// <returns>True-Enable(使用可能)/False-not Enable(使用不可能)</returns>
        protected virtual bool enableAlternateAccessMappings()
        {
            // Version information is stored by canConnect during initialization, and its
            // MappingInfo lists the mapping URIs.
            VersionItem versionInformation = this.m_versionInformation;

            // Reading WebAppPath inside toWebAppUri triggers initialization if needed; a relative
            // or malformed path is rethrown as an argument exception.
            Uri requestUri = toWebAppUri();

            try
            {
                foreach (String eachFullUri in versionInformation.MappingInfo)
                {
                    Uri mappingUri = new Uri(eachFullUri);
                    // Only scheme, host and port are compared, ignoring case, and paths are
                    // ignored. So a web application root on host "srv" matches a mapping entry for
                    // "SRV/any/path" with the same scheme and port.
                    int schemeResult = Uri.Compare(requestUri, mappingUri
                        , UriComponents.Scheme, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase);
                    int hostResult = Uri.Compare(requestUri, mappingUri
                        , UriComponents.Host, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase);
                    int portResult = Uri.Compare(requestUri, mappingUri
                        , UriComponents.Port, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase);
                    if (schemeResult == 0 && hostResult == 0 && portResult == 0)
                    {
                        return true;
                    }
                }
            }
            catch (ArgumentException e)
            {
                // A mapping entry that is not a valid absolute URI ends the check with this
                // exception instead of being skipped.
                throw CDtArgumentException.NewInstance("Mapping path is illegal.", e);
            }
            catch (UriFormatException e)
            {
                throw CDtArgumentException.NewInstance("Mapping path is illegal.", e);
            }

            return false;
        }

        #region -WebAPP URI
        /// <summary>
        /// カビネットパスをアクセス用URL変換（WebAppKPath)
        /// </summary>
        /// <returns>URI</returns>
        private Uri toWebAppUri()
        {
            try
            {
                // WebAppPath must be an absolute URI for this constructor to succeed.
                return new Uri(this.WebAppPath);
            }
            catch (ArgumentException e)
            {
                throw CDtArgumentException.NewInstance("Web application path is illegal.", e);
            }
            catch (UriFormatException e)
            {
                throw CDtArgumentException.NewInstance("Web application path is illegal.", e);
            }
        }
        #endregion


        /// <summary>
        /// サーバーへ接続を測る
        /// </summary>
        private void canConnect(CDtEnvironmentInitializer initializer)
        {
            // Version information is queried only while CanConnect is false. Once the server
            // confirms the connection, later calls do nothing until resetInitializedStatus clears
            // the flag.
            if (!this.CanConnect)
            {
                VersionItem versionInformation = initializer.VersionInformation();
                // The version information is stored even when the connection check fails, and a
                // failed check is retried on the next call.
                this.CanConnect = initializer.CanConnect(versionInformation);
                m_versionInformation = versionInformation;
            }
        }
    }
}
