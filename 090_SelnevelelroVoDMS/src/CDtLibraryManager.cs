using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// CDtLibraryManagetの実装を提供します。
    /// </summary>
    public class CDtLibraryManager
    {
        // 【実装メモ】Singltonのインスタンスです。
        private static CDtLibraryManager s_libraryManager = null;

        /// <summary>
        /// Cabinets.xmlのファイルパス
        /// </summary>
        private static readonly String s_cabinetsXmlFilePath = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetLocalAppDataPath("DMS",
            Selnevel.iW.Common.Library.Data.LocaleType.Neutral) + Path.DirectorySeparatorChar + "Cabinets" + Path.DirectorySeparatorChar + "Cabinets.xml";

        /// <summary>
        /// Cabinets.xmlのファイルパスを取得します。
        /// </summary>
        internal virtual String CabinetsXmlFilePath
        {
            // Every Cabinets.xml read, write and delete in this class goes through this property
            // rather than the static field. Because the property is virtual, a subclass can
            // redirect all of them to another file.
            get { return s_cabinetsXmlFilePath; }
        }

        /// <summary>
        /// 最大作成ライブラリ数
        /// </summary>
        internal readonly int ELROVO_MAX_LIBRARY_RESIST_COUNT = 100;

        /// <summary>
        /// ログレベルです。
        /// </summary>
        private uint LOG_LEVEL = 1;

        /// <summary>
        /// ロガーです。
        /// </summary>
        private CIwLogger m_logger = null;

        /// <summary>
        /// 画面起動時の情報取得の待機秒数 (ホスト名取得待ち)
        /// </summary>
        protected const int WAIT_HOST_ID_SEC = 5;

        /// <summary>
        /// 設定情報取込時のステータスファイルのXML構造体
        /// </summary>
        private XmlDocument m_settingImportStatusXml = null;

        /// <summary>
        /// 設定情報取込時のステータスファイルのパス
        /// </summary>
        private String m_settingImportStatusFilePath = null;

        /// <summary>
        /// プラグイン情報格納フォルダ
        /// </summary>
        private String m_currentPluginXmlRootPath = null;

        /// <summary>
        /// パスの最後が区切りで終わるかを判定
        /// </summary>
        private Predicate<String> m_pathEndWithDelimiter;

        /// <summary>
        /// ライブラリ拡張プラグイン (キー:ライブラリ拡張プラグインの型名)
        /// </summary>
        private Dictionary<String, CDtAccessInfoData> m_exPluginDictionary = null;

        /// <summary>
        /// ライブラリ拡張プラグイン (キー:ライブラリ拡張プラグインの型名)
        /// </summary>
        private Dictionary<String, CDtAccessInfoData> ExPluginDictionary
        {
            // The dictionary is filled lazily: the first read starts a full scan of the
            // extension-plugin folders.
            get
            {
                if (m_exPluginDictionary == null)
                {
                    // getExPluginAccessInfoDataList assigns m_exPluginDictionary as a side effect,
                    // and its returned list is discarded here. Any later call to that method, for
                    // example from getAccessInfoDataList, replaces the dictionary with a fresh
                    // scan.
                    getExPluginAccessInfoDataList();
                }
                // The value is never null after the scan, because the scan always assigns a new
                // dictionary, which may be empty when no extension plugin is found.
                return m_exPluginDictionary;
            }
        }

        /// <summary>
        /// 拡張プラグインのプラグインXML名
        /// </summary>
        private const String EXTENSION_PLUGIN_XML_FILENAME = "ExtensionPlugin.xml";

        /// <summary>
        /// リサイクルビンプラグインのプラグインXML名
        /// </summary>
        private const String RECYCLE_BIN_PLUGIN_XML_FILENAME = "RecycleBinPlugin.xml";

        /// <summary>
        /// 拡張プラグイン(リサイクルビン)のプラグインXML名
        /// </summary>
        private const String EXTENSION_RECYCLE_BIN_PLUGIN_XML_FILENAME = "ExtensionRecycleBinPlugin.xml";

        /// <summary>
        /// 拡張プラグイン用のアップグレードXMLのパス
        /// </summary>
        private static readonly String UPGRADE_XML_PATH = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetLocalAppDataPath("DMS",
            Selnevel.iW.Common.Library.Data.LocaleType.Neutral) + Path.DirectorySeparatorChar + "ExPluginUpgradeStatus.xml";

        /// <summary>
        /// 拡張プラグイン用のアップグレードXMLのテンプレート
        /// </summary>
        private const String UPGRADE_XML_TEMPLATE =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<ExPluginUpgradeStatusList xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" Version=\"{0}\">"
            + "<UpgradeStatusList></UpgradeStatusList>"
            + "</ExPluginUpgradeStatusList>";

        /// <summary>
        /// ライブラリ管理サービスを使用する際にロックするオブジェクト
        /// </summary>
        private static Object lockObj = new Object();

        /// <summary>
        /// LibraryManager向けグロサリ
        /// </summary>
        private const String LIBRARYMANAGER_GLOSSARY_FILENAME = "gl_elrovo_dms_librarymanager.xaml";

        /// <summary>
        /// Plugin.xml内のグロサリID無しの場合に使用するグロサリID
        /// </summary>
        private const String UNKNOWN_LIBRARY_GLOSSARY_ID = "GL_FLV_0017_0015";

        /// <summary>
        /// Plugin.xml内のグロサリID無しの場合に使用するマップキー
        /// </summary>
        private const String UNKNOWN_LIBRARY_GLOSSARY_KEY = "UNKNOWN_LIBRARY_GLOSSARY_KEY";

        /// <summary>
        /// グロサリ辞書のキー：処理の呼び出し元アプリケーションがLibraryManagerやInternalELROVOServiceであることを示すID
        /// </summary>
        internal const String CAPTION_KEY_BROWSER_APPNAME_FORLIB = "GL_ELROVO_BROWSER_APPNAME_FORLIB";

        /// <summary>
        /// LibrarySetting.xmlのパス
        /// </summary>
        private static readonly String LibrarySettingsXmlPath = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetCommonAppDataPath(
            "DMS", Selnevel.iW.Common.Library.Data.LocaleType.Neutral) + Path.DirectorySeparatorChar + "LibrarySettings.xml";

        /// <summary>
        /// LibrarySettings.xmlで設定できる最大作成ライブラリ数
        /// </summary>
        private int? m_libraryMaxRegistcount = null;

        /// <summary>
        /// デフォルトのホスト解決タイムアウト
        /// </summary>
        private const int DEFAULT_HOST_RESOLVE_TIMEOUT = 1000;

        /// <summary>
        /// LibrarySettings.xmlで設定できるホスト解決タイムアウト
        /// </summary>
        private int? m_hostResolveTimeout = null;

        /// <summary>
        /// RecyclerのアクセスRight および 削除日時の警告表示フラグ
        /// </summary>
        private Boolean m_isRecyclerAccessRightAndDeleteTimeWarningMessages = false;

        /// <summary>
        /// ライブラリの最大作成ライブラリ数を取得します。
        /// </summary>
        internal virtual int LibraryMaxRegistCount
        {
            // The limit is read from LibrarySettings.xml only on the first access.
            // LoadLibrarySettings assigns both nullable fields on every path it handles, so the
            // file is not consulted again afterwards.
            get
            {
                if (m_libraryMaxRegistcount == null)
                {
                    LoadLibrarySettings();
                }
                // The constant 100 is used only if loading left the field null. Example:
                // MaxRegistCount 250 in the file gives 250, while a missing file gives 100.
                return (m_libraryMaxRegistcount != null ? (int)m_libraryMaxRegistcount : ELROVO_MAX_LIBRARY_RESIST_COUNT);
            }
        }

        /// <summary>
        /// ホスト解決のタイムアウトを取得します。
        /// </summary>
        private int HostResolveTimeout
        {
            // Loaded together with the library limit. The first access to either property fills
            // both fields.
            get
            {
                if (m_hostResolveTimeout == null)
                {
                    LoadLibrarySettings();
                }
                // The result is passed as the timeout argument to each plugin's GetHostData in
                // getHostData. Without a usable setting the value is 1000.
                return (m_hostResolveTimeout != null ? (int)m_hostResolveTimeout : DEFAULT_HOST_RESOLVE_TIMEOUT);
            }
        }

        /// <summary>
        /// RecyclerのアクセスRight および 削除日時の警告表示フラグを取得/設定します。
        /// </summary>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            // CreateLibraryList copies this flag into each access-info adapter before creation. It
            // copies the adapter's value back only when a created library uses a recycle bin.
            get { return m_isRecyclerAccessRightAndDeleteTimeWarningMessages; }
            set { m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value; }
        }

        /// <summary>
        /// ホスト情報のキャッシュリスト
        /// </summary>
        private IList<CDtHostData> m_hostDataCache = new List<CDtHostData>();

        /// <summary>
        /// プロセス外部の例外のスローを意味します。
        /// </summary>
        private const int UNEXP_ERRORCODE = 0x000FFFFF;

        /// <summary>
        /// 文字列変換用のバッファです。
        /// </summary>
        private StringBuilder m_stb = new StringBuilder();

        /// <summary>
        /// このクラスの新しいインスタンスを初期化する。
        /// </summary>
        protected CDtLibraryManager()
        {
            // Every method in this class logs through this single named logger.
            this.m_logger = CIwLogManager.GetLogger("DMS.LibMan");
            // readSettingImportStatus loads this status file and saveSettingImportStatus rewrites
            // it. It lives in the local (per-user) DMS data folder.
            this.m_settingImportStatusFilePath = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral) + Path.DirectorySeparatorChar + "SettingImportStatus.xml";
            // The trailing separator is trimmed first so that GetDirectoryName returns the parent
            // folder instead of the same folder. If the call returned A\Plugin\loc\, trimming
            // gives A\Plugin\loc and the plugin root becomes A\Plugin, whose subfolders are the
            // individual plugins.
            this.m_currentPluginXmlRootPath = Path.GetDirectoryName(CIwAppEnvironment.GetCommonAppDataPath("Plugin", LocaleType.Current).TrimEnd(Path.DirectorySeparatorChar));
            // The predicate accepts either '/' or '\' as a trailing separator. IsDuplicateLibrary,
            // containsLibraryCore and isMatchForContainsLibrary use it so that they append a '/'
            // only when the path does not already end in a separator.
            this.m_pathEndWithDelimiter = delegate(String x)
                             {
                                 return x.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase)
                                        || x.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase);
                             };
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        protected void Initialize()
        {
            // This must run before upgradeExPlugin. It ends by calling
            // getExPluginAccessInfoDataList, which fills m_exPluginDictionary, and upgradeExPlugin
            // then iterates that dictionary.
            GetAccessInfoDataList();
            // The sample plugin data is parsed here and the result is discarded. Parse failures
            // are logged inside GetAccessInfoData and do not stop initialisation.
            GetSampleLibraryAccessInfoData();
            // upgradeExPlugin catches and logs all of its own exceptions, so a failed upgrade
            // never prevents the instance from being created.
            this.upgradeExPlugin(); //アップグレード
            // With an empty plugin name, getPluginLibraryModeData only parses and logs each plugin
            // folder's ExtensionPlugin.xml and returns empty data. These three calls therefore
            // just pre-read the per-mode XML files.
            this.getPluginLibraryModeData(String.Empty, EXTENSION_PLUGIN_XML_FILENAME);
            this.getPluginLibraryModeData(String.Empty, RECYCLE_BIN_PLUGIN_XML_FILENAME);
            this.getPluginLibraryModeData(String.Empty, EXTENSION_RECYCLE_BIN_PLUGIN_XML_FILENAME);
        }

        /// <summary>
        /// 拡張プラグインのアップグレードを行います。
        /// </summary>
        public void upgradeExPlugin()
        {
            // Every path through this method, including early returns and swallowed exceptions,
            // reaches the finally block, which logs the method end.
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("upgradeExPlugin"));
            try
            {
                XmlDocument upgradeXmlDoc = null; //アップグレード用XML文書
                XmlDocument upgradeResultDoc = null; //アップグレード結果
                bool isNew = false; //新規のアップグレードXMLフィアルを作成するかどうか

                // When the status file exists it is loaded. When it is missing or unreadable,
                // isNew is set so that every extension plugin is upgraded without consulting old
                // status entries.
                if (File.Exists(UPGRADE_XML_PATH))
                {
                    try
                    {
                        upgradeXmlDoc = new XmlDocument();
                        // Only XmlException is handled here. Other load errors go to the outer
                        // catch, which abandons the whole upgrade pass.
                        CIwFile.Load(ref upgradeXmlDoc, UPGRADE_XML_PATH, false);
                    }
                    catch (XmlException ex)
                    {
                        this.m_logger.LogComment(LOG_LEVEL, "UpgradeXml could not read. Create new XML.");
                        this.m_logger.LogErrorException(ex);
                        // An unreadable status file is replaced by a fresh template instead of
                        // failing, so upgrades are re-run for all plugins.
                        upgradeXmlDoc = createNewUpgradeXml();
                        isNew = true;
                    }
                }
                else
                {
                    this.m_logger.LogComment(LOG_LEVEL, "UpgradeXml is not found. Create new XML.");
                    // There is no previous record, for example on first start, so every plugin
                    // counts as an upgrade target.
                    upgradeXmlDoc = createNewUpgradeXml();
                    isNew = true;
                }

                // The values are copied with ToList so the loop works on a snapshot. Reading
                // ExPluginDictionary may itself trigger the folder scan.
                foreach (CDtAccessInfoData accessInfoData in this.ExPluginDictionary.Values.ToList())
                {
                    try
                    {

                        this.m_logger.LogComment(LOG_LEVEL, "UpgradeCheck - Targe=[{0}]", accessInfoData.AccessInfoType);
                        IList<XmlNode> upgradeResult = null;

                        // With a fresh status file, isUpgradeTarget is skipped. Otherwise a plugin
                        // is upgraded unless an entry with the same name and version records a
                        // result other than NONE.
                        if (isNew || isUpgradeTarget(upgradeXmlDoc, accessInfoData.AccessInfoType, accessInfoData.VersionString))
                        {
                            // No options node is passed, so the plugin's Upgrade receives null.
                            upgradeResult = this.executeUpgrade(accessInfoData, null);
                        }
                        else
                        {
                            this.m_logger.LogComment(LOG_LEVEL, "{0} is already upgraded.", accessInfoData.AccessInfoType);
                            // Plugins already upgraded at this version produce no new status
                            // entry, and the stored entry is kept.
                            continue;
                        }

                        // A null result means the plugin does not implement upgrading. Nothing is
                        // recorded, so the plugin is checked again on the next start.
                        if (upgradeResult == null)
                        {
                            this.m_logger.LogComment(LOG_LEVEL, "[Upgrade is not supported. [{0}]", accessInfoData.AccessInfoType);
                            continue;
                        }
                        // addUpgradeResult returns the document it wrote into: the loaded one, or
                        // a new template when the list element is missing. A non-null
                        // upgradeResultDoc is what later triggers saving.
                        upgradeResultDoc = addUpgradeResult(upgradeXmlDoc, accessInfoData.AccessInfoType, accessInfoData.VersionString, upgradeResult);
                    }
                    catch (System.Exception ex)
                    {
                        // A failure in one plugin is logged and the loop moves on. No status entry
                        // is written for that plugin.
                        this.m_logger.LogComment(LOG_LEVEL, "Uupgrade failed. [{0}]", accessInfoData.AccessInfoType);
                        this.m_logger.LogErrorException(ex);
                    }
                }

                // The file is rewritten only when at least one plugin produced a result, so a
                // start with nothing to upgrade leaves the file untouched.
                if (upgradeResultDoc == null)
                {
                    this.m_logger.LogComment(LOG_LEVEL, "No exPlugin upgraded.");
                    return;
                }

                //Upgradeステータスの保存
                MemoryStream stream = null;
                XmlTextWriter writer = null;
                try
                {
                    stream = new MemoryStream();
                    // The document is serialised to memory as indented UTF-8, and the bytes are
                    // then handed to SaveXmlFile, which writes them to disk.
                    writer = new XmlTextWriter(stream, Encoding.UTF8);
                    writer.Formatting = System.Xml.Formatting.Indented;
                    upgradeResultDoc.Save(writer);
                    writer.Flush();

                    // Write failures of the three kinds caught below are only logged. The upgrades
                    // themselves have already run, and the next start will not see them recorded.
                    CDtCommonFunctions.SaveXmlFile(stream.ToArray(), UPGRADE_XML_PATH);
                }
                catch (IOException ex) //基底
                {
                    this.m_logger.LogComment(LOG_LEVEL, "UpgradeXml could not write.");
                    this.m_logger.LogErrorException(ex);
                }
                catch (UnauthorizedAccessException ex) //基底
                {
                    this.m_logger.LogComment(LOG_LEVEL, "UpgradeXml could not write.");
                    this.m_logger.LogErrorException(ex);
                }
                catch (System.Security.SecurityException ex)
                {
                    this.m_logger.LogComment(LOG_LEVEL, "UpgradeXml could not write.");
                    this.m_logger.LogErrorException(ex);
                }
                finally
                {
                    if (writer != null)
                    {
                        // Closing the XmlTextWriter also closes the MemoryStream beneath it. The
                        // stream reference is cleared so the following line does not close it a
                        // second time.
                        writer.Close();
                        stream = null;
                    }
                    if (stream != null) stream.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Any other failure ends the pass quietly, so Initialize and GetInstance still
                // complete.
                this.m_logger.LogComment(LOG_LEVEL, "It failed in ExPlugins Upgrade.");
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("upgradeExPlugin"));
            }
        }

        /// <summary>
        /// XmlからUpgradeを行う対象であるかどうかを判断します。
        /// </summary>
        /// <param name="i_upgradeXmlDoc"></param>
        /// <param name="i_targetAIAddinToken"></param>
        /// <param name="i_targetPluginVersion"></param>
        /// <returns></returns>
        static private bool isUpgradeTarget(XmlDocument i_upgradeXmlDoc, String i_targetAIAddinToken, String i_targetPluginVersion)
        {
            // All UpgradeStatus entries are scanned. A plugin may appear more than once only if
            // the file was edited by hand, because addUpgradeResult replaces older entries with
            // the same name.
            foreach (XmlNode statusNode in i_upgradeXmlDoc.SelectNodes("ExPluginUpgradeStatusList/UpgradeStatusList/UpgradeStatus"))
            {
                XmlNode pluginNode = statusNode.SelectSingleNode("Plugin");
                // The plugin name is compared case-insensitively, while the version must match
                // exactly.
                if (pluginNode != null
                    && String.Equals(i_targetAIAddinToken, pluginNode.InnerText, StringComparison.OrdinalIgnoreCase))
                {
                    XmlNode PluginVersionNode = statusNode.SelectSingleNode("PluginVersion");
                    if (PluginVersionNode != null && i_targetPluginVersion == PluginVersionNode.InnerText)
                    {
                        XmlNode ResultNode = statusNode.SelectSingleNode("Result");
                        // A skip requires a matching name and version whose Result is missing or
                        // is anything but NONE. Example: Plugin=X, PluginVersion=1.2, Result=NONE
                        // returns true and X is upgraded again, and the same entry with
                        // PluginVersion=1.1 also returns true for version 1.2.
                        if (ResultNode == null || !ResultNode.InnerText.Equals("NONE"))
                        {
                            //Resultが無いもしくはNONE以外の場合はUpgradeをしない。
                            return false;
                        }
                    }
                }
            }
            // There is no entry for this name and version, so the plugin is an upgrade target.
            return true;
        }

        /// <summary>
        /// Upgrade処理を行う
        /// </summary>
        /// <param name="i_accessInfoData"></param>
        /// <param name="i_optionsNode"></param>
        /// <returns></returns>
        private IList<XmlNode> executeUpgrade(CDtAccessInfoData i_accessInfoData, XmlNode i_optionsNode)
        {
            // CreateAccessInfo loads the plugin assembly and, when connector and handler types are
            // known, attaches a connection manager before Upgrade is called.
            CDtAccessInfoAdapter accessInfo = this.CreateAccessInfo(i_accessInfoData);
            this.m_logger.LogComment(LOG_LEVEL, "Execute Upgrade. Target=[{0}], OptionsNode=[{1}]", i_accessInfoData.AccessInfoType, i_optionsNode);

            // The options node is cast to IXPathNavigable. A null node stays null, and it is the
            // plugin that decides how to treat that.
            IList<XmlNode> upgradeResult = accessInfo.Upgrade((IXPathNavigable)i_optionsNode);

            // Each returned node's outer XML is logged on its own line, giving one log entry such
            // as "UpgradeResult[0] : <Result>...</Result>".
            if (upgradeResult != null)
            {
                StringBuilder stb = new StringBuilder();
                stb.AppendLine("Upgrade Finished.");
                for(int i=0; i < upgradeResult.Count; ++i)
                {
                    stb.AppendLine("UpgradeResult[" + i + "] : " + upgradeResult[i].OuterXml);
                }
                this.m_logger.LogComment(LOG_LEVEL, stb.ToString());
            }
            else
            {
                this.m_logger.LogComment(LOG_LEVEL, "UpgradeResult is null.");
            }
            // Null is returned unchanged. The caller reads it as "upgrade not supported".
            return upgradeResult;
        }

        /// <summary>
        /// 新しいUpgradeXmlのテンプレートを作成します。
        /// </summary>
        /// <returns></returns>
        private static XmlDocument createNewUpgradeXml()
        {
            XmlDocument retXml = new XmlDocument();
            // The template's Version attribute is built from the product version as
            // major.minor.revision with invariant digits. Major 3, minor 1, revision 0 give
            // "3.1.0".
            CIwProductInfo ecProduct = CIwAppEnvironment.GetProductInfo();
            String version = ecProduct.MajorVersion.ToString(CultureInfo.InvariantCulture) + "." + ecProduct.MinorVersion.ToString(CultureInfo.InvariantCulture) + "." + ecProduct.Revision.ToString(CultureInfo.InvariantCulture);
            String xmlStr = String.Format(CultureInfo.InvariantCulture, UPGRADE_XML_TEMPLATE, version);

            // LoadXml parses the filled template, so the returned document already contains an
            // empty UpgradeStatusList.
            retXml.LoadXml(xmlStr);
            return retXml;
        }

        /// <summary>
        /// UpgradeResultをXmlへ追加します。
        /// </summary>
        /// <param name="io_upgradeXml"></param>
        /// <param name="i_pluginName"></param>
        /// <param name="i_pluginVersion"></param>
        /// <param name="i_upgradeResult"></param>
        /// <returns></returns>
        static private XmlDocument addUpgradeResult(XmlDocument io_upgradeXml, String i_pluginName, String i_pluginVersion, IList<XmlNode> i_upgradeResult)
        {
            XmlNode ListNode = io_upgradeXml.SelectSingleNode("ExPluginUpgradeStatusList/UpgradeStatusList");
            XmlDocument retXml = null;

            // When the list element is missing or is not an element, a new template document is
            // used instead. Entries in the input document are then not carried over.
            if (ListNode == null || (ListNode.NodeType != XmlNodeType.Element))
            {
                retXml = createNewUpgradeXml();
                ListNode = retXml.SelectSingleNode("ExPluginUpgradeStatusList/UpgradeStatusList");
            }
            else
            {
                // The input document is reused. Older entries for the same plugin are removed so
                // that only the latest version's result remains.
                retXml = io_upgradeXml;
                //同名Pluginの古い情報は削除する
                foreach (XmlNode childNode in ListNode.ChildNodes)
                {
                    XmlNode pluginNode = childNode.SelectSingleNode("Plugin");
                    if (pluginNode != null && pluginNode.InnerText.Equals(i_pluginName))
                    {
                        ListNode.RemoveChild(childNode);
                    }
                }
            }
            //Xmlへ書き込み
            XmlElement upgradeStatusNode = retXml.CreateElement("UpgradeStatus");
            // The new entry is appended at the end of the list, with Plugin and PluginVersion
            // children followed by the result nodes.
            ListNode.AppendChild(upgradeStatusNode);

            XmlElement pluginNameNode = retXml.CreateElement("Plugin");
            pluginNameNode.InnerText = i_pluginName;
            XmlElement pluginVersionNode = retXml.CreateElement("PluginVersion");
            pluginVersionNode.InnerText = i_pluginVersion;
            upgradeStatusNode.AppendChild(pluginNameNode);
            upgradeStatusNode.AppendChild(pluginVersionNode);

            foreach (XmlNode resultNode in i_upgradeResult)
            {
                // The result nodes belong to another document and must be imported, with a deep
                // copy, before they can be appended; appending a foreign node directly throws.
                XmlNode inportedNode = retXml.ImportNode(resultNode, true);
                upgradeStatusNode.AppendChild(inportedNode);
            }
            // Callers must use the returned document, because it may not be the one passed in.
            return retXml;
        }

        /// <summary>
        /// CDtLibraryManagetのインスタンスを取得します。
        /// </summary>
        /// <returns>CDtLibraryManagetのインスタンス</returns>
        public static CDtLibraryManager GetInstance()
        {
            // On the first call the instance is constructed and then initialised. Every later call
            // returns the same object without running Initialize again.
            if (s_libraryManager == null)
            {
                s_libraryManager = new CDtLibraryManager();
                // Initialize runs only after the constructor has finished, so plugin scanning and
                // upgrading see a fully set-up logger and paths.
                s_libraryManager.Initialize();
            }
            return s_libraryManager;
        }

        /// <summary>
        /// ライブラリ拡張プラグイン群の一覧を取得します。
        /// </summary>
        /// <returns>
        /// ライブラリ拡張プラグイン群の一覧
        /// </returns>
        /// <exception cref="CDtPlugInNotFoundException">
        /// 拡張プラグインが存在しない/認識できない場合は発行されます。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// 拡張プラグインのxmlが読み込めなかった場合に発行されます。
        /// </exception>
        /// <excepion cref="CDtArgumentException">
        /// 引数が不正である場合は発生します。
        /// </excepion>
        /// <api id="DLM-01">
        /// ライブラリ拡張プラグイン群の一覧を取得する。
        /// </api>
        [CDtApiId("DLM", "01")]
        public IList<CDtAccessInfoData> GetAccessInfoDataList()
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("GetAccessInfoDataList"));
            try
            {
                // Passing false leaves out plugins whose folder name ends in "convert", which are
                // treated as hidden.
                return getAccessInfoDataList(false);
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("GetAccessInfoDataList"));
            }
        }

        /// <summary>
        /// ライブラリ拡張プラグイン群の一覧を取得します。
        ///  SampleLibraryプラグインも含む
        /// </summary>
        /// <returns>
        /// ライブラリ拡張プラグイン群の一覧
        /// </returns>
        /// <exception cref="CDtPlugInLoadException">
        /// 使用するプラグインのロード処理に失敗した場合に発行されます。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// 使用するプラグインのxmlが読み込めなかった場合に発行されます。
        /// </exception>
        /// <exception cref="CDtArgumentException">
        /// 引数が不正である場合は発生します。
        /// </exception>
        public IList<CDtAccessInfoData> GetAccessInfoDataAllList()
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("GetAccessInfoDataAllList"));
            try
            {
                // Passing true includes the hidden plugins whose folder ends in "convert", for
                // example when a library shortcut is registered.
                return getAccessInfoDataList(true);

            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("GetAccessInfoDataAllList"));
            }
        }

        /// <summary>
        /// プラグインからライブラリ作成時に必要な情報を取得する
        /// </summary>
        /// <param name="i_pluginName">プラグイン名</param>
        /// <param name="i_isExtension">拡張プラグイン</param>
        /// <param name="i_isRecycleBin">リサイクルビンプラグイン</param>
        /// <returns>アクセス情報</returns>
        public CDtAccessInfoData GetLibraryModeData(String i_pluginName, bool i_isExtension, bool i_isRecycleBin)
        {
            try
            {
                CDtAccessInfoData data = new CDtAccessInfoData();

                // Two flags choose one of four XML files in each plugin's Neutral folder.
                // Extension plus recycle bin selects ExtensionRecycleBinPlugin.xml.
                if (i_isExtension)
                {
                    if (i_isRecycleBin)
                    {
                        data = this.getPluginLibraryModeData(i_pluginName, EXTENSION_RECYCLE_BIN_PLUGIN_XML_FILENAME);
                    }
                    else
                    {
                        data = this.getPluginLibraryModeData(i_pluginName, EXTENSION_PLUGIN_XML_FILENAME);
                    }
                }
                else
                {
                    if (i_isRecycleBin)
                    {
                        data = this.getPluginLibraryModeData(i_pluginName, RECYCLE_BIN_PLUGIN_XML_FILENAME);
                    }
                    else
                    {
                        // Neither flag is set, so the regular Plugin.xml is read.
                        data = this.getPluginLibraryModeData(i_pluginName, "Plugin.xml");
                    }
                }
                // When no folder matched, this is an empty CDtAccessInfoData rather than null.
                return data;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("GetLibraryModeData"));
            }
        }

        /// <summary>
        /// ライブラリ拡張プラグイン群の一覧を取得します。
        /// </summary>
        /// <param name="i_containsHiddenPlugin">Hiddenプラグインを含むかどうか</param>
        /// <returns>
        /// ライブラリ拡張プラグイン群の一覧
        /// </returns>
        /// <exception cref="CDtPlugInNotFoundException">
        /// 拡張プラグインが存在しない/認識できない場合は発行されます。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// 拡張プラグインのxmlが読み込めなかった場合に発行されます。
        /// </exception>
        private IList<CDtAccessInfoData> getAccessInfoDataList(bool i_containsHiddenPlugin)
        {
            try
            {
                // The list starts empty. A missing plugin root returns it as is, without scanning
                // extension plugins either.
                IList<CDtAccessInfoData> retList = new List<CDtAccessInfoData>();
                //各プラグインフォルダ下からプラグイン情報を取得
                DirectoryInfo rootDir = new DirectoryInfo(m_currentPluginXmlRootPath);
                // This early return also skips getExPluginAccessInfoDataList, so
                // m_exPluginDictionary is not refreshed in that case.
                if (!rootDir.Exists) return retList;

                // Supported versions are the major prefixes such as "3.", each ending in a dot and
                // sorted in descending order.
                DirectoryInfo[] dirInfos = rootDir.GetDirectories();
                IList<String> supportVersions = getSupportPluginVersions();

                foreach (DirectoryInfo dirInfo in dirInfos)
                {
                    //Sampleライブラリフォルダ以外を対象
                    if (!dirInfo.FullName.EndsWith(Path.DirectorySeparatorChar + "sample", StringComparison.OrdinalIgnoreCase))
                    {
                        CDtAccessInfoData accessInfoData = null;
                        //Plugin.xml取得
                        String xmlFilePath = getPluginXmlPath(dirInfo.FullName);
                        // Icon paths in Plugin.xml are resolved against the plugin's neutral
                        // subfolder.
                        String iconFolderPath = Path.Combine(dirInfo.FullName, "neutral");
                        // An empty path means the folder has no Neutral\Plugin.xml and is not a
                        // plugin folder, so it is skipped.
                        if (!String.IsNullOrEmpty(xmlFilePath))
                        {
                            // A parse or validation failure returns a CDtErrorAccessInfoData
                            // instead of throwing, so one broken plugin does not stop the listing.
                            accessInfoData = GetAccessInfoData(xmlFilePath, iconFolderPath);
                        }
                        //IWDT用
                        if (accessInfoData != null && IsSupportedVersion(accessInfoData.VersionString, supportVersions))
                        {
                            //LibraryMode == HiddenFileModeは列挙対象外とする。
                            if (dirInfo.FullName.EndsWith(Path.DirectorySeparatorChar + "convert", StringComparison.OrdinalIgnoreCase))
                            {
                                // A plugin in a folder ending in "convert" is returned only when
                                // hidden plugins were requested.
                                if (i_containsHiddenPlugin)
                                    retList.Add(accessInfoData);
                            }
                            else
                            {
                                // Regular plugins are listed in the order the directories were
                                // returned, and the order is not sorted here.
                                retList.Add(accessInfoData);
                            }
                        }
                    }
                }
                //拡張プラグイン
                foreach (CDtAccessInfoData accessInfoData in this.getExPluginAccessInfoDataList())
                {
                    // Extension plugins are appended after the regular ones. Fetching them also
                    // replaces m_exPluginDictionary with this scan's result.
                    retList.Add(accessInfoData);
                }

                // The whole list is logged through the GetString helper as "[Count=n]{...}".
                this.m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", GetString(retList));
                return retList;
            }
            catch (System.Exception ex)
            {
                // The exception is logged and rethrown unchanged, for example an IO error while
                // listing directories.
                this.m_logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ライブラリ拡張プラグイン群の一覧を取得します。
        /// </summary>
        /// <returns>
        /// ライブラリ拡張プラグイン群の一覧
        /// </returns>
        /// <exception cref="CDtPlugInNotFoundException">
        /// 拡張プラグインが存在しない/認識できない場合は発行されます。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// 拡張プラグインのxmlが読み込めなかった場合に発行されます。
        /// </exception>
        private IList<CDtAccessInfoData> getExPluginAccessInfoDataList()
        {
            // The versions arrive newest first, and that order decides which copy of a plugin wins
            // below.
            IList<String> supportVersions = getSupportPluginVersions();
            Dictionary<String, CDtAccessInfoData> retList = new Dictionary<string, CDtAccessInfoData>();

            foreach (String version in supportVersions)
            {
                // Each major prefix gets "0" appended before the plugin folder for that version is
                // looked up. "3." becomes "3.0".
                String versionFolderPath = CIwAppEnvironment.GetAppDataPluginPath(AppDataType.Common, version + "0");

                // A version without an existing plugin folder is skipped.
                if (Directory.Exists(versionFolderPath))
                {
                    DirectoryInfo versionFolder = new DirectoryInfo(versionFolderPath);

                    // Every subfolder under the version folder is treated as a candidate extension
                    // plugin.
                    foreach (DirectoryInfo dirInfo in versionFolder.GetDirectories()) //拡張プラグインのあるフォルダ下を探索する
                    {
                        CDtAccessInfoData accessInfoData = null;
                        //Plugin.xml取得
                        String xmlFilePath = getExtPluginXmlPath(dirInfo.FullName);
                        // Folders without Neutral\Plugin.xml are skipped.
                        if (!String.IsNullOrEmpty(xmlFilePath))
                        {
                            String iconFolderPath = Path.Combine(dirInfo.FullName, "neutral");
                            accessInfoData = GetAccessInfoData(xmlFilePath, iconFolderPath);
                        }
                        //IWDT用
                        if (accessInfoData != null && IsSupportedVersion(accessInfoData.VersionString, supportVersions))
                        {
                            //同名Pluginの古い情報は追加しない
                            if (!retList.ContainsKey(accessInfoData.AccessInfoType))
                            {
                                // Because major versions are visited newest first, the first
                                // plugin found for a type is kept. Example: type T under both 3.0
                                // and 2.0 keeps the 3.0 copy, and the 2.0 copy is ignored.
                                retList.Add(accessInfoData.AccessInfoType, accessInfoData);
                            }
                        }
                    }
                }
            }

            // The cache behind ExPluginDictionary is replaced on every call, not merged.
            this.m_exPluginDictionary = retList;

            // The list is returned in dictionary order, so callers do not get a defined order.
            return retList.Values.ToList();
        }

        /// <summary>
        /// プラグインからライブラリ作成時に必要な情報を取得する
        /// </summary>
        /// <param name="i_pluginName">プラグイン名</param>
        /// <param name="i_xmlFilePath">プラグインxmlファイル名</param>
        /// <returns>アクセス情報</returns>
        public CDtAccessInfoData getPluginLibraryModeData(String i_pluginName, String i_xmlFilePath)
        {
            try
            {
                // A local log-start entry is written. The finally block below pairs it with a
                // local end entry.
                this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("getPluginLibraryModeData"));
                // This empty object is what the method returns when no plugin matches.
                CDtAccessInfoData retList = new CDtAccessInfoData();
                //各プラグインフォルダ下からプラグイン情報を取得
                DirectoryInfo rootDir = new DirectoryInfo(m_currentPluginXmlRootPath);
                // When the plugin root folder is missing, the empty result is returned.
                if (!rootDir.Exists) return retList;

                DirectoryInfo[] dirInfos = rootDir.GetDirectories();
                // Found files still have to report a supported major version to count.
                IList<String> supportVersions = getSupportPluginVersions();

                foreach (DirectoryInfo dirInfo in dirInfos)
                {
                    if (!String.IsNullOrEmpty(i_pluginName))
                    {
                        // A name filter keeps only the folder whose full path ends with a
                        // separator and the name, compared case-insensitively. With name "smb", a
                        // folder ...\Plugin\SMB matches and ...\Plugin\xsmb does not.
                        if (!dirInfo.FullName.EndsWith(Path.DirectorySeparatorChar + i_pluginName, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                    }

                    CDtAccessInfoData accessInfoData = new CDtAccessInfoData();
                    // The XML file is looked for under the plugin's Neutral folder, using the file
                    // name given by the caller.
                    String xmlFilePath = Path.Combine(dirInfo.FullName, "Neutral");
                    xmlFilePath = Path.Combine(xmlFilePath, i_xmlFilePath);
                    FileInfo xmlFile = new FileInfo(xmlFilePath);
                    // Folders without this particular XML are logged and skipped, which is normal
                    // for plugins that do not support that mode.
                    if (!xmlFile.Exists)
                    {
                        this.m_logger.LogComment(LOG_LEVEL, "{0} not found at:" + xmlFile.FullName, i_xmlFilePath);
                        continue;
                    }

                    String iconFolderPath = Path.Combine(dirInfo.FullName, "neutral");
                    // xmlFilePath is always non-empty here because it was just built with
                    // Path.Combine.
                    if (!String.IsNullOrEmpty(xmlFilePath))
                    {
                        // A broken file yields a CDtErrorAccessInfoData, and it is still tested by
                        // IsSupportedVersion below.
                        accessInfoData = GetAccessInfoData(xmlFilePath, iconFolderPath);
                    }
                    //IWDT用
                    if (accessInfoData != null && IsSupportedVersion(accessInfoData.VersionString, supportVersions))
                    {
                        // Only a named search returns a match, and it stops at the first supported
                        // file. Without a name the loop just parses every file and the empty
                        // result is returned.
                        if (!String.IsNullOrEmpty(i_pluginName))
                        {
                            retList = accessInfoData;
                            break;
                        }
                    }
                }
                return retList;
            }
            catch (System.Exception ex)
            {
                // The exception is logged here and rethrown; the finally block still logs the end.
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // The end entry is logged on both the normal and the exception path.
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("getPluginLibraryModeData"));
            }
        }

        /// <summary>
        /// 対応ライブラリかどうかを判定します
        /// </summary>
        /// <param name="versionString"></param>
        /// <param name="supportVersions"></param>
        /// <returns>判定結果</returns>
        private static bool IsSupportedVersion(String versionString, IList<String> supportVersions)
        {
            bool retIsSupported = false; ;
            // A plugin without a version attribute is never supported.
            if (versionString == null) return retIsSupported;
            foreach (String supportVersion in supportVersions)
            {
                if (versionString.StartsWith(supportVersion, StringComparison.OrdinalIgnoreCase))
                {
                    retIsSupported = true;
                    // The first matching prefix is enough. The loop stops there and true is
                    // returned.
                    break;
                }
            }
            return retIsSupported;
        }

        /// <summary>
        /// 現在のEcViewerのメジャーバージョンの拡張プラグインかどうかを見て、拡張プラグインであれば、そのメジャーバージョンのものかどうか、通常プラグインであればそのままtrueを返します。
        /// </summary>
        /// <param name="i_accessInfoAddinToken"></param>
        /// <param name="i_versionString"></param>
        /// <returns></returns>
        private bool isCurrentVersionExPlugin(String i_accessInfoAddinToken, String i_versionString)
        {
            bool retIsSupported = false;
            CDtAccessInfoData exAccessInfoData = null;
            // Only types known as extension plugins are checked against a major version, and all
            // other types pass.
            if (this.ExPluginDictionary.TryGetValue(i_accessInfoAddinToken, out exAccessInfoData))
            {
                String targetEcViewerMajorVersion = exAccessInfoData.VersionString.Split('.')[0];

                if (i_versionString.StartsWith(targetEcViewerMajorVersion, StringComparison.Ordinal))
                {
                    retIsSupported = true;
                }
            }
            else
            {
                // A type not in the extension dictionary is treated as a regular plugin and
                // accepted.
                retIsSupported = true;
            }
            return retIsSupported;
        }

        /// <summary>
        /// プラグインxmlから、アクセスインフォ情報を取得する
        /// </summary>
        /// <param name="i_xmlPath"></param>
        /// <param name="i_iconDirPath"></param>
        /// <returns></returns>
        internal CDtAccessInfoData GetAccessInfoData(String i_xmlPath, String i_iconDirPath)
        {
            // The log entry includes both paths, which shows which plugin folder a later error
            // belongs to.
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("GetAccessInfoData"),
                "i_xmlPath=[{0}], i_iconDirPath=[{1}]", i_xmlPath, i_iconDirPath);
            try
            {
                CDtAccessInfoData retAccessInfo = null;
                String displayNameGlossaryId = null;
                bool canConnect = false;
                String maxCreateCountString = null;
                String displayOrderString = null;
                String descriptionGlossaryId = null;
                String versionString = null;
                Dictionary<String, String> iconMap = null;
                String glFileName = null;
                int libraryMode = 0;
                bool recycleBinUsed = false;
                bool hasCanConnect = false;

                // The whole file is read as a stream. Elements are recognised by local name,
                // case-insensitively, wherever they are nested.
                using (XmlTextReader reader = new XmlTextReader(i_xmlPath))
                {
                    // With a null resolver, external DTDs and entities referenced by the file are
                    // not loaded.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        // Only start elements matter. Text, whitespace and end tags are skipped.
                        if (reader.NodeType != XmlNodeType.Element) continue;

                        if (reader.LocalName.Equals("Plugin", StringComparison.OrdinalIgnoreCase))
                        {
                            // The Plugin element creates the result and supplies the version
                            // attribute. A later Plugin element would start over with a new
                            // object.
                            retAccessInfo = new CDtAccessInfoData();
                            versionString = reader.GetAttribute("version");
                        }
                        else if (reader.LocalName.Equals("DisplayName", StringComparison.OrdinalIgnoreCase))
                        {
                            // ReadString consumes the element's text, for example the display-name
                            // glossary ID.
                            displayNameGlossaryId = reader.ReadString();
                        }
                        else if (reader.LocalName.Equals("CanConnect", StringComparison.OrdinalIgnoreCase))
                        {
                            // Only "true", in any case, gives true. hasCanConnect records that the
                            // element exists, because false is also a valid value.
                            canConnect = "true".Equals(reader.ReadString(), StringComparison.OrdinalIgnoreCase);
                            hasCanConnect = true;
                        }
                        else if (reader.LocalName.Equals("Icon", StringComparison.OrdinalIgnoreCase))
                        {
                            // An Icon before any Plugin element is rejected. The exception is
                            // turned into an error result by the catch below.
                            if (retAccessInfo == null)
                            {
                                throw CDtDMSException.NewInstance("plugin.xml was invalid format.");
                            }

                            if (iconMap == null)
                            {
                                iconMap = new Dictionary<String, String>();
                            }
                            // The icon path is combined with the neutral folder and '/' is changed
                            // to the platform separator. "img/off.png" becomes
                            // "<dir>\neutral\img\off.png" on Windows.
                            String iconKey = reader.GetAttribute("key");
                            String iconPath = reader.ReadString();
                            String iconPathName = Path.Combine(i_iconDirPath, iconPath).Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                            // If a key appears twice, the first entry is kept.
                            if (!iconMap.ContainsKey(iconKey)) iconMap.Add(iconKey, iconPathName);

                        }
                        else if (reader.LocalName.Equals("MaxLibraryRegistCount", StringComparison.OrdinalIgnoreCase))
                        {
                            // The count text is kept as a string. getMaxCreateCount parses it
                            // later and falls back to 100.
                            maxCreateCountString = reader.ReadString();
                        }
                        else if (reader.LocalName.Equals("DisplayOrder", StringComparison.OrdinalIgnoreCase))
                        {
                            // The order text is parsed by getDisplayOrder. Text that is not a
                            // number becomes Int32.MaxValue.
                            displayOrderString = reader.ReadString();
                        }
                        else if (reader.LocalName.Equals("Description", StringComparison.OrdinalIgnoreCase))
                        {
                            // The text is a glossary ID, resolved into display text later.
                            descriptionGlossaryId = reader.ReadString();
                        }
                        else if (reader.LocalName.Equals("AccessInfo", StringComparison.OrdinalIgnoreCase))
                        {
                            // Assembly and type of the access-info class are taken from
                            // attributes. Both are required by the check below.
                            retAccessInfo.AccessInfoAssemblyFile = reader.GetAttribute("assemblyFile");
                            retAccessInfo.AccessInfoType = reader.GetAttribute("Type");
                        }
                        else if (reader.LocalName.Equals("ProtoclolHandler", StringComparison.OrdinalIgnoreCase))
                        {
                            // The attribute names follow the element's spelling "ProtoclolHandler"
                            // exactly as written in the XML.
                            retAccessInfo.ProtoclolHandlerAssemblyFile = reader.GetAttribute("assemblyFile");
                            retAccessInfo.ProtoclolHandlerType = reader.GetAttribute("Type");
                        }
                        else if (reader.LocalName.Equals("Connector", StringComparison.OrdinalIgnoreCase))
                        {
                            retAccessInfo.ConnectorAssemblyFile = reader.GetAttribute("assemblyFile");
                            retAccessInfo.ConnectorType = reader.GetAttribute("Type");
                        }
                        else if (reader.LocalName.Equals("Glossary", StringComparison.OrdinalIgnoreCase))
                        {
                            // The glossary file name is optional. Without it, display name and
                            // description stay as their raw IDs.
                            glFileName = reader.ReadString();
                        }
                        else if (reader.LocalName.Equals("LibraryMode", StringComparison.OrdinalIgnoreCase))
                        {
                            // LibraryMode is parsed strictly. Text that is not numeric throws and
                            // makes the whole file an error result.
                            libraryMode = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                        }
                        else if (reader.LocalName.Equals("RecycleBinUsed", StringComparison.OrdinalIgnoreCase))
                        {
                            // The value is compared with Boolean.TrueString ("True"), ignoring
                            // case.
                            recycleBinUsed = Boolean.TrueString.Equals(reader.ReadString(), StringComparison.OrdinalIgnoreCase);
                        }
                    }
                }

                // Each listed element or attribute is required. Glossary, LibraryMode and
                // RecycleBinUsed are optional and default to null, 0 and false.
                if (retAccessInfo == null || displayNameGlossaryId == null
                    || iconMap == null || maxCreateCountString == null
                    || displayOrderString == null || descriptionGlossaryId == null || !hasCanConnect
                    || retAccessInfo.AccessInfoAssemblyFile == null || retAccessInfo.AccessInfoType == null
                    || retAccessInfo.ProtoclolHandlerAssemblyFile == null || retAccessInfo.ProtoclolHandlerType == null
                    || retAccessInfo.ConnectorAssemblyFile == null || retAccessInfo.ConnectorType == null
                    )
                {
                    throw CDtDMSException.NewInstance("plugin.xml was invalid format.");
                }

                // The default-comparer dictionary needs the exact key "off". An icon keyed "Off"
                // does not satisfy this check.
                if (!iconMap.ContainsKey("off"))
                {
                    throw CDtDMSException.NewInstance("IconGroup[\"off\"] was not found.");
                }

                // The off icon must exist on disk as well, not just be declared.
                if (!File.Exists(iconMap["off"]))
                {
                    throw CDtDMSException.NewInstance("IconGroup[\"off\"](" + iconMap["off"] + ") was not found.");
                }

                retAccessInfo.DisplayNameGlossaryId = displayNameGlossaryId;
                // The display name is resolved through the plugin's glossary, cached under the
                // AccessInfoType. The same cache later serves getAccessinfoDisplayName when
                // Cabinets.xml is read.
                retAccessInfo.DisplayName = getResourceValue(retAccessInfo.AccessInfoType, displayNameGlossaryId, glFileName);
                retAccessInfo.VersionString = versionString;
                retAccessInfo.CanConnect = canConnect;
                retAccessInfo.IconGroup = iconMap;
                // Missing text cannot reach this point. Text that is not numeric gives the default
                // of 100.
                retAccessInfo.MaxCreateCount = getMaxCreateCount(maxCreateCountString);
                retAccessInfo.DisplayOrder = getDisplayOrder(displayOrderString); ;
                retAccessInfo.Description = getResourceValue(retAccessInfo.AccessInfoType, descriptionGlossaryId, glFileName);
                retAccessInfo.LibraryMode = libraryMode;
                retAccessInfo.RecycleBinUsed = recycleBinUsed;
                // The XML path and the icon folder are passed on so that further icon groups from
                // the same plugin definition can be filled in.
                retAccessInfo.SetIconGroupExFromXml(i_xmlPath, i_iconDirPath);

                this.m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", retAccessInfo);
                return retAccessInfo;
            }
            catch (System.Exception ex)
            {
                // Every failure, including the validation above, is logged and turned into a
                // CDtErrorAccessInfoData. Callers such as CreateSampleLibrary test for that type
                // instead of catching.
                this.m_logger.LogErrorException(ex);

                return new CDtErrorAccessInfoData();
            }
            finally
            {
                // The end log repeats both paths, so paired start and end entries can be matched.
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("GetAccessInfoData"),
                    "i_xmlPath=[{0}], i_iconDirPath=[{1}]", i_xmlPath, i_iconDirPath);
            }
        }

        /// <summary>
        /// ライブラリ拡張プラグインの表示名を取得する
        /// </summary>
        /// <param name="i_resourceMapKey"></param>
        /// <param name="i_glossaryId"></param>
        /// <param name="i_glFileName"></param>
        /// <returns></returns>
        private string getResourceValue(String i_resourceMapKey, String i_glossaryId, String i_glFileName)
        {
            // Without a glossary file, the ID itself is returned as the display text.
            if (String.IsNullOrEmpty(i_glFileName)) { return i_glossaryId; }

            String mapKey = i_resourceMapKey;
            ResourceDictionary dict = null;
            // Dictionaries are cached by the resource map key, which is the AccessInfoType, not by
            // file name. The first glossary loaded for a type serves every later lookup for that
            // type.
            if (!m_glossaryResourceCache.TryGetValue(mapKey, out dict))
            {
                dict = new ResourceDictionary();
                // The glossary file is merged into a new ResourceDictionary, so lookups search its
                // merged dictionaries.
                CDtGlossaryHelper.AddGlossaryResource(dict.MergedDictionaries, i_glFileName);
                m_glossaryResourceCache.Add(mapKey, dict);
            }

            // ResourceDictionary returns null for an unknown key. The ID is then returned instead
            // of failing, so a missing entry shows the raw ID.
            if (dict[i_glossaryId] == null)
            {
                //データ不正発生時に備えてエラーにはしない
                return i_glossaryId;
            }
            else
            {
                // An entry that is not a string gives null through the as-cast.
                return dict[i_glossaryId] as String;
            }
        }

        /// <summary>
        /// The cache is shared by getResourceValue, keyed by type, and by
        /// GetResourceValueForLibraryManager and getAccessinfoDisplayName, which use fixed keys. It
        /// is never cleared during the instance's lifetime.
        /// </summary>
        private Dictionary<String, ResourceDictionary> m_glossaryResourceCache = new Dictionary<String, ResourceDictionary>();

        /// <summary>
        /// LibraryManager向けグロサリ表示名を取得する。
        /// </summary>
        /// <param name="i_key"></param>
        /// <returns></returns>
        internal string GetResourceValueForLibraryManager(String i_key)
        {
            // An empty or null key returns an empty string without loading anything.
            String retValue = String.Empty;

            ResourceDictionary dict = null;
            if (!String.IsNullOrEmpty(i_key))
            {
                // The LibraryManager glossary is loaded once and cached under the fixed caption
                // key.
                if (!m_glossaryResourceCache.TryGetValue(CAPTION_KEY_BROWSER_APPNAME_FORLIB, out dict))
                {
                    dict = new ResourceDictionary();
                    CDtGlossaryHelper.AddGlossaryResource(dict.MergedDictionaries, LIBRARYMANAGER_GLOSSARY_FILENAME);
                    m_glossaryResourceCache.Add(CAPTION_KEY_BROWSER_APPNAME_FORLIB, dict);
                }
                // The value for CAPTION_KEY_BROWSER_APPNAME_FORLIB is returned. The as-cast yields
                // null if the entry is missing or not a string.
                retValue = dict[CAPTION_KEY_BROWSER_APPNAME_FORLIB] as String;
            }
            return retValue;
        }

        /// <summary>
        /// ライブラリ拡張プラグインの表示順を取得する
        /// </summary>
        /// <param name="displayOrderString"></param>
        /// <returns></returns>
        static private int getDisplayOrder(String displayOrderString)
        {
            int result;
            // Parsing uses invariant integer rules. "5" gives 5, and null or "abc" fall through to
            // the default.
            if (Int32.TryParse(displayOrderString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result))
            {
                return result;
            }

            // Unparsable input gives Int32.MaxValue.
            return Int32.MaxValue;
        }

        /// <summary>
        /// サポートしているプラグインバージョン
        /// </summary>
        /// <returns></returns>
        private IList<String> getSupportPluginVersions()
        {
            List<String> supportVersions = new List<String>();
            // The supported versions come from the application environment as full version
            // strings.
            String[] pluginVesions = CIwAppEnvironment.GetSupportedPluginVersions();
            // If none are available, only major version 1 is supported, given as the prefix "1.".
            if (pluginVesions == null)
            {
                m_logger.LogComment(LOG_LEVEL, "Not Loaded. support pulugin Versions.");
                supportVersions.Add("1.");
                return supportVersions;
            }
            foreach (String versionString in pluginVesions)
            {
                String pattern = "^[0-9]+[.][0-9]+[.][0-9]+[.][0-9]+$";
                Match matchResult = Regex.Match(versionString, pattern);

                if (matchResult.Success)
                {
                    String[] versionArray = versionString.Split(new String[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    String supportVersionString = String.Format(CultureInfo.InvariantCulture, "{0}.", versionArray[0]);
                    // Duplicates are kept. Two 3.x entries add "3." twice, and
                    // getExPluginAccessInfoDataList then scans that folder twice while its key
                    // check keeps one plugin per type.
                    supportVersions.Add(supportVersionString);
                }
            }
            // 降順に並び直す
            supportVersions.Sort(delegate(String x, String y)
            {
                // The sort is descending but ordinal on strings, so "9." sorts ahead of "10.".
                return String.Compare(y, x, StringComparison.OrdinalIgnoreCase);
            });

            return supportVersions;
        }

        /// <summary>
        /// プラグインルートフォルダのパスからxmlのパスを取得する
        /// </summary>
        /// <param name="pluginRootDirPath"></param>
        /// <returns></returns>
        protected virtual String getPluginXmlPath(String pluginRootDirPath)
        {
            // Empty input gives an empty string, which callers read as "no plugin here".
            if (String.IsNullOrEmpty(pluginRootDirPath))
            {
                return String.Empty;
            }
            String xmlFileName = "Plugin.xml";
            // The descriptor is always <root>\Neutral\Plugin.xml.
            FileInfo xmlFile = new FileInfo(Path.Combine(Path.Combine(pluginRootDirPath, "Neutral"), xmlFileName));
            if (!xmlFile.Exists)
            {
                //Xmlが無いフォルダは、プラグインフォルダではない(sampleなどがある)
                m_logger.LogComment(LOG_LEVEL, "plugin.xml not found at:" + xmlFile.FullName);
                // A folder without the descriptor is not a plugin folder. The empty result makes
                // callers skip it.
                return String.Empty;
            }
            // The full path is returned for GetAccessInfoData to parse.
            return xmlFile.FullName;
        }

        /// <summary>
        /// 拡張プラグインプラグインルートフォルダのパスからxmlのパスを取得する
        /// </summary>
        /// <param name="pluginRootDirPath"></param>
        /// <returns></returns>
        protected virtual String getExtPluginXmlPath(String pluginRootDirPath)
        {
            // This mirrors getPluginXmlPath for extension-plugin folders. Being virtual, it lets a
            // subclass point to another file.
            if (String.IsNullOrEmpty(pluginRootDirPath))
            {
                return String.Empty;
            }
            String xmlFileName = "Plugin.xml";
            FileInfo xmlFile = new FileInfo(Path.Combine(Path.Combine(pluginRootDirPath, "Neutral"), xmlFileName));
            if (!xmlFile.Exists)
            {
                //Xmlが無いフォルダは、プラグインフォルダではない(sampleなどがある)
                m_logger.LogComment(LOG_LEVEL, "plugin.xml not found at:" + xmlFile.FullName);
                // An empty string means the extension folder is skipped.
                return String.Empty;
            }
            return xmlFile.FullName;
        }

        /// <summary>
        /// 最大作成ライブラリ数を取得する
        /// </summary>
        /// <param name="maxLibraryRegistCountString"></param>
        /// <returns></returns>
        private static int getMaxCreateCount(string maxLibraryRegistCountString)
        {
            int result;
            // The default of 100 is used when the text does not parse.
            int MAX_LIBRARY_RESIST_COUNT = 100;
            // Any integer is accepted as is. "20" gives 20 and "-1" gives -1, while null or ""
            // give 100.
            if (Int32.TryParse(maxLibraryRegistCountString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result))
            {
                return result;
            }
            return MAX_LIBRARY_RESIST_COUNT;
        }

        /// <summary>
        /// 直接指定したパスからLibraryDataを作成し返却する。
        /// </summary>
        /// <param name="i_path">ライブラリのパス</param>
        /// <returns>指定したパスのライブラリ</returns>
        /// <exception cref="CDtLibraryNotFoundException">
        /// パスや変換されたパスからXMLのライブラリ設定にマッチするライブラリが
        /// 見つからなかった場合に発生します。
        /// </exception>
        /// <exception cref="CDtBrowserNotFoundException">
        /// ブラウザが存在しない場合にルートパスの解決時に発生します。
        /// </exception>
        /// <exception cref="CDtInvalidHostException">
        /// 指定ライブラリコンピュータのホスト名が取得できない場合に発生します。
        /// </exception>      
        /// <exception cref="CDtRootPathParseException">
        /// LibraryManager.iwrのルートパス解析に失敗した場合に発生します。
        /// 原因となる例外はCDtLibraryNotFoundException, CDtBrowserNotFoundException, CDtInvalidHostExceptionになります。
        /// </exception>
        /// <exception cref="CDtFileNotFoundException">
        /// LibraryManager.iwrが見つからない場合に発生します（iwrファイル解析時）。
        /// </exception>
        /// <api id="DLM-02">
        /// ライブラリインスタンスを取得します。
        /// </api>
        [CDtApiId("DLM", "02")]
        public CDtLibraryData GetLibrary(String i_path)
        {
            // The path is logged on entry and again in the finally block on exit.
            m_logger.LogFunctionStart(CIwLogger.GetMethodName("GetLibrary"), "i_path=[{0}]", i_path);
            try
            {
                // The lookup, including plugin host resolution, runs under the static lock, so it
                // is serialised with registry writes.
                lock (lockObj)
                {
                    // The result can be null only if the conversion path returns null, because
                    // getLibraryCore throws when nothing matches.
                    CDtLibraryData retLibraryData = getLibraryCore(i_path);
                    m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", retLibraryData);
                    return retLibraryData;
                }
            }
            finally
            {
                m_logger.LogFunctionEnd(CIwLogger.GetMethodName("GetLibrary"), "i_path=[{0}]", i_path);
            }
        }

        /// <summary>
        /// 指定したパスからCabinets.xmlのライブラリ設定にマッチするライブラリを返却する。
        /// 指定したパスはオリジナルで解決し、変換して解決することも試みる。
        /// ただし、どちらの方法でも解決できない場合のスローモードで実行するアクセスインフォで
        /// 変換を試みた際に、ホスト解決タイムアウト中にパス解決に失敗してしまうと、
        /// アクセスインフォのスローモード呼び出しに時間がかかってしまう点に注意。
        /// </summary>
        /// <param name="path">ライブラリのパス</param>
        /// <returns>指定したパスのライブラリ</returns>
        /// <exception cref="CDtLibraryNotFoundException">
        /// パスや変換されたパスからXMLのライブラリ設定にマッチするライブラリが
        /// 見つからなかった場合に発生します。
        /// アクセスインフォでの変換時にタイムアウトが発生した場合は、このエラーになることにも注意。
        /// </exception>
        /// <exception cref="CDtBrowserNotFoundException">
        /// ブラウザが存在しない場合にルートパスの解決時に発生します。
        /// </exception>
        /// <exception cref="CDtInvalidHostException">
        /// 指定ライブラリコンピュータのホスト名が取得できない場合に発生します。
        /// </exception>      
        /// <exception cref="CDtRootPathParseException">
        /// LibraryManager.iwrのルートパス解析に失敗した場合に発生します。
        /// 原因となる例外はCDtLibraryNotFoundException, CDtBrowserNotFoundException, CDtInvalidHostExceptionになります。
        /// </exception>
        /// <exception cref="CDtFileNotFoundException">
        /// LibraryManager.iwrが見つからない場合に発生します（iwrファイル解析時）。
        /// </exception>
        private CDtLibraryData getLibraryCore(String path)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("getLibraryCore"), "path=[{0}]", path);
            try
            {
                // Null is an argument error, while blank input below is reported as "library not
                // found" with code 0.
                if (path == null) throw CDtArgumentException.NewInstance("Argument 'path' is illegal. path=[" + path + "]");
                // The trimmed length only decides validity, and the original untrimmed path is
                // used for matching.
                if (path.Trim().Length == 0) throw CDtLibraryNotFoundException.NewInstance((CDtLibraryData)null, "Argument 'path' is only trimming character.", 0);

                // Cabinets.xml is read from disk on every lookup, so the result reflects the
                // current file.
                IList<CDtLibraryData> libraryList = GetLibraryListCore();
                // Direct longest-prefix matching against each stored root is tried first, without
                // any network activity.
                CDtLibraryData retCandidate = getLibraryOriginal(path, libraryList);
                if (retCandidate == null)
                {
                    //オリジナルのパスでは取れなかったので、変換して取得を試みる。
                    m_logger.LogComment(LOG_LEVEL, "Try GetLibrary by converted address. path=[{0}]", path);
                    try
                    {
                        // Only when the direct match fails are host names and addresses converted
                        // through the plugins. This can take up to the host-resolve timeout.
                        retCandidate = getLibraryByConvertedAddress(path, libraryList);
                    }
                    catch (CDtLibraryNotFoundException)
                    {
                        // Not-found and timeout exceptions are passed through unchanged so callers
                        // can tell them apart.
                        throw;
                    }
                    catch (CDtLibraryResolveTimeoutException)
                    {
                        throw;
                    }
                    catch (System.Exception ex)  //ホスト変換中に例外発生
                    {
                        m_logger.LogComment(2u, "Exception occurred in ConvertAddress.");
                        // Any other conversion error becomes not-found, with a code built from
                        // plugin ID "0". An HRESULT of 0x80004005 gives "4005" and so the code
                        // 0x4005.
                        throw CDtLibraryNotFoundException.NewInstance(null, "Exception occurred in ConvertAddress.", ex, createErrorCode("0", ex));
                    }
                }
                // Only the successful path reaches this log line; every failure has thrown before
                // it.
                m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", retCandidate);
                return retCandidate;
            }
            catch (System.Exception ex)
            {
                // Errors are logged once here and rethrown for GetLibrary's caller.
                m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // The end log runs for both success and failure.
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("getLibraryCore"), "path=[{0}]", path);
            }
        }

        /// <summary>
        /// 指定したパスが指定したライブラリ設定のどれに当てはまるか検索する。
        /// ライブラリ設定をそのまま使用して。
        /// </summary>
        /// <param name="i_path">検索したいパス</param>
        /// <param name="i_libraryList">ライブラリ設定のリスト</param>
        /// <returns>ライブラリ設定に一致したライブラリ。一致しない場合はnull</returns>
        private static CDtLibraryData getLibraryOriginal(String i_path, IList<CDtLibraryData> i_libraryList)
        {
            // Both values track the best match so far. A later candidate must beat it according to
            // isMatch.
            int currentMatchLength = 0;
            CDtLibraryData retCandidate = null;
            // Adding a trailing '/' stops partial-name matches. "C:/ab/x/" does not start with
            // "C:/a/", so the root C:/a does not claim C:/ab.
            String slashedPath = appendSlash(i_path);
            String slashedAbsoluteUri = String.Empty;
            foreach (CDtLibraryData candidate in i_libraryList)
            {
                // Null entries and entries without a root are ignored.
                if (candidate == null) continue;
                if (String.IsNullOrEmpty(candidate.LibraryRootPath)) continue;

                slashedAbsoluteUri = appendSlash(candidate.LibraryRootPath);
                // A candidate counts when the path lies under its root and isMatch prefers it over
                // the current winner. With equal-length roots of the same kind, the earlier entry
                // in Cabinets.xml wins.
                if (slashedPath.StartsWith(slashedAbsoluteUri, StringComparison.OrdinalIgnoreCase) && isMatch(retCandidate, currentMatchLength, candidate))
                {
                    retCandidate = candidate;
                    // The slashed root length becomes the bar a later candidate must beat.
                    currentMatchLength = slashedAbsoluteUri.Length;
                }
            }
            if (retCandidate != null)
            {
                // The winning library's ConvertedPath is set to the caller's path unchanged, since
                // no host conversion was needed.
                retCandidate.ConvertedPath = i_path;
            }
            return retCandidate;
        }

        /// <summary>
        /// パスの末尾に'/'が無ければ付加する。
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <returns>末尾が'/'のパス</returns>
        private static String appendSlash(String i_path)
        {
            String retPath = i_path;
            if (!retPath.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                retPath = retPath + Path.AltDirectorySeparatorChar;
            }
            return retPath;
        }

        /// <summary>
        /// 名前解決できるなら、IPアドレスの変換も試みてライブラリを取得します。
        /// </summary>
        /// <param name="i_path">ライブラリのパス</param>
        /// <param name="libraryList">ライブラリのリスト</param>
        /// <returns>指定したパスのライブラリ</returns>
        /// <exception cref="CDtLibraryNotFoundException">
        /// 始めに指定したパス、変換して試したパスのどちらにもマッチしなかった場合に発生します。
        /// 変換した際には名前解決時のタイムアウト中の構内ネットワーク接続キャンセルの場合にも発生します。
        /// </exception>
        /// <exception cref="CDtLibraryResolveTimeoutException">
        /// 名前解決に時間がかかり過ぎ、問い合わせを中止したことを示します。
        /// このエラーが発生しても、同じ名前を再度解決しようとした場合は、解決ができる場合もあります。
        /// </exception>
        private CDtLibraryData getLibraryByConvertedAddress(String i_path, IList<CDtLibraryData> libraryList)
        {
            //パスのホスト名かIPアドレスを他方に変換してみるステップ
            String path = CDtWNetFunctions.ToUnmountedNetworkPath(i_path);
            // Cached conversions are tried first, and the first cached entry whose host matches
            // the unmounted path is used.
            CDtHostData hostData = getHostDataByCache(path);
            if (hostData == null)
            {
                //キャッシュが見つからなかったので、解決を試みる
                m_logger.LogComment(LOG_LEVEL, "Host-Data is not cached. Try to convert address.");
                // With no cache hit, the plugins are asked in turn to resolve the host.
                hostData = getHostData(path);
                // No plugin produced host data at all, so the path cannot be converted.
                if (hostData == null) throw CDtLibraryNotFoundException.NewInstance(null, "There is no plugin which succeeds in address conversion.i_path=[" + i_path + "]", 0);

                // Only definitive outcomes are cached. Timeout and TryAgain results are not, so
                // the next call resolves again.
                if (hostData.Status == DtHostConvertStatus.Success || hostData.Status == DtHostConvertStatus.Failed)
                {
                    m_hostDataCache.Add(hostData);
                }
            }
            // The path is matched again using every host-name or address variant that the host
            // data can produce.
            CDtLibraryData retCandidate = getMatchLibrary(i_path, path, hostData, libraryList);

            if (retCandidate == null)
            {
                // This always throws, choosing the exception from the resolution status, so the
                // return below is reached only with a match.
                throwParsedException(hostData);
            }
            // A non-null result here carries a ConvertedPath set by getMatchLibrary.
            return retCandidate;
        }

        /// <summary>
        /// キャッシュしたホストデータからiPathのホストデータを探す
        /// </summary>
        /// <param name="i_path"></param>
        /// <returns></returns>
        private CDtHostData getHostDataByCache(String i_path)
        {
            CDtHostData retData = null;
            // The cache is searched in insertion order, and entries are never removed.
            foreach (var hostData in m_hostDataCache)
            {
                if (hostData.IsMatchHost(i_path))
                {
                    retData = hostData;
                    // The first host data whose IsMatchHost accepts the path is returned.
                    break;
                }
            }
            return retData;
        }

        /// <summary>
        /// すべてのアクセスインフォからホスト解決を試みる。
        /// </summary>
        /// <param name="i_path">ホスト解決をしたいパス</param>
        /// <returns>ホスト解決のデータ</returns>
        private CDtHostData getHostData(String i_path)
        {
            // Hidden plugins are not asked. Calling this also rescans plugin folders and replaces
            // m_exPluginDictionary.
            IList<CDtAccessInfoData> accessInfoDataList = GetAccessInfoDataList();
            CDtHostData retData = null;
            foreach (CDtAccessInfoData accessInfoData in accessInfoDataList)
            {
                try
                {
                    // Each plugin's access info is created fresh and asked to resolve within
                    // HostResolveTimeout. A plugin that fails to load is skipped, and any other
                    // exception propagates to getLibraryCore, which wraps it as not-found.
                    retData = CDtAccessInfoFactory.CreateAccessInfo(accessInfoData.AccessInfoAssemblyFile, accessInfoData.AccessInfoType, accessInfoData.VersionString).GetHostData(i_path, this.HostResolveTimeout);
                    if (retData != null)
                    {
                        // The first non-null host data wins, and later plugins are not asked.
                        break;
                    }
                }
                catch (CDtPlugInNotFoundException)
                {
                    //プラグインのロードに失敗してもここだけなら回復する。
                }
            }
            // Null means no plugin recognised the host.
            return retData;
        }

        /// <summary>
        /// 参考に列挙したパスを、ホスト部分に応じて置換したパスから、一致するホストのライブラリのインスタンスを取ってくる。
        /// </summary>
        /// <param name="i_path">ライブラリのパス</param>
        /// <param name="i_unmountedPath">アンマウントしたネットワークパス</param>
        /// <param name="i_hostData">ホスト解決の結果ホストデータ。ReplaceHost()に使用される。</param>
        /// <param name="i_libraryList">ライブラリのリスト</param>
        /// <returns>一致したライブラリ。なければnull</returns>
        private static CDtLibraryData getMatchLibrary(String i_path, String i_unmountedPath, CDtHostData i_hostData, IList<CDtLibraryData> i_libraryList)
        {
            CDtLibraryData retCandidate = null;
            String additionalString = null;
            // The match level is the number of '/'-separated parts of the best root so far, and it
            // prefers deeper roots.
            int libraryMatchLevel = 0;
            foreach (CDtLibraryData candidate in i_libraryList)
            {
                // Each stored root is unmounted as well, so a drive-letter root and a network path
                // to the same share compare on equal terms.
                String unmountedRootPath = CDtWNetFunctions.ToUnmountedNetworkPath(candidate.LibraryRootPath);
                String slashedRootPath = appendSlash(unmountedRootPath);
                // ReplaceHost returns the unmounted path rewritten with each alternative host
                // form. It is called again for every candidate, so removals below affect only this
                // candidate's list.
                IList<String> hostCovertedPaths = i_hostData.ReplaceHost(i_unmountedPath);

                if (candidate.LibraryRootPath.Equals(unmountedRootPath, StringComparison.OrdinalIgnoreCase))
                {
                    // When unmounting did not change the root, the caller's original path is
                    // removed from the variants.
                    hostCovertedPaths.Remove(i_path);
                }

                foreach (String hostCoveretdPath in hostCovertedPaths)
                {
                    // The same slash rule as getLibraryOriginal stops partial-name matches between
                    // roots.
                    if (appendSlash(hostCoveretdPath).StartsWith(slashedRootPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // Depth is the number of '/'-separated parts. "//srv/share/lib/" splits
                        // into 6, which beats "//srv/share/" with 5.
                        int matchLevel = slashedRootPath.Split(Path.AltDirectorySeparatorChar).Length;
                        if (libraryMatchLevel >= matchLevel)
                        {
                            // A candidate no deeper than the current best stops checking its
                            // variants. At equal depth the earlier candidate is kept.
                            break;    //一番深くマッチしたライブラリを取っておく
                        }
                        retCandidate = candidate;
                        libraryMatchLevel = matchLevel;
                        if (hostCoveretdPath.Length > slashedRootPath.Length)
                        {
                            // The remainder after the root is kept. Root "//srv/share/" and
                            // variant "//srv/share/docs/a" give "docs/a".
                            additionalString = hostCoveretdPath.Substring(slashedRootPath.Length);

                        }
                        else
                        {
                            // The variant equals the root, with or without the trailing slash, so
                            // there is no remainder.
                            additionalString = String.Empty;
                        }
                        // Only the first matching variant of each candidate is used.
                        break;
                    }
                }
            }

            if (retCandidate != null)
            {
                if (!String.IsNullOrEmpty(additionalString))
                {
                    // The converted path uses the stored root's own form plus the remainder. Root
                    // "//srv/share" and remainder "docs/a" give "//srv/share/docs/a".
                    retCandidate.ConvertedPath = appendSlash(retCandidate.LibraryRootPath) + additionalString;
                }
                else
                {
                    // With no remainder, the converted path is the stored root itself.
                    retCandidate.ConvertedPath = retCandidate.LibraryRootPath;
                }
            }

            return retCandidate;
        }

        /// <summary>
        /// ホスト解決の状態に応じた、エラーを発生させる.
        /// </summary>
        /// <param name="i_hostData"></param>
        private void throwParsedException(CDtHostData i_hostData)
        {
            // Failed and TryAgain both count as resolution errors and become not-found with a
            // numeric code.
            if (i_hostData.Status == DtHostConvertStatus.Failed || i_hostData.Status == DtHostConvertStatus.TryAgain)
            {
                int errorCode = 0;
                SocketException socEx = i_hostData.OccurredExcepton as SocketException;
                if (socEx != null)
                {
                    // A socket error supplies its native Winsock code directly.
                    errorCode = createErrorCode(i_hostData.PluginID, socEx.NativeErrorCode);
                }
                else
                {
                    // Other exceptions use their HRESULT. With no exception the code is
                    // 0x000FFFFF.
                    errorCode = createErrorCode(i_hostData.PluginID, i_hostData.OccurredExcepton);
                }
                // The original exception is kept as the inner exception.
                throw CDtLibraryNotFoundException.NewInstance(null, "Resolve failed.HostData=[" + i_hostData + "]", i_hostData.OccurredExcepton, errorCode);
            }
            else if (i_hostData.Status == DtHostConvertStatus.Timeout)
            {
                // A timeout uses its own exception type, which getLibraryCore passes through.
                // Resolving again may then succeed.
                throw CDtLibraryResolveTimeoutException.NewInstance(null, "Resolve timeout.HostData=[" + i_hostData + "]");
            }
            else
            {
                // Any other status, such as a successful resolution with no matching root, is
                // plain not-found with code 0.
                throw CDtLibraryNotFoundException.NewInstance(null, "No library matched.HostData=[" + i_hostData + "]", 0);
            }
        }


        /// <summary>
        /// ErrorCodeを作成する
        /// recode[15:12] + pluginId[11:8] +ecOutcome[7:0]
        /// </summary>
        /// <param name="i_pluginID"></param>
        /// <param name="i_exception"></param>
        /// <returns></returns>
        private int createErrorCode(String i_pluginID, System.Exception i_exception)
        {
            // Without an exception there is no code to encode, so the fixed value 0x000FFFFF is
            // returned.
            if (i_exception == null)
            {
                return UNEXP_ERRORCODE;
            }

            // GetHRForException gives the HRESULT that COM would see for this exception.
            int nativeCode = Marshal.GetHRForException(i_exception);

            return createErrorCode(i_pluginID, nativeCode);

        }

        /// <summary>
        /// ErrorCodeを作成する
        /// recode[15:12] + pluginId[11:8] +ecOutcome[7:0]
        /// </summary>
        /// <param name="i_pluginID"></param>
        /// <param name="i_nativeErrorCode"></param>
        /// <returns></returns>
        private int createErrorCode(String i_pluginID, int i_nativeErrorCode)
        {
            // Without a plugin ID there is nothing to prefix, so the fixed value is returned.
            if (i_pluginID == null)
            {
                return UNEXP_ERRORCODE;
            }

            try
            {

                // The code is formatted as lowercase hex. A negative value gives its 32-bit two's
                // complement: -2147467259 becomes "80004005".
                String errorCode = Convert.ToString(i_nativeErrorCode, 16);
                String lastFour = String.Empty;

                //32bitのNativeErrorCodeが渡されるので、下4桁を取る
                if (errorCode.Length < 4)
                {
                    // Short values are padded. 5 gives "0005".
                    lastFour = errorCode.PadLeft(4, '0');
                }
                else
                {
                    // Longer values keep their last four hex digits. "80004005" gives "4005", and
                    // 10061 ("274d") stays "274d".
                    lastFour = errorCode.Substring(errorCode.Length - 4);
                }
                // The plugin ID is put in front and the text is parsed as hex. ID "1" with "274d"
                // gives 0x1274D = 75597. An ID that is not hex, or one long enough to overflow, is
                // caught below.
                return (Convert.ToInt32(i_pluginID + lastFour, 16));
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                // Any parsing failure falls back to 0x000FFFFF.
                return UNEXP_ERRORCODE;

            }
        }

        /// <summary>
        /// ライブラリのリストを取得します。
        /// </summary>
        /// <returns>ライブラリのリスト</returns>
        /// <exception cref="CDtLibraryNotFoundException">
        /// ライブラリが見つからない場合に発生します
        /// </exception>
        /// <exception cref="CDtFileNotFoundException">
        /// XMLが見つからない場合に発生します
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLを読み込めない場合に発生します。
        /// </exception>
        /// <api id="DLM-03">
        /// ライブラリのリストを取得する。
        /// </api>
        [CDtApiId("DLM", "03")]
        public IList<CDtLibraryData> GetLibraryList()
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("GetLibraryList"));
            try
            {
                lock (lockObj)
                {
                    // The lock serialises the file read with writers that use the same lock.
                    return GetLibraryListCore();
                }
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("GetLibraryList"));
            }
        }

        /// <summary>
        /// ライブラリのリストを取得
        /// </summary>
        private IList<CDtLibraryData> GetLibraryListCore()
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("GetLibraryListCore"));

            FileInfo xmlFileInfo = null;
            try
            {
                IList<CDtLibraryData> iRet = new List<CDtLibraryData>();
                // A missing Cabinets.xml means no libraries. An empty list is returned rather than
                // an error.
                if (!File.Exists(CabinetsXmlFilePath))
                {
                    return iRet;
                }

                // The file info is kept for the exceptions raised below.
                xmlFileInfo = new FileInfo(CabinetsXmlFilePath);

                bool isFoundOn = false;
                bool isFoundOff = false;
                // Loaded once per call for the version filtering of each entry.
                IList<String> supportVersions = getSupportPluginVersions();

                MemoryStream stream = null;
                XmlTextReader reader = null;
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // The file is loaded through CIwFile, saved to memory and read back from the
                    // start with a forward-only reader.
                    CIwFile.Load(ref xmlDocument, CabinetsXmlFilePath, false);
                    stream = new MemoryStream();
                    xmlDocument.Save(stream);
                    stream.Seek(0, SeekOrigin.Begin);

                    reader = new XmlTextReader(stream);
                    // External entities are not resolved while reading the registry.
                    reader.XmlResolver = null;
                    // The first element must be Cabinets. Anything else is a load error.
                    if (!reader.ReadToDescendant("Cabinets")) //先頭がCabinetsでなければ不正
                    {
                        throw CDtXmlLoadException.NewInstance(xmlFileInfo, "Required 'Cabints' Element not found.");
                    }
                    // The reader moves to the first Cabinet. If there is none, it is not on a
                    // Cabinet element and the loop body never runs.
                    reader.ReadToDescendant("Cabinet");
                    // Entries are read in file order, and that order is the priority later used
                    // when matching paths.
                    while (reader.LocalName.Equals("Cabinet", StringComparison.OrdinalIgnoreCase)) //priority通り順番に入っている
                    {
                        // The on/off flags are reset for each Cabinet and checked after its icons
                        // have been read.
                        isFoundOn = false;
                        isFoundOff = false;
                        CDtLibraryData libraryData = new CDtLibraryData();
                        // Each required attribute throws CDtXmlLoadException naming the attribute
                        // if it is missing. An empty value is accepted.
                        libraryData.VersionString = getRequiredAttributeOfCabinetElement(reader, "PluginVersion");
                        libraryData.AccessInfoDisplayNameGlossaryId = getRequiredAttributeOfCabinetElement(reader, "AccessInfoDisplayName");
                        libraryData.DisplayName = getRequiredAttributeOfCabinetElement(reader, "DisplayName");
                        String canConnectString = getRequiredAttributeOfCabinetElement(reader, "CanConnect");
                        // The attribute must parse as a .NET Boolean, such as "True" or "false".
                        // Any other text aborts the whole read.
                        bool canConnect = parseCabinetAttributeValueToBoolean(canConnectString);

                        libraryData.CanConnect = canConnect;
                        libraryData.LibraryRootPath = getRequiredAttributeOfCabinetElement(reader, "LibraryRootPath");
                        // The flag marks data as loaded from the registry. UpdateLibrary,
                        // RemoveLibrary and ChangeOrderLibraryCore reject library data without it.
                        libraryData.IsGenericLibraryManager = true;
                        libraryData.AccessInfoAssemblyFile = getRequiredAttributeOfCabinetElement(reader, "AccessInfoassemblyFile");
                        libraryData.AccessInfoType = getRequiredAttributeOfCabinetElement(reader, "AccessInfoType");
                        libraryData.ProtoclolHandlerAssemblyFile = getRequiredAttributeOfCabinetElement(reader, "ProtoclolHandlerassemblyFile");
                        libraryData.ProtoclolHandlerType = getRequiredAttributeOfCabinetElement(reader, "ProtoclolHandlerType");
                        libraryData.ConnectorAssemblyFile = getRequiredAttributeOfCabinetElement(reader, "ConnectorassemblyFile");
                        libraryData.ConnectorType = getRequiredAttributeOfCabinetElement(reader, "ConnectorType");
                        String libraryType = reader.GetAttribute("LibraryType");
                        // A missing LibraryType defaults to 3.
                        if (libraryType == null) { libraryType = 3.ToString(CultureInfo.InvariantCulture); }
                        libraryData.LibraryType = Int32.Parse(libraryType, CultureInfo.InvariantCulture);
                        // The plugin-type caption comes from the glossary cache filled during
                        // plugin scanning. Types never scanned get the generic unknown-library
                        // caption.
                        libraryData.AccessInfoDisplayName = getAccessinfoDisplayName(libraryData.AccessInfoDisplayNameGlossaryId, libraryData.AccessInfoType);


                        // A root that repeats one already accepted, ignoring case and a trailing
                        // '/', aborts the read. Entries filtered out by version below are not part
                        // of this check.
                        if (IsDuplicateLibrary(iRet, libraryData.LibraryRootPath))
                        {
                            throw CDtLibraryDuplicatedException.NewInstance(libraryData, "This library(" + libraryData + ") is duplicated in '" + CabinetsXmlFilePath + "'.");
                        }

                        String libraryMode = reader.GetAttribute("Mode");
                        // A missing Mode defaults to 0. Text that is not numeric throws, and the
                        // outer catch wraps it as an XML load error.
                        if (libraryMode == null) { libraryMode = 0.ToString(CultureInfo.InvariantCulture); }
                        libraryData.LibraryMode = Int32.Parse(libraryMode, CultureInfo.InvariantCulture);

                        String hostId = reader.GetAttribute("HostID");
                        // HostID is assigned only when present, so the object's default stays
                        // otherwise.
                        if (hostId != null)
                        {
                            libraryData.HostID = hostId;
                        }

                        String recycleBinUsed = reader.GetAttribute("RecycleBinUsed");
                        // A missing RecycleBinUsed defaults to DtNetworkRecycleMode.None.
                        if (recycleBinUsed == null) { recycleBinUsed = ((int)DtNetworkRecycleMode.None).ToString(CultureInfo.InvariantCulture); }
                        libraryData.RecycleBinUsed = Int32.Parse(recycleBinUsed, CultureInfo.InvariantCulture);

                        String libraryId = reader.GetAttribute("LibraryId");
                        // A missing LibraryId becomes an empty string, never null.
                        if (libraryId == null) { libraryId = String.Empty; }
                        libraryData.LibraryId = libraryId;

                        // Each Cabinet needs an IconGroup child.
                        if (!reader.ReadToDescendant("IconGroup"))
                        {
                            throw CDtXmlLoadException.NewInstance(xmlFileInfo, "Required 'Icongroup' Element not found.");
                        }
                        // The reader moves to the first Icon inside the IconGroup.
                        reader.ReadToDescendant("Icon");
                        while (reader.LocalName.Equals("Icon", StringComparison.OrdinalIgnoreCase))
                        {
                            // Each Icon needs a key attribute.
                            String key = getRequiredAttributeOfCabinetElement(reader, "key");
                            String isUserIconStr = reader.GetAttribute("IsUserIcon");
                            // ReadString consumes the path text and leaves the reader on the
                            // Icon's end tag, ready for ReadToNextSibling.
                            String path = reader.ReadString();
                            libraryData.IconGroup.Add(key, path);
                            CDtIconData iconData = new CDtIconData(path);
                            bool isUserIcon = false;
                            // A missing or unparsable IsUserIcon counts as false.
                            if (!bool.TryParse(isUserIconStr, out isUserIcon))
                            {
                                isUserIcon = false;
                            }
                            iconData.IsUserIcon = isUserIcon;
                            libraryData.IconGroupEx.Add(key, iconData);

                            // The required keys are compared ignoring case, so "ON" and "off" both
                            // count.
                            if ("On".Equals(key, StringComparison.OrdinalIgnoreCase))
                            {
                                isFoundOn = true;
                            }
                            else if ("Off".Equals(key, StringComparison.OrdinalIgnoreCase))
                            {
                                isFoundOff = true;
                            }

                            // When no further Icon sibling exists, the reader leaves the Icon
                            // elements and the loop ends.
                            reader.ReadToNextSibling("Icon");
                        }

                        // Both an on and an off icon are required for every library.
                        if (!(isFoundOn && isFoundOff))
                        {
                            throw CDtXmlLoadException.NewInstance(xmlFileInfo, "Required 'icon' Elements not found.");
                        }

                        // A supported entry must also belong to its extension plugin's current
                        // major version. Regular plugin types always pass that second test.
                        if (IsSupportedVersion(libraryData.VersionString, supportVersions))
                        {
                            if (isCurrentVersionExPlugin(libraryData.AccessInfoType, libraryData.VersionString)) //EcViewerMajorVersionが同じかどうか
                            {
                                iRet.Add(libraryData);
                            }

                        }
                        else if (!isNormalAccessInfoType(libraryData.AccessInfoType))
                        {
                            iRet.Add(libraryData);
                        }

                        // The reader advances to the next Cabinet. At the end of the file it is no
                        // longer on a Cabinet and the loop stops.
                        reader.ReadToFollowing("Cabinet");
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        // Closing the reader also closes the memory stream, which is why the
                        // reference is cleared before the next line.
                        reader.Close();
                        stream = null;
                    }
                    if (stream != null) stream.Dispose();
                }
                // The accepted entries are logged in file order.
                m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", GetString(iRet));
                return iRet;
            }
            catch (CDtXmlLoadException ex)
            {
                // These two library-specific errors are logged and rethrown unchanged.
                m_logger.LogErrorException(ex);
                throw;
            }
            catch (CDtLibraryDuplicatedException ex)
            {
                m_logger.LogErrorException(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                // Every other failure, such as a parse error, is wrapped as an XML load error for
                // Cabinets.xml with the original kept inside.
                CDtXmlLoadException _ex = CDtXmlLoadException.NewInstance(xmlFileInfo, ex.Message, ex);
                m_logger.LogErrorException(_ex);
                throw _ex;
            }
            finally
            {
                // The end log runs for every outcome.
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("GetLibraryListCore"));
            }
        }

        /// <summary>
        /// 通常のアクセスインフォのプラグインタイプかどうかを判定
        /// </summary>
        /// <param name="AccessInfoType"></param>
        /// <returns></returns>
        private static bool isNormalAccessInfoType(String AccessInfoType)
        {
            // The four built-in access-info types are compared exactly and case-sensitively by
            // full type name.
            if (AccessInfoType == "Selnevel.elroVo.DMS.Local.CDtAccessInfo"
                || AccessInfoType == "Selnevel.elroVo.DMS.SMB.CDtAccessInfo"
                || AccessInfoType == "Selnevel.elroVo.DMS.NewDM.CDtAccessInfo"
                || AccessInfoType == "Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo"
            )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// cabinet要素のbool値属性の読込を行う。
        /// </summary>
        /// <param name="valueString"></param>
        /// <returns></returns>
        private bool parseCabinetAttributeValueToBoolean(String valueString)
        {
            bool retValue = false;

            // Boolean.TryParse accepts "True" or "False" in any case, with surrounding whitespace.
            if (Boolean.TryParse(valueString, out retValue))
            {
                return retValue;
            }

            // Other text aborts loading, and the offending value is put in the message.
            throw CDtXmlLoadException.NewInstance(new FileInfo(CabinetsXmlFilePath), String.Format(CultureInfo.InvariantCulture, "Couldn't parse an attribute value as boolean. attribute value is [{0}].", valueString));
        }

        /// <summary>
        /// cabinet要素の必要な属性の読込を行う。
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="requiredAttributeName"></param>
        /// <returns></returns>
        private String getRequiredAttributeOfCabinetElement(XmlTextReader reader, String requiredAttributeName)
        {
            // The attribute is read from the element the reader is currently on.
            String attributeValue = reader.GetAttribute(requiredAttributeName);
            if (attributeValue == null)
            {
                // Only a missing attribute fails here, and the exception names both the file and
                // the attribute.
                throw CDtXmlLoadException.NewInstance(new FileInfo(CabinetsXmlFilePath), String.Format(CultureInfo.InvariantCulture, "Attribute[{0}] not found.", requiredAttributeName));
            }
            return attributeValue;
        }

        /// <summary>
        /// ライブラリ拡張プラグインの表示名を取得する
        /// </summary>
        /// <param name="i_glossaryId"></param>
        /// <param name="i_accessInfoType"></param>
        /// <returns></returns>
        private String getAccessinfoDisplayName(String i_glossaryId, String i_accessInfoType)
        {
            String retValue = String.Empty;

            ResourceDictionary dict = null;
            // When the type's glossary was cached during plugin scanning, the ID is looked up in
            // it and returned as is if the entry is missing.
            if (m_glossaryResourceCache.TryGetValue(i_accessInfoType, out dict))
            {
                retValue = dict[i_glossaryId] != null ? (dict[i_glossaryId] as String) : i_glossaryId;
            }
            else
            {
                // Otherwise the LibraryManager glossary is loaded once under a fixed key.
                if (!m_glossaryResourceCache.TryGetValue(UNKNOWN_LIBRARY_GLOSSARY_KEY, out dict))
                {
                    dict = new ResourceDictionary();
                    CDtGlossaryHelper.AddGlossaryResource(dict.MergedDictionaries, LIBRARYMANAGER_GLOSSARY_FILENAME);
                    m_glossaryResourceCache.Add(UNKNOWN_LIBRARY_GLOSSARY_KEY, dict);
                }
                // For types without a cached glossary, the generic unknown-library caption is
                // returned whatever ID was given.
                retValue = dict[UNKNOWN_LIBRARY_GLOSSARY_ID] as String;
            }
            return retValue;
        }

        /// <summary>
        /// 指定したパスのライブラリのリサイクルビン使用設定をcabinets.xmlから取得する
        /// </summary>
        /// <param name="i_path"></param>
        public int GetLibraryRecycleBinUsed(String i_path)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("GetLibraryRecycleBinUsed"));
            try
            {
                // Input checks mirror getLibraryCore: null is an argument error, and blank input
                // is reported as not-found.
                if (i_path == null) throw CDtArgumentException.NewInstance("Argument 'path' is illegal. path=[" + i_path + "]");
                if (i_path.Trim().Length == 0) throw CDtLibraryNotFoundException.NewInstance((CDtLibraryData)null, "Argument 'path' is only trimming character.", 0);

                // A '/' is appended so that stored roots with or without a trailing '/' compare
                // equal.
                String trimedPath = appendSlash(i_path);
                String tmpLibraryRootPath = String.Empty;
                // 0 is returned when the file or the library is missing.
                int retUsed = 0;

                if (!File.Exists(CabinetsXmlFilePath))
                {
                    return retUsed;
                }

                MemoryStream stream = null;
                XmlTextReader reader = null;
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // The same load, re-serialise and stream pattern as GetLibraryListCore, but
                    // without checking for the Cabinets element.
                    CIwFile.Load(ref xmlDocument, CabinetsXmlFilePath, false);
                    stream = new MemoryStream();
                    xmlDocument.Save(stream);
                    stream.Seek(0, SeekOrigin.Begin);

                    reader = new XmlTextReader(stream);
                    reader.XmlResolver = null;
                    reader.ReadToDescendant("Cabinet");
                    while (reader.LocalName.Equals("Cabinet", StringComparison.OrdinalIgnoreCase))
                    {
                        // A Cabinet without LibraryRootPath aborts the search with an XML load
                        // error.
                        tmpLibraryRootPath = appendSlash(getRequiredAttributeOfCabinetElement(reader, "LibraryRootPath"));

                        // The roots must be equal apart from case, not in a prefix relation, so a
                        // subfolder of a library does not match.
                        if (trimedPath.Equals(tmpLibraryRootPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // The first equal root decides. A missing or non-numeric attribute
                            // gives 0 instead of an error.
                            if (Int32.TryParse(reader.GetAttribute("RecycleBinUsed"), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out retUsed))
                            {
                                break;
                            }
                            else
                            {
                                retUsed = 0;
                                break;
                            }
                        }
                        // The search moves to the next Cabinet until the end of the file is
                        // reached.
                        reader.ReadToFollowing("Cabinet");
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        // Closing the reader closes the memory stream too.
                        reader.Close();
                        stream = null;
                    }
                    if (stream != null) stream.Dispose();
                }
                return retUsed;
            }
            catch (System.Exception ex)
            {
                // Errors are logged and rethrown to the caller.
                this.m_logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("GetLibraryRecycleBinUsed"));
            }
        }

        /// <summary>
        /// Stringのリストの内容を文字列に変換する。
        /// </summary>
        /// <param name="i_strings">文字列のリスト</param>
        /// <returns>引数のデバッグ用文字列</returns>
        private String GetString(IList<String> i_strings)
        {
            if (i_strings == null)
            {
                return "null";
            }

            // The shared builder is cleared before each use so text from an earlier call is not
            // carried over.
            this.m_stb.Length = 0;
            // The output looks like [Count=2]{[0]="a",[1]="b"}.
            this.m_stb.Append("[Count=").Append(i_strings.Count).Append("]");
            if (i_strings.Count == 0)
            {
                // An empty list gives just "[Count=0]".
                return this.m_stb.ToString();
            }

            for (int i = 0; i < i_strings.Count; i++)
            {
                if (i == 0)
                {
                    // The first element opens the brace and every later one is preceded by a
                    // comma.
                    this.m_stb.Append("{");
                }
                else
                {
                    this.m_stb.Append(",");
                }
                this.m_stb.Append("[").Append(i).Append("]=\"").Append(i_strings[i]).Append("\"");
            }
            // The closing brace is appended once, after all elements.
            this.m_stb.Append("}");

            return this.m_stb.ToString();
        }

        /// <summary>
        /// ライブラリデータのリストの内容を文字列に変換する。
        /// </summary>
        /// <param name="i_libraryDatas">ライブラリデータのリスト</param>
        /// <returns>引数のデバッグ用文字列</returns>
        private String GetString(IList<CDtLibraryData> i_libraryDatas)
        {
            IList<String> strList = new List<String>();

            if (i_libraryDatas != null)
            {
                foreach (CDtLibraryData libData in i_libraryDatas)
                {
                    // Each library's ToString is collected and then formatted by the string
                    // overload.
                    strList.Add(libData.ToString());
                }
            }
            return GetString(strList);
        }

        /// <summary>
        /// ライブラリ拡張プラグインデータのリストの内容を文字列に変換する。
        /// </summary>
        /// <param name="i_accessInfoDatas">ライブラリ拡張プラグインデータのリスト</param>
        /// <returns>引数のデバッグ用文字列</returns>
        private String GetString(IList<CDtAccessInfoData> i_accessInfoDatas)
        {
            IList<String> strList = new List<String>();

            if (i_accessInfoDatas != null)
            {
                foreach (CDtAccessInfoData accessInfoData in i_accessInfoDatas)
                {
                    // Each plugin's ToString is collected and then formatted by the string
                    // overload.
                    strList.Add(accessInfoData.ToString());
                }
            }
            return GetString(strList);
        }

        /// <summary>
        /// サンプルライブラリを登録します。
        /// </summary>
        /// <param name="i_restricts">予約語のリスト</param>
        /// <param name="i_parentWindow">親ウィンドウ</param>
        /// <returns>作成されたライブラリのデータ</returns>
        /// <exception cref="CDtPlugInLoadException">
        /// アクセスインフォのロードに失敗した場合に発生。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLの読み込みに失敗した場合に発生します。
        /// </exception>
        /// <exception cref="CDtArgumentException">
        /// 引数が不正である場合は発生。
        /// </exception>
        private CDtLibraryData CreateSampleLibrary(IList<String> i_restricts, Object i_parentWindow)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("CreateSampleLibrary"), "i_restricts=[{0}],i_parentWindow=[{1}]", GetString(i_restricts), i_parentWindow);

            try
            {
                // This runs first, even when the sample already exists. It writes
                // RegisteredSampleLibrary=True only if GetSettingImportStatus loaded the status
                // file beforehand.
                this.saveSettingImportStatus();

                // The path is null when the sample plugin or its default folder name is missing,
                // and ContainsLibrary then throws CDtArgumentException.
                String sampleLibLocalPath = GetSampleLibraryLocalPath();
                // An already-registered sample returns null, and nothing is created.
                if (ContainsLibrary(sampleLibLocalPath))
                {
                    //作成済みの場合は作成作業を行わない。
                    return null;
                }

                // The sample plugin descriptor is parsed again here.
                CDtAccessInfoData sampleLibAccessInfoData = GetSampleLibraryAccessInfoData();

                // A missing sample folder and an unparsable sample Plugin.xml are reported as two
                // distinct plugin-load errors.
                if (sampleLibAccessInfoData == null)
                {
                    throw CDtPlugInLoadException.NewInstance("couldn't found samplelibrary's plugin directory");
                }
                if (sampleLibAccessInfoData is CDtErrorAccessInfoData)
                {
                    throw CDtPlugInLoadException.NewInstance("couldn't load samplelibrary's plugin.xml");
                }

                // The plugin's own registration runs here, outside the lock, and the library
                // limits are checked inside.
                IList<CDtLibraryData> librarys = CreateLibraryList(sampleLibAccessInfoData, i_parentWindow, i_restricts);

                lock (lockObj)
                {
                    // Only the first created library is registered, and any others returned are
                    // ignored.
                    CDtLibraryData newLibrary = (librarys.Count > 0) ? librarys[0] : null;
                    if (newLibrary != null)
                    {
                        // The registry is reloaded under the lock, the new entry is appended at
                        // the end and the whole list is saved. The save checks for duplicate
                        // roots.
                        IList<CDtLibraryData> libraryList = GetLibraryListCore();
                        libraryList.Add(newLibrary);
                        ChangeOrderLibraryCore(libraryList);
                    }
                    // Both outcomes are logged, the new library or "null" when nothing was
                    // created.
                    this.m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", ((newLibrary != null) ? newLibrary.ToString() : "null"));
                    return newLibrary;
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged and rethrown, and the finally block logs the end.
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("CreateSampleLibrary"), "i_restricts=[{0}],i_parentWindow=[{1}]", GetString(i_restricts), i_parentWindow);
            }
        }

        /// <summary>
        /// サンプルライブラリのアクセスインフォ情報を取得する。
        /// </summary>
        /// <returns></returns>
        public CDtAccessInfoData GetSampleLibraryAccessInfoData()
        {
            // The sample plugin is looked for as a direct subfolder of the plugin root.
            DirectoryInfo pluginDirInfoRoot = new DirectoryInfo(this.m_currentPluginXmlRootPath);
            // The folder whose path ends in "\sample", in any case, is the sample plugin.
            DirectoryInfo sampleLibDirInfo = pluginDirInfoRoot.GetDirectories().SingleOrDefault(x => x.FullName.EndsWith(Path.DirectorySeparatorChar + "sample", StringComparison.OrdinalIgnoreCase));
            if (sampleLibDirInfo == null)
            {
                // Without a sample folder the result is null, which differs from the error object
                // returned for a broken descriptor.
                return null;
            }

            // When Plugin.xml is missing the path is empty. GetAccessInfoData then fails on it and
            // returns a CDtErrorAccessInfoData.
            String pluginXmlPath = getPluginXmlPath(sampleLibDirInfo.FullName);
            String iconFolderPath = Path.Combine(sampleLibDirInfo.FullName, "neutral");

            return this.GetAccessInfoData(pluginXmlPath, iconFolderPath);
        }

        /// <summary>
        /// サンプルライブラリのパスを取得する。
        /// </summary>
        /// <returns>サンプルライブラリのパス</returns>
        public string GetSampleLibraryPath()
        {
            // The local path is computed each time from the sample plugin's capability.
            string localPath = this.GetSampleLibraryLocalPath();

            if (localPath != null)
            {
                // The local path is converted to the form stored as a library root.
                return CDtCommonFunctions.ConvertFromLocalPathToCabinetId(localPath);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// サンプルライブラリのパスを取得する
        /// サンプルライブラリを作成しない場合はサンプルライブラリのパスにアクセスしない。
        /// </summary>
        /// <returns>サンプルライブラリのローカルパス</returns>
        internal String GetSampleLibraryLocalPath()
        {
            String sampleLibPath = null;
            CDtAccessInfoData sampleLibAccessInfoData = GetSampleLibraryAccessInfoData();
            if (sampleLibAccessInfoData != null)
            {
                // Creating the adapter loads the sample plugin assembly.
                CDtAccessInfoAdapter sampleLibAccessInfo = this.CreateAccessInfo(sampleLibAccessInfoData);
                if (sampleLibAccessInfo != null)
                {
                    // The plugin's capability supplies the folder name used for the sample
                    // library.
                    CDtAccessInfoCapability sampleCap = sampleLibAccessInfo.GetCapability();
                    if (sampleCap != null)
                    {
                        String defaultLibraryFolderName = sampleCap.DefaultLibraryFolderName;
                        if (!String.IsNullOrEmpty(defaultLibraryFolderName))
                        {
                            // The sample library lives under the user's Personal (Documents)
                            // folder. A folder name "Sample" gives "<Documents>\Sample".
                            sampleLibPath
                                = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                                             , defaultLibraryFolderName);
                        }
                    }
                }
            }
            // Null means one of the steps produced nothing.
            return sampleLibPath;
        }

        /// <summary>
        /// ライブラリ作成を行う画面に対して、引数の情報を元に作成したライブラリを返却する。
        /// </summary>
        /// <param name="i_parentWindow">親ウィンドウ。</param>
        /// <returns>作成されたライブラリのデータ</returns>
        /// <exception cref="CDtPlugInLoadException">
        /// アクセスインフォのロードに失敗した場合に発生。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLの読み込みに失敗した場合に発生します。
        /// </exception>
        /// <exception cref="CDtArgumentException">
        /// 引数が不正である場合は発生。
        /// </exception>
        [CDtApiId("DLM", "04")]
        public CDtLibraryData CreateSampleLibrary(Object i_parentWindow)
        {
            // The browser's reserved words are passed so the plugin can refuse library names that
            // clash with them.
            IList<String> restricts = CDtBrowserReservedWords.Instance.GetBrowserReservedWords();
            return this.CreateSampleLibrary(restricts, i_parentWindow);
        }

        /// <summary>
        /// 設定情報取込のステータス情報を取得します。
        /// このメソッド呼び出し後はステータス情報が更新されます。
        /// </summary>
        /// <returns>ステータス情報</returns>
        /// <exception cref="CDtArgumentException">
        /// ファイルパスの指定が不適切な場合に発生します。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// ステータスファイルの読込に失敗した場合に発生します。
        /// </exception>
        /// <api id="DLM-24">
        /// 設定情報取込のステータス情報を取得する。
        /// </api>
        [CDtApiId("DLM", "24")]
        public CDtSettingImportStatusData GetSettingImportStatus()
        {
            this.m_logger.LogLocalFunctionStart(String.Concat(this.GetType().Name, ".", CIwLogger.GetMethodName("GetSettingImportStatus")));
            try
            {
                // Reading also caches the loaded document, so a later sample creation can mark it
                // as registered.
                CDtSettingImportStatusData retData = this.readSettingImportStatus();
                return retData;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(String.Concat(this.GetType().Name, ".", CIwLogger.GetMethodName("GetSettingImportStatus")));
            }
        }

        /// <summary>
        /// Xmlファイルを読み込み、設定情報取込のステータス情報を取得する。
        /// </summary>
        private CDtSettingImportStatusData readSettingImportStatus()
        {
            this.m_logger.LogLocalFunctionStart(String.Concat(this.GetType().Name, ".", CIwLogger.GetMethodName("readSettingImportStatus")));

            // Default-constructed data is returned whenever the file is missing or cannot be read.
            CDtSettingImportStatusData retData = new CDtSettingImportStatusData();
            try
            {
                // With no file, m_settingImportStatusXml is left as it was and nothing is marked
                // later.
                if (!File.Exists(this.m_settingImportStatusFilePath))
                {
                    return retData;
                }

                this.m_settingImportStatusXml = new XmlDocument();
                // The loaded document stays in the field so that saveSettingImportStatus can
                // change and rewrite this same document.
                CIwFile.Load(ref this.m_settingImportStatusXml, this.m_settingImportStatusFilePath, false);

                XmlElement registeredSampleLibraryElement = this.m_settingImportStatusXml.SelectSingleNode("SettingImportStatus/RegisteredSampleLibrary") as XmlElement;

                if (registeredSampleLibraryElement != null)
                {
                    // Only an explicit "false", in any case, changes the result. Any other value
                    // leaves the default.
                    String value = registeredSampleLibraryElement.GetAttribute("value");
                    if (!String.IsNullOrEmpty(value)
                        && Boolean.FalseString.Equals(value, StringComparison.OrdinalIgnoreCase))
                    {
                        retData.RegisteredSampleLibrary = false;
                    }
                }

            }
            catch (ArgumentException exception)
            {
                // Each listed error type is logged and the default data is returned, as the
                // comments below say.
                this.m_logger.LogErrorException(exception);
                // 基本的に何が起こっても取得情報は初期値にしておく
            }
            catch (XmlException exception)
            {
                this.m_logger.LogErrorException(exception);
                // 基本的に何が起こっても取得情報は初期値にしておく
            }
            catch (UnauthorizedAccessException exception)
            {
                this.m_logger.LogErrorException(exception);
                // 基本的に何が起こっても取得情報は初期値にしておく
            }
            catch (System.Security.SecurityException exception)
            {
                this.m_logger.LogErrorException(exception);
                // 基本的に何が起こっても取得情報は初期値にしておく
            }
            catch (IOException exception)
            {
                this.m_logger.LogErrorException(exception);
                // 基本的に何が起こっても取得情報は初期値にしておく
            }
            catch (System.Xml.XPath.XPathException exception)
            {
                this.m_logger.LogErrorException(exception);
                // 基本的に何が起こっても取得情報は初期値にしておく
            }
            finally
            {
                // The end log includes the resulting status data.
                this.m_logger.LogLocalFunctionEnd(String.Concat(this.GetType().Name, ".", CIwLogger.GetMethodName("readSettingImportStatus")), "settingImportStatusData={0}", retData.ToString());

            }
            return retData;
        }

        /// <summary>
        /// Xmlファイルに設定情報取込のステータス情報を保存する。
        /// </summary>
        private void saveSettingImportStatus()
        {
            this.m_logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("saveSettingImportStatus"));

            try
            {
                // Nothing is saved unless readSettingImportStatus loaded the document since the
                // last save.
                if (this.m_settingImportStatusXml == null)
                {
                    return;
                }

                XmlElement registeredSampleLibraryElement = this.m_settingImportStatusXml.SelectSingleNode("SettingImportStatus/RegisteredSampleLibrary") as XmlElement;

                if (registeredSampleLibraryElement != null)
                {
                    // The flag is set to True and the document is written back. Without the
                    // element, nothing is written.
                    registeredSampleLibraryElement.SetAttribute("value", Boolean.TrueString);
                    CIwFile.Save(this.m_settingImportStatusXml, this.m_settingImportStatusFilePath);
                }

            }
            catch (ArgumentException exception)
            {
                // Errors are logged and not rethrown, so sample creation is never blocked by the
                // status file.
                this.m_logger.LogErrorException(exception);
            }
            catch (XmlException exception)
            {
                this.m_logger.LogErrorException(exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                this.m_logger.LogErrorException(exception);
            }
            catch (System.Security.SecurityException exception)
            {
                this.m_logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                this.m_logger.LogErrorException(exception);
            }
            catch (System.Xml.XPath.XPathException exception)
            {
                this.m_logger.LogErrorException(exception);
            }
            finally
            {
                // The cached document is cleared on every path, so each read allows at most one
                // save.
                this.m_settingImportStatusXml = null;
                this.m_logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("saveSettingImportStatus"));
            }
        }

        /// <summary>
        /// 指定したファイルシステム以下のライブラリを登録します。
        /// </summary>
        /// <param name="i_accessInfoData">ファイルシステムのプラグイン情報</param>
        /// <param name="i_restricts">予約語のリスト</param>
        /// <returns>作成したライブラリのリスト</returns>
        /// <exception cref="CDtPlugInLoadException">
        /// アクセスインフォのロードに失敗した場合に発生。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLの読み込みに失敗した場合に発生します。
        /// </exception>
        /// <exception cref="CDtArgumentException">
        /// 引数が不正である場合は発生。
        /// </exception>
        [CDtApiId("DLM", "05")]
        public IList<CDtLibraryData> CreateLibraries(CDtAccessInfoData i_accessInfoData, IList<String> i_restricts)
        {
            // Without a parent window the plugin's parameterless Execute overload is used.
            return CreateLibraryList(i_accessInfoData, null, i_restricts);
        }

        /// <summary>
        /// 指定したファイルシステム以下のライブラリを登録します。
        /// </summary>
        /// <param name="i_accessInfoData">ファイルシステムのプラグイン情報</param>
        /// <param name="i_windowHandle">親ウィンドウのウィンドウハンドル</param>
        /// <param name="i_restricts">予約語のリスト</param>
        /// <returns>作成したライブラリのリスト</returns>
        /// <exception cref="CDtPlugInLoadException">
        /// アクセスインフォのロードに失敗した場合に発生。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLの読み込みに失敗した場合に発生します。
        /// </exception>
        /// <exception cref="CDtArgumentException">
        /// 引数が不正である場合は発生。
        /// </exception>
        [CDtApiId("DLM", "05")]
        public IList<CDtLibraryData> CreateLibraries(CDtAccessInfoData i_accessInfoData, int i_windowHandle, IList<String> i_restricts)
        {
            // The handle is boxed as an int, and ExecuteAccessInfo uses it to call the plugin's
            // Execute(int) overload.
            return CreateLibraryList(i_accessInfoData, i_windowHandle, i_restricts);
        }

        /// <summary>
        /// 指定したファイルシステム以下のライブラリを登録します。
        /// </summary>
        /// <param name="i_accessInfoData">ファイルシステムのプラグイン情報</param>
        /// <param name="i_parentWindow">親ウィンドウ</param>
        /// <param name="i_restricts">予約語のリスト</param>
        /// <returns>作成したライブラリのリスト</returns>
        /// <exception cref="CDtPlugInLoadException">
        /// アクセスインフォのロードに失敗した場合に発生。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLの読み込みに失敗した場合に発生します。
        /// </exception>
        /// <exception cref="CDtArgumentException">
        /// 引数が不正である場合は発生。
        /// </exception>
        [CDtApiId("DLM", "07")]
        public IList<CDtLibraryData> CreateLibraries(CDtAccessInfoData i_accessInfoData, Window i_parentWindow, IList<String> i_restricts)
        {
            // A WPF Window parent makes the plugin's dialog use Execute(Window).
            return CreateLibraryList(i_accessInfoData, i_parentWindow, i_restricts);
        }

        /// <summary>
        /// 指定したファイルシステム以下のライブラリを登録します。
        /// </summary>
        /// <param name="i_accessInfoData">ファイルシステムのプラグイン情報</param>
        /// <param name="i_parentWindow">親ウィンドウ、またはウィンドウハンドル</param>
        /// <param name="i_restricts">予約語のリスト</param>
        /// <returns>作成したライブラリのリスト</returns>
        /// <exception cref="CDtPlugInLoadException">
        /// アクセスインフォのロードに失敗した場合に発生。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLの読み込みに失敗した場合に発生します。
        /// </exception>
        /// <exception cref="CDtArgumentException">
        /// 引数が不正である場合は発生。
        /// </exception>
        [CDtApiId("DLM", "08")]
        protected IList<CDtLibraryData> CreateLibraryList(CDtAccessInfoData i_accessInfoData, Object i_parentWindow, IList<String> i_restricts)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("CreateLibraryList"), "i_accessInfoData=[{0}],i_parentWindow=[{1}],i_restricts=[{2}]", i_accessInfoData, i_parentWindow, GetString(i_restricts));
            try
            {
                // Both the plugin data and its type name are required.
                if (i_accessInfoData == null || i_accessInfoData.AccessInfoType == null) throw CDtArgumentException.NewInstance("Argument 'i_accessInfoData' is illegal. i_accessInfoData=[" + i_accessInfoData + "]");
                IList<CDtLibraryData> i_ldList = null;
                lock (lockObj)
                {
                    // Only the read is done under the lock. The plugin UI below runs without it.
                    i_ldList = GetLibraryListCore();     
                }
                // With no additions yet, this fails before any plugin UI only when the stored
                // counts already exceed a limit.
                checkLibraryCount(i_accessInfoData, i_ldList, 0);

                // The plugin is loaded and given a connection manager when its connector and
                // handler types are known.
                CDtAccessInfoAdapter accessInfo = this.CreateAccessInfo(i_accessInfoData);

                // The reserved names let the plugin reject clashing library names while the user
                // enters them.
                accessInfo.SetNameRestrict(i_restricts);
                // The current warning setting is handed to the plugin, which may change it during
                // registration.
                accessInfo.IsRecyclerAccessRightAndDeleteTimeWarningMessages = this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

                // The plugin registers its libraries and returns one access record for each.
                IList<CDtLibraryAccessInfo> registeredAccessInfoList = ExecuteAccessInfo(accessInfo, i_parentWindow);
                // The limits are checked again with the real number added. This happens after the
                // plugin has already returned its registrations.
                checkLibraryCount(i_accessInfoData, i_ldList, registeredAccessInfoList.Count);
                IList<CDtLibraryData> createdLibraryDataList = new List<CDtLibraryData>();
                bool isRecycler = false;
                foreach (CDtLibraryAccessInfo lai in registeredAccessInfoList)
                {
                    CDtLibraryData createdData = null;

                    // A root that contains a reserved word comes back as CDtErrorLibraryData.
                    createdData = CreateLibraryData(i_accessInfoData, lai);
                    // Nothing is written to Cabinets.xml here. The caller must save the returned
                    // data, as CreateSampleLibrary does through ChangeOrderLibraryCore.
                    i_ldList.Add(createdData);
                    createdLibraryDataList.Add(createdData);
                    // A library that uses a local or network recycle bin gets the DB manager's
                    // current RecycleBinUsed setting instead of the plugin's value.
                    if (DtNetworkRecycleMode.UseLocal.Equals((DtNetworkRecycleMode)createdData.RecycleBinUsed)
                        || DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)createdData.RecycleBinUsed))
                    {
                        isRecycler = true;
                        //リサイクルビンは変換
                        CDtDetailData detailData = CDtDBManagerUtility.GetDetailData();
                        createdData.RecycleBinUsed = detailData.RecycleBinUsed;
                    }
                }

                if (isRecycler)
                {
                    // The warning flag is copied back from the plugin only when a recycle-bin
                    // library was created.
                    this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages = accessInfo.IsRecyclerAccessRightAndDeleteTimeWarningMessages;
                }

                this.m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", GetString(createdLibraryDataList));
                // The created entries are returned in the order the plugin produced them.
                return createdLibraryDataList;
            }
            catch (System.Exception ex)
            {
                // The error is logged and rethrown, for example a count-over error from the second
                // check.
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("CreateLibraryList"), "i_accessInfoData=[{0}],i_windowObject=[{1}],i_restricts=[{2}]", i_accessInfoData, i_parentWindow, GetString(i_restricts));
            }
        }

        /// <summary>
        /// ライブラリショートカットを読み込み、ライブラリを追加する。
        /// </summary>
        /// <param name="i_libraryShortcutPath">ライブラリショートカットのパス</param>
        /// <param name="i_force">強制登録かどうか</param>
        /// <returns>
        /// 登録処理の結果(各要素が、成功、失敗、パスワードキャンセルといったもの)
        ///</returns>
        /// <exception cref="CDtArgumentException">
        /// ライブラリショートカットを読み込みが不正な場合に発生。
        /// </exception>
        [CDtApiId("DLM", "19")]
        public IList<CDtLibraryRegistResult> CreateLibraries(String i_libraryShortcutPath, bool i_force)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("CreateLibraries"), "i_libraryShortcutPath=[{0}]i_force=[{1}]", i_libraryShortcutPath, i_force);
            try
            {
                // The whole shortcut registration runs under the lock, and registLibrary reads and
                // saves Cabinets.xml inside it.
                lock (lockObj)
                {
                    //ライブラリショートカットを開く
                    XmlDocument document = loadLibraryShorcut(i_libraryShortcutPath);

                    // Cabinet elements are taken only from directly under the root register
                    // element.
                    XmlNodeList cabinetLs = document.SelectNodes("/register/Cabinet");

                    if (cabinetLs == null)
                    {
                        throw CDtArgumentException.NewInstance("iwr is not supported format.");
                    }

                    IList<CDtLibraryRegistResult> retResults = new List<CDtLibraryRegistResult>();
                    // Hidden plugins are included, so shortcuts can register libraries of every
                    // installed type.
                    IList<CDtAccessInfoData> accessInfoDataList = this.getAccessInfoDataList(true);
                    // A single Cabinet may omit its name and type here; registLibrary derives a
                    // name from the root or reports the missing type.
                    if (cabinetLs.Count == 1)
                    {
                        XmlNode cabinetNode = cabinetLs[0];

                        // getAttributeValue returns an empty string for a missing attribute, never
                        // null.
                        String libraryName = getAttributeValue(cabinetNode, "DisplayName");
                        String protocolHandlerType = getAttributeValue(cabinetNode, "ProtocolHandlerType");
                        string libraryRootPath = getAttributeValue(cabinetNode, "LibraryRootPath");

                        //まずカレントディレクトリで登録を試みる
                        String defaultRootPath = ".";
                        // The shortcut's own folder (".") is tried first, since the shortcut may
                        // sit inside the library it describes.
                        CDtLibraryRegistResult cabinetRegistResult = registLibrary(accessInfoDataList, protocolHandlerType,
                        defaultRootPath, libraryName, i_libraryShortcutPath, i_force);
                        //LibraryRootPathでも登録を試みる
                        if (cabinetRegistResult.Result == DtLibraryRegistResultKinds.NG && !String.IsNullOrEmpty(libraryRootPath)  //1回目のカレントディレクトリでの登録で失敗、
                            && !cabinetRegistResult.Exception.GetType().Equals(typeof(CDtLibraryUsedException)))  //かつパスワードエラーではない場合。（しつこくするとアカウントロックアウトが起こってしまう）
                        {
                            // The stored root is tried only if the first attempt failed and the
                            // failure was not CDtLibraryUsedException. Retrying a password failure
                            // could lock the account.
                            cabinetRegistResult = registLibrary(accessInfoDataList, protocolHandlerType,
                            libraryRootPath, libraryName, i_libraryShortcutPath, i_force);
                        }
                        // A single-Cabinet shortcut always gives exactly one result, from
                        // whichever attempt ran last.
                        retResults.Add(cabinetRegistResult);
                    }
                    else
                    {
                        foreach (XmlNode cabinetNode in cabinetLs)
                        {
                            String libraryName = getAttributeValue(cabinetNode, "DisplayName");
                            String protocolHandlerType = getAttributeValue(cabinetNode, "ProtocolHandlerType");
                            string libraryRootPath = getAttributeValue(cabinetNode, "LibraryRootPath");

                            // With several Cabinets, each must name its library and type,
                            // otherwise the whole call throws. Libraries registered for earlier
                            // Cabinets stay saved.
                            if (String.IsNullOrEmpty(libraryName) || String.IsNullOrEmpty(protocolHandlerType))
                            {
                                //ライブラリ名か種別名のいずれかの指定がない場合は異常とする
                                throw CDtArgumentException.NewInstance("iwr is not supported format.");
                            }
                            // Each Cabinet is registered once at its stored root, with no fallback
                            // to the shortcut folder.
                            CDtLibraryRegistResult cabinetRegistResult = registLibrary(accessInfoDataList, protocolHandlerType,
                            libraryRootPath, libraryName, i_libraryShortcutPath, i_force);
                            retResults.Add(cabinetRegistResult);
                        }
                    }
                    // There is one result per processed Cabinet, in file order.
                    return retResults;
                }
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("CreateLibraries"));
            }
        }

        /// <summary>
        /// Xmlを読み込む
        /// </summary>
        /// <param name="i_libraryShortcutPath"></param>
        /// <returns></returns>
        private static XmlDocument loadLibraryShorcut(String i_libraryShortcutPath)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                // An empty path is rejected before any file access.
                if (String.IsNullOrEmpty(i_libraryShortcutPath))
                {
                    throw CDtArgumentException.NewInstance("i_libraryShortcutPath is null or empty.");
                }
                // Every I/O, XML or security error below becomes CDtArgumentException with the
                // original kept inside, so callers handle a single type.
                CIwFile.Load(ref document, i_libraryShortcutPath, false);
            }
            catch (ArgumentException ex)
            {
                throw CDtArgumentException.NewInstance("Library-Shortcut can not read.", ex);
            }
            catch (XmlException ex)
            {
                throw CDtArgumentException.NewInstance("Library-Shortcut can not read.", ex);
            }
            catch (PathTooLongException ex)
            {
                throw CDtArgumentException.NewInstance("Library-Shortcut can not read.", ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw CDtArgumentException.NewInstance("Library-Shortcut can not read.", ex);
            }
            catch (FileNotFoundException ex)
            {
                throw CDtArgumentException.NewInstance("Library-Shortcut can not read.", ex);
            }
            catch (IOException ex)
            {
                throw CDtArgumentException.NewInstance("Library-Shortcut can not read.", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw CDtArgumentException.NewInstance("Library-Shortcut can not read.", ex);
            }
            catch (NotSupportedException ex)
            {
                throw CDtArgumentException.NewInstance("Library-Shortcut can not read.", ex);
            }
            catch (System.Security.SecurityException ex)
            {
                throw CDtArgumentException.NewInstance("Library-Shortcut can not read.", ex);
            }
            return document;
        }

        /// <summary>
        /// 属性値を取得する
        /// </summary>
        /// <param name="i_targetNode"></param>
        /// <param name="i_attributeName"></param>
        /// <returns></returns>
        private static String getAttributeValue(XmlNode i_targetNode, String i_attributeName)
        {
            String retValue = String.Empty;
            // The attribute collection's indexer returns null for a missing attribute, which
            // becomes an empty string.
            XmlAttribute attribute = i_targetNode.Attributes[i_attributeName];
            if (attribute != null)
            {
                retValue = attribute.Value;
            }
            return retValue;
        }

        /// <summary>
        /// ライブラリを登録する
        /// </summary>
        /// <param name="i_accessInfoDataList"></param>
        /// <param name="i_protocolHandlerType"></param>
        /// <param name="i_libraryRoot"></param>
        /// <param name="i_libraryName"></param>
        /// <param name="i_libraryShortcutPath"></param>
        /// <param name="i_force"></param>
        /// <returns></returns>
        private CDtLibraryRegistResult registLibrary(IList<CDtAccessInfoData> i_accessInfoDataList, String i_protocolHandlerType
            , String i_libraryRoot, String i_libraryName, String i_libraryShortcutPath, bool i_force)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("registLibrary"), "i_protocolHandlerType=[{0}]"
                                            + "i_libraryRoot=[{1}]"
                                            + "i_libraryName=[{2}]"
                                            + "i_libraryShortcutPath=[{3}]"
                                            + "i_force=[{4}]"
                                            , i_protocolHandlerType
                                            , i_libraryRoot
                                            , i_libraryName
                                            , i_libraryShortcutPath
                                            , i_force);
            // Every early return below fills Result, Exception and LibraryPath, and the finally
            // block logs them.
            CDtLibraryRegistResult retResult = new CDtLibraryRegistResult();
            try
            {
                //正確にライブラリルートが現在のプロセスで扱えるようなフルパスになるようにファイルの絶対パスからパスを算出
                String absLibraryRoot = createAbsLibraryRoot(i_libraryRoot, i_libraryShortcutPath);
                // The root is made absolute first, so a relative "." resolves to the shortcut's
                // folder before a name is derived from it.
                String libraryName = createLibraryName(i_libraryName, absLibraryRoot);

                // Error code 21 marks a shortcut entry without a usable name or handler type.
                if (String.IsNullOrEmpty(libraryName) || String.IsNullOrEmpty(i_protocolHandlerType))
                {
                    //ライブラリ名かプロトコル名のいずれかの指定がない場合は異常とする
                    m_logger.LogWarning("iwr is not supported format.");
                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    retResult.Exception = new CDtDMSException("iwr is not supported format.", null, "DLM", 21);
                    retResult.LibraryPath = absLibraryRoot;
                    return retResult;
                }

                // The registry is read here, under the caller's lock.
                IList<CDtLibraryData> ldList = GetLibraryListCore();

                // The plugin is chosen by exact protocol-handler type. If two plugins share the
                // type, SingleOrDefault throws and the exception is not converted to a result.
                CDtAccessInfoData accessInfoData = i_accessInfoDataList
                    .SingleOrDefault(x => x.ProtoclolHandlerType == i_protocolHandlerType);

                if (accessInfoData == null)
                {
                    m_logger.LogWarning("Plugin is not found.");

                    // A missing plugin is reported as an NG result rather than thrown.
                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    retResult.Exception = CDtPlugInLoadException.NewInstance("Plugin is not found. ProtocolHandlerType："+i_protocolHandlerType);
                    retResult.LibraryPath = absLibraryRoot;
                    return retResult;
                }

                CDtAccessInfoAdapter accessInfo = null;
                try
                {
                    accessInfo = CreateAccessInfo(accessInfoData);
                }
                catch (CDtAbstractPlugInException ex)
                {
                    m_logger.LogWarning("Plugin load failed. accessInfoData=" + accessInfoData);

                    // Load failures from the plugin framework and from the DMS layer both become
                    // NG results that name the plugin data.
                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    retResult.Exception = CDtPlugInLoadException.NewInstance("Plugin is not found. AccessInfoData：" + accessInfoData,ex);
                    retResult.LibraryPath = absLibraryRoot;
                    return retResult;
                }
                catch (CDtDMSException ex)
                {
                    m_logger.LogWarning("Plugin load failed. accessInfoData=" + accessInfoData);

                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    retResult.Exception = CDtPlugInLoadException.NewInstance("Plugin is not found. AccessInfoData：" + accessInfoData,ex);
                    retResult.LibraryPath = absLibraryRoot;
                    return retResult;
                }

                // Global reserved words are applied, as in interactive creation.
                accessInfo.SetNameRestrict(CDtBrowserReservedWords.Instance.GetBrowserReservedWords());
                // Adding one library must stay within both limits. Exceeding them throws out of
                // this method instead of giving a result.
                checkLibraryCount(accessInfoData, ldList, 1);

                //アクセスインフォを使用しないチェック
                if (IsDuplicateLibrary(ldList, absLibraryRoot))
                {
                    // The duplicate check runs before the plugin executes. The reported library is
                    // looked up with getLibraryCore at the new root.
                    m_logger.LogWarning("library duplicated. LibraryRootPath=" + absLibraryRoot);
                    CDtLibraryDuplicatedException dpEx = CDtLibraryDuplicatedException.NewInstance(this.getLibraryCore(absLibraryRoot), "This library is already registed.", null);
                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    retResult.LibraryPath = absLibraryRoot;
                    retResult.Exception = dpEx;
                    return retResult;
                }

                //アクセスインフォに渡す
                CDtLibraryAccessInfo lai = new CDtLibraryAccessInfo();
                // The plugin receives the resolved root, the chosen name and the plugin's
                // connector and handler types.
                lai.LibraryRootPath = absLibraryRoot;
                lai.DisplayName = libraryName;
                lai.CanConnect = accessInfoData.CanConnect;
                lai.ConnectionManagerAddinToken = accessInfoData.ConnectorType;
                lai.ProtocolHandlerAddinToken = accessInfoData.ProtoclolHandlerType;

                CDtLibraryAccessInfo registedLibAccess = null;
                try
                {
                    // The force flag is passed to the plugin unchanged.
                    registedLibAccess = accessInfo.Execute(lai, i_force);
                }
                catch (CDtLibraryConnectionException ex)
                {
                    this.m_logger.LogWarning("connect canceled. ex=" + ex);
                    // A cancelled connection, such as a cancelled password prompt, is CANCELED
                    // with no exception attached.
                    retResult.Result = DtLibraryRegistResultKinds.CANCELED;
                    retResult.Exception = null;
                    retResult.LibraryPath = absLibraryRoot;
                    return retResult;
                }
                catch (CDtDuplicatedException ex)
                {
                    this.m_logger.LogWarning("library duplicated. ex=" + ex);
                    // A duplicate reported by the plugin is resolved to the existing library at
                    // the path it names.
                    CDtLibraryDuplicatedException dpEx = CDtLibraryDuplicatedException.NewInstance(this.getLibraryCore(ex.Path), ex.Message);
                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    retResult.LibraryPath = absLibraryRoot;
                    retResult.Exception = dpEx;
                    return retResult;
                }
                catch (CDtDMSNotImplementedException ex)
                {
                    this.m_logger.LogWarning("NotImplemented. ex=" + ex);
                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    // Error code 22 marks plugins that do not implement shortcut registration.
                    retResult.Exception = new CDtDMSException("This method is not implemented.", ex, "DLM", 22);
                    retResult.LibraryPath = absLibraryRoot;
                    return retResult;
                }
                catch (CDtArgumentException ex)
                {
                    this.m_logger.LogWarning("Invalid argument. ex=" + ex);
                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    // The plugin's argument error is returned as is.
                    retResult.Exception = ex;
                    retResult.LibraryPath = absLibraryRoot;
                    return retResult;
                }
                catch (CDtDMSException ex)
                {
                    this.m_logger.LogWarning("exception occurred. ex=" + ex);
                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    // Any other DMS error from the plugin is returned as an NG result.
                    retResult.Exception = ex;
                    retResult.LibraryPath = absLibraryRoot;
                    return retResult;
                }
                if (registedLibAccess == null)
                {
                    m_logger.LogWarning("registedLibAccess is null.");
                    retResult.Result = DtLibraryRegistResultKinds.NG;
                    // Error code 23 marks a plugin that returned nothing.
                    retResult.Exception = new CDtDMSException("This method is not suppoerted.", null, "DLM", 23);
                    retResult.LibraryPath = absLibraryRoot;
                    return retResult;
                }

                try
                {
                    // The entry is appended to the registry and the whole list is saved. If that
                    // fails, the plugin-side registration is undone with Delete and the error is
                    // rethrown.
                    CDtLibraryData libraryData = CreateLibraryData(accessInfoData, registedLibAccess);
                    ldList.Add(libraryData);

                    ChangeOrderLibraryCore(ldList);
                }
                catch (System.Exception)
                {
                    accessInfo.Delete(registedLibAccess);
                    throw;
                }
                

                // The reported path is the root the plugin registered, which may differ from
                // absLibraryRoot.
                retResult.LibraryPath = registedLibAccess.LibraryRootPath;
                if (registedLibAccess.InformationException != null)
                {
                    // A registration that succeeded with a notice is INFORMATION and carries the
                    // plugin's information exception.
                    retResult.Result = DtLibraryRegistResultKinds.INFORMATION;
                    retResult.Exception = registedLibAccess.InformationException;
                }
                else
                {
                    retResult.Result = DtLibraryRegistResultKinds.OK;
                }

                // Library types that the DB manager must know about are announced using the local
                // form of the root and the plugin's library mode.
                if (CDtDBManagerUtility.IsNotifiedDBManager(accessInfoData.ProtoclolHandlerAssemblyFile, accessInfoData.LibraryMode))
                {
                    String hddPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(registedLibAccess.LibraryRootPath);
                    String libType = CDtDBManagerUtility.GetLibType(accessInfoData.ProtoclolHandlerAssemblyFile);
                    Int32 libraryMode = accessInfoData.LibraryMode;
                    CDtDBManagerUtility.CreateLibrary(hddPath, libType, libraryMode);
                }

                return retResult;
            }
            finally 
            {
                String message = String.Empty;
                // retResult is assigned before the try, so the else branch is not reached by
                // normal flow.
                if(retResult != null)
                {
                    if(retResult.Exception != null)
                    {
                        // Every attached exception is logged here, even for returned NG results.
                        m_logger.LogErrorException(retResult.Exception);
                    }
                    message = 
                        String.Format(CultureInfo.InvariantCulture,
                        "result.LibraryPath=[{0}]" +
                        "result.Result=[{1}]" +
                        "result.Exception[{2}]"
                        , retResult.LibraryPath
                        , retResult.Result
                        , retResult.Exception);
                }
                else
                {
                    message = "result is null";
                }
                m_logger.LogFunctionEnd(CIwLogger.GetMethodName("registLibrary"),
                    message);

                
            }
        }

        /// <summary>
        /// 指定したパスから絶対パスを生成する
        /// </summary>
        /// <param name="i_libraryRoot"></param>
        /// <param name="i_libraryShortcutPath"></param>
        /// <returns></returns>
        private static String createAbsLibraryRoot(String i_libraryRoot, String i_libraryShortcutPath)
        {
            Uri libraryRootUri = null;
            // Text that is not a URI at all is returned unchanged.
            if (!Uri.TryCreate(i_libraryRoot, UriKind.RelativeOrAbsolute, out libraryRootUri))
            {
                return i_libraryRoot;
            }
            // Absolute inputs, such as "C:\Lib" or a UNC path, are returned unchanged.
            if (libraryRootUri.IsAbsoluteUri)
            {
                return i_libraryRoot;
            }

            //相対パスは保持するロケーションからの相対であるという規定なので、開いた場所を絶対パスにする。
            Uri libraryShortcutUri = null;
            // Relative roots are relative to the folder that holds the shortcut file.
            string libraryShortcutDirPath = Path.GetDirectoryName(i_libraryShortcutPath);
            String ForTryCreateLocalDirPath = libraryShortcutDirPath;
            //ドライブルート配下のファイルで、末尾を\付きにしてしまうと"//"になってしまうので。それ以外は\付きにしないとディレクトリ扱いされない。
            if (!libraryShortcutDirPath.EndsWith(@":\", StringComparison.OrdinalIgnoreCase))
            {
                // A '/' is appended so that Uri treats the base as a folder. "C:\Docs" becomes
                // "C:\Docs/", while a drive root such as "C:\" is left alone to avoid a doubled
                // separator.
                ForTryCreateLocalDirPath = libraryShortcutDirPath.TrimEnd(Path.AltDirectorySeparatorChar) + Path.AltDirectorySeparatorChar;
            }

            // A base folder that cannot be parsed makes the root fall back to the text as given.
            if (!Uri.TryCreate(ForTryCreateLocalDirPath, UriKind.RelativeOrAbsolute, out libraryShortcutUri))
            {
                return i_libraryRoot;
            }

            //UriのCtorだとAbsoluteからの相対では駄目。
            Uri absLibraryRootUri = null;
            if (!Uri.TryCreate(libraryShortcutUri, libraryRootUri, out absLibraryRootUri))
            {
                return i_libraryRoot;
            }
            //Uriからコピーした後で、除去する。
            String absLibraryRoot = absLibraryRootUri.GetComponents(UriComponents.AbsoluteUri, UriFormat.Unescaped);
            if (!absLibraryRoot.EndsWith(@":/", StringComparison.OrdinalIgnoreCase))
            {
                absLibraryRoot = absLibraryRoot.TrimEnd(Path.AltDirectorySeparatorChar);
            }
            // Resolved relative roots come back as unescaped file URIs, not as local paths.
            return absLibraryRoot;
        }

        /// <summary>
        /// ライブラリ名を決定する。指定が無い場合はライブラリルートの末尾を使用する。
        /// </summary>
        /// <param name="i_definedLibraryName"></param>
        /// <param name="i_absLibraryRoot"></param>
        /// <returns></returns>
        private String createLibraryName(String i_definedLibraryName, String i_absLibraryRoot)
        {
            // An explicit non-blank name always wins.
            if (!String.IsNullOrWhiteSpace(i_definedLibraryName))
            {
                return i_definedLibraryName;
            }

            //LibraryBlockのDisplayName属性が無い場合は、/か\で切った末尾を指定する。
            String retLibraryName = String.Empty;
            try
            {
                retLibraryName = Path.GetFileName(i_absLibraryRoot.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            }
            catch (ArgumentException ex)
            {
                // An invalid root is logged, and the empty name makes registLibrary report an NG
                // result.
                m_logger.LogWarning("i_absLibraryRoot is invalid." + ex);
            }

            return retLibraryName;
        }

        /// <summary>
        /// 指定したライブラリのデータを更新します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリのデータ</param>
        /// <exception cref="CDtLibraryNotFoundException">
        /// ライブラリが見つからない場合に発生
        /// </exception>
        /// <exception cref="CDtFileNotFoundException">
        /// XMLが見つからない場合に発生
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLを読み込めない場合に発生
        /// </exception>
        [CDtApiId("DLM", "09")]
        public void UpdateLibrary(CDtLibraryData i_libraryData)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("UpdateLibrary"), "i_libraryData=[{0}]", i_libraryData);
            try
            {
                // The argument checks and the whole read-replace-save sequence run under the lock.
                lock (lockObj)
                {
                    if (i_libraryData == null) throw CDtArgumentException.NewInstance("Argument 'i_libraryDataa' is illegal. i_libraryData=[" + i_libraryData + "]");
                    // Only data loaded from the registry may be updated.
                    if (!i_libraryData.IsGenericLibraryManager) throw CDtLibraryNotFoundException.NewInstance(i_libraryData, "Argument 'i_libraryData' is illegal. This argument is what you made it.");

                    IList<CDtLibraryData> ldList = GetLibraryListCore();
                    // The index is found by exact, case-sensitive root comparison, so "C:/A" does
                    // not find a stored "c:/a".
                    int i = GetMatchLibraryIndex(ldList, i_libraryData.LibraryRootPath);
                    if (i == -1)
                    {
                        throw CDtLibraryNotFoundException.NewInstance(i_libraryData, "Argument 'i_libraryData' is not find in '" + CabinetsXmlFilePath + "'.");
                    }

                    // The entry is replaced in place, keeping its position and priority, and the
                    // whole file is rewritten.
                    ldList[i] = i_libraryData;

                    SaveLibraryData(ldList, CabinetsXmlFilePath);
                }
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("UpdateLibrary"), "i_libraryData=[{0}]", i_libraryData);
            }
        }

        /// <summary>
        /// 指定したライブラリのデータを更新します。
        /// </summary>
        /// <param name="i_currentLibraryData">現行の更新対象指定ライブラリのデータ</param>
        /// <param name="i_newLibraryData">新しい更新対象指定ライブラリのデータ</param>
        /// <exception cref="CDtLibraryNotFoundException">
        /// ライブラリが見つからない場合に発生
        /// </exception>
        /// <exception cref="CDtFileNotFoundException">
        /// XMLが見つからない場合に発生
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLを読み込めない場合に発生
        /// </exception>
        [CDtApiId("DLM", "09")]
        public void UpdateLibrary(CDtLibraryData i_currentLibraryData, CDtLibraryData i_newLibraryData)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("UpdateLibrary"), "i_currentLibraryData=[{0}],i_newLibraryData=[{1}]", i_currentLibraryData, i_newLibraryData);
            try
            {
                // Both arguments must be non-null and come from the registry. These checks run
                // before the lock is taken.
                if (i_currentLibraryData == null) throw CDtArgumentException.NewInstance("Argument 'i_currentLibraryData' is illegal. i_currentLibraryData=[" + i_currentLibraryData + "]");
                if (i_newLibraryData == null) throw CDtArgumentException.NewInstance("Argument 'i_newLibraryData' is illegal. i_newLibraryData=[" + i_newLibraryData + "]");
                if (!i_currentLibraryData.IsGenericLibraryManager) throw CDtLibraryNotFoundException.NewInstance(i_currentLibraryData, "Argument 'i_currentLibraryData' is illegal. This argument is what you made it.");
                if (!i_newLibraryData.IsGenericLibraryManager) throw CDtLibraryNotFoundException.NewInstance(i_newLibraryData, "Argument 'i_newLibraryData' is illegal. This argument is what you made it.");

                lock (lockObj)
                {
                    IList<CDtLibraryData> ldList = GetLibraryListCore();
                    // The current entry is located by its old root.
                    int i = GetMatchLibraryIndex(ldList, i_currentLibraryData.LibraryRootPath);
                    if (i == -1)
                    {
                        throw CDtLibraryNotFoundException.NewInstance(i_currentLibraryData, "Argument 'i_currentLibraryData' is not find in '" + CabinetsXmlFilePath + "'.");
                    }
                    // The new data replaces the old at the same index. Its root is not checked
                    // against the other entries.
                    ldList[i] = i_newLibraryData;

                    SaveLibraryData(ldList, CabinetsXmlFilePath);

                    // A change of root, mode or recycle setting closes the connection made under
                    // the old settings.
                    if (!i_currentLibraryData.LibraryRootPath.Equals(i_newLibraryData.LibraryRootPath, StringComparison.OrdinalIgnoreCase)
                        || i_currentLibraryData.LibraryMode != i_newLibraryData.LibraryMode
                        || i_currentLibraryData.RecycleBinUsed != i_newLibraryData.RecycleBinUsed)
                    {
                        try
                        {
                            //ライブラリのパスや動作モードが変わった場合は、変更前の設定の情報で切断を行う。
                            CDtLogging.LogComment("Call Disconnect {0}", i_currentLibraryData.LibraryRootPath);
                            // The protocol handler is built from the old data through the shared
                            // instance.
                            IDtProtocolHandler handler = CDtLibraryManager.GetInstance().CreateProtocolHandler(i_currentLibraryData);
                            // The disconnect uses the BrowserExitCall reason, and its result is
                            // only logged.
                            bool disconnected = this.CreateConnectionManager(i_currentLibraryData, handler).Disconnect(DtDisconnectReason.BrowserExitCall);
                            CDtLogging.LogComment("Call Disconnect {0}", disconnected);
                        }
                        catch (CDtPlugInNotFoundException ex)
                        {
                            //プラグインが見つからない場合は切断を行わない。
                            CDtLogging.LogErrorException(ex);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Other disconnect errors propagate here even though the new data has already been
                // saved.
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("UpdateLibrary"), "i_currentLibraryData=[{0}],i_newLibraryData=[{1}]", i_currentLibraryData, i_newLibraryData);
            }
        }

        /// <summary>
        /// 指定したキーのライブラリを削除します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリのデータ</param>
        /// <exception cref="CDtLibraryNotFoundException">
        /// ライブラリが見つからない場合に発生
        /// </exception>
        /// <exception cref="CDtFileNotFoundException">
        /// XMLが見つからない場合に発生
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLを読み込めない場合に発生
        /// </exception>
        [CDtApiId("DLM", "10")]
        public virtual void RemoveLibrary(CDtLibraryData i_libraryData)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("RemoveLibrary"), "i_libraryData=[{0}]", i_libraryData);
            try
            {
                if (i_libraryData == null) throw CDtArgumentException.NewInstance("Argument 'i_libraryDataa' is illegal. i_libraryData=[" + i_libraryData + "]");
                // Only registry-loaded data can be removed.
                if (!i_libraryData.IsGenericLibraryManager) throw CDtLibraryNotFoundException.NewInstance(i_libraryData, "Argument 'i_libraryData' is illegal. This argument is what you made it.");

                lock (lockObj)
                {
                    IList<CDtLibraryData> ldList = GetLibraryListCore();
                    // The entry is located by exact, case-sensitive root.
                    int i = GetMatchLibraryIndex(ldList, i_libraryData.LibraryRootPath);
                    if (i == -1)
                    {
                        throw CDtLibraryNotFoundException.NewInstance(i_libraryData, "Argument 'i_libraryData' is not find in '" + CabinetsXmlFilePath + "'.");
                    }

                    // The plugin removes its own data first. Only plugin-not-found is swallowed
                    // there, so other plugin errors abort before the registry is changed.
                    DeleteAccessInfo(i_libraryData);

                    ldList.RemoveAt(i);
                    // The entry is removed and the remaining libraries are saved in their existing
                    // order.
                    SaveLibraryData(ldList, CabinetsXmlFilePath);
                }

                try
                {
                    // Per-library configuration is removed outside the lock, and any failure is
                    // ignored.
                    CDtLibraryConfigurationManager.RemoveLibraryConfigurations(i_libraryData);
                }
                catch 
                {
                    //Ignore
                }
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("RemoveLibrary"), "i_libraryData=[{0}]", i_libraryData);
            }
        }

        /// <summary>
        /// ライブラリを全削除します。
        /// </summary>
        /// <exception cref="CDtXmlLoadException">
        /// XMLを読み込めない場合に発生。
        /// </exception>
        /// <exception cref="CDtUnauthorizedAccessException">
        /// XMLへのアクセス権がない場合に発生。
        /// </exception>
        /// <exception cref="CDtItemLockedException">
        /// 他プロセスがXMLを使用している場合に発生。
        /// </exception>
        [CDtApiId("DLM", "11")]
        public void RemoveAllLibrary()
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("RemoveAllLibrary"));
            try
            {
                // Under the lock, the configuration file, Cabinets.xml and unused user icons are
                // deleted. An empty Cabinets document is then written so later reads find a valid
                // file.
                lock (lockObj)
                {
                    // A failure to delete the configuration file is logged only.
                    deleteConfigurationFile();
                    try
                    {
                        // File.Delete does not throw for a missing file. A missing folder is
                        // handled below.
                        File.Delete(CabinetsXmlFilePath);
                        //ユーザーが使っていないアイコンを削除
                        CDtIconManager.RemoveUserIcon(null);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        this.m_logger.LogErrorException(ex);
                        // Access denied is reported as CDtUnauthorizedAccessException.
                        throw CDtUnauthorizedAccessException.NewInstance("Failed to Access 'Cabinets.xml'.");
                    }
                    catch (DirectoryNotFoundException)
                    {
                        // A missing folder is ignored, and the empty file is still created, along
                        // with its folder.
                        this.m_logger.LogComment(2u, "Directory that has 'Cabinets.xml' Not Found. (Ignore.)");
                    }
                    catch (IOException ex)
                    {
                        this.m_logger.LogErrorException(ex);
                        // Other I/O errors are treated as the file being locked by another
                        // process.
                        throw CDtItemLockedException.NewInstance("'Cabinets.xml' is locked by an another process.");
                    }

                    //空リストのxmlを新規作成しておく
                    this.ChangeOrderLibraryCore(new List<CDtLibraryData>());
                }
            }
            catch (CDtLibraryException)
            {
                // Library-specific errors are rethrown unchanged.
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("RemoveAllLibrary"));
            }
        }
        /// <summary>
        /// 設定ファイルを削除する
        /// </summary>
        private void deleteConfigurationFile()
        {
            try
            {
                // The configuration file's path comes from CDtLibraryConfigurationManager.
                File.Delete(CDtLibraryConfigurationManager.GetXmlFilePath());
            }
            catch (IOException ex)
            {
                // Delete failures of these three kinds are logged and ignored.
                this.m_logger.LogErrorException(ex);
                this.m_logger.LogComment(2u, "Failed to Delete 'LibraryConfiguration.xml'.(Ignore this exception.)");
            }
            catch (NotSupportedException ex)
            {
                this.m_logger.LogErrorException(ex);
                this.m_logger.LogComment(2u, "Failed to Delete 'LibraryConfiguration.xml'.(Ignore this exception.)");
            }
            catch (UnauthorizedAccessException ex)
            {
                this.m_logger.LogErrorException(ex);
                this.m_logger.LogComment(2u, "Failed to Delete 'LibraryConfiguration.xml'.(Ignore this exception.)");
            }
        }

        /// <summary>
        /// ライブラリを指定した並び順に設定します。
        /// </summary>
        /// <param name="i_libraryDataList">ライブラリのデータ</param>
        /// <exception cref="CDtArgumentException">
        ///  引数が不正である場合は発生。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLが読み書きできなかった場合。
        /// </exception>
        [CDtApiId("DLM", "12")]
        public void ChangeOrderLibrary(IList<CDtLibraryData> i_libraryDataList)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("ChangeOrderLibrary"), "i_libraryDataList=[{0}]", GetString(i_libraryDataList));
            try
            {
                lock (lockObj)
                {
                    // Validation and save run under the lock, so the new order cannot interleave
                    // with another writer.
                    ChangeOrderLibraryCore(i_libraryDataList);
                }
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("ChangeOrderLibrary"), "i_libraryDataList=[{0}]", GetString(i_libraryDataList));

            }
        }

        /// <summary>
        /// ライブラリを指定した並び順に設定します。
        /// </summary>
        /// <param name="i_libraryDataList">ライブラリのデータ</param>
        /// <exception cref="CDtArgumentException">
        ///  引数が不正である場合は発生。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLが読み書きできなかった場合。
        /// </exception>
        private void ChangeOrderLibraryCore(IList<CDtLibraryData> i_libraryDataList)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("ChangeOrderLibraryCore"), "i_libraryDataList=[{0}]", GetString(i_libraryDataList));

            try
            {
                // A null list is rejected. An empty list is valid and writes an empty registry.
                if (i_libraryDataList == null)
                {
                    throw CDtArgumentException.NewInstance("Argument 'i_libraryDataList' is illegal. i_libraryDataList=null");
                }

                IList<String> rootPathList = new List<String>();

                for (int i = 0; i < i_libraryDataList.Count; ++i)
                {
                    CDtLibraryData libraryList = i_libraryDataList[i];
                    // Each entry must be non-null and come from the registry.
                    if (libraryList == null)
                    {
                        throw CDtArgumentException.NewInstance("Argument 'i_libraryDataList[" + i + "]' is illegal. i_libraryDataList[" + i + "]=null");
                    }
                    if (!libraryList.IsGenericLibraryManager)
                    {
                        throw CDtLibraryNotFoundException.NewInstance(libraryList, "Argument 'i_libraryData' is illegal. This argument is what you made it.");
                    }

                    // Roots must be unique ignoring case, but without separator normalisation.
                    // "C:/A" and "c:/a" clash, while "C:/A" and "C:/A/" do not.
                    if (rootPathList.Contains(libraryList.LibraryRootPath, StringComparer.OrdinalIgnoreCase))
                    {
                        throw CDtLibraryDuplicatedException.NewInstance(libraryList, "This library(" + libraryList + ") is duplicated in argument.");
                    }

                    rootPathList.Add(libraryList.LibraryRootPath);
                }

                // The list order becomes the file order, which decides ties when paths are
                // matched.
                SaveLibraryData(i_libraryDataList, CabinetsXmlFilePath);
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("ChangeOrderLibraryCore"), "i_libraryDataList=[{0}]", GetString(i_libraryDataList));
            }
        }

        /// <summary>
        /// ライブラリを追加できるかどうかを返します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリのデータ</param>
        /// <returns>ライブラリを追加できる場合は<c>true</c>、それ以外は<c>false</c>を返す</returns>
        /// <exception cref="CDtArgumentException">
        ///  引数が不正である場合は発生。
        /// </exception>
        /// <exception cref="CDtXmlLoadException">
        /// XMLが読み書きできなかった場合。
        /// </exception>
        [CDtApiId("DLM", "13")]
        public bool CanAddNewLibrary(CDtLibraryData i_libraryData)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("CanAddNewLibrary"), "i_libraryData=[{0}]", i_libraryData);
            try
            {

                lock (lockObj)
                {
                    if (i_libraryData == null)
                    {
                        // The argument is checked inside the lock, before the file is read.
                        throw CDtArgumentException.NewInstance("Argument 'i_libraryData' is illegal. i_libraryData=[" + i_libraryData + "]");
                    }
                    IList<CDtLibraryData> ldList = GetLibraryListCore();
                    // Adding is allowed when no stored root equals this one, apart from case and a
                    // trailing '/'. Limits are not checked here.
                    bool b = !IsDuplicateLibrary(ldList, i_libraryData.LibraryRootPath);
                    this.m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", b);
                    return b;
                }
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("CanAddNewLibrary"), "i_libraryData=[{0}]", i_libraryData);
            }
        }

        /// <summary>
        /// 指定した情報の接続管理プラグインインスタンスを返します。
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// </summary>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <exception cref="CDtPlugInNotFoundException">
        /// 指定した情報で対応するプラグインに読み込みに失敗した場合発生。
        /// </exception>
        /// 
        /// <returns>接続管理プラグインインスタンス</returns>
        [CDtApiId("DLM", "14")]
        public virtual IDtConnectionManager CreateConnectionManager(CDtLibraryData i_libraryData, IDtProtocolHandler i_protocolHandler)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("CreateConnectionManager"), "i_libraryData=[{0}]", i_libraryData);
            try
            {
                // Both the library data and a protocol handler are required.
                if (i_libraryData == null)
                {
                    throw CDtArgumentException.NewInstance("Argument 'i_libraryDataa' is illegal. i_libraryData=[" + i_libraryData + "]");
                }
                if (i_protocolHandler == null)
                {
                    throw CDtArgumentException.NewInstance("Argument 'i_protocolHandler' is illegal. i_protocolHandler=[" + i_protocolHandler + "]");
                }

                // The manager is created from the library's connector assembly, type and version,
                // bound to the given handler.
                return CDtConnectionManagerFactory.CreateConnectionManager(i_libraryData.ConnectorAssemblyFile, i_libraryData.ConnectorType, i_libraryData.VersionString, i_protocolHandler);
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("CreateConnectionManager"), "i_libraryData=[{0}]", i_libraryData);
            }
        }

        /// <summary>
        /// 指定したアクセスインフォデータから、使用可能なConnectionManager作成する。プロトコルハンドラーはアクセスインフォデータから抽出する。
        /// </summary>
        /// <param name="i_accessinfoData"></param>
        /// <exception cref="CDtPlugInNotFoundException">
        /// 指定した情報で対応するプラグインに読み込みに失敗した場合発生。
        /// </exception>
        /// <returns></returns>
        private IDtConnectionManager CreateConnectionManager(CDtAccessInfoData i_accessinfoData)
        {
            // A temporary library object carries the plugin's connector and handler details. Its
            // root, mode and ID keep their defaults.
            CDtLibraryData cabinetData = new CDtLibraryData();
            cabinetData.ConnectorType = i_accessinfoData.ConnectorType;
            cabinetData.ConnectorAssemblyFile = i_accessinfoData.ConnectorAssemblyFile;
            cabinetData.ProtoclolHandlerType = i_accessinfoData.ProtoclolHandlerType;
            cabinetData.ProtoclolHandlerAssemblyFile = i_accessinfoData.ProtoclolHandlerAssemblyFile;
            cabinetData.VersionString = i_accessinfoData.VersionString;
            // The handler is created first because the connection manager needs one.
            IDtProtocolHandler handler = CreateProtocolHandler(cabinetData);
            return CreateConnectionManager(cabinetData, handler);
        }

        /// <summary>
        /// 指定した情報のプロトコルハンドラインスタンスを返します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <exception cref="CDtPlugInNotFoundException">
        /// 指定した情報で対応するプラグインに読み込みに失敗した場合発生。
        /// </exception>
        /// <returns>プロトコルハンドラインスタンス</returns>
        [CDtApiId("DLM", "15")]
        public virtual IDtProtocolHandler CreateProtocolHandler(CDtLibraryData i_libraryData)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("CreateProtocolHandler"), "i_libraryData=[{0}]", i_libraryData);
            try
            {
                // A null library is an argument error.
                if (i_libraryData == null)
                {
                    throw CDtArgumentException.NewInstance("Argument 'i_libraryData' is illegal. i_libraryData=[" + i_libraryData + "]");
                }

                // The handler receives the root, mode, recycle setting and library ID as well as
                // the plugin location.
                return CDtIIDMSFactory.CreateProtocolHandler(i_libraryData.ProtoclolHandlerAssemblyFile, i_libraryData.ProtoclolHandlerType, i_libraryData.VersionString, i_libraryData.LibraryRootPath, i_libraryData.LibraryMode, i_libraryData.RecycleBinUsed, i_libraryData.LibraryId);
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("CreateProtocolHandler"), "i_libraryData=[{0}]", i_libraryData);
            }
        }
        /// <summary>
        /// ライブラリが存在するかどうかを判断します。
        /// </summary>
        /// <param name="i_path">ライブラリのパス</param>
        /// <returns>存在する場合は<c>true</c>、それ以外は<c>false</c></returns>
        /// <exception cref="CDtArgumentException">
        ///  引数が不正である場合は発生。
        /// </exception>
        [CDtApiId("DLM", "16")]
        public bool ContainsLibrary(String i_path)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("ContainsLibrary"), "i_path=[{0}]", i_path);
            try
            {
                lock (lockObj)
                {
                    // The lock covers the file read in containsLibraryCore.
                    CDtLibraryData retLibraryData = containsLibraryCore(i_path);
                    this.m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", retLibraryData != null);
                    // The result is true when any library root contains the path.
                    return retLibraryData != null;
                }
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("ContainsLibrary"), "i_path=[{0}]", i_path);
            }
        }

        /// <summary>
        /// ライブラリ拡張プラグインのアクセスインフォの実装を取得する。
        /// </summary>
        /// <param name="i_accessinfoData">アクセスインフォ情報</param>
        /// <returns>ライブラリ拡張プラグインのアクセスインフォの実装</returns>
        /// <exception cref="CDtArgumentException">
        /// 引数が不正である場合に発生します。
        /// </exception>
        /// <exception cref="CDtPlugInLoadException">
        /// プラグインのロードに失敗した場合に発生します。
        /// </exception>
        public CDtAccessInfoAdapter CreateAccessInfo(CDtAccessInfoData i_accessinfoData)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("CreateAccessInfo"), "i_accessinfoData=[{0}]", i_accessinfoData);
            try
            {
                // Null plugin data is an argument error.
                if (i_accessinfoData == null)
                {
                    throw CDtArgumentException.NewInstance("Argument 'i_accessinfoData' is illegal. i_accessinfoData=[" + i_accessinfoData + "]");
                }
                // The as-cast turns a factory result that is not a CDtAccessInfoAdapter into null,
                // and null is returned to the caller.
                CDtAccessInfoAdapter accessInfo = CDtAccessInfoFactory.CreateAccessInfo(i_accessinfoData.AccessInfoAssemblyFile, i_accessinfoData.AccessInfoType, i_accessinfoData.VersionString) as CDtAccessInfoAdapter;
                // A connection manager is attached only when both connector and handler types are
                // known.
                if (accessInfo != null && i_accessinfoData.ConnectorType != null && i_accessinfoData.ProtoclolHandlerType != null)
                {
                    accessInfo.ConnectionManager = CreateConnectionManager(i_accessinfoData);
                }
                return accessInfo;
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("CreateAccessInfo"), "i_libraryData=[{0}]", i_accessinfoData);
            }
        }
        /// <summary>
        /// XMLにライブラリ情報を保存します。保存後は、ライブラリの並び順はi_libraryDataListの順番になります。
        /// </summary>
        /// <param name="i_libraryDataList">ライブラリ情報のリスト</param>
        /// <param name="i_xmlPath">保存先のXML</param>
        public void SaveLibraryData(IList<CDtLibraryData> i_libraryDataList, String i_xmlPath)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("SaveLibraryData"), "i_libraryDataList=[{0}],i_xmlPath=[{1}]", GetString(i_libraryDataList), i_xmlPath);
            // A null list is rejected before anything is written.
            if (i_libraryDataList == null)
            {
                throw CDtArgumentException.NewInstance("Argument 'i_libraryDataList' is null.");
            }
            // When the file does not exist yet, its folder is created if needed so the save can
            // succeed.
            if (!File.Exists(i_xmlPath))
            {
                DirectoryInfo xmlDir = new FileInfo(i_xmlPath).Directory;
                if (!xmlDir.Exists)
                {
                    xmlDir.Create();
                }
            }

            // The entry being written is tracked so the wrapping exception can name it.
            CDtLibraryData libraryData = null;
            MemoryStream stream = null;
            XmlTextWriter xmlWriter = null;
            try
            {
                stream = new MemoryStream();
                xmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
                xmlWriter.Formatting = System.Xml.Formatting.Indented;
                // The declaration is standalone. The root element is Cabinets and each entry
                // becomes a Cabinet child.
                xmlWriter.WriteStartDocument(true);

                // ルートタグ
                xmlWriter.WriteStartElement("Cabinets");

                // 各キャビネット
                for (int i = 0; i < i_libraryDataList.Count; ++i)
                {
                    libraryData = i_libraryDataList[i];
                    // An empty export version means the full current format, including HostID.
                    WriteLibraryData(xmlWriter, libraryData, String.Empty);
                }

                xmlWriter.WriteEndElement();

                // 保存
                xmlWriter.WriteEndDocument();
                // The writer is flushed so the memory stream holds the complete document before
                // its bytes are taken.
                xmlWriter.Flush();

                // SaveXmlFile writes the buffered bytes to the target path.
                CDtCommonFunctions.SaveXmlFile(stream.ToArray(), i_xmlPath);
            }
            catch (System.Exception ex)
            {
                // Any failure is wrapped in CDtLibraryException, which names the entry being
                // written.
                CDtLibraryException saveLibException = CDtLibraryException.NewInstance(libraryData, "[save]" + ex.Message, ex);
                this.m_logger.LogErrorException(ex);
                this.m_logger.LogErrorException(saveLibException);

                throw saveLibException;
            }
            finally
            {
                if (xmlWriter != null)
                {
                    // Closing the writer also closes the memory stream.
                    xmlWriter.Close();
                    stream = null;
                }
                if (stream != null) stream.Dispose();
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("SaveLibraryData"), "i_libraryDataList=[{0}],i_xmlPath=[{1}]", GetString(i_libraryDataList), i_xmlPath);
            }
        }
        /// <summary>
        /// xmlに1つのライブラリ情報をxmlに書き込む。
        /// </summary>
        /// <param name="i_writer"></param>
        /// <param name="i_libraryData"></param>
        /// <param name="i_exportVersion"></param>
        public static void WriteLibraryData(XmlWriter i_writer, CDtLibraryData i_libraryData, String i_exportVersion)
        {
            // Null writer or data writes nothing.
            if (i_writer == null || i_libraryData == null)
            {
                return;
            }

            //アーカイブの場合
            if (CDtCommonFunctions.IsThereforeLibrary(i_libraryData.ProtoclolHandlerAssemblyFile)
                && CDtSettingImportExportUtility.IsOldVersion(CDtSettingImportExportUtility.CabinetsXmlVersionList, "3.0", i_exportVersion))
            {
                // Archive-type libraries are left out entirely when exporting in a format older
                // than 3.0.
                return;
            }

            // キャビネット
            i_writer.WriteStartElement("Cabinet");
            // Null properties are omitted. GetLibraryListCore requires these attributes, so such
            // an entry would fail the next read.
            if (i_libraryData.VersionString != null) i_writer.WriteAttributeString("PluginVersion", i_libraryData.VersionString);
            if (i_libraryData.DisplayName != null) i_writer.WriteAttributeString("DisplayName", i_libraryData.DisplayName);
            // Written as "True" or "False", which parseCabinetAttributeValueToBoolean accepts on
            // reading.
            i_writer.WriteAttributeString("CanConnect", i_libraryData.CanConnect.ToString());
            if (i_libraryData.LibraryRootPath != null) i_writer.WriteAttributeString("LibraryRootPath", i_libraryData.LibraryRootPath);
            if (i_libraryData.AccessInfoDisplayNameGlossaryId != null) i_writer.WriteAttributeString("AccessInfoDisplayName", i_libraryData.AccessInfoDisplayNameGlossaryId);
            // Assembly and type are written only as a pair.
            if (i_libraryData.AccessInfoAssemblyFile != null && i_libraryData.AccessInfoType != null)
            {
                i_writer.WriteAttributeString("AccessInfoassemblyFile", i_libraryData.AccessInfoAssemblyFile);
                i_writer.WriteAttributeString("AccessInfoType", i_libraryData.AccessInfoType);
            }
            if (i_libraryData.ProtoclolHandlerAssemblyFile != null && i_libraryData.ProtoclolHandlerType != null)
            {
                i_writer.WriteAttributeString("ProtoclolHandlerassemblyFile", i_libraryData.ProtoclolHandlerAssemblyFile);
                i_writer.WriteAttributeString("ProtoclolHandlerType", i_libraryData.ProtoclolHandlerType);
            }
            if (i_libraryData.ConnectorAssemblyFile != null && i_libraryData.ConnectorType != null)
            {
                i_writer.WriteAttributeString("ConnectorassemblyFile", i_libraryData.ConnectorAssemblyFile);
                i_writer.WriteAttributeString("ConnectorType", i_libraryData.ConnectorType);
            }

            // The type is written with the current culture and read back with the invariant
            // culture.
            i_writer.WriteAttributeString("LibraryType", i_libraryData.LibraryType.ToString(CultureInfo.CurrentCulture));
            i_writer.WriteAttributeString("Mode", i_libraryData.LibraryMode.ToString(CultureInfo.InvariantCulture));

            // For exports the HostID attribute is written empty. Only the local registry keeps the
            // value.
            String hostId = String.IsNullOrEmpty(i_exportVersion) ? i_libraryData.HostID.ToString(CultureInfo.InvariantCulture) : String.Empty;
            i_writer.WriteAttributeString("HostID", hostId);
            //2.0以降
            if(!CDtSettingImportExportUtility.IsOldVersion(CDtSettingImportExportUtility.CabinetsXmlVersionList, "2.0", i_exportVersion))
            {
                // RecycleBinUsed is written only for formats 2.0 and newer.
                i_writer.WriteAttributeString("RecycleBinUsed", i_libraryData.RecycleBinUsed.ToString(CultureInfo.InvariantCulture));
            }

            // An empty or null ID is written as an empty attribute.
            String libraryId = String.IsNullOrEmpty(i_libraryData.LibraryId) ? String.Empty : i_libraryData.LibraryId.ToString(CultureInfo.InvariantCulture);
            i_writer.WriteAttributeString("LibraryId", libraryId);

            // アイコン
            writeLibraryIcon(i_writer, i_libraryData, i_exportVersion);

            // 終了
            i_writer.WriteEndElement();
        }

        /// <summary>
        /// アイコン情報を書き込む
        /// </summary>
        /// <param name="i_writer"></param>
        /// <param name="i_libraryData"></param>
        /// <param name="i_exportVersion"></param>
        public static void writeLibraryIcon(XmlWriter i_writer, CDtLibraryData i_libraryData, String i_exportVersion)
        {
            // Nothing is written for null input.
            if (i_writer == null || i_libraryData == null) return;
            // A library without icons gets no IconGroup element, which GetLibraryListCore rejects
            // on the next read.
            if (i_libraryData.IconGroupEx.Count == 0) return;

            // 書き込み用の値を初期化
            String extensionIconPath_ON = String.Empty;
            // The replacement paths stay empty unless the old-format SMB case below fills them,
            // and empty values turn off the swap.
            String extensionIconPath_OFF = String.Empty;
            String extensionRecycletIconPath_ON = String.Empty;
            String extensionRecycletIconPath_OFF = String.Empty;
            // 3.0以前のネットワークアクセスインフォ限定で、ライブラリ作成時アイコンが固定化される問題を回避
            // パフォーマンス的にネットワークアクセスインフォ(SMB/DM)の処理のみに限定する
            if (CDtSettingImportExportUtility.IsOldVersion(CDtSettingImportExportUtility.CabinetsXmlVersionList, "2.0", i_exportVersion)
                && CDtCommonFunctions.IsSMBLibrary(i_libraryData.ProtoclolHandlerAssemblyFile))
            {
                // Old-format exports of SMB libraries that use a recycle bin load the plugin to
                // find its default icon paths.
                if (!DtNetworkRecycleMode.None.Equals((DtNetworkRecycleMode)i_libraryData.RecycleBinUsed))
                {
                    IDtAccessInfo createAccessInfo = CDtAccessInfoFactory.CreateAccessInfo(i_libraryData.AccessInfoAssemblyFile, i_libraryData.AccessInfoType, i_libraryData.VersionString);
                    if (createAccessInfo != null)
                    {
                        CDtAccessInfoCapability modeInfo = createAccessInfo.GetCapability();
                        if (modeInfo != null)
                        {
                            // DB-mode libraries use the plugin's extension icon set, and the
                            // others use its plain set.
                            if (CDtCommonFunctions.IsUsedDBMode(i_libraryData.LibraryMode))
                            {
                                extensionIconPath_ON = modeInfo.DefaultExtensionIconPath_ON;
                                extensionIconPath_OFF = modeInfo.DefaultExtensionIconPath_OFF;
                                extensionRecycletIconPath_ON = modeInfo.DefaultExtensionRecycleBinIconPath_ON;
                                extensionRecycletIconPath_OFF = modeInfo.DefaultExtensionRecycleBinIconPath_OFF;
                            }
                            else
                            {
                                extensionIconPath_ON = modeInfo.DefaultIconPath_ON;
                                extensionIconPath_OFF = modeInfo.DefaultIconPath_OFF;
                                extensionRecycletIconPath_ON = modeInfo.DefaultRecycleBinIconPath_ON;
                                extensionRecycletIconPath_OFF = modeInfo.DefaultRecycleBinIconPath_OFF;
                            }
                        }
                    }
                }
            }

            // アイコン
            i_writer.WriteStartElement("IconGroup");
            // Icons are written in the dictionary's enumeration order.
            var keys = i_libraryData.IconGroupEx.Keys.GetEnumerator();

            while (keys.MoveNext())
            {
                i_writer.WriteStartElement("Icon");
                i_writer.WriteAttributeString("key", keys.Current);
                CDtIconData iconData = i_libraryData.IconGroupEx[keys.Current];
                // The user-icon flag is written as "True" or "False", which the reader parses with
                // bool.TryParse.
                i_writer.WriteAttributeString("IsUserIcon", iconData.IsUserIcon.ToString());
                String path = iconData.Path;
                // An on or off icon equal to the plugin's recycle-bin icon is written as the
                // matching non-bin icon. An "on" path equal to the recycle-bin ON path becomes the
                // plain ON path.
                if ("on".Equals(keys.Current, StringComparison.OrdinalIgnoreCase)
                    && !String.IsNullOrEmpty(extensionRecycletIconPath_ON) && extensionRecycletIconPath_ON.Equals(path, StringComparison.OrdinalIgnoreCase))
                {
                    path = extensionIconPath_ON;
                }
                else if ("off".Equals(keys.Current, StringComparison.OrdinalIgnoreCase)
                    && !String.IsNullOrEmpty(extensionRecycletIconPath_OFF) && extensionRecycletIconPath_OFF.Equals(path, StringComparison.OrdinalIgnoreCase))
                {
                    path = extensionIconPath_OFF;
                }
                // The chosen path is written as the element's text, and the element is closed.
                i_writer.WriteValue(path);
                i_writer.WriteEndElement();
            }
            // The IconGroup element is closed after all icons.
            i_writer.WriteEndElement();
        }

        /// <summary>
        /// ライブラリのリストに、指定したライブラリがが存在するかどうかを調べます。
        /// </summary>
        /// <param name="i_libraryDataList">ライブラリのリスト</param>
        /// <param name="i_libraryRootPath">ライブラリのパス</param>
        /// <returns>存在する場合は<c>true</c>、それ以外は<c>false</c></returns>
        /// <exception cref="CDtArgumentException">
        /// ライブラリのパスが不正の場合に発生。
        /// </exception>
        internal bool IsDuplicateLibrary(IList<CDtLibraryData> i_libraryDataList, String i_libraryRootPath)
        {
            try
            {
                // A null root is an argument error. Blank stored roots are skipped below.
                if (i_libraryRootPath == null)
                {
                    throw CDtArgumentException.NewInstance("i_libraryRootPath is null.");
                }
                String targetLibRootPath = null;
                for (int i = 0; i < i_libraryDataList.Count; ++i)
                {
                    targetLibRootPath = i_libraryDataList[i].LibraryRootPath;

                    // Stored entries whose root is null or blank never count as duplicates.
                    if (!String.IsNullOrEmpty((targetLibRootPath ?? String.Empty).TrimEnd()))
                    {
                        String slashedRootPath = i_libraryRootPath + (m_pathEndWithDelimiter(i_libraryRootPath) ? String.Empty : "/");
                        if ((targetLibRootPath + (m_pathEndWithDelimiter(targetLibRootPath) ? String.Empty : "/")).Equals(slashedRootPath, StringComparison.OrdinalIgnoreCase))
                        {
                            this.m_logger.LogComment(1u, "Duplecate LibraryPath found. i_libraryDataList=[{0}],i_libraryRootPath=[{1}]", GetString(i_libraryDataList), i_libraryRootPath);
                            // The first duplicate is logged with the whole list and ends the
                            // search.
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (System.Exception ex)
            {
                // Errors are logged and rethrown.
                this.m_logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// ライブラリ設定のリストから、指定したパスに対応するリストのインデックスを返却します。
        /// 対応するライブラリが存在しない場合は-1を返却します。
        /// </summary>
        /// <param name="i_libraryDataList">ライブラリのリスト</param>
        /// <param name="i_libraryRootPath">検索するライブラリのパス</param>
        /// <returns>対応するリストのインデックス</returns>
        private int GetMatchLibraryIndex(IList<CDtLibraryData> i_libraryDataList, String i_libraryRootPath)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("GetMatchLibraryIndex"), "i_libraryDataList=[{0}],i_libraryRootPath=[{1}]", GetString(i_libraryDataList), i_libraryRootPath);
            try
            {
                CDtLibraryData candidateData = null;
                for (int i = 0; i < i_libraryDataList.Count; ++i)
                {
                    candidateData = i_libraryDataList[i];

                    // Two null roots count as a match.
                    if (i_libraryRootPath == null && candidateData.LibraryRootPath == null)
                    {
                        return i;
                    }
                    // Otherwise the roots must be exactly equal, including case, unlike the
                    // case-insensitive duplicate check.
                    if (i_libraryRootPath != null
                     && candidateData.LibraryRootPath != null
                     && i_libraryRootPath.Equals(candidateData.LibraryRootPath))
                    {
                        return i;
                    }
                }
                // -1 means not found, and callers turn it into CDtLibraryNotFoundException.
                return -1;
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("GetMatchLibraryIndex"), "i_libraryDataList=[{0}],i_libraryRootPath=[{1}]", GetString(i_libraryDataList), i_libraryRootPath);
            }

        }

        /// <summary>
        /// 指定したパスが指定したライブラリ設定のどれに当てはまるか検索する。
        /// ライブラリ設定に含まれるディレクトリにマウントされているだけでも、trueに
        /// 判断してしまう。
        /// </summary>
        /// <param name="path">検索したいパス</param>
        /// <returns>ライブラリ設定に一致したライブラリ。一致しない場合はnull</returns>
        private CDtLibraryData containsLibraryCore(String path)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("containsLibraryCore"), "path=[{0}]", path);
            try
            {
                // Null or blank input is an argument error here, unlike getLibraryCore, which
                // reports blank input as not-found.
                if (path == null || path.Trim().Length == 0) throw CDtArgumentException.NewInstance("Argument 'path' is illegal. path=[" + path + "]");

                Uri i_pathUri = null;
                // A path that is not an absolute URI, such as a relative "docs\a", simply is not
                // contained.
                if (Uri.TryCreate(path, UriKind.Absolute, out i_pathUri) == false)
                {
                    this.m_logger.LogComment(LOG_LEVEL, "ret=[null]");
                    return null;
                }

                IList<CDtLibraryData> i_libraryDataList = GetLibraryListCore();
                int currentMatchLength = 0;
                CDtLibraryData retCandidate = null;
                String slashedAbsoluteUri = this.m_pathEndWithDelimiter(i_pathUri.AbsoluteUri) ? i_pathUri.AbsoluteUri : i_pathUri.AbsoluteUri + Path.AltDirectorySeparatorChar;

                foreach (CDtLibraryData candidate in i_libraryDataList)
                {
                    Uri libraryUri = null;
                    // Stored roots that are not absolute URIs are skipped.
                    if (Uri.TryCreate(candidate.LibraryRootPath, UriKind.Absolute, out libraryUri) == false)
                    {
                        continue;
                    }

                    String slashedLibraryUri = this.m_pathEndWithDelimiter(libraryUri.AbsoluteUri) ? libraryUri.AbsoluteUri : libraryUri.AbsoluteUri + Path.AltDirectorySeparatorChar;
                    // The root must be a prefix of the path and win the preference rules in
                    // isMatchForContainsLibrary.
                    if (slashedAbsoluteUri.StartsWith(slashedLibraryUri, StringComparison.OrdinalIgnoreCase) && isMatchForContainsLibrary(retCandidate, currentMatchLength, candidate))
                    {
                        retCandidate = candidate;
                        // The match length is the bar for later candidates.
                        currentMatchLength = slashedLibraryUri.Length;
                    }
                }

                this.m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", retCandidate);
                // Null means no stored root contains the path.
                return retCandidate;
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("containsLibraryCore"), "path=[{0}]", path);

            }
        }

        /// <summary>
        /// XMLから取得したライブラリが、同じパスの他のライブラリよりも優先して表示されているかどうかを判定する。
        /// 優先度の判定のためにの相対パスか絶対パスかはここで判定する必要はない。
        /// </summary>
        /// <param name="current"></param>
        /// <param name="currentMatchLength"></param>
        /// <param name="candidate"></param>
        private static bool isMatch(CDtLibraryData current, int currentMatchLength, CDtLibraryData candidate)
        {
            String currentAccessInfoType = String.Empty;
            String candidateAccessInfoType = String.Empty;
            if (current != null)
            {
                currentAccessInfoType = current.AccessInfoType;
            }
            if (candidate != null)
            {
                candidateAccessInfoType = candidate.AccessInfoType;
            }

            // The candidate is dereferenced here, so it must not be null, and only '/' counts as
            // its trailing separator.
            String slashedLibraryUri = candidate.LibraryRootPath.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase) ?
                candidate.LibraryRootPath : candidate.LibraryRootPath + Path.AltDirectorySeparatorChar;
            // The first flag is set when the current winner is a Local or SampleLibrary type, and
            // the second when the candidate is.
            bool candidateIsAbsolute = "Selnevel.elroVo.DMS.Local.CDtAccessInfo".Equals(currentAccessInfoType, StringComparison.OrdinalIgnoreCase) || "Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo".Equals(currentAccessInfoType, StringComparison.OrdinalIgnoreCase);
            bool currentIsAbsolute = "Selnevel.elroVo.DMS.Local.CDtAccessInfo".Equals(candidateAccessInfoType, StringComparison.OrdinalIgnoreCase) || "Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo".Equals(candidateAccessInfoType, StringComparison.OrdinalIgnoreCase);

            //お互いに相対パスならそれぞれ勝ち残りとし、その時点でのマッチ長を優先する
            if (candidateIsAbsolute && currentIsAbsolute)
            {
                // Both the winner and the candidate are Local or SampleLibrary types, so the
                // longer root wins. A tie keeps the earlier entry.
                return currentMatchLength < slashedLibraryUri.Length;
            }
            else if (!candidateIsAbsolute && !currentIsAbsolute)
            {
                // Neither is Local or SampleLibrary, so the longer root wins. With no winner yet,
                // any candidate beats length 0.
                return currentMatchLength < slashedLibraryUri.Length;
            }
            else if (!candidateIsAbsolute && currentIsAbsolute)
            {
                //相対パスが勝ち残ってる場合は、くつがえす
                return true;
            }
            else
            {
                //少なくとも片方が絶対パスで、既に絶対パスが勝ち残ってる場合は、くつがえさない。
                return false;
            }

        }

        /// <summary>
        /// 存在するかどうかを判定する場合のマッチングを行います。
        /// 絶対パスを優先します。
        /// </summary>
        /// <param name="current"></param>
        /// <param name="currentMatchLength"></param>
        /// <param name="candidate"></param>
        /// <returns></returns>
        private bool isMatchForContainsLibrary(CDtLibraryData current, int currentMatchLength, CDtLibraryData candidate)
        {
            Uri candidateUri = null;
            // A root that is not an absolute URI can never win.
            if (Uri.TryCreate(candidate.LibraryRootPath, UriKind.Absolute, out candidateUri) == false)
            {
                return false;
            }
            // The length compared is that of the normalised URI, with one '/' appended when no
            // separator ends it.
            String slashedLibraryUri = this.m_pathEndWithDelimiter(candidateUri.AbsoluteUri) ? candidateUri.AbsoluteUri : candidateUri.AbsoluteUri + Path.AltDirectorySeparatorChar;
            String currentAccessInfoType = String.Empty;
            String candidateAccessInfoType = String.Empty;
            if (current != null)
            {
                currentAccessInfoType = current.AccessInfoType;
            }
            if (candidate != null)
            {
                candidateAccessInfoType = candidate.AccessInfoType;
            }

            // These flags follow the same rule as in isMatch: the first from the current winner's
            // type, the second from the candidate's.
            bool candidateIsAbsolute = "Selnevel.elroVo.DMS.Local.CDtAccessInfo".Equals(currentAccessInfoType, StringComparison.OrdinalIgnoreCase) || "Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo".Equals(currentAccessInfoType, StringComparison.OrdinalIgnoreCase);
            bool currentIsAbsolute = "Selnevel.elroVo.DMS.Local.CDtAccessInfo".Equals(candidateAccessInfoType, StringComparison.OrdinalIgnoreCase) || "Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo".Equals(candidateAccessInfoType, StringComparison.OrdinalIgnoreCase);

            //お互いに相対パスならそれぞれ勝ち残りとし、その時点でのマッチ長を優先する
            if (candidateIsAbsolute && currentIsAbsolute)
            {
                // Both are Local or SampleLibrary types, so the longer normalised root wins.
                return currentMatchLength < slashedLibraryUri.Length;
            }
            else if (!candidateIsAbsolute && !currentIsAbsolute)
            {
                // Neither is, so again the longer root wins. The first candidate always beats
                // length 0.
                return currentMatchLength < slashedLibraryUri.Length;
            }
            else if (!candidateIsAbsolute && currentIsAbsolute)
            {
                //相対パスが勝ち残ってる場合は、くつがえす
                return true;
            }
            else
            {
                //少なくとも片方が絶対パスで、既に絶対パスが勝ち残ってる場合は、くつがえさない。
                return false;
            }
        }

        /// <summary>
        /// ライブラリ作成時の1ライブラリ作成情報からXMLに保存するライブラリ情報(CDtLibraryData)を生成する。
        /// 初期値でRecycleBinUsedは、ビンなし扱いとなるが、ここが初期化場所であり、
        /// 外部からは処理の取りこぼし防止のためにビン有り、ビン隠し時に、使用設定を取得して
        /// 直す様な処理が走る。
        /// </summary>
        /// <param name="i_ai"></param>
        /// <param name="i_lai"></param>
        /// <returns>ライブラリ情報</returns>
        protected CDtLibraryData CreateLibraryData(CDtAccessInfoData i_ai, CDtLibraryAccessInfo i_lai)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("CreateLibraryData"), "i_ai=[{0}],i_lai=[{1}]", i_ai, i_lai);
            // Both the plugin data and the plugin's access record are required.
            if (i_ai == null || i_lai == null)
            {
                throw CDtArgumentException.NewInstance("Argument 'i_ai' or 'i_lai' is null.");
            }

            try
            {
                CDtLibraryData createResult = null;
                // When the root contains a reserved word, the returned CDtErrorLibraryData carries
                // that word.
                String restricts = getHitRestrict(i_lai);
                if (!String.IsNullOrEmpty(restricts))
                {
                    createResult = new CDtErrorLibraryData(restricts);
                }
                else
                {
                    createResult = new CDtLibraryData();
                    // Only normal results are marked as registry data. The error form keeps its
                    // own default.
                    createResult.IsGenericLibraryManager = true;
                }

                createResult.VersionString = i_ai.VersionString;

                // The plugin may override the type caption for each library, otherwise the
                // Plugin.xml display name is used.
                if (i_lai.LibraryTypeName == null)
                {
                    createResult.AccessInfoDisplayName = i_ai.DisplayName;
                }
                else
                {
                    createResult.AccessInfoDisplayName = i_lai.LibraryTypeName;
                }

                if (i_lai.LibraryTypeNameGlossaryId == null)
                {
                    // The same fallback rule applies to the caption's glossary ID.
                    createResult.AccessInfoDisplayNameGlossaryId = i_ai.DisplayNameGlossaryId;
                }
                else
                {
                    createResult.AccessInfoDisplayNameGlossaryId = i_lai.LibraryTypeNameGlossaryId;
                }

                createResult.DisplayName = i_lai.DisplayName;
                createResult.LibraryRootPath = i_lai.LibraryRootPath;

                // Handler and connector types also fall back to the Plugin.xml values. CanConnect
                // follows whichever connector was chosen.
                if (i_lai.ProtocolHandlerAddinToken == null)
                {
                    createResult.ProtoclolHandlerType = i_ai.ProtoclolHandlerType;
                }
                else
                {
                    createResult.ProtoclolHandlerType = i_lai.ProtocolHandlerAddinToken;
                }

                if (i_lai.ConnectionManagerAddinToken == null)
                {
                    createResult.ConnectorType = i_ai.ConnectorType;
                    createResult.CanConnect = i_ai.CanConnect;
                }
                else
                {
                    createResult.ConnectorType = i_lai.ConnectionManagerAddinToken;
                    createResult.CanConnect = i_lai.CanConnect;
                }

                createResult.AccessInfoType = i_ai.AccessInfoType;
                createResult.LibraryType = i_lai.LibraryType;
                // The plugin's icon set for the library's item type is the fallback used below.
                IDictionary<String, String> iconGroup = i_ai.GetIconGroup((DtItemType)createResult.LibraryType);

                IDictionary<String, CDtIconData> iconGroupEx = new Dictionary<String, CDtIconData>();
                // The plugin's own icons are used when it supplied at least two. A missing "on" or
                // "off" key throws KeyNotFoundException, which is logged and leads to the
                // fallback.
                if (2 <= i_lai.IconGroupEx.Count)
                {
                    try
                    {
                        CDtIconData iconOnEx = i_lai.IconGroupEx["on"] as CDtIconData;
                        CDtIconData iconOffEx = i_lai.IconGroupEx["off"] as CDtIconData;
                        //Archiveのアイコンは、アクセスインフォ（Archiveアクセスインフォ）から取得する
                        if (i_lai.LibraryType == (int)DtItemType.ARCHIVE)
                        {
                            // For archive libraries, icons the user did not choose are replaced
                            // with the archive plugin's on and off icons.
                            IDictionary<String, String> archiveIcon = i_ai.IconGroupEx[DtItemType.ARCHIVE];
                            if (!iconOnEx.IsUserIcon)
                            {
                                iconOnEx.Path = archiveIcon["on"];
                            }
                            if (!iconOffEx.IsUserIcon)
                            {
                                iconOffEx.Path = archiveIcon["off"];
                            }
                        }
                        // Both keys are added when either icon exists.
                        if (iconOnEx != null || iconOffEx != null)
                        {
                            iconGroupEx.Add("on", iconOnEx);
                            iconGroupEx.Add("off", iconOffEx);
                        }
                    }
                    catch (KeyNotFoundException ex)
                    {
                        CDtLogging.LogErrorException(ex); 
                    }
                }
                // Without plugin-supplied icons, each icon of the item-type set is wrapped as
                // non-user icon data.
                if (iconGroupEx.Count == 0)
                {
                    iconGroupEx = new Dictionary<String, CDtIconData>();
                    foreach (String key in iconGroup.Keys)
                    {
                        CDtIconData iconData = new CDtIconData(iconGroup[key]);
                        iconGroupEx.Add(key, iconData);
                    }
                }
                createResult.IconGroupEx = iconGroupEx;
                createResult.AccessInfoAssemblyFile = i_ai.AccessInfoAssemblyFile;
                createResult.ProtoclolHandlerAssemblyFile = i_ai.ProtoclolHandlerAssemblyFile;
                createResult.ConnectorAssemblyFile = i_ai.ConnectorAssemblyFile;
                // Mode, recycle setting and library ID come from the plugin's access record
                // unchanged.
                createResult.LibraryMode = i_lai.LibraryMode;
                createResult.RecycleBinUsed = i_lai.RecycleBinUsed;
                createResult.LibraryId = i_lai.LibraryId;

                this.m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", createResult);
                // The result is not saved here. Callers add it to the registry.
                return createResult;
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("CreateLibraryData"), "i_ai=[{0}],i_lai=[{1}]", i_ai, i_lai);
            }
        }

        /// <summary>
        /// 指定した参考に列挙するパスに予約語が含まれているかどうかを判定します。
        /// 予約語のいずれかが含まれている場合は、含まれている最初の予約文字列を返却します。
        /// </summary>
        /// <param name="i_lai">判定する対象のライブラリアクセスインフォ</param>
        /// <returns>参考に列挙するパスに含まれているなら、最初の予約語</returns>
        private static String getHitRestrict(CDtLibraryAccessInfo i_lai)
        {
            // A missing record or root has no reserved word.
            if(i_lai == null || String.IsNullOrEmpty(i_lai.LibraryRootPath)) {
                return null;
            }

            // The global reserved-word list is used, not the list given to SetNameRestrict.
            foreach (String w in CDtBrowserReservedWords.Instance.GetBrowserReservedWords())
            {
                bool isFirstCaller = i_lai.LibraryRootPath.IndexOf("/" + w + "/", StringComparison.OrdinalIgnoreCase) > 0; // URI上でスラッシュで始まる場合があり得るため
                // A word also counts as the final segment. Only '/'-separated segments are
                // checked.
                bool isLastCaller = i_lai.LibraryRootPath.EndsWith("/" + w, StringComparison.OrdinalIgnoreCase);
                if (isFirstCaller || isLastCaller)
                {
                    // The first word in list order that matches is returned.
                    return w;
                }
            }
            return null;
        }

        /// <summary>
        /// プラグインのアクセスインフォを実行し、プラグインからの戻り値を返却する。
        /// </summary>
        /// <param name="i_accessInfo"></param>
        /// <param name="i_parentWindow">親ウィンドウ。&lt;see cref="System.Windows.Window"/>型で指定する場合はフォーカスを取る子ウィンドウになる。
        /// <see cref="System.Int32"/>型で指定する場合は、非フォーカスの子ウィンドウになる。</param>
        /// <returns>CDtLibraryAccessInfo群</returns>
        /// <exception cref="CDtArgumentException">引数がnullです。</exception>
        /// <exception cref="CDtPlugInLoadException">アクセスインフォのプラグインがロードできなかった。</exception>
        /// <exception cref="CDtPlugInExecutionException">プラグインの実行に失敗した。</exception>
        /// <exception cref="CDtNoRecycleBinException">プラグインの実行に失敗した。</exception>
        protected IList<CDtLibraryAccessInfo> ExecuteAccessInfo(CDtAccessInfoAdapter i_accessInfo, object i_parentWindow)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("ExecuteAccessInfo"), "accessInfo=[{0}],i_parentWindow=[{1}]", i_accessInfo, i_parentWindow);
            // A null adapter is an argument error, raised before the try block.
            if (i_accessInfo == null)
            {
                throw CDtArgumentException.NewInstance("Argument 'i_accessInfo' is null.");
            }
            try
            {
                if (i_parentWindow is System.Int32)
                {
                    // An int handle selects the plugin's handle overload.
                    return i_accessInfo.Execute((int)i_parentWindow);    //(System.Int32)
                }
                else
                {
                    // A Window selects the window overload. Any other object, including null, uses
                    // the parameterless call.
                    System.Windows.Window windowObject = i_parentWindow as System.Windows.Window;
                    IList<CDtLibraryAccessInfo> retData = null;
                    if (windowObject != null)
                    {
                        retData = i_accessInfo.Execute(windowObject);
                    }
                    else
                    {
                        retData = i_accessInfo.Execute();
                    }
                    this.m_logger.LogComment(LOG_LEVEL, "ret=[{0}]", retData);
                    // The plugin's list is returned unchanged.
                    return retData;
                }
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("ExecuteAccessInfo"), "accessInfo=[{0}],i_windowObject=[{1}]", i_accessInfo, i_parentWindow);
            }
        }

        /// <summary>
        /// 既にcabinets.xmlに保存されているライブラリの数をCDtLibraryAccessInfo群を参照して、最大数を超えていないかチェックする
        /// </summary>
        /// <param name="accessInfoData"></param>
        /// <param name="i_ldList"></param>
        /// <param name="i_addedCount"></param>
        /// <exception cref="CDtLibraryCountOverException">ライブラリ作成件数が上限を超えた場合に発生する。</exception>
        private void checkLibraryCount(CDtAccessInfoData accessInfoData, IList<CDtLibraryData> i_ldList, int i_addedCount)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("checkLibraryCount"), "accessInfoData=[{0}],i_ldList=[{1}],i_addedCount=[{2}]", accessInfoData, GetString(i_ldList), i_addedCount);
            try
            {
                //ライブラリ全体でのチェック
                if ((i_ldList == null ? 0 : i_ldList.Count) + i_addedCount > this.LibraryMaxRegistCount)
                {
                    // The total limit counts stored entries plus the new ones. 98 stored plus 3
                    // added exceeds 100.
                    CDtLibraryCountOverException overEx = CDtLibraryCountOverException.NewInstance(null, "The registration number of Library is exceeded at elroVo. Now count is " + i_ldList.Count + ". Max count is " + this.LibraryMaxRegistCount);
                    overEx.CountOverPart = CDtLibraryCountOverException.DtPartType.ELROVO;
                    overEx.MaxCount = this.LibraryMaxRegistCount;
                    throw overEx;
                }

                //アクセスインフォ毎でのチェック
                int matchAccessInfoType = i_ldList.Where(librarydata => accessInfoData.AccessInfoType.Equals(librarydata.AccessInfoType)).Count() + i_addedCount;
                // The per-plugin limit counts stored entries of the same type, compared ordinally,
                // plus the new ones. MaxCreateCount 5 with 4 stored and 2 added gives 6, which
                // exceeds 5.
                if (matchAccessInfoType > accessInfoData.MaxCreateCount)
                {
                    CDtLibraryCountOverException overEx = CDtLibraryCountOverException.NewInstance(null, "The registration number of Library is exceeded at AccessInfo. Now count is " + matchAccessInfoType + ". Max count is " + accessInfoData.MaxCreateCount);
                    overEx.CountOverPart = CDtLibraryCountOverException.DtPartType.LIBRARY;
                    overEx.MaxCount = matchAccessInfoType;
                    throw overEx;
                }
            }
            catch (System.Exception ex)
            {

                // Count-over errors are logged and rethrown.
                this.m_logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("checkLibraryCount"), "accessInfoData=[{0}],i_ldList=[{1}],i_addedCount=[{2}]", accessInfoData, GetString(i_ldList), i_addedCount);
            }

        }

        /// <summary>
        /// 「LibrarySettings.xml」が存在した場合、設定値を読み込みます。
        /// </summary>
        private void LoadLibrarySettings()
        {
            // Without the settings file both values take their defaults, 100 and 1000.
            if (!File.Exists(LibrarySettingsXmlPath))
            {
                this.m_logger.LogComment(LOG_LEVEL, "LibrarySettings.xml is not found.");
                m_libraryMaxRegistcount = ELROVO_MAX_LIBRARY_RESIST_COUNT;
                m_hostResolveTimeout = DEFAULT_HOST_RESOLVE_TIMEOUT;
                return;
            }

            XmlDocument document = new XmlDocument();
            try
            {
                // The file is loaded directly, and the errors caught below reset both values.
                document.Load(LibrarySettingsXmlPath);

                //最大作成ライブラリ本数
                XmlNode maxRegistCount = document.SelectSingleNode("Settings/MaxRegistCount");
                int tmpCount = 0;
                // Only a positive integer is used. "0", "-5" or "abc" give the default of 100.
                if (maxRegistCount != null && int.TryParse(maxRegistCount.InnerText, out tmpCount) && tmpCount > 0)
                {
                    m_libraryMaxRegistcount = tmpCount;
                }
                else
                {
                    this.m_logger.LogComment(LOG_LEVEL, "MaxRegistCount can not read.");
                    m_libraryMaxRegistcount = ELROVO_MAX_LIBRARY_RESIST_COUNT;
                }

                //ホスト解決タイムアウト
                XmlNode timeOut = document.SelectSingleNode("Settings/HostResolve/Timeout");
                int tmpTimeOut = 0;
                // The timeout follows the same rule. Anything but a positive integer gives 1000.
                if (timeOut != null && int.TryParse(timeOut.InnerText, out tmpTimeOut) && tmpTimeOut > 0)
                {
                    m_hostResolveTimeout = tmpTimeOut;
                }
                else
                {
                    this.m_logger.LogComment(LOG_LEVEL, "HostResolveTimeout can not read.");
                    m_hostResolveTimeout = DEFAULT_HOST_RESOLVE_TIMEOUT;
                }
            }
            catch (XmlException ex)
            {
                // On any of these errors both values fall back to their defaults, even if one was
                // already read.
                this.m_logger.LogComment(LOG_LEVEL, "Exception occurrd at reading LibrarySettings.xml.ex=[{0}]Message=[{1}]", ex.GetType().FullName, ex.Message);
                m_libraryMaxRegistcount = ELROVO_MAX_LIBRARY_RESIST_COUNT;
                m_hostResolveTimeout = DEFAULT_HOST_RESOLVE_TIMEOUT;
            }
            catch (UnauthorizedAccessException ex)
            {
                this.m_logger.LogComment(LOG_LEVEL, "Exception occurrd at reading LibrarySettings.xml.ex=[{0}]Message=[{1}]", ex.GetType().FullName, ex.Message);
                m_libraryMaxRegistcount = ELROVO_MAX_LIBRARY_RESIST_COUNT;
                m_hostResolveTimeout = DEFAULT_HOST_RESOLVE_TIMEOUT;
            }
            catch (System.Security.SecurityException ex)
            {
                this.m_logger.LogComment(LOG_LEVEL, "Exception occurrd at reading LibrarySettings.xml.ex=[{0}]Message=[{1}]", ex.GetType().FullName, ex.Message);
                m_libraryMaxRegistcount = ELROVO_MAX_LIBRARY_RESIST_COUNT;
                m_hostResolveTimeout = DEFAULT_HOST_RESOLVE_TIMEOUT;
            }
            catch (IOException ex)
            {
                this.m_logger.LogComment(LOG_LEVEL, "Exception occurrd at reading LibrarySettings.xml.ex=[{0}]Message=[{1}]", ex.GetType().FullName, ex.Message);
                m_libraryMaxRegistcount = ELROVO_MAX_LIBRARY_RESIST_COUNT;
                m_hostResolveTimeout = DEFAULT_HOST_RESOLVE_TIMEOUT;
            }
        }

        /// <summary>
        /// ConnectorSettings.xmlのパス
        /// </summary>
        private static String s_connectorSettingsXmlFile = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetLocalAppDataPath("DMS", Selnevel.iW.Common.Library.Data.LocaleType.Neutral) + Path.DirectorySeparatorChar + "ConnectorSettings.xml";

        /// <summary>
        /// ConnectorSettings.xmlのパスを取得する
        /// </summary>
        public static String ConnectorSettingXmlPath
        {
            get { return s_connectorSettingsXmlFile; }
        }

        /// <summary>
        /// パスワードを記憶します。のチェックを確認
        /// </summary>
        /// <returns>パスワードを記憶します。のチェックの有無</returns>
        [CDtApiId("DLM", "17")]
        public Boolean GetRememberPasswordCheckMark()
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("GetRememberPasswordCheckMark"), String.Empty);

            try
            {
                // A missing file means the box is unchecked.
                if (!File.Exists(s_connectorSettingsXmlFile))
                {
                    this.m_logger.LogError("ConnectorSettins.xml is not found.");
                    return false;
                }

                XmlDocument doc = null;
                try
                {
                    // Unreadable or inaccessible files also mean unchecked.
                    doc = new XmlDocument();
                    CIwFile.Load(ref doc, s_connectorSettingsXmlFile, false);
                }
                catch (XmlException ex)
                {
                    this.m_logger.LogErrorException(ex);
                    return false;
                }
                catch (UnauthorizedAccessException ex)
                {
                    this.m_logger.LogErrorException(ex);
                    return false;
                }

                XmlNodeList nodeLs = doc.SelectNodes("Connector/RememberMyPassword");
                XmlAttribute attri = null;
                // The first RememberMyPassword element with a CheckMark attribute decides. "true",
                // in any case, means checked.
                foreach (XmlNode node in nodeLs)
                {
                    attri = node.Attributes["CheckMark"];
                    if (attri != null)
                    {
                        if (String.Equals(attri.Value.ToString(), "true", StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                // No such element or attribute also means unchecked.
                return false;
            }
            catch (System.Exception ex)
            {
                // Any other failure is logged and treated as unchecked.
                this.m_logger.LogErrorException(ex);
                return false;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("GetRememberPasswordCheckMark"));
            }
        }

        /// <summary>
        /// 「パスワードを記憶します。」のチェック有り無しを設定する。
        /// </summary>
        /// <param name="i_CheckMark">チェック有り無し</param>
        /// <exception cref="XmlRootCreatFailedException">
        /// xmlの作成に失敗した場合に発生。
        /// </exception>
        /// <exception cref="CDtUnauthorizedAccessException">
        /// xmlの読込、又は作成する権限がない場合に発生。
        /// </exception>
        /// <api id="DLM-18">
        /// パスワードを記憶します。のチェック有り無しを設定する。
        /// </api>
        [CDtApiId("DLM", "18")]
        public void SetRememberPasswordCheckMark(Boolean i_CheckMark)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("SetRememberPasswordCheckMark"));

            try
            {
                // A missing file is first created with the box unchecked.
                if (!File.Exists(s_connectorSettingsXmlFile))
                {
                    this.m_logger.LogComment(LOG_LEVEL, "ConnectorSettins.xml is not found.");
                    CreateConnectorSettingsFile(s_connectorSettingsXmlFile);
                }

                XmlDocument doc = null;
                try
                {
                    doc = new XmlDocument();
                    CIwFile.Load(ref doc, s_connectorSettingsXmlFile, false);
                }
                catch (XmlException ex)
                {
                    this.m_logger.LogErrorException(ex);
                    // An unreadable file is recreated and loaded again.
                    CreateConnectorSettingsFile(s_connectorSettingsXmlFile);
                    CIwFile.Load(ref doc, s_connectorSettingsXmlFile, false);
                }
                catch (UnauthorizedAccessException ex)
                {
                    this.m_logger.LogErrorException(ex);
                    // Access denied is converted to CDtUnauthorizedAccessException.
                    throw CDtUnauthorizedAccessException.NewInstance("could't access ConnectorSettings.xml", ex);
                }

                //XML出力
                XmlNodeList nodeLs = doc.SelectNodes("Connector/RememberMyPassword");
                XmlAttribute attri = null;
                foreach (XmlNode node in nodeLs)
                {
                    // Only the first element with a CheckMark attribute is updated. With none, the
                    // document is saved unchanged.
                    attri = node.Attributes["CheckMark"];
                    if (attri != null)
                    {
                        if (i_CheckMark)
                        {
                            attri.Value = "true";
                        }
                        else
                        {
                            attri.Value = "false";
                        }
                        break;
                    }
                }

                //チェックマークの設定を保存
                MemoryStream stream = null;
                XmlTextWriter xmlWriter = null;
                try
                {
                    stream = new MemoryStream();
                    xmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
                    xmlWriter.Formatting = System.Xml.Formatting.Indented;
                    // The document is saved indented into memory and then written out through
                    // SaveXmlFile.
                    doc.Save(xmlWriter);
                    xmlWriter.Flush();

                    CDtCommonFunctions.SaveXmlFile(stream.ToArray(), s_connectorSettingsXmlFile);
                }
                catch (IOException ex)
                {
                    this.m_logger.LogErrorException(ex);
                    // Write errors of these kinds are rethrown, with access problems converted to
                    // CDtUnauthorizedAccessException.
                    throw;
                }
                catch (UnauthorizedAccessException ex)
                {
                    this.m_logger.LogErrorException(ex);
                    throw CDtUnauthorizedAccessException.NewInstance("could't access ConnectorSettings.xml", ex);
                }

                catch (System.Security.SecurityException ex)
                {
                    this.m_logger.LogErrorException(ex);
                    throw CDtUnauthorizedAccessException.NewInstance("could't access ConnectorSettings.xml", ex);
                }
                finally
                {
                    if (xmlWriter != null)
                    {
                        // Closing the writer also closes the memory stream.
                        xmlWriter.Close();
                        stream = null;
                    }
                    if (stream != null) stream.Dispose();
                }

            }
            catch (IOException ex)
            {
                // I/O and access errors reach the caller. Any other exception is logged and
                // swallowed.
                this.m_logger.LogErrorException(ex);
                throw;
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                this.m_logger.LogErrorException(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogErrorException(ex);
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("SetRememberPasswordCheckMark"));
            }
        }

        /// <summary>
        /// ConnectorSettings.xmlを指定したパスに新規作成する
        /// </summary>
        private void CreateConnectorSettingsFile(String connectorSettingsXmlFile)
        {
            this.m_logger.LogLocalFunctionStart(CIwLogger.GetMethodName("CreateConnectorSettingsFile"), "Connector={0}", connectorSettingsXmlFile);

            try
            {
                //ファイルの削除
                if (File.Exists(connectorSettingsXmlFile)) { File.Delete(connectorSettingsXmlFile); }
                //ファイルの作成
                MemoryStream stream = null;
                XmlTextWriter xmlWriter = null;
                try
                {
                    // The new document is <Connector><RememberMyPassword
                    // CheckMark="false"/></Connector>.
                    stream = new MemoryStream();
                    xmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
                    xmlWriter.Formatting = System.Xml.Formatting.Indented;
                    xmlWriter.WriteStartDocument(true);

                    xmlWriter.WriteStartElement("Connector");
                    xmlWriter.WriteStartElement("RememberMyPassword");
                    xmlWriter.WriteAttributeString("CheckMark", "false");

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteEndDocument();
                    xmlWriter.Flush();

                    // Any old file has been deleted before this write.
                    CDtCommonFunctions.SaveXmlFile(stream.ToArray(), connectorSettingsXmlFile);
                }
                catch (IOException ex)
                {
                    this.m_logger.LogErrorException(ex);
                    // I/O errors are rethrown. Argument and not-supported errors are only logged,
                    // and access errors are converted.
                    throw;
                }
                catch (ArgumentException ex)
                {
                    this.m_logger.LogErrorException(ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    this.m_logger.LogErrorException(ex);
                    throw CDtUnauthorizedAccessException.NewInstance("could't access ConnectorSettings.xml", ex);
                }
                catch (NotSupportedException ex)
                {
                    this.m_logger.LogErrorException(ex);
                }
                finally
                {
                    if (xmlWriter != null)
                    {
                        xmlWriter.Close();
                        stream = null;
                    }
                    if (stream != null) stream.Dispose();
                }
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(CIwLogger.GetMethodName("CreateConnectorSettingsFile"));
            }
        }

        /// <summary>
        /// アクセスインフォから内部情報を削除する
        /// </summary>
        /// <param name="i_libraryData">削除するライブラリの情報</param>
        public void DeleteAccessInfo(CDtLibraryData i_libraryData)
        {
            try
            {
                // A null library does nothing.
                if (i_libraryData == null)
                {
                    return;
                }

                // The plugin's access record is rebuilt from the registry entry so the plugin can
                // find what to delete.
                CDtLibraryAccessInfo accessInfo = new CDtLibraryAccessInfo();
                accessInfo.CanConnect = i_libraryData.CanConnect;
                accessInfo.ConnectionManagerAddinToken = i_libraryData.ConnectorType;
                accessInfo.DisplayName = i_libraryData.DisplayName;
                accessInfo.LibraryRootPath = i_libraryData.LibraryRootPath;
                accessInfo.LibraryId = i_libraryData.LibraryId;
                accessInfo.ProtocolHandlerAddinToken = i_libraryData.ProtoclolHandlerType;

                // Only the type and assembly are set, so CreateAccessInfo attaches no connection
                // manager here.
                CDtAccessInfoData accessInfoData = new CDtAccessInfoData();
                accessInfoData.AccessInfoType = i_libraryData.AccessInfoType;
                accessInfoData.AccessInfoAssemblyFile = i_libraryData.AccessInfoAssemblyFile;
                accessInfoData.AccessInfoType = i_libraryData.AccessInfoType;

                // The plugin deletes its own data for this library.
                this.CreateAccessInfo(accessInfoData).Delete(accessInfo);
            }
            catch (CDtPlugInNotFoundException ex)
            {
                // A plugin that can no longer be loaded is logged, so the caller can still remove
                // the registry entry.
                this.m_logger.LogComment(2u, "AccessInfo Plugin Load Error. {0}", ex.Message);
            }
        }

        /// <summary>
        /// ライブラリの詳細設定情報のダイアログを表示します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリの情報</param>
        /// <param name="i_window">親ウィンドウ</param>
        /// <returns>サムネイルキャッシュの設定を変更した場合はtrue</returns>
        [CDtApiId("DLM", "20")]
        public bool ShowDetailConfigDialog(CDtLibraryData i_libraryData, Window i_window)
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("ShowDetailConfigDialog"));
            try
            {
                // A null library returns false without showing anything.
                if (i_libraryData == null)
                {
                    return false;
                }
                //現在の設定取得
                CDtDetailData detailData = CDtDBManagerUtility.GetDetailData();
                // The plugin is identified from the library's stored assembly and type details.
                CDtAccessInfoData accessInfoData = new CDtAccessInfoData();
                accessInfoData.AccessInfoType = i_libraryData.AccessInfoType;
                accessInfoData.AccessInfoAssemblyFile = i_libraryData.AccessInfoAssemblyFile;
                accessInfoData.ConnectorType = i_libraryData.ConnectorType;
                accessInfoData.ConnectorAssemblyFile = i_libraryData.ConnectorAssemblyFile;
                accessInfoData.ProtoclolHandlerType = i_libraryData.ProtoclolHandlerType;
                accessInfoData.ProtoclolHandlerAssemblyFile = i_libraryData.ProtoclolHandlerAssemblyFile;
                accessInfoData.VersionString = i_libraryData.VersionString;
                // The plugin shows its dialog starting from the current DB manager settings. Null
                // means it was cancelled.
                CDtDetailData newDetailData = CreateAccessInfo(accessInfoData).ShowDetailConfigDialog(detailData, i_window);
                if (newDetailData == null)
                {
                    return false;
                }

                //設定値が変わっていたら設定変更処理を行う
                Boolean retIsChanged = false;

                // A change of thumbnail cache validity is applied right away and is the only
                // change reported in the return value.
                Boolean isThumbCacheChanged = false;
                if (newDetailData.IsThumbCacheValid != detailData.IsThumbCacheValid)
                {
                    isThumbCacheChanged = true;
                    retIsChanged = true;
                    CDtDBManagerUtility.ChangeThumbnailCacheValidation(newDetailData.IsThumbCacheValid);
                }

                Boolean isPoolingIntervalChanged = false;
                // A change of the pooling interval is applied but does not make the method return
                // true.
                if (newDetailData.PoolingInterval != detailData.PoolingInterval)
                {
                    isPoolingIntervalChanged = true;
                    CDtDBManagerUtility.ChangePoolingInterval(newDetailData.PoolingInterval);
                }
                //現在有効なDBMパラメータを変更した場合は
                //DBMパラメータをxmlに保存してもらう。
                if (isThumbCacheChanged || isPoolingIntervalChanged)
                {
                    // The new settings are saved when either value changed.
                    CDtDBManagerUtility.SetDetailData(newDetailData);
                }

                return retIsChanged;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("ShowDetailConfigDialog"));
            }
        }

        /// <summary>
        /// ライブラリのルートパスからのホスト名解決を行い、ホストID部分だけ更新する。
        /// ホスト解決ができなかった場合、更新しない。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        public void SetLibraryHostID(CDtLibraryData i_libraryData)
        {
            // A null library does nothing.
            if (i_libraryData == null) { return; }
            String path = CDtWNetFunctions.ToUnmountedNetworkPath(i_libraryData.LibraryRootPath);
            // Resolution follows getLibraryByConvertedAddress, cache first and then plugins, but
            // returns quietly when nothing resolves.
            CDtHostData hostData = getHostDataByCache(path);
            if (hostData == null)
            {
                //キャッシュが見つからなかったので、解決を試みる
                this.m_logger.LogComment(LOG_LEVEL, "Host-Data is not cached. Try to convert address.");
                hostData = getHostData(path);
                if (hostData == null) { return; }

                // As there, only Success and Failed results are cached.
                if (hostData.Status == DtHostConvertStatus.Success || hostData.Status == DtHostConvertStatus.Failed)
                {
                    m_hostDataCache.Add(hostData);
                }
            }

            StringBuilder stb = new StringBuilder();
            Boolean isAppendComma = false;
            // All known host forms are joined with commas. ["hostA","hostB"] gives "hostA,hostB".
            foreach (String host in hostData.HostList)
            {
                if (isAppendComma)
                {
                    stb.Append(",");
                }
                stb.Append(host);
                isAppendComma = true;
            }
            // The HostID is set on the caller's object at once, and saving happens later.
            i_libraryData.HostID = stb.ToString();

            //スレッドで保存する
            Thread thread = new Thread(new ParameterizedThreadStart(setHostID));
            // A background thread saves the change so this method returns without waiting for it.
            thread.Start(i_libraryData);
        }

        /// <summary>
        /// 待機後、ホストIDを設定したライブラリ情報を保存する
        /// </summary>
        /// <param name="i_libraryData"></param>
        private void setHostID(object i_libraryData)
        {
            try
            {
                // The thread waits WAIT_HOST_ID_SEC seconds, 5 × 1000 ms, before saving.
                Thread.Sleep(WAIT_HOST_ID_SEC * 1000);
                // UpdateLibrary takes the lock and finds the entry by exact root. Any failure is
                // only logged.
                this.UpdateLibrary((CDtLibraryData)i_libraryData);
            }
            catch (System.Exception ex)
            {
                this.m_logger.LogComment(LOG_LEVEL, "setHostID failed.");
                this.m_logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// プラグインのLIBはここでロードされます
        /// グロサリ・アプリ内からProtocolHandlerの取得・ConnectionManagerの取得
        /// </summary>
        /// <api id="DLM-25">
        /// プラグインのロードを行う。
        /// </api>
        [CDtApiId("DLM", "25")]
        public void LoadPlugin()
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("LoadPlugin"), String.Empty);
            try
            {
                // The list is a new List, so the sample plugin can be appended without changing
                // any cache.
                IList<CDtAccessInfoData> accessInfoDataList = GetAccessInfoDataList();
                CDtAccessInfoData sampleAccessInfoData = GetSampleLibraryAccessInfoData();
                if (sampleAccessInfoData != null)
                {
                    accessInfoDataList.Add(sampleAccessInfoData);
                }

                foreach (CDtAccessInfoData accessInfoData in accessInfoDataList)
                {
                    try
                    {
                        // Each plugin's access info, connector and protocol handler are loaded, in
                        // that order, and the access info's glossary is loaded too.
                        var accessInfo = CDtAccessInfoFactory.CreateAccessInfo(
                            accessInfoData.AccessInfoAssemblyFile, accessInfoData.AccessInfoType, accessInfoData.VersionString);
                        if (accessInfo != null)
                        {
                            accessInfo.LoadGlossary();
                        }

                        CDtConnectionManagerFactory.LoadConnectionManager(
                            accessInfoData.ConnectorAssemblyFile, accessInfoData.ConnectorType, accessInfoData.VersionString);

                        CDtIIDMSFactory.LoadProtocolHandler(
                            accessInfoData.ProtoclolHandlerAssemblyFile, accessInfoData.ProtoclolHandlerType, accessInfoData.VersionString);
                    }
                    catch (System.Exception ex)
                    {
                        // A failure stops the remaining steps for that plugin only, and the next
                        // plugin is still loaded.
                        this.m_logger.LogComment(LOG_LEVEL, "Load Glossary failed. [AccessInfoAssemblyFile={0}]", accessInfoData.AccessInfoAssemblyFile);
                        this.m_logger.LogErrorException(ex);
                    }
                }
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("LoadPlugin"), String.Empty);
            }
        }

        /// <summary>
        /// DBManagerの起動が必要かどうか
        /// </summary>
        /// <returns></returns>
        public bool NeedStartDBManager()
        {
            this.m_logger.LogFunctionStart(CIwLogger.GetMethodName("NeedStartDBManager"));
            try
            {
                // GetLibraryList takes the lock and rereads Cabinets.xml.
                IList<CDtLibraryData> libraryDatas = this.GetLibraryList();
                if (libraryDatas != null)
                {
                    foreach (CDtLibraryData libraryData in libraryDatas)
                    {
                        // One library that the DB manager must be told about is enough.
                        if (CDtDBManagerUtility.IsNotifiedDBManager(libraryData.ProtoclolHandlerAssemblyFile, libraryData.LibraryMode))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (System.Exception ex)
            {
                // Any failure, such as an unreadable registry, is logged and counts as not needed.
                this.m_logger.LogErrorException(ex);
                return false;
            }
            finally
            {
                this.m_logger.LogFunctionEnd(CIwLogger.GetMethodName("NeedStartDBManager"));
            }
        }
    }
}
