/*
 * Holds the settings of one cabinet for the convert plugin: the item properties and flags read
 * from the cabinet's manifest, a capability set, a maximum location length and a search capability
 * description. Set CabinetPath, then call LoadSettingsFromXml, which reads the manifest with the
 * static glossary resources. Call InitializeCabinetCapability after that, because its built-in
 * defaults depend on IsIwuHidden, which the manifest sets. InitializeCabinetCapability uses
 * CabinetCapability.xml under the common application data folder when that file loads, and the
 * built-in defaults otherwise. The location length, WDS availability, search dictionary and its
 * XML text are each computed on first read and cached per instance; the glossary dictionary is
 * cached once for all instances.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using System.Threading;
using System.Xml.Serialization;
using Selnevel.elroVo.DMS.Utility;


namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// Class that summarizes the setting of DtLibrary.
    /// </summary>
    internal class CDtLibrarySettings
    {
        #region Variables
        /// <summary>Max length of location</summary>
        private int m_locationMaxLength;
        #endregion

        #region Constructor
        /// <summary>
        /// CDtLibrarySettings's constructor
        /// </summary>
        public CDtLibrarySettings()
        {
        }
        #endregion

        #region Property
        /// <summary>
        /// The path of the cabinet.
        /// </summary>
        public string CabinetPath { get; set; }

        /// <summary>
        /// Gets and sets library's capability.
        /// </summary>
        public CDtCabinetCapability CabinetCapability { get; set; }

        /// <summary>
        /// Gets and sets the item type definition of the cabinet got from manifest.xml.
        /// </summary>
        internal CDtCabinetItemPropertyDefinition ItemPropertyDefinition { get; private set; }

        /// <summary>
        /// Gets and sets basic properties.
        /// </summary>
        internal IList<CDtItemProperty> BasicItemProperties { get; private set; }

        /// <summary>
        /// Gets and sets extension properties.
        /// </summary>
        internal IList<CDtItemProperty> ExtensionItemProperties { get; private set; }

        /// <summary>
        /// Gets and sets cabinet properties.
        /// </summary>
        internal IList<CDtItemProperty> CabinetProperties { get; private set; }

        /// <summary>
        /// Gets and sets the restrict of location and library name
        /// </summary>
        internal string NameRestrict { get; set; }

        /// <summary>
        /// Gets the max length of location.
        /// </summary>
        internal int LocationMaxLength
        {
            get
            {
                // A stored value of zero or less means "not loaded", so NameRestrict must already
                // be set by LoadSettingsFromXml before the first read, or parsing has nothing to
                // work on.
                if (m_locationMaxLength <= 0)
                {
                    // XMLからロード.
                    loadLocationMaxLength(NameRestrict);
                }
                // If the XML holds a value of zero or less, it is stored as is, and every later
                // read parses NameRestrict again.
                return m_locationMaxLength;
            }
        }
        /// <summary>
        /// Gets whether cabinet is hiding.
        /// </summary>
        public bool IsIwuHidden { get; private set; }

        /// <summary>
        /// Gets whether cabinet is ABox.
        /// </summary>
        public bool IsABox
        {
            // IsABox is simply the inverse of the manifest's hidden flag, so it is only meaningful
            // after LoadSettingsFromXml.
            get { return !IsIwuHidden; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Loads settings from XML file.
        /// </summary>
        internal void LoadSettingsFromXml()
        {
            var manifestLoader = new CDtLibrarySettingXmlLoader(CabinetPath);
            manifestLoader.ReadSettingFile(GlossaryResourceDic);
            ItemPropertyDefinition = manifestLoader.ItemProertyDefinition;
            // Basic and extension properties are copied into new lists, so later edits to these
            // lists leave the loader's definition unchanged; CabinetProperties below is the
            // loader's own list.
            BasicItemProperties = new List<CDtItemProperty>(ItemPropertyDefinition.BasicProperties);
            ExtensionItemProperties = new List<CDtItemProperty>(ItemPropertyDefinition.ExtensionProperties);
            CabinetProperties = manifestLoader.CabinetProperties;
            IsIwuHidden = manifestLoader.IsIwuHidden;
            NameRestrict = manifestLoader.NameRestrict;
        }

        /// <summary>
        /// Initializes features of DtLibrary.<br/>
        /// Feautres are get from dictionary. If the dictionary is null, user default.
        /// </summary>
        internal void InitializeCabinetCapability()
        {
            // A fresh capability object is created on every call, replacing any earlier one.
            CabinetCapability = new CDtCabinetCapability();

            CDtXmlSerializableDictionary loadedCapability = TryLoadConfig();
            // Null covers three cases: the file is missing, the file failed to load earlier in
            // this instance, or it failed now (already logged).
            if (loadedCapability == null)
            {
                CabinetCapability.CheckinManagement = false;
                CabinetCapability.RequireCheckout = false;
                CabinetCapability.HistoryManagement = DtHistoryManagementType.NONE;
                CabinetCapability.LicenseManagement = false;
                CabinetCapability.AuthorizedFunction = false;
                CabinetCapability.FileDirectReference = true;
                CabinetCapability.AcceptIPAddress = true;
                CabinetCapability.LocationIgnorecase = true;
                CabinetCapability.AcceptLocationSharing = false;
                CabinetCapability.PropertySet = DtPropertySet.Local;
                CabinetCapability.FolderColorManagement = true;
                CabinetCapability.RecycleBinManagement = true;
                CabinetCapability.AnnotationStringManagement = true;
                CabinetCapability.ItemListMaxCount = 5000;
                CabinetCapability.ThumbnailManagement = DtAccessibility.Gettable;
                CabinetCapability.ViewLogOnUserName = false;
                CabinetCapability.CanSimpleSearch = true;
                CabinetCapability.CanAttributeSearch = true;
                CabinetCapability.CanFileSystemWatcher = false;
                CabinetCapability.CanCreateFolder = false;
                CabinetCapability.CopyMoveCapability = DtCopyMoveCapability.None;
                CabinetCapability.DeleteCapability = DtDeleteCapability.FileDelete
                    | DtDeleteCapability.FolderDelete
                    | DtDeleteCapability.FolderDelete;
                CabinetCapability.UploadDownloadCapability = DtUploadDownloadCapability.Download;
                // Hidden cabinets get read-only editing; ABox cabinets also get normal editing.
                // IsIwuHidden is false until LoadSettingsFromXml has run.
                CabinetCapability.EditCapability = IsIwuHidden ? DtEditCapability.Readonly : DtEditCapability.Readonly | DtEditCapability.Normal;
            }
            else
            {
                // The constructor reads the needed keys from the dictionary; loadCapability has
                // already built one from the same data to check that this succeeds.
                CabinetCapability = new CDtCabinetCapability(loadedCapability);
            }
        }

        /// <summary>
        /// Try to load capability file.
        /// </summary>
        /// <returns>Loaded capability object of it's failed returns null.</returns>
        private CDtXmlSerializableDictionary TryLoadConfig()
        {
            // Make Capability File Path.
            if (m_capabilityConfigFilePath == null)
            {
                // The path is built once per instance. If the returned folder is
                // "...\Plugin\Convert", the result is "...\Plugin\Convert\CabinetCapability.xml".
                string t_ConfigFile = CIwAppEnvironment.GetCommonAppDataPath("Plugin\\Convert", LocaleType.Neutral);
                if (!t_ConfigFile.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    t_ConfigFile = t_ConfigFile + @"\";
                }
                t_ConfigFile = t_ConfigFile + "CabinetCapability.xml";
                m_capabilityConfigFilePath = t_ConfigFile;
            }
            // An empty path marks an earlier load failure, so the file is not read again for this
            // instance.
            if (string.IsNullOrEmpty(m_capabilityConfigFilePath))
            {
                return null;
            }

            CDtXmlSerializableDictionary capabilityConfig;
            try
            {
                capabilityConfig = loadCapability(m_capabilityConfigFilePath);
            }
            catch (CDtDMSException ex)
            {
                CDtCnvLogging.Instance.LogErrorException(ex);
                // Blanking the path makes later calls return null at once. A missing file is not
                // treated this way and is checked again on each call.
                m_capabilityConfigFilePath = string.Empty;

                // Return default value.
                return null;
            }

            return capabilityConfig;
        }

        /// <summary>
        /// Loads and returns capability value from XML.
        /// </summary>
        /// <param name="filePath">XML path.</param>
        /// <returns>Capability data.</returns>
        private static CDtXmlSerializableDictionary loadCapability(string filePath)
        {
            // A missing file is not an error; the caller falls back to the defaults.
            if (!File.Exists(filePath))
            {
                return null;
            }

            CDtXmlSerializableDictionary d = null;
            var s = new XmlSerializer(typeof(CDtXmlSerializableDictionary));
            try
            {
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    d = (CDtXmlSerializableDictionary)s.Deserialize(fs);
                }
            }
            catch (System.Exception e)
            {
                // Any deserialization error, including malformed XML, is wrapped in
                // CDtDMSException so that TryLoadConfig catches it.
                throw CDtDMSException.NewInstance("Couldnt load file. You have to make sure this file format is correct. [" + filePath + "]", e);
            }

            // Validate Capability Definition.
            try
            {
                // Building a CDtCabinetCapability here validates the dictionary: the argument is
                // evaluated before the logging call, so the constructor runs whatever the log
                // level. If a required entry is missing, the exception is rethrown below.
                CDtCnvLogging.Instance.LogComment(2, "loaded template. [{0}]", new CDtCabinetCapability(d).ToString());
            }
            catch (System.Exception e)
            {
                throw CDtDMSException.NewInstance("Couldnt load file. You have to add MUST Capability's Definition. [" + filePath + "]", e);
            }
            return d;
        }

        /// <summary>
        /// Loads maximum length that can be used as library name or location.
        /// </summary>
        /// <param name="i_nameRestrict">Restriction.</param>
        private void loadLocationMaxLength(string i_nameRestrict)
        {
            // This second check keeps the method from overwriting a value that is already loaded
            // when it is called directly.
            if (m_locationMaxLength <= 0)
            {
                bool is_noterror = false;

                XmlDocument t_xml = new XmlDocument();
                // Exceptions from LoadXml on malformed text, and from Convert.ToInt32 below on a
                // non-numeric value, are not caught here.
                t_xml.LoadXml(i_nameRestrict);

                // 要素がとれたら
                XmlElement t_element = t_xml.DocumentElement;

                // The root element must have exactly one child; the names of the root and of that
                // child are not checked.
                if (t_element.HasChildNodes &&
                    t_element.ChildNodes.Count == 1)// Restrictionしか取れないとき
                {
                    XmlNode t_restrictNode = t_element.ChildNodes[0];

                    if (t_restrictNode.HasChildNodes)
                    {
                        // Every matching url node is read, so when several match, the last one
                        // wins.
                        foreach (XmlNode t_urlNode in t_restrictNode.ChildNodes)
                        {
                            if ("url".Equals(t_urlNode.Name) &&
                                t_urlNode.HasChildNodes &&
                                t_urlNode.ChildNodes.Count == 1)
                            {
                                //lengthノードに
                                XmlNode t_lengthNode = t_urlNode.FirstChild;
                                // The expected shape is
                                // <root><restriction><url><length.max>128</length.max></url></restriction></root>,
                                // where the single text node "128" yields 128.
                                if ("length.max".Equals(t_lengthNode.Name) &&
                                    t_lengthNode.HasChildNodes &&
                                    t_lengthNode.ChildNodes.Count == 1)
                                {
                                    // lengthの値取得
                                    XmlNode t_lengthValueNode = t_lengthNode.FirstChild;
                                    // The number is parsed with the current thread's culture.
                                    m_locationMaxLength = Convert.ToInt32(t_lengthValueNode.Value, Thread.CurrentThread.CurrentCulture);
                                    is_noterror = true;
                                }
                            }
                        }
                    }
                }

                if (!is_noterror)
                {
                    // The built-in maximum applies when no url/length.max value matched the
                    // expected shape.
                    m_locationMaxLength = 220;
                }
            }
        }
        #endregion

        /// <summary>
        /// Null means the path has not been built yet; empty means the last load failed and loading
        /// is turned off.
        /// </summary>
        private string m_capabilityConfigFilePath;

        /// <summary>Glossary Resource name.</summary>
        internal const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_convert.xaml";

        #region WDS
        /// <summary>
        /// Null means not yet determined; the WDS check runs at most once per instance.
        /// </summary>
        private bool? m_canWDSSearch;
        private CDtXmlSerializableDictionary m_searchCapability;
        private string m_serializedSearchCapability;

        /// <summary>
        /// WDS検索が可能か判定する.
        /// </summary>
        internal bool CanWDSSearch
        {
            get
            {
                if (m_canWDSSearch == null)
                {
                    // The result depends on CabinetPath as it is at the first read; later changes
                    // to the path are not seen.
                    m_canWDSSearch = CDtConvertUtilities.CanWDSSearch(CabinetPath);
                }

                return (bool)m_canWDSSearch;
            }
        }

        #region SearchCapability
        /// <summary>
        /// Gets search capability.
        /// </summary>
        /// <value>search capability</value>
        public CDtXmlSerializableDictionary SearchCapability
        {
            get
            {
                // 差分ファイルバージョン、属性検索可
                if (m_searchCapability == null)
                {
                    // The dictionary is built once with fixed values; only IsWDSSearchError
                    // depends on the cabinet. Callers receive the same instance and can change it.
                    m_searchCapability = new CDtXmlSerializableDictionary();
                    m_searchCapability["CanAttributeSearch"] = true;
                    m_searchCapability["CanAttributeSearchDirectly"] = false;
                    m_searchCapability["CanFullTextSearch"] = true;
                    m_searchCapability["CanSimpleSearch"] = true;
                    m_searchCapability["PropdescInstalled"] = true;
                    m_searchCapability["MaxHitCount"] = 2000;
                    m_searchCapability["HasMemoSearchCapability"] = 1;
                    // Reading CanWDSSearch here runs the WDS check if it has not already run.
                    m_searchCapability["IsWDSSearchError"]
                        = CDtWSearchInformation.IsWDSSearchError(CabinetPath, CanWDSSearch, CanWDSSearch);
                    m_searchCapability["CanFileAndFolderDivided"] = true;
                }
                return m_searchCapability;
            }
        }

        /// <summary>
        /// Gets serialized format search capability.
        /// </summary>
        /// <value>serialized search capability</value>
        public string SerializedSearchCapability
        {
            get
            {
                // Caching tests for empty rather than null, so an empty serialization result is
                // rebuilt on every read.
                if (string.IsNullOrEmpty(m_serializedSearchCapability))
                {
                    m_serializedSearchCapability = serializeCapability(SearchCapability);
                }
                return m_serializedSearchCapability;
            }
        }

        /// <summary>
        /// Serialize Capability.<br/>
        /// Serialize format is XML.
        /// </summary>
        /// <param name="i_capabilityDictionary">Capability.</param>
        /// <returns>Serialized string.</returns>
        private static string serializeCapability(CDtXmlSerializableDictionary i_capabilityDictionary)
        {
            var s = new XmlSerializer(typeof(CDtXmlSerializableDictionary));

            MemoryStream memStr = null;
            try
            {
                memStr = new MemoryStream();
                // The XmlWriter is created straight over the memory stream; the stream is then
                // rewound so the reader starts at the first byte.
                s.Serialize(XmlWriter.Create(memStr), i_capabilityDictionary);
                memStr.Flush();
                memStr.Seek(0, SeekOrigin.Begin);

                using (var sr = new StreamReader(memStr))
                {
                    // The StreamReader now owns the stream and closes it on dispose; clearing the
                    // local keeps the finally block from closing it again.
                    memStr = null;
                    return sr.ReadToEnd();
                }
            }
            finally
            {
                // memStr is non-null here only if an exception happened before the reader took
                // ownership.
                if (memStr != null)
                {
                    memStr.Close();
                }
            }
        }
        #endregion SearchCapability

        #endregion WDS

        #region GL
        /// <summary>ResourceAccessor for Glossary.</summary>
        private static ResourceDictionary s_glossaryResourceDic = null;

        /// <summary>
        /// Gets glossary resource of xaml.
        /// </summary>
        internal static ResourceDictionary GlossaryResourceDic
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the dictionary is
                // loaded, and the inner test stops two threads that both waited on the lock from
                // loading it twice.
                if (s_glossaryResourceDic == null)
                {
                    lock (s_glLoadLock)
                    {
                        if (s_glossaryResourceDic == null)
                        {
                            // The dictionary is static and shared by every settings instance;
                            // LoadSettingsFromXml passes it to the manifest loader.
                            s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
                        }
                    }
                }
                return s_glossaryResourceDic;
            }
        }

        /// <summary>Locker for s_glossaryResourceDic.</summary>
        private static object s_glLoadLock = new object();
        #endregion
    }
}
