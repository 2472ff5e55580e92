/*
 * Keeps ordered version lists for the exported settings XML and moves settings between a plain
 * settings file and a versioned export document. The export document has an Export root holding
 * one Version element per version, and each Version element wraps a copy of the settings.
 * ExportOutputBarSetting loads a settings file and writes one copy per listed version through
 * AppendCompatibleNode, removing elements that older versions cannot read. On import,
 * GetImportSourceRootNode finds the matching Version block and can fall back to older entries of a
 * version list. IsOldVersion compares two versions by their positions in such a list, so each list
 * must run from oldest to newest.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    /// <summary>
    /// version付けされた設定Export時の後方互換性をチェックするUtilityクラス
    /// </summary>
    public static class CDtCompatibleUtility
    {
        /// <summary>
        /// Cache behind UserOutputBarListXmlVersionList, built on first read. This initializer
        /// comes before USER_OUTPUTBAR_LIST_XML_VERSION_NOW in the class, and that field's
        /// initializer reads the property, so the list is filled during type initialization.
        /// </summary>
        private static IList<string> s_userOutputBarListXmlVersionList = null;
        /// <summary>
        /// Cache behind MailPdfSettingXmlVersionList, built the same way and read by
        /// MAIL_PDF_SETTING_XML_VERSION_NOW's initializer.
        /// </summary>
        private static IList<string> s_mailPdfSettingXmlVersionList = null;

        #region バージョン付き設定EXPORT XMLのバージョン定義
        /// <summary>
        /// 設定EXPORT XMLのルートノードタグ
        /// </summary>
        public const string SETTING_EXPORT_XML_NODE_ROOT = "Export";

        /// <summary>
        /// 設定EXPORT XMLのバージョンノードタグ
        /// </summary>
        public const string SETTING_EXPORT_XML_NODE_VERSION = "Version";

        /// <summary>
        /// 設定EXPORT XMLのバージョン属性名
        /// </summary>
        public const string SETTING_EXPORT_XML_ATTR_VERSION_VALUE = "value";

        /// <summary>
        /// 設定EXPORT XMLのバージョン1.0
        /// </summary>
        public const string SETTING_EXPORT_XML_VERSION_10 = "1.0";

        /// <summary>
        /// 設定EXPORT XMLのバージョン2.0
        /// </summary>
        public const string SETTING_EXPORT_XML_VERSION_20 = "2.0";

        /// <summary>
        /// 設定EXPORT XMLのバージョン3.0
        /// </summary>
        public const string SETTING_EXPORT_XML_VERSION_30 = "3.0";

        /// <summary>
        /// 設定EXPORT XMLのバージョン4.0
        /// </summary>
        public const string SETTING_EXPORT_XML_VERSION_40 = "4.0";
        #endregion

        #region UserOutputBarList.xmlのEXPORT Versionリスト
        /// <summary>
        /// 設定EXPORT XMLのUserOutputBarList.xmlのバージョンリスト
        /// </summary>
        public static IList<string> UserOutputBarListXmlVersionList
        {
            get
            {
                // A version's position in this list, not its string value, decides what
                // IsOldVersion treats as older. 2.0 is not listed, so IsOldVersion returns false
                // for it and the import fallback never visits it.
                if (s_userOutputBarListXmlVersionList == null)
                {
                    // The newest version goes last, because USER_OUTPUTBAR_LIST_XML_VERSION_NOW
                    // takes the final entry, which is 4.0 here.
                    s_userOutputBarListXmlVersionList = new Collection<string>()
                    {
                        SETTING_EXPORT_XML_VERSION_10,

                        SETTING_EXPORT_XML_VERSION_30,

                        SETTING_EXPORT_XML_VERSION_40,
                    };
                }
                return s_userOutputBarListXmlVersionList;
            }
        }

        /// <summary>現在のUserOutputBarList.xmlのバージョン</summary>
        public static readonly string USER_OUTPUTBAR_LIST_XML_VERSION_NOW = UserOutputBarListXmlVersionList[UserOutputBarListXmlVersionList.Count - 1];
        #endregion

        #region MailPDFSetting用XMLのEXPORT Versionリスト
        /// <summary>
        /// 設定EXPORT XMLのMailPDFSetting用XMLのバージョンリスト
        /// </summary>
        public static IList<string> MailPdfSettingXmlVersionList
        {
            get
            {
                if (s_mailPdfSettingXmlVersionList == null)
                {
                    // With only 1.0 and 3.0 listed, MAIL_PDF_SETTING_XML_VERSION_NOW resolves to
                    // 3.0, and 1.0 is the only version older than 3.0.
                    s_mailPdfSettingXmlVersionList = new Collection<string>()
                    {
                        SETTING_EXPORT_XML_VERSION_10,

                        SETTING_EXPORT_XML_VERSION_30,
                    };
                }
                return s_mailPdfSettingXmlVersionList;
            }
        }

        /// <summary>現在のMailPDFSetting用XMLのバージョン</summary>
        public static readonly string MAIL_PDF_SETTING_XML_VERSION_NOW = MailPdfSettingXmlVersionList[MailPdfSettingXmlVersionList.Count - 1];
        #endregion

        /// <summary>
        /// EXPORT XMLの指定バージョンノードを追加する
        /// 追加したノードを返す
        /// </summary>
        /// <param name="io_exportXml">(この返却値も含む)XMLノードStream</param>
        /// <param name="i_version">設定バージョンのXML文字列</param>
        /// <returns>(io_exportXmlを返却するのと同値のドキュメント)パスで指定したターゲットの子要素 従ってio_exportXmlを直接使用しても基本的には問題ない</returns>
        public static IXPathNavigable AppendCompatibleNode(IXPathNavigable io_exportXml, string i_version)
        {
            // Only an XmlDocument can create the nodes. Any other navigator, or null, returns null
            // and adds nothing.
            XmlDocument exportXml = io_exportXml as XmlDocument;
            if (exportXml == null)
            {
                return null;
            }

            // An empty document gets a new Export root. If a root already exists, the Version
            // element goes under it whatever its tag, so repeated calls on one document stack
            // Version siblings in call order.
            XmlElement rootNode = exportXml.DocumentElement;
            if (rootNode == null)
            {
                rootNode = exportXml.CreateElement(SETTING_EXPORT_XML_NODE_ROOT);
                exportXml.AppendChild(rootNode);
            }

            XmlElement node = exportXml.CreateElement(SETTING_EXPORT_XML_NODE_VERSION);
            node.SetAttribute(SETTING_EXPORT_XML_ATTR_VERSION_VALUE, i_version);
            rootNode.AppendChild(node);

            // Returns the new, still empty Version element, not the document; the caller appends
            // the settings copy to it.
            return node;
        }

        /// <summary>
        /// 設定Import時のインポート元Xmlのバージョン指定ノードを取得する
        /// </summary>
        /// <param name="i_sourceXml">インポート元となるXML ストリーム</param>
        /// <param name="i_version">取得したい設定バージョン情報</param>
        /// <returns>パスで指定したターゲットの子要素(見つからない場合はnull)</returns>
        /// <exception cref="System.ArgumentException">sourceXml is null.</exception>
        public static IXPathNavigable GetImportSourceRootNode(IXPathNavigable i_sourceXml, string i_version)
        {
            XmlDocument xdoc = i_sourceXml as XmlDocument;
            // A null argument or a navigator that is not an XmlDocument throws ArgumentException.
            if (!(i_sourceXml is XmlDocument))
            {
                throw new ArgumentException("sourceXml is null.");
            }

            // Matches only a Version element directly under an Export root whose value attribute
            // equals i_version exactly as text, so "3" does not find "3.0". The first match in
            // document order wins.
            XmlNode xmlElement = xdoc.SelectSingleNode("/Export/Version[@value='" + i_version + "']");
            if (xmlElement == null)
            {
                // Each missing version is logged as an error, including every step of the fallback
                // search in the overload below.
                CDtSettingLibDefines.Logger.LogError("Version node not found. value={0}", i_version);

                return null;
            }

            // Returns the Version element's first child node, which in files written by
            // ExportOutputBarSetting is the copied settings root. An empty Version element also
            // yields null, just like a missing one.
            return xmlElement.FirstChild;
        }

        /// <summary>
        /// 設定Import時のインポート元Xmlの指定バージョンノードを取得する。
        /// 指定ノードが見つからない場合は一つ古いバージョンまで調べる。
        /// </summary>
        /// <param name="i_sourceXml">インポート元となるXML ストリーム</param>
        /// <param name="i_versionList">バージョンリスト</param>
        /// <param name="o_version">変更された場合バージョンがセットされる</param>
        /// <returns>パスで指定したターゲットの子要素(見つからない場合はnull)</returns>
        public static IXPathNavigable GetImportSourceRootNode(
            IXPathNavigable i_sourceXml,
            IList<string> i_versionList,
            ref string o_version)
        {
            // The starting version must be in the list, because the fallback walks backward from
            // its position. Otherwise nothing is searched and o_version is left unchanged.
            if (i_versionList == null || !i_versionList.Contains(o_version))
            {
                CDtSettingLibDefines.Logger.LogError(
                    "i_versionList is null or not contains version:{0}.",
                    o_version);
                return null;
            }

            XmlNode xmlElement = GetImportSourceRootNode(i_sourceXml, o_version) as XmlNode;
            // 指定ノードが見つからない場合は一つ古いバージョンまで調べる
            if (xmlElement == null)
            {
                // Example with list {1.0, 3.0, 4.0}, o_version 4.0 and no 4.0 block: index starts
                // at 1, so 3.0 is tried and then 1.0. The first block found sets o_version so the
                // caller knows which layout it got. If none matches, null is returned and
                // o_version keeps its starting value.
                int index = i_versionList.IndexOf(o_version) - 1;
                if (index >= 0)
                {
                    for (int i = index; i >= 0; i--)
                    {
                        xmlElement = GetImportSourceRootNode(i_sourceXml, i_versionList[i]) as XmlNode;
                        if (xmlElement != null)
                        {
                            o_version = i_versionList[i];
                            break;
                        }
                    }
                }
            }

            return xmlElement;
        }

        /// <summary>
        /// 与えられたバージョンが古いバージョンか比較する
        /// </summary>
        /// <param name="i_versionList">バージョンリスト</param>
        /// <param name="i_compareVersion">比較用のバージョン値</param>
        /// <param name="i_checkVersion">チェックするバージョン値</param>
        /// <returns>true:古い, false:最新</returns>
        public static bool IsOldVersion(IList<string> i_versionList, string i_compareVersion, string i_checkVersion)
        {
            bool isOldVersion = false;
            // Returns false unless i_checkVersion is non-empty and both versions are in the list.
            // Example with {1.0, 3.0, 4.0} and compare 3.0: check 1.0 is at index 0, below 1, so
            // the result is true. Check 3.0 or 4.0 gives false, and so does an unlisted value such
            // as 2.0.
            if (!string.IsNullOrEmpty(i_checkVersion)
                && i_versionList != null
                && i_versionList.Contains(i_compareVersion)
                && i_versionList.Contains(i_checkVersion))
            {
                int compareIndex = i_versionList.IndexOf(i_compareVersion);
                if (i_versionList.IndexOf(i_checkVersion) < compareIndex)
                {
                    isOldVersion = true;
                }
            }

            return isOldVersion;
        }

        /// <summary>
        /// ユーザ出力集及びメール・PDF設定ファイルのEXPORT XMLを変更する。
        /// 自ビルド内でのEXPORT XMLの変更依頼に対応するため。
        /// </summary>
        /// <param name="i_beforePath">EXPORT前のファイルパス</param>
        /// <param name="i_afterPath">EXPORT後のファイルパス</param>
        /// <param name="i_versionList">バージョンリスト</param>
        public static void ExportOutputBarSetting(string i_beforePath, string i_afterPath, IList<string> i_versionList)
        {
            // Any null argument throws before either file is touched.
            if (i_beforePath == null || i_afterPath == null || i_versionList == null)
            {
                throw new ArgumentException("ExportOutputBarSetting argument is null.");
            }

            XmlDocument afterDoc = new XmlDocument();
            XmlDocument beforeDoc = new XmlDocument();
            // beforeDoc holds the plain settings file, and its root element is copied once per
            // version.
            CIwFile.Load(ref beforeDoc, i_beforePath);
            XmlNode beforNode = beforeDoc.DocumentElement;

            // Each version gets its own deep copy from ImportNode, so elements removed for an
            // older version stay in the newer copies. With {1.0, 3.0, 4.0}, the result is an
            // Export root holding three Version elements valued 1.0, 3.0 and 4.0, each wrapping
            // one copy.
            foreach (string version in i_versionList)
            {
                XmlElement node = AppendCompatibleNode(afterDoc, version) as XmlElement;
                XmlNode exportNode = afterDoc.ImportNode(beforNode, true);

                // The file kind is chosen by the end of the source path, ignoring case. Any other
                // file is copied unchanged for every version.
                if (i_beforePath.EndsWith("UserOutputBarList.xml", StringComparison.OrdinalIgnoreCase))
                {
                    removeOldVersionInvalidOutputIconNode(version, exportNode);
                }
                else if (i_beforePath.EndsWith("MailPdfSetting.xml", StringComparison.OrdinalIgnoreCase)
                    && IsOldVersion(MailPdfSettingXmlVersionList, SETTING_EXPORT_XML_VERSION_30, version))
                {
                    // Only the first direct Item child with property IsSkewCorrection is removed,
                    // and only for versions before 3.0 in MailPdfSettingXmlVersionList, which
                    // means 1.0. Age is judged against that list, not i_versionList, so a version
                    // absent from it is never treated as old.
                    XmlNode isSkewCorrectionNode = exportNode.SelectSingleNode("Item[@property=\"IsSkewCorrection\"]");
                    if (isSkewCorrectionNode != null)
                    {
                        exportNode.RemoveChild(isSkewCorrectionNode);
                    }
                }

                node.AppendChild(exportNode);
            }

            // Writes UTF-8 with indentation to i_afterPath, replacing any file already there. The
            // using block closes the writer even if Save throws.
            using (XmlTextWriter writer = new XmlTextWriter(i_afterPath, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                afterDoc.Save(writer);
            }
        }

        /// <summary>
        /// Removes output buttons that an older version cannot use. It acts only on direct
        /// OutputButton children of io_outputbarIconNode, and judges age by
        /// UserOutputBarListXmlVersionList.
        /// </summary>
        private static void removeOldVersionInvalidOutputIconNode(string i_version, XmlNode io_outputbarIconNode)
        {
            // Version 1.0 runs both blocks below, 3.0 runs only the second, and 4.0 runs neither.
            if (IsOldVersion(UserOutputBarListXmlVersionList, SETTING_EXPORT_XML_VERSION_30, i_version))
            {
                // バージョン3.0より古い場合はプロパティ変更アイコン削除
                XmlNodeList editPropertyGroups = io_outputbarIconNode.SelectNodes(
                    "OutputButton[@functionName=\"EditProperty\"]");
                if (editPropertyGroups != null)
                {
                    // Matches are copied into a list first, so removing nodes does not disturb
                    // enumeration of the selection.
                    foreach (XmlNode editPropertyNode in editPropertyGroups.Cast<XmlNode>().ToList())
                    {
                        io_outputbarIconNode.RemoveChild(editPropertyNode);
                    }
                }
            }
            if (IsOldVersion(UserOutputBarListXmlVersionList, SETTING_EXPORT_XML_VERSION_40, i_version))
            {
                // バージョン4.0より古い場合はリネームのみのアクションフォルダアイコン削除
                XmlNodeList actionFolderGroups = io_outputbarIconNode.SelectNodes(
                    "OutputButton[@functionName=\"ActionFolder\"]");
                if (actionFolderGroups != null)
                {
                    foreach (XmlNode actionFolderNode in actionFolderGroups.Cast<XmlNode>().ToList())
                    {
                        XmlNodeList actionTypes = actionFolderNode.SelectNodes("ActionType");

                        // An ActionFolder button is removed only when it has exactly one
                        // ActionType child whose text is exactly "Rename", compared
                        // case-sensitively. A button with several action types is kept.
                        if (actionTypes != null && actionTypes.Count == 1)
                        {
                            XmlNode typeNode = actionTypes[0];

                            if ("Rename".Equals(typeNode.InnerText))
                            {
                                io_outputbarIconNode.RemoveChild(actionFolderNode);
                            }
                        }
                    }
                }

                // プリセットプロパティが空のプロパティ変更アイコン削除
                XmlNodeList editPropertyGroups = io_outputbarIconNode.SelectNodes(
                    "OutputButton[@functionName=\"EditProperty\"]");
                if (editPropertyGroups != null)
                {
                    foreach (XmlNode editPropertyNode in editPropertyGroups.Cast<XmlNode>().ToList())
                    {
                        XmlNodeList presetNodes = editPropertyNode.SelectNodes("PresetProperties");

                        // An EditProperty button is removed only when it has exactly one
                        // PresetProperties child and that child has no child nodes of any kind.
                        if (presetNodes != null && presetNodes.Count == 1)
                        {
                            XmlNode typeNode = presetNodes[0];

                            if (typeNode.ChildNodes.Count == 0)
                            {
                                io_outputbarIconNode.RemoveChild(editPropertyNode);
                            }
                        }
                    }
                }
            }
        }
    }
}
