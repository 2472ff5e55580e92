/*
 * Parses and writes QuickAccessToolBar settings XML: a ToolBars root holding ToolBarText,
 * ToolBarPosition, ToolBarSize and one ItemList whose Item elements carry control ids. The
 * setInitialNodeData overloads read such a document into three shared display flags and an id
 * list, which they return by ref into either the default or the user list field. A load takes the
 * text, position and size values from the file only while the user list is null. So on a fresh
 * object, loading the defaults and then the user settings leaves the user file's flags in effect.
 * The import methods pull id lists from export or base files, and the save methods write an id
 * list, or the current flags and user list, back to disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    /// <summary>
    /// Toolbarカスタマイズダイアログ用情報を提供するクラスです。
    /// </summary>
    public class CDtToolBarXmlDocument
    {
        #region Private メンバ変数

        /// <summary >
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(CDtDialogConstants.MODULE_ID);

        /// <summary >
        /// Toolbarのテキストの表示フラグ
        /// </summary>
        private Visibility m_toolBarTextVisibility;

        /// <summary >
        /// Toolbarの位置フラグ
        /// </summary>
        private bool m_showQuickAccessToolBarOnTop;

        /// <summary >
        /// Toolbarのアイコンサイズフラグ
        /// </summary>
        private bool m_quickAccessToolBarItemBottomImageSizeIsLarge;

        /// <summary >
        /// 標準Ribbon情報
        /// </summary>
        private CDtToolBarData m_defaultToolBarData;

        /// <summary >
        /// 標準Toobarの情報リスト
        /// </summary>
        private Collection<string> m_defaultToolBarList;

        /// <summary >
        /// カスタムToolbar情報
        /// </summary>
        private CDtToolBarData m_userCustomizeToolBarListData;

        /// <summary >
        /// カスタムToolbarの情報リスト
        /// </summary>
        private Collection<string> m_userCustomizeToolBarList;

        #endregion Private メンバ変数

        #region 定数

        /// <summary>
        /// Toolbarノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_TOOLBARS = "ToolBars";

        /// <summary>
        /// テキストノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_TOOLBAR_TEXT = "ToolBarText";

        /// <summary>
        /// テキスト表示ノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_VISIBILITY = "Visibility";

        /// <summary>
        /// ポジションノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_TOOLBAR_POSITION = "ToolBarPosition";

        /// <summary>
        /// ポジション表示ノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_TOOLBAR_ON_TOP = "ShowQuickAccessToolBarOnTop";

        /// <summary>
        /// アイコンサイズノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_TOOLBAR_SIZE = "ToolBarSize";

        /// <summary>
        /// アイコンサイズ表示ノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_TOOLBAR_IMAGE_SIZE = "QuickAccessToolBarItemBottomImageSizeIsLarge";

        /// <summary>
        /// アイテムリストノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_ITEMLIST = "ItemList";

        /// <summary>
        /// Itemノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_ITEM = "Item";

        /// <summary>
        /// idノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_ID = "id";

        /// <summary>
        /// Exportノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_EXPORT = "Export";

        /// <summary>
        /// Export時のVersionノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_VERSION = "Version";

        /// <summary>
        /// Export時のValueノード
        /// </summary>
        private const string TOOLBAR_XMLNODE_VALUE = "value";

        /// <summary>
        /// XMLファイル不正時のメッセージ
        /// </summary>
        public const string MESSAGE_XML_FILE_ERROR = "指定されたXMLファイルの内容が不正です。詳細：{0}";

        #endregion 定数

        #region プロパティ

        /// <summary >
        /// テキスト表示有無プロパティ
        /// </summary>
        public Visibility ToolBarTextVisibility
        {
            // Starts as Visible. A load sets it to Visible only when the attribute reads Visible
            // in any letter case; any other value becomes Collapsed, so Hidden never comes from a
            // file.
            get
            {
                return m_toolBarTextVisibility;
            }
        }

        /// <summary >
        /// ポジションプロパティ
        /// </summary>
        public bool ShowQuickAccessToolBarOnTop
        {
            // Stays false unless a load found exactly one ToolBarPosition whose attribute equals
            // True, ignoring case, while the user list was null. A missing or repeated
            // ToolBarPosition resets it to false even when a user list is already set.
            get
            {
                return m_showQuickAccessToolBarOnTop;
            }
        }

        /// <summary >
        /// アイコンサイズプロパティ
        /// </summary>
        public bool QuickAccessToolBarItemBottomImageSizeIsLarge
        {
            // Follows the same rule as the position flag, using the single ToolBarSize element and
            // its QuickAccessToolBarItemBottomImageSizeIsLarge attribute.
            get
            {
                return m_quickAccessToolBarItemBottomImageSizeIsLarge;
            }
        }

        /// <summary>
        /// システム定義の QuickAccessToolBar に表示するコントロールのIDリスト
        /// </summary>
        public Collection<string> DefaultToolBarList
        {
            // Returns the live collection, not a copy. It starts empty, is replaced by each
            // successful default load, and reads null after a failed one.
            get
            {
                return m_defaultToolBarList;
            }
        }

        /// <summary>
        /// ユーザーカスタマイズの QuickAccessToolBar に表示するコントロールのIDリスト
        /// </summary>
        public Collection<string> UserCustomizeToolBarList
        {
            // Null until a user load succeeds or SetUserCustomizeToolBarList is called, and a
            // failed user load sets it back to null. While it is non-null, later loads cannot take
            // text, position or size values from their files.
            get
            {
                return m_userCustomizeToolBarList;
            }
        }

        #endregion プロパティ

        #region メソッド
        /// <summary>
        /// XMLドキュメント情報を初期化する
        /// </summary>
        public CDtToolBarXmlDocument()
        {
            // The flags start as visible text, toolbar not on top and small icons. The user list
            // stays null so that the first load is allowed to set the flags.
            m_toolBarTextVisibility = Visibility.Visible;
            m_defaultToolBarData = null;
            // The default list starts empty rather than null, so DefaultToolBarList has a value
            // even if no default file is ever loaded.
            m_defaultToolBarList = new Collection<string>();
            m_userCustomizeToolBarListData = null;
            m_userCustomizeToolBarList = null;
        }

        /// <summary>
        /// ToolBarTextVisibilityを渡すメソッド
        /// </summary>
        /// <param name="i_toolBarTextVisibility">ToolBarTextVisibility</param>
        public void SetToolBarTextVisibility(Visibility i_toolBarTextVisibility)
        {
            m_toolBarTextVisibility = i_toolBarTextVisibility;
        }

        /// <summary>
        /// ShowQuickAccessToolBarOnTopを渡すメソッド
        /// </summary>
        /// <param name="i_showQuickAccessToolBarOnTop">ShowQuickAccessToolBarOnTop</param>
        public void SetShowQuickAccessToolBarOnTop(bool i_showQuickAccessToolBarOnTop)
        {
            m_showQuickAccessToolBarOnTop = i_showQuickAccessToolBarOnTop;
        }

        /// <summary>
        /// QuickAccessToolBarItemBottomImageSizeIsLargeを渡すメソッド
        /// </summary>
        /// <param name="i_quickAccessToolBarItemBottomImageSizeIsLarge">QuickAccessToolBarItemBottomImageSizeIsLarge</param>
        public void SetQuickAccessToolBarItemBottomImageSizeIsLarge(bool i_quickAccessToolBarItemBottomImageSizeIsLarge)
        {
            m_quickAccessToolBarItemBottomImageSizeIsLarge = i_quickAccessToolBarItemBottomImageSizeIsLarge;
        }

        /// <summary>
        /// PreViewCustomizeToolBarListを渡すメソッド
        /// </summary>
        /// <param name="i_userCustomizeToolBarList">PreViewCustomizeToolBarList</param>
        public void SetUserCustomizeToolBarList(Collection<string> i_userCustomizeToolBarList)
        {
            // Stores the caller's collection itself, so later changes by the caller show up in the
            // next save. A non-null list also stops subsequent loads from taking flag values from
            // their files.
            m_userCustomizeToolBarList = i_userCustomizeToolBarList;
        }

        /// <summary>
        /// デフォルトの情報を設定します
        /// </summary>
        /// <param name="i_path">デフォルトのツールバー情報を含んだXMLの絶対パス</param>
        public void SetInitialDefaultNodeData(string i_path)
        {
            // Because m_defaultToolBarData stays null, the call takes the file-reading branch: the
            // file at i_path is parsed and m_defaultToolBarList is replaced. A null or empty path
            // returns and leaves the current list as it was.
            setInitialNodeData(i_path, m_defaultToolBarData, ref m_defaultToolBarList, false);
        }

        /// <summary>
        /// デフォルトの情報を設定します
        /// </summary>
        /// <param name="i_xmlDocument">デフォルトのツールバー情報を含んだXMLドキュメント</param>
        public void SetInitialDefaultNodeData(IXPathNavigable i_xmlDocument)
        {
            // Passes a null path, so a document with no root element returns quietly instead of
            // being loaded from disk. An argument that is not an XmlDocument ends in a wrapped
            // exception with code 3 when the callee reads its root.
            setInitialNodeData(null, i_xmlDocument as XmlDocument, ref m_defaultToolBarList, false);
        }

        /// <summary>
        /// ユーザーの情報を設定します
        /// </summary>
        /// <param name="i_path">ユーザーのツールバー情報を含んだXMLの絶対パス</param>      
        public void SetInitialUserNodeData(string i_path)
        {
            // Reads the user file into m_userCustomizeToolBarList. If that list was still null,
            // the user file's text, position and size values replace those from an earlier default
            // load. On failure the user list becomes null.
            setInitialNodeData(i_path, m_userCustomizeToolBarListData, ref m_userCustomizeToolBarList, true);
        }

        /// <summary>
        /// Export用XMLファイルからQuickAccessToolBar情報を取得します。
        /// </summary>
        /// <param name="i_path">ファイルパス</param>
        /// <returns>QuickAccessToolBar情報（id）</returns>
        public Collection<string> GetImportQATList(string i_path)
        {
            // Builds the id list from an Export document. Its Version children are ordered newest
            // first, and the first one with a value of 1.9 or less supplies the ItemList under its
            // first child. Ids are returned in file order and duplicates are kept.
            Collection<string> importNodeList = new Collection<string>();
            XmlDocument xmlDocument = new XmlDocument();
            CIwFile.Load(ref xmlDocument, i_path, false);
            XmlNode export = xmlDocument.DocumentElement;
            // The root must be an element named Export, compared case-sensitively; otherwise a
            // FormatException is thrown unwrapped.
            if (export == null || !export.Name.Equals(TOOLBAR_XMLNODE_EXPORT))
            {
                throw new FormatException(string.Format(
                    Thread.CurrentThread.CurrentCulture,
                    MESSAGE_XML_FILE_ERROR,
                    "Export Node don't exist."));
            }

            XmlNodeList m_version = export.SelectNodes(TOOLBAR_XMLNODE_VERSION);
            // An Export with no Version child is rejected with code 1 before any sorting.
            if (m_version.Count == 0)
            {
                throw new CDtToolBarCustomizeException("Not exist version information", CDtDialogConstants.MODULE_ID, 1);
            }

            // バージョン情報を並び替える
            List<XmlNode> valueList = new List<XmlNode>();
            // Walks the Versions from last to first and rejects any whose value attribute is empty
            // with the same code 1 error, so the sort below never meets an empty value.
            for (int i = m_version.Count - 1; -1 < i; i--)
            {
                if (String.IsNullOrEmpty(m_version[i].Attributes.GetNamedItem(TOOLBAR_XMLNODE_VALUE).Value) == true)
                {
                    throw new CDtToolBarCustomizeException("Not exist version information", CDtDialogConstants.MODULE_ID, 1);
                }

                valueList.Add(m_version[i]);
            }

            // Sorts descending by value times ten, truncated to int and parsed with the invariant
            // culture so a dot is the decimal separator. For example, values 1.5, 2.0 and 1.9
            // become 15, 20 and 19 and sort as 2.0, 1.9, 1.5. Values that agree to one decimal,
            // such as 1.85 and 1.89, compare equal.
            valueList.Sort(
                    delegate(XmlNode a, XmlNode b)
                    {
                        return (int)(double.Parse((b.Attributes.GetNamedItem(TOOLBAR_XMLNODE_VALUE).Value), CultureInfo.InvariantCulture) * 10)
                        - (int)(double.Parse((a.Attributes.GetNamedItem(TOOLBAR_XMLNODE_VALUE).Value), CultureInfo.InvariantCulture) * 10);
                    });

            XmlNode targetVersion = null;

            // バージョン情報の新しいＮｏｄｅから、Importできる（1.9以前）のNodeがあるか調べる
            foreach (XmlNode vNode in valueList)
            {
                // Picks the newest Version not above 1.9; in the example above, 2.0 is skipped and
                // 1.9 is chosen.
                if (double.Parse(vNode.Attributes.GetNamedItem(TOOLBAR_XMLNODE_VALUE).Value, CultureInfo.InvariantCulture) <= 1.9)
                {
                    targetVersion = vNode;
                    break;
                }
            }

            // Importできることを示すVersion情報が無い場合には例外
            if (targetVersion == null)
            {
                // If every Version is above 1.9, for instance only 2.0, there is no importable
                // section and a code 1 exception is thrown.
                throw new CDtToolBarCustomizeException("Not compatible with Ribbon setting file", CDtDialogConstants.MODULE_ID, 1);
            }

            // Expects the chosen Version's first child to contain an ItemList. Only the first
            // ItemList is read, and each of its Item elements must have an id attribute.
            XmlNodeList itemList = targetVersion.FirstChild.SelectNodes(TOOLBAR_XMLNODE_ITEMLIST)[0].SelectNodes(TOOLBAR_XMLNODE_ITEM);
            foreach (XmlNode item in itemList)
            {
                importNodeList.Add(item.Attributes.GetNamedItem(TOOLBAR_XMLNODE_ID).Value);
            }

            return importNodeList;
        }

        /// <summary>
        /// Export基本用XMLファイルからQuickAccessToolBar情報を取得します。
        /// </summary>
        /// <param name="i_path">ファイルパス</param>
        /// <returns>QuickAccessToolBar情報（id）</returns>
        public Collection<string> GetImportBaseQATList(string i_path)
        {
            // Reads a base file whose root is ToolBars rather than Export and returns the ids of
            // the first ItemList's Items in document order. It does none of the duplicate
            // filtering or flag updates that setInitialNodeData performs.
            Collection<string> importNodeList = new Collection<string>();
            XmlDocument xmlDocument = new XmlDocument();
            CIwFile.Load(ref xmlDocument, i_path, false);

            XmlNode toolbars = xmlDocument.DocumentElement;
            // The root name check is case-sensitive, and a wrong or missing root raises a
            // FormatException directly, not a wrapped one.
            if (toolbars == null || !toolbars.Name.Equals(TOOLBAR_XMLNODE_TOOLBARS))
            {
                throw new FormatException(string.Format(
                    Thread.CurrentThread.CurrentCulture,
                    MESSAGE_XML_FILE_ERROR,
                    "Export Node don't exist."));
            }

            XmlNodeList itemList = toolbars.SelectNodes(TOOLBAR_XMLNODE_ITEMLIST)[0].SelectNodes(TOOLBAR_XMLNODE_ITEM);
            foreach (XmlNode item in itemList)
            {
                importNodeList.Add(item.Attributes.GetNamedItem(TOOLBAR_XMLNODE_ID).Value);
            }

            return importNodeList;
        }

        /// <summary>
        /// QAT情報をマージします
        /// </summary>
        /// <param name="i_qatList">マージ元QAT情報（idリスト）</param>
        /// <param name="i_defaultSettingPath">読込み先デフォルトQAT設定XML絶対パス</param>
        /// <param name="i_userSettingPath">読込み先ユーザーQAT設定XML絶対パス</param>
        /// <param name="i_userSetting">既存ユーザーXML使用の是非-True：既存ユーザーXMLを使用する、False：既存ユーザーXMLを使用しない</param>
        public void SaveMergeQATSetting(Collection<string> i_qatList, string i_defaultSettingPath, string i_userSettingPath, bool i_userSetting)
        {
            // Loads either the existing user file or the default file as the template, passing
            // i_userSetting on to CIwFile.Load. The merged result is always saved to the user
            // path, so a default-based merge creates or overwrites the user file.
            XmlDocument xmlDocument = new XmlDocument();
            if (i_userSetting == true)
            {
                CIwFile.Load(ref xmlDocument, i_userSettingPath, i_userSetting);
            }
            else
            {
                CIwFile.Load(ref xmlDocument, i_defaultSettingPath, i_userSetting);
            }

            SaveMergeQATSetting(i_qatList, i_userSettingPath, xmlDocument);
        }

        /// <summary>
        /// QAT情報をマージするメソッド
        /// </summary>
        /// <param name="i_qatList">マージ元QAT情報（idリスト）</param>
        /// <param name="i_userSettingPath">保存先ユーザーQAT設定XML絶対パス</param>
        /// <param name="i_xmlDocument">読込み先QAT設定XMLドキュメント</param>
        public static void SaveMergeQATSetting(Collection<string> i_qatList, string i_userSettingPath, IXPathNavigable i_xmlDocument)
        {
            // Replaces the ItemList contents of the given document with one Item per id, in list
            // order with duplicates kept, then saves to i_userSettingPath. The document is
            // modified in place, so the caller's XmlDocument shows the merge.
            XmlDocument xmlDocument = i_xmlDocument as XmlDocument;
            XmlNode toolbars = xmlDocument.DocumentElement;
            if (toolbars == null || !toolbars.Name.Equals(TOOLBAR_XMLNODE_TOOLBARS))
            {
                throw new FormatException(string.Format(
                    Thread.CurrentThread.CurrentCulture,
                    MESSAGE_XML_FILE_ERROR,
                    "Export Node don't exist."));
            }

            // Uses the first ItemList under the root; the other children, such as ToolBarText, are
            // left unchanged.
            XmlNode itemList = toolbars.SelectNodes(TOOLBAR_XMLNODE_ITEMLIST)[0];

            // RemoveAll drops the ItemList's child items and any attributes before the new items
            // are appended. This runs before the null check, so a null list leaves the in-memory
            // document with an empty ItemList when the exception is thrown.
            itemList.RemoveAll();
            if (i_qatList != null)
            {
                foreach (string qat in i_qatList)
                {
                    XmlElement item = xmlDocument.CreateElement(TOOLBAR_XMLNODE_ITEM);
                    item.SetAttribute(TOOLBAR_XMLNODE_ID, qat);
                    itemList.AppendChild(item);
                }

                // File.Exists is false for a directory, so CreateDirectory runs on every save; it
                // does nothing when the directory already exists.
                string path = Path.GetDirectoryName(i_userSettingPath);
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Writes through SaveXmlDocument, which picks the writer according to whether the
                // target file already exists.
                SaveXmlDocument(xmlDocument, i_userSettingPath);
            }
            else
            {
                // A null list is refused with a plain Exception rather than a
                // CDtToolBarCustomizeException.
                throw new Exception("argument is dirty (i_qatList = null)");
            }
        }

        /// <summary >
        /// カスタムToolbarの情報をXMLファイルに書き込みます。
        /// </summary>
        /// <param name="i_xmlFilePath">XMLドキュメントのパス</param>
        public void SaveUserCustomizeToolBarListXmlDocument(string i_xmlFilePath)
        {
            // Serializes the current flags and user list and writes them to i_xmlFilePath. Any
            // failure, including one the builder has already wrapped with code 5, is logged and
            // rethrown with code 4, carrying the caught exception's message and inner exception.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SaveUserCustomizeToolBarListXmlDocument"));
                SaveXmlDocument(SaveUserCustomizeToolBarListDataToXmlNodes(), i_xmlFilePath);
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                throw new CDtToolBarCustomizeException(
                    e.Message,
                    e.InnerException,
                    CDtDialogConstants.MODULE_ID,
                    4);
            }
            finally
            {
                // Runs on both success and failure, so every start log entry gets a matching end
                // entry.
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SaveUserCustomizeToolBarListXmlDocument"));
            }
        }
        #endregion メソッド

        #region 内部クラス

        /// <summary>
        /// XMLドキュメント情報
        /// </summary>
        private class CDtToolBarData
        {
            /// <summary >
            /// Toolbarのメンバ変数
            /// </summary>
            public Collection<string> UserCustomizeToolBarList;

            /// <summary >
            /// テキスト表示メンバ変数
            /// </summary>
            public Visibility ToolBarTextVisibility;

            /// <summary >
            /// Toolbarの位置メンバ変数
            /// </summary>
            public bool ShowQuickAccessToolBarOnTop;

            /// <summary >
            /// アイコンサイズメンバ変数
            /// </summary>
            public bool QuickAccessToolBarItemBottomImageSizeIsLarge;

            /// <summary >
            /// アイテムリストメンバ変数
            /// </summary>
            public Collection<string> IdList;
        }

        #endregion 内部クラス

        #region プライベートメソッド
        /// <summary>
        /// XMLドキュメントからメンバ変数に格納する情報を取得するメソッド
        /// </summary>
        /// <param name="i_path">XMLドキュメントのパス</param>
        /// <param name="i_xmlDocument">XMLドキュメント</param>
        /// <param name="io_idList">メンバ変数に格納する情報を返すリスト</param>
        /// <param name="i_isUserData">ユーザーデータかどうか</param>
        private void setInitialNodeData(string i_path, XmlDocument i_xmlDocument, ref Collection<string> io_idList, bool i_isUserData)
        {
            // Parses a settings document into the flags and io_idList. A document that already has
            // a root is used as it is and i_path is ignored; an empty one is loaded from i_path,
            // or left alone if the path is empty. Every exception is logged, io_idList is set to
            // null and a CDtToolBarCustomizeException with code 3 is thrown.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("setInitialNodeData"));

                if (i_xmlDocument.DocumentElement == null)
                {
                    if (string.IsNullOrEmpty(i_path))
                    {
                        // The return still passes through finally, so the end of the call is
                        // logged, and io_idList keeps its previous value.
                        return; // XMLファイルの指定がないことはエラー扱いにしない
                    }

                    // User files and default files go through different CIwFile.Load overloads;
                    // the default path passes false as the third argument.
                    if (i_isUserData)
                    {
                        CIwFile.Load(ref i_xmlDocument, i_path);
                    }
                    else
                    {
                        CIwFile.Load(ref i_xmlDocument, i_path, false);
                    }
                }

                XmlNode toolbars = i_xmlDocument.DocumentElement;
                // The root must be named ToolBars exactly, compared case-sensitively.
                if (toolbars == null || !toolbars.Name.Equals(TOOLBAR_XMLNODE_TOOLBARS))
                {
                    throw new FormatException(string.Format(
                        Thread.CurrentThread.CurrentCulture,
                        MESSAGE_XML_FILE_ERROR,
                        "ToolBars Node don't exist."));
                }

                XmlNodeList toolbarTextList = toolbars.SelectNodes(TOOLBAR_XMLNODE_TOOLBAR_TEXT);
                // ToolBarText is mandatory and must be unique; zero elements, or two, reject the
                // whole file.
                if (toolbarTextList.Count != 1)
                {
                    throw new FormatException(string.Format(
                        Thread.CurrentThread.CurrentCulture,
                        MESSAGE_XML_FILE_ERROR,
                        "ToolBarText Node Count isn't 1."));
                }

                // Ribbon設定情報からQuickAccessToolbar表示のTrue・False情報を得る
                string visibility = toolbarTextList[0].Attributes.GetNamedItem(TOOLBAR_XMLNODE_VISIBILITY).Value;
                // The Visibility attribute must exist and is read even when its value is
                // discarded. The flag changes only while no user list is set, and any value other
                // than Visible in any case, including Hidden, becomes Collapsed.
                if (m_userCustomizeToolBarList == null)
                {
                    if (visibility.Equals("Visible", StringComparison.OrdinalIgnoreCase))
                    {
                        m_toolBarTextVisibility = Visibility.Visible;
                    }
                    else
                    {
                        m_toolBarTextVisibility = Visibility.Collapsed;
                    }
                }

                XmlNodeList toolbarPositionList = toolbars.SelectNodes(TOOLBAR_XMLNODE_TOOLBAR_POSITION);
                // ToolBarPosition is optional. Zero or several elements reset the flag to false
                // whatever the user list holds, while exactly one is honoured only while no user
                // list is set.
                if (toolbarPositionList.Count != 1)
                {
                    m_showQuickAccessToolBarOnTop = false;
                }
                else
                {
                    // Ribbon設定情報からQuickAccessToolbar位置のTrue・False情報を得る
                    string toolbarPosition = toolbarPositionList[0].Attributes.GetNamedItem(TOOLBAR_XMLNODE_TOOLBAR_ON_TOP).Value;
                    if (m_userCustomizeToolBarList == null)
                    {
                        // True in any letter case sets the flag; False, an empty string or
                        // anything else clears it.
                        if (toolbarPosition.Equals("True", StringComparison.OrdinalIgnoreCase))
                        {
                            m_showQuickAccessToolBarOnTop = true;
                        }
                        else
                        {
                            m_showQuickAccessToolBarOnTop = false;
                        }
                    }
                }

                XmlNodeList toolbarSizeList = toolbars.SelectNodes(TOOLBAR_XMLNODE_TOOLBAR_SIZE);
                // The size element follows the same optional rule as the position element.
                if (toolbarSizeList.Count != 1)
                {
                    m_quickAccessToolBarItemBottomImageSizeIsLarge = false;
                }
                else
                {
                    // Ribbon設定情報からQuickAccessToolbar大きさのTrue・False情報を得る
                    string toolbarSize = toolbarSizeList[0].Attributes.GetNamedItem(TOOLBAR_XMLNODE_TOOLBAR_IMAGE_SIZE).Value;
                    if (m_userCustomizeToolBarList == null)
                    {
                        if (toolbarSize.Equals("True", StringComparison.OrdinalIgnoreCase))
                        {
                            m_quickAccessToolBarItemBottomImageSizeIsLarge = true;
                        }
                        else
                        {
                            m_quickAccessToolBarItemBottomImageSizeIsLarge = false;
                        }
                    }
                }

                XmlNodeList itemlistList = toolbars.SelectNodes(TOOLBAR_XMLNODE_ITEMLIST);
                // Unlike position and size, ItemList must appear exactly once.
                if (itemlistList.Count != 1)
                {
                    throw new FormatException(string.Format(
                        Thread.CurrentThread.CurrentCulture,
                        MESSAGE_XML_FILE_ERROR,
                        "ItemList Node Count isn't 1."));
                }

                // io_idList refers to the caller's field, so that field is replaced by this new
                // collection at once and fills up as items are read.
                io_idList = new Collection<string>();
                foreach (XmlNode item in itemlistList[0].SelectNodes(TOOLBAR_XMLNODE_ITEM))
                {
                    XmlNode idNode = item.Attributes.GetNamedItem(TOOLBAR_XMLNODE_ID);
                    // An Item without an id aborts the load; the list is set to null before the
                    // throw and again in the catch.
                    if (idNode == null)
                    {
                        FormatException e = new FormatException(string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            MESSAGE_XML_FILE_ERROR,
                            "Id Attribute don't exist."));
                        io_idList = null;
                        throw e;
                    }

                    string id = idNode.Value;
                    // SEPARATOR_ID may repeat, but any other id is kept only at its first
                    // appearance. For example, items A, SEPARATOR_ID, A, SEPARATOR_ID, B give A,
                    // SEPARATOR_ID, SEPARATOR_ID, B. The comparison is ordinal and case-sensitive.
                    if (string.Equals(id, CDtDialogConstants.SEPARATOR_ID) || !io_idList.Contains(id))
                    {
                        io_idList.Add(id);
                    }
                }
            }
            catch (Exception e)
            {
                // Whatever was thrown, including the FormatExceptions above, is replaced by a code
                // 3 exception carrying e's message and e's inner exception.
                s_logger.LogErrorException(e);
                // Setting the ref list to null means DefaultToolBarList or
                // UserCustomizeToolBarList reads null after a failed load.
                io_idList = null;

                throw new CDtToolBarCustomizeException(
                    e.Message,
                    e.InnerException,
                    CDtDialogConstants.MODULE_ID,
                    3);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("setInitialNodeData"));
            }
        }

        /// <summary>
        /// XMLドキュメントからメンバ変数に格納する情報を取得するメソッド
        /// </summary>
        /// <param name="i_path">XMLドキュメントのパス</param>
        /// <param name="i_toolBarData">メンバ変数に格納する情報リスト</param>
        /// <param name="io_idList">メンバ変数に格納する情報を返すリスト</param>
        /// <param name="i_isUserData">ユーザーデータかどうか</param>
        private void setInitialNodeData(string i_path, CDtToolBarData i_toolBarData, ref Collection<string> io_idList, bool i_isUserData)
        {
            // Reads the settings file at i_path with the same checks and flag rules as the
            // XmlDocument overload. A null i_toolBarData means the file is parsed; otherwise the
            // flags and list are taken from that object. Failures set io_idList to null and throw
            // code 3.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("setInitialNodeData"));
                XmlDocument xmlDocument = new XmlDocument();
                // Both public callers pass data fields that stay null, so this branch is the one
                // taken, and an empty path returns without changes.
                if (i_toolBarData == null)
                {
                    if (string.IsNullOrEmpty(i_path))
                    {
                        return; // XMLファイルの指定がないことはエラー扱いにしない
                    }

                    if (i_isUserData)
                    {
                        CIwFile.Load(ref xmlDocument, i_path);
                    }
                    else
                    {
                        CIwFile.Load(ref xmlDocument, i_path, false);
                    }

                    XmlNode toolbars = xmlDocument.DocumentElement;
                    if (toolbars == null || !toolbars.Name.Equals(TOOLBAR_XMLNODE_TOOLBARS))
                    {
                        throw new FormatException(string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            MESSAGE_XML_FILE_ERROR,
                            "ToolBars Node don't exist."));
                    }

                    XmlNodeList toolbarTextList = toolbars.SelectNodes(TOOLBAR_XMLNODE_TOOLBAR_TEXT);
                    if (toolbarTextList.Count != 1)
                    {
                        throw new FormatException(string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            MESSAGE_XML_FILE_ERROR,
                            "ToolBarText Node Count isn't 1."));
                    }

                    // Ribbon設定情報からQuickAccessToolbar表示のTrue・False情報を得る
                    string visibility = toolbarTextList[0].Attributes.GetNamedItem(TOOLBAR_XMLNODE_VISIBILITY).Value;
                    // Same rule as in the other overload: the flag follows the file only while the
                    // user list is null.
                    if (m_userCustomizeToolBarList == null)
                    {
                        if (visibility.Equals("Visible", StringComparison.OrdinalIgnoreCase))
                        {
                            m_toolBarTextVisibility = Visibility.Visible;
                        }
                        else
                        {
                            m_toolBarTextVisibility = Visibility.Collapsed;
                        }
                    }

                    XmlNodeList toolbarPositionList = toolbars.SelectNodes(TOOLBAR_XMLNODE_TOOLBAR_POSITION);
                    // A missing or repeated ToolBarPosition clears the flag even when a user list
                    // is already set.
                    if (toolbarPositionList.Count != 1)
                    {
                        m_showQuickAccessToolBarOnTop = false;
                    }
                    else
                    {
                        // Ribbon設定情報からQuickAccessToolbar位置のTrue・False情報を得る
                        string toolbarPosition = toolbarPositionList[0].Attributes.GetNamedItem(TOOLBAR_XMLNODE_TOOLBAR_ON_TOP).Value;
                        if (m_userCustomizeToolBarList == null)
                        {
                            if (toolbarPosition.Equals("True", StringComparison.OrdinalIgnoreCase))
                            {
                                m_showQuickAccessToolBarOnTop = true;
                            }
                            else
                            {
                                m_showQuickAccessToolBarOnTop = false;
                            }
                        }
                    }

                    XmlNodeList toolbarSizeList = toolbars.SelectNodes(TOOLBAR_XMLNODE_TOOLBAR_SIZE);
                    if (toolbarSizeList.Count != 1)
                    {
                        m_quickAccessToolBarItemBottomImageSizeIsLarge = false;
                    }
                    else
                    {
                        // Ribbon設定情報からQuickAccessToolbar大きさのTrue・False情報を得る
                        string toolbarSize = toolbarSizeList[0].Attributes.GetNamedItem(TOOLBAR_XMLNODE_TOOLBAR_IMAGE_SIZE).Value;
                        if (m_userCustomizeToolBarList == null)
                        {
                            if (toolbarSize.Equals("True", StringComparison.OrdinalIgnoreCase))
                            {
                                m_quickAccessToolBarItemBottomImageSizeIsLarge = true;
                            }
                            else
                            {
                                m_quickAccessToolBarItemBottomImageSizeIsLarge = false;
                            }
                        }
                    }

                    XmlNodeList itemlistList = toolbars.SelectNodes(TOOLBAR_XMLNODE_ITEMLIST);
                    if (itemlistList.Count != 1)
                    {
                        throw new FormatException(string.Format(
                            Thread.CurrentThread.CurrentCulture,
                            MESSAGE_XML_FILE_ERROR,
                            "ItemList Node Count isn't 1."));
                    }

                    // Replaces the caller's field right away through the ref parameter.
                    io_idList = new Collection<string>();
                    foreach (XmlNode item in itemlistList[0].SelectNodes(TOOLBAR_XMLNODE_ITEM))
                    {
                        XmlNode idNode = item.Attributes.GetNamedItem(TOOLBAR_XMLNODE_ID);
                        if (idNode == null)
                        {
                            FormatException e = new FormatException(string.Format(
                                Thread.CurrentThread.CurrentCulture,
                                MESSAGE_XML_FILE_ERROR,
                                "Id Attribute don't exist."));
                            io_idList = null;
                            throw e;
                        }

                        string id = idNode.Value;
                        // Same duplicate rule as the other overload: separators are always kept,
                        // and other ids only once.
                        if (string.Equals(id, CDtDialogConstants.SEPARATOR_ID) || !io_idList.Contains(id))
                        {
                            io_idList.Add(id);
                        }
                    }

                    i_toolBarData = new CDtToolBarData();
                    i_toolBarData.UserCustomizeToolBarList = m_userCustomizeToolBarList;
                    i_toolBarData.ToolBarTextVisibility = m_toolBarTextVisibility;
                    i_toolBarData.ShowQuickAccessToolBarOnTop = m_showQuickAccessToolBarOnTop;
                    i_toolBarData.QuickAccessToolBarItemBottomImageSizeIsLarge = m_quickAccessToolBarItemBottomImageSizeIsLarge;
                    i_toolBarData.IdList = io_idList;
                }
                else
                {
                    m_userCustomizeToolBarList = i_toolBarData.UserCustomizeToolBarList;
                    m_toolBarTextVisibility = i_toolBarData.ToolBarTextVisibility;
                    m_showQuickAccessToolBarOnTop = i_toolBarData.ShowQuickAccessToolBarOnTop;
                    m_quickAccessToolBarItemBottomImageSizeIsLarge = i_toolBarData.QuickAccessToolBarItemBottomImageSizeIsLarge;
                    io_idList = i_toolBarData.IdList;
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                io_idList = null;

                // Wrapped with code 3, as in the other overload.
                throw new CDtToolBarCustomizeException(
                    e.Message,
                    e.InnerException,
                    CDtDialogConstants.MODULE_ID,
                    3);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("setInitialNodeData"));
            }
        }

        /// <summary>
        /// カスタムToolbarの情報をXMLデータに書き込むメソッド
        /// </summary>
        /// <returns>書き込まれたXMLデータ</returns>
        private XmlDocument SaveUserCustomizeToolBarListDataToXmlNodes()
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SaveUserCustomizeToolBarListDataToXmlNodes"));
                // Builds a new document in the layout setInitialNodeData expects: ToolBars holding
                // ToolBarText, ToolBarPosition, ToolBarSize and ItemList, in that order. A file
                // saved here can therefore be loaded again.
                XmlDocument xmlDocument = new XmlDocument();
                XmlNode toolbarsNode = xmlDocument.CreateElement(TOOLBAR_XMLNODE_TOOLBARS);
                xmlDocument.AppendChild(toolbarsNode);
                XmlNode toolbarTextNode = xmlDocument.CreateNode(XmlNodeType.Element, TOOLBAR_XMLNODE_TOOLBAR_TEXT, string.Empty);
                XmlAttribute visibilityAttribute = xmlDocument.CreateAttribute(TOOLBAR_XMLNODE_VISIBILITY);
                // Enum ToString writes the member name: Visible, Hidden or Collapsed. The reader
                // maps everything except Visible to Collapsed, so Hidden does not survive a round
                // trip.
                visibilityAttribute.Value = m_toolBarTextVisibility.ToString();
                toolbarTextNode.Attributes.Append(visibilityAttribute);
                toolbarsNode.AppendChild(toolbarTextNode);
                XmlNode toolbarPositionNode = xmlDocument.CreateNode(XmlNodeType.Element, TOOLBAR_XMLNODE_TOOLBAR_POSITION, string.Empty);
                XmlAttribute positionAttribute = xmlDocument.CreateAttribute(TOOLBAR_XMLNODE_TOOLBAR_ON_TOP);
                // bool.ToString writes True or False, which the reader compares ignoring case.
                positionAttribute.Value = m_showQuickAccessToolBarOnTop.ToString();
                toolbarPositionNode.Attributes.Append(positionAttribute);
                toolbarsNode.AppendChild(toolbarPositionNode);
                XmlNode toolbarSizeNode = xmlDocument.CreateNode(XmlNodeType.Element, TOOLBAR_XMLNODE_TOOLBAR_SIZE, string.Empty);
                XmlAttribute sizeAttribute = xmlDocument.CreateAttribute(TOOLBAR_XMLNODE_TOOLBAR_IMAGE_SIZE);
                sizeAttribute.Value = m_quickAccessToolBarItemBottomImageSizeIsLarge.ToString();
                toolbarSizeNode.Attributes.Append(sizeAttribute);
                toolbarsNode.AppendChild(toolbarSizeNode);
                XmlNode itemlistNode = xmlDocument.CreateNode(XmlNodeType.Element, TOOLBAR_XMLNODE_ITEMLIST, string.Empty);
                // A null user list yields an empty ItemList, which a later load reads as an empty
                // list rather than as an error.
                if (m_userCustomizeToolBarList != null)
                {
                    foreach (string id in m_userCustomizeToolBarList)
                    {
                        // Ids are written in list order with duplicates included; the duplicate
                        // filter applies only when the file is read back.
                        XmlNode itemNode = xmlDocument.CreateNode(XmlNodeType.Element, TOOLBAR_XMLNODE_ITEM, string.Empty);
                        XmlAttribute idAttribute = xmlDocument.CreateAttribute(TOOLBAR_XMLNODE_ID);
                        idAttribute.Value = id;
                        itemNode.Attributes.Append(idAttribute);
                        itemlistNode.AppendChild(itemNode);
                    }
                }

                toolbarsNode.AppendChild(itemlistNode);

                return xmlDocument;
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
                // Failures are logged and rethrown with code 5, and the public caller wraps them
                // again with code 4.
                throw new CDtToolBarCustomizeException(
                    e.Message,
                    e.InnerException,
                    CDtDialogConstants.MODULE_ID,
                    5);
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SaveUserCustomizeToolBarListDataToXmlNodes"));
            }
        }

        #endregion プライベートメソッド

        #region ヘルパメソッド

        /// <summary>
        /// XmlDocumentを保存するメソッド
        /// </summary>
        /// <param name="i_saveDocument">保存対象XmlDocument</param>
        /// <param name="i_xmlFilePath">保存先</param>
        private static void SaveXmlDocument(IXPathNavigable i_saveDocument, string i_xmlFilePath)
        {
            // Anything that is not an XmlDocument, including null, is ignored without writing or
            // throwing.
            XmlDocument xmlDocument = i_saveDocument as XmlDocument;
            if (xmlDocument != null)
            {
                // A new file is written directly as indented UTF-8, while an existing one is
                // handed to CIwFile.Save.
                if (!File.Exists(i_xmlFilePath))
                {
                    // The using block closes the writer, and with it the file, even when Save
                    // throws.
                    using (XmlTextWriter xmlWriter = new XmlTextWriter(i_xmlFilePath, Encoding.UTF8))
                    {
                        xmlWriter.Formatting = Formatting.Indented;
                        xmlDocument.Save(xmlWriter);
                    }
                }
                else
                {
                    CIwFile.Save(xmlDocument, i_xmlFilePath);
                }
            }
        }

        #endregion ヘルパメソッド
    }
}
