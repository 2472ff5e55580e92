/*
 * Converts ribbon customization files to and from a CDtRibbonCustomizeRibbonInfo tree. Loading
 * walks Tab, Group and nested Control elements, fills the info objects through readBaseInfo,
 * readBoolean and readString, and links each child to its parent. Saving builds a new document
 * with createDocument, appendIsMinimized and appendTabs and writes it through saveDocument. The
 * two partial saves take the part they keep from loadPartSource before the user file is
 * overwritten. Read failures surface as CDtRibbonCustomizeException numbered 2 for the user file
 * or 3 for the default file, and write failures always carry 2.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    /// リボンのカスタマイズ情報（CustomizeTabList.xml / DefaultCustomizeTabList.xml）の読み込みと保存を行うクラス。
    /// <para>
    /// ファイルはタブ一覧の部分（ルートの version 属性と Tab/Group/Control 要素）と、
    /// リボンの最小化状態の部分（IsMinimized 要素）からなります。
    /// 片方の部分だけを保存するときは、もう片方をユーザー設定ファイル（ない場合はデフォルト設定ファイル）から引き継ぎます。
    /// </para>
    /// </summary>
    public static class CDtRibbonCustomizeXmlDocument
    {
        #region 定数
        /// <summary>ルート要素名</summary>
        private const string ELEMENT_ROOT = "CustomizeTabList";

        /// <summary>最小化状態の要素名</summary>
        private const string ELEMENT_IS_MINIMIZED = "IsMinimized";

        /// <summary>タブの要素名</summary>
        private const string ELEMENT_TAB = "Tab";

        /// <summary>グループの要素名</summary>
        private const string ELEMENT_GROUP = "Group";

        /// <summary>コントロールの要素名</summary>
        private const string ELEMENT_CONTROL = "Control";

        /// <summary>バージョンの属性名</summary>
        private const string ATTRIBUTE_VERSION = "version";

        /// <summary>IDの属性名</summary>
        private const string ATTRIBUTE_ID = "id";

        /// <summary>モードの属性名</summary>
        private const string ATTRIBUTE_MODE = "mode";

        /// <summary>ラベルの属性名</summary>
        private const string ATTRIBUTE_LABEL = "label";

        /// <summary>ラベルのリソースキーの属性名</summary>
        private const string ATTRIBUTE_LABEL_RESOURCE_KEY = "labelResourceKey";

        /// <summary>ラベル変更済みフラグの属性名</summary>
        private const string ATTRIBUTE_IS_LABEL_CUSTOMIZE = "isLabelCustomize";

        /// <summary>ユーザー作成フラグの属性名</summary>
        private const string ATTRIBUTE_IS_CUSTOMIZE = "isCustomize";

        /// <summary>コンテキストタブフラグの属性名</summary>
        private const string ATTRIBUTE_IS_CONTEXTUAL = "isContextual";

        /// <summary>モーダルタブフラグの属性名</summary>
        private const string ATTRIBUTE_IS_MODAL = "isModal";

        /// <summary>表示フラグの属性名</summary>
        private const string ATTRIBUTE_IS_VISIBLE = "isVisible";

        /// <summary>キーチップの属性名</summary>
        private const string ATTRIBUTE_KEY_TIP = "keyTip";

        /// <summary>デフォルトグループ追加フラグの属性名</summary>
        private const string ATTRIBUTE_IS_ADD_DEFAULT_GROUP = "isAddDefaultGroup";

        /// <summary>ダイアログ起動ボタンのキーチップの属性名</summary>
        private const string ATTRIBUTE_LAUNCHER_BUTTON_KEY_TIP = "launcherButtonKeyTip";

        /// <summary>動的コントロールフラグの属性名</summary>
        private const string ATTRIBUTE_IS_DYNAMIC = "isDynamic";

        /// <summary>ユーザー設定ファイルの失敗を表すエラー番号</summary>
        private const int USER_SETTING_ERROR = 2;

        /// <summary>デフォルト設定ファイルの失敗を表すエラー番号</summary>
        private const int DEFAULT_SETTING_ERROR = 3;
        #endregion

        #region 読み込み
        /// <summary>
        /// リボン設定ファイルを読み込み、カスタマイズ情報を作成します。
        /// </summary>
        /// <param name="i_filePath">リボン設定ファイルのパス</param>
        /// <param name="i_isUserSetting">ユーザー設定ファイルの場合は true、デフォルト設定ファイルの場合は false</param>
        /// <returns>カスタマイズ情報</returns>
        /// <exception cref="ArgumentNullException">ファイルにタブの情報がない</exception>
        /// <exception cref="CDtRibbonCustomizeException">ファイルを読み込めない、または内容が不正</exception>
        public static CDtRibbonCustomizeRibbonInfo LoadRibbonCustomizeRibbonInfo(string i_filePath, bool i_isUserSetting)
        {
            // Declared outside the try so the finally block can log it: it is null in that log
            // when loading fails before the tree is started, and partly filled when a bad value
            // stops the build.
            CDtRibbonCustomizeRibbonInfo ribbonInfo = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_filePath={0}, i_isUserSetting={1}", i_filePath, i_isUserSetting);

                // User-file errors carry 2 and default-file errors carry 3; the same number is
                // used both for unreadable files and for bad values further down.
                int errorNumber = i_isUserSetting ? USER_SETTING_ERROR : DEFAULT_SETTING_ERROR;
                // loadDocument already rejects missing files, unreadable XML and a root that is
                // not CustomizeTabList, so DocumentElement is never null here.
                XmlElement root = loadDocument(i_filePath, errorNumber).DocumentElement;

                // Only Tab elements that are direct children of the root are taken; Tab elements
                // nested anywhere else are ignored.
                XmlNodeList tabNodes = root.SelectNodes(ELEMENT_TAB);
                // This ArgumentNullException is thrown outside the inner try, so it is not
                // wrapped, and callers receive it as is alongside CDtRibbonCustomizeException.
                if (tabNodes.Count == 0)
                {
                    // タブの情報がないファイルは内容がないものとして扱う
                    throw new ArgumentNullException("i_filePath", "The ribbon setting file has no tab. " + i_filePath);
                }

                // Only FormatException, which XmlConvert.ToBoolean throws on a bad boolean value,
                // is caught and wrapped here.
                try
                {
                    ribbonInfo = new CDtRibbonCustomizeRibbonInfo();
                    // GetAttribute gives an empty string, not null, when the root has no version
                    // attribute.
                    ribbonInfo.Version = root.GetAttribute(ATTRIBUTE_VERSION);

                    // The indexer returns the first child element named IsMinimized, or null if
                    // there is none.
                    XmlElement isMinimizedElement = root[ELEMENT_IS_MINIMIZED];
                    // A missing element means not minimized. The text is trimmed, so " true "
                    // loads as true and "1" and "0" also parse, while "yes" throws
                    // FormatException.
                    ribbonInfo.IsMinimized = isMinimizedElement != null && XmlConvert.ToBoolean(isMinimizedElement.InnerText.Trim());

                    foreach (XmlElement tabElement in tabNodes)
                    {
                        CDtRibbonCustomizeTabInfo tabInfo = new CDtRibbonCustomizeTabInfo();
                        readBaseInfo(tabElement, tabInfo);
                        // A missing attribute reads as false, so a Tab without isVisible loads as
                        // hidden.
                        tabInfo.IsVisible = readBoolean(tabElement, ATTRIBUTE_IS_VISIBLE);
                        tabInfo.KeyTip = readString(tabElement, ATTRIBUTE_KEY_TIP);

                        foreach (XmlElement groupElement in tabElement.SelectNodes(ELEMENT_GROUP))
                        {
                            CDtRibbonCustomizeGroupInfo groupInfo = new CDtRibbonCustomizeGroupInfo();
                            readBaseInfo(groupElement, groupInfo);
                            groupInfo.IsVisible = readBoolean(groupElement, ATTRIBUTE_IS_VISIBLE);
                            groupInfo.IsAddDefaultGroup = readBoolean(groupElement, ATTRIBUTE_IS_ADD_DEFAULT_GROUP);
                            groupInfo.KeyTip = readString(groupElement, ATTRIBUTE_KEY_TIP);
                            groupInfo.LauncherButtonKeyTip = readString(groupElement, ATTRIBUTE_LAUNCHER_BUTTON_KEY_TIP);

                            foreach (XmlElement controlElement in groupElement.SelectNodes(ELEMENT_CONTROL))
                            {
                                // readControlInfo recurses into nested Control elements, so the
                                // whole subtree is built before this parent link is set.
                                CDtRibbonCustomizeControlInfo controlInfo = readControlInfo(controlElement);
                                controlInfo.ParentGroup = groupInfo;
                                groupInfo.Controls.Add(controlInfo);
                            }

                            // Parent links are set at every level: control to group above, group
                            // to tab here, and tab to ribbon below.
                            groupInfo.ParentTab = tabInfo;
                            tabInfo.Groups.Add(groupInfo);
                        }

                        tabInfo.ParentRibbon = ribbonInfo;
                        ribbonInfo.Tabs.Add(tabInfo);
                    }
                }
                catch (FormatException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // The inner error's message is kept and the file path is added, so the caller
                    // can tell which file held the bad value.
                    throw new CDtRibbonCustomizeException(ex.Message, ex, i_filePath, CDtDefines.MODULE_ID, errorNumber);
                }

                return ribbonInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ribbonInfo);
            }
        }
        #endregion

        #region 保存
        /// <summary>
        /// カスタマイズ情報のタブ一覧をユーザー設定ファイルに保存します。最小化状態は現在のユーザー設定ファイル（ない場合はデフォルト設定ファイル）から引き継ぎます。
        /// </summary>
        /// <param name="i_userFilePath">ユーザー設定ファイルのパス</param>
        /// <param name="i_defaultFilePath">デフォルト設定ファイルのパス</param>
        /// <param name="i_ribbonInfo">保存するカスタマイズ情報</param>
        /// <exception cref="ArgumentNullException">カスタマイズ情報が null</exception>
        /// <exception cref="CDtRibbonCustomizeException">ファイルを読み書きできない</exception>
        public static void SaveUserCustomizeRibbonTabListXmlDocument(string i_userFilePath, string i_defaultFilePath, CDtRibbonCustomizeRibbonInfo i_ribbonInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_userFilePath={0}, i_defaultFilePath={1}, i_ribbonInfo={2}", i_userFilePath, i_defaultFilePath, i_ribbonInfo);

                // Checked inside the try so the end-of-function log is still written when this
                // throws.
                if (i_ribbonInfo == null)
                {
                    throw new ArgumentNullException("i_ribbonInfo");
                }

                // The new root takes its version from the tree, not from the file being replaced.
                XmlDocument document = createDocument(i_ribbonInfo.Version);
                // The current file must be read before saveDocument below overwrites it. If the
                // user file exists but can't be read, the save stops with that exception instead
                // of falling back to the default file.
                XmlElement sourceRoot = loadPartSource(i_userFilePath, i_defaultFilePath);
                XmlElement sourceIsMinimized = (sourceRoot != null) ? sourceRoot[ELEMENT_IS_MINIMIZED] : null;
                if (sourceIsMinimized != null)
                {
                    // ImportNode makes a deep copy owned by the new document, which AppendChild
                    // requires because the source node belongs to another document; the copy keeps
                    // its own version attribute and text.
                    document.DocumentElement.AppendChild(document.ImportNode(sourceIsMinimized, true));
                }
                else
                {
                    // Used only when neither file exists or the source file has no IsMinimized
                    // element.
                    appendIsMinimized(document, i_ribbonInfo.IsMinimized, i_ribbonInfo.Version);
                }

                // Tabs are appended after IsMinimized, so the saved file always holds the
                // minimized state first and the tab list after it.
                appendTabs(document, i_ribbonInfo);
                saveDocument(document, i_userFilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リボンの最小化状態をユーザー設定ファイルに保存します。タブ一覧は現在のユーザー設定ファイル（ない場合はデフォルト設定ファイル）から引き継ぎます。
        /// </summary>
        /// <param name="i_userFilePath">ユーザー設定ファイルのパス</param>
        /// <param name="i_defaultFilePath">デフォルト設定ファイルのパス</param>
        /// <param name="i_isMinimized">最小化状態</param>
        /// <param name="i_version">最小化状態を保存したバージョン</param>
        /// <exception cref="CDtRibbonCustomizeException">ファイルを読み書きできない</exception>
        public static void SaveIsMinimizedXmlDocument(string i_userFilePath, string i_defaultFilePath, bool i_isMinimized, string i_version)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_userFilePath={0}, i_defaultFilePath={1}, i_isMinimized={2}, i_version={3}", i_userFilePath, i_defaultFilePath, i_isMinimized, i_version);

                // Read before the user file is overwritten at the end, for the same reason as in
                // the tab-list save.
                XmlElement sourceRoot = loadPartSource(i_userFilePath, i_defaultFilePath);
                // The root keeps the source's version, so the tab-list version does not change.
                // For example, source version A with i_version B gives a root with A and an
                // IsMinimized element with B. A source without a version attribute yields an empty
                // one, and with no source file both get i_version.
                XmlDocument document = createDocument((sourceRoot != null) ? sourceRoot.GetAttribute(ATTRIBUTE_VERSION) : i_version);
                appendIsMinimized(document, i_isMinimized, i_version);
                // When neither file exists, the result has no Tab element, and
                // LoadRibbonCustomizeRibbonInfo rejects such a file with ArgumentNullException.
                if (sourceRoot != null)
                {
                    // Tab elements are copied as they are, without being parsed. The source's own
                    // IsMinimized element and any other root children are left out.
                    foreach (XmlNode tabNode in sourceRoot.SelectNodes(ELEMENT_TAB))
                    {
                        document.DocumentElement.AppendChild(document.ImportNode(tabNode, true));
                    }
                }

                saveDocument(document, i_userFilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// カスタマイズ情報（タブ一覧と最小化状態）をエクスポート用のファイルに保存します。
        /// </summary>
        /// <param name="i_filePath">保存先のファイルパス</param>
        /// <param name="i_ribbonInfo">保存するカスタマイズ情報</param>
        /// <exception cref="ArgumentNullException">カスタマイズ情報が null</exception>
        /// <exception cref="CDtRibbonCustomizeException">ファイルを書き込めない</exception>
        public static void SaveExportRibbonTabListXmlDocument(string i_filePath, CDtRibbonCustomizeRibbonInfo i_ribbonInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_filePath={0}, i_ribbonInfo={1}", i_filePath, i_ribbonInfo);

                if (i_ribbonInfo == null)
                {
                    throw new ArgumentNullException("i_ribbonInfo");
                }

                // Both parts are written from the tree alone and no existing file is read, so the
                // target's previous content is fully replaced.
                XmlDocument document = createDocument(i_ribbonInfo.Version);
                appendIsMinimized(document, i_ribbonInfo.IsMinimized, i_ribbonInfo.Version);
                appendTabs(document, i_ribbonInfo);
                saveDocument(document, i_filePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region アップグレード
        /// <summary>
        /// バージョン 4.0 で保存されたユーザー設定ファイルのタブ一覧を、4.0 以降で使えるようになった機能の位置に並べ直させます。
        /// <para>
        /// タブ一覧のバージョン（ルートの version 属性）を空にします。リボンは読み込むときにユーザー設定のバージョンが
        /// デフォルト設定ファイルと違えば、デフォルト設定ファイルの並びでタブ・グループ・コントロールを統合する
        /// （CDtRibbonViewModelHelper.ExecuteRibbonMerge）ので、次の起動でリリース版の位置に並びます。
        /// 最小化状態とユーザーが作ったタブはそのまま残ります。ファイルがない場合は何もしません。
        /// </para>
        /// </summary>
        /// <param name="i_userFilePath">ユーザー設定ファイルのパス</param>
        /// <exception cref="CDtRibbonCustomizeException">ファイルを読み書きできない</exception>
        public static void ArrangementUserData(string i_userFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_userFilePath={0}", i_userFilePath);

                // A null or empty path, or a path to a missing file, returns without writing
                // anything.
                if (string.IsNullOrEmpty(i_userFilePath) || !File.Exists(i_userFilePath))
                {
                    return;
                }

                XmlDocument document = loadDocument(i_userFilePath, USER_SETTING_ERROR);
                // The attribute stays present with an empty value, which loads back as an empty
                // Version; IsMinimized and all tabs, including user-made ones, are left unchanged.
                document.DocumentElement.SetAttribute(ATTRIBUTE_VERSION, string.Empty);
                // Overwrites the same file; a write failure is reported with error number 2.
                saveDocument(document, i_userFilePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 内部処理
        /// <summary>
        /// ファイルを XML として読み込みます。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_errorNumber">失敗時の例外に付けるエラー番号</param>
        /// <returns>読み込んだドキュメント</returns>
        private static XmlDocument loadDocument(string i_filePath, int i_errorNumber)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                // A missing file surfaces as FileNotFoundException or DirectoryNotFoundException,
                // both IOException subclasses, so it is wrapped below with the given number.
                document.Load(i_filePath);
                // A wrong root is raised as XmlException so that the same catch wraps it like a
                // parse error.
                if (document.DocumentElement == null || document.DocumentElement.Name != ELEMENT_ROOT)
                {
                    throw new XmlException("The root element is not " + ELEMENT_ROOT + ".");
                }

                return document;
            }
            catch (IOException ex)
            {
                // Each handler logs first and then wraps the error; exception types other than
                // these three pass through unchanged.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtRibbonCustomizeException(ex.Message, ex, i_filePath, CDtDefines.MODULE_ID, i_errorNumber);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtRibbonCustomizeException(ex.Message, ex, i_filePath, CDtDefines.MODULE_ID, i_errorNumber);
            }
            catch (XmlException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtRibbonCustomizeException(ex.Message, ex, i_filePath, CDtDefines.MODULE_ID, i_errorNumber);
            }
        }

        /// <summary>
        /// 片方の部分だけを保存するときに、もう片方を引き継ぐファイルのルート要素を読み込みます。
        /// ユーザー設定ファイルがあればユーザー設定ファイル、なければデフォルト設定ファイル、どちらもなければ null です。
        /// </summary>
        /// <param name="i_userFilePath">ユーザー設定ファイルのパス</param>
        /// <param name="i_defaultFilePath">デフォルト設定ファイルのパス</param>
        /// <returns>ルート要素</returns>
        private static XmlElement loadPartSource(string i_userFilePath, string i_defaultFilePath)
        {
            // The user file wins whenever it exists, even if it then fails to load; the default
            // file is tried only when the user file is absent.
            if (File.Exists(i_userFilePath))
            {
                return loadDocument(i_userFilePath, USER_SETTING_ERROR).DocumentElement;
            }

            if (File.Exists(i_defaultFilePath))
            {
                return loadDocument(i_defaultFilePath, DEFAULT_SETTING_ERROR).DocumentElement;
            }

            // Null tells the callers to build the missing part from their own arguments.
            return null;
        }

        /// <summary>
        /// ルート要素だけのドキュメントを作成します。
        /// </summary>
        /// <param name="i_version">タブ一覧のバージョン</param>
        /// <returns>ドキュメント</returns>
        private static XmlDocument createDocument(string i_version)
        {
            XmlDocument document = new XmlDocument();
            // The declaration must precede the root element, so it is appended first.
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = document.CreateElement(ELEMENT_ROOT);
            // A null version writes no attribute, which the loader reads back as an empty string
            // rather than null.
            if (i_version != null)
            {
                root.SetAttribute(ATTRIBUTE_VERSION, i_version);
            }

            document.AppendChild(root);
            return document;
        }

        /// <summary>
        /// 最小化状態の要素を追加します。
        /// </summary>
        /// <param name="io_document">追加先のドキュメント</param>
        /// <param name="i_isMinimized">最小化状態</param>
        /// <param name="i_version">最小化状態を保存したバージョン</param>
        private static void appendIsMinimized(XmlDocument io_document, bool i_isMinimized, string i_version)
        {
            XmlElement element = io_document.CreateElement(ELEMENT_IS_MINIMIZED);
            // The element carries its own version, separate from the root's, so the minimized
            // state can record a different one than the tab list.
            if (i_version != null)
            {
                element.SetAttribute(ATTRIBUTE_VERSION, i_version);
            }

            // XmlConvert writes lowercase "true" or "false", which the loader's
            // XmlConvert.ToBoolean reads back.
            element.InnerText = XmlConvert.ToString(i_isMinimized);
            io_document.DocumentElement.AppendChild(element);
        }

        /// <summary>
        /// カスタマイズ情報のタブ・グループ・コントロールの要素を追加します。
        /// </summary>
        /// <param name="io_document">追加先のドキュメント</param>
        /// <param name="i_ribbonInfo">カスタマイズ情報</param>
        private static void appendTabs(XmlDocument io_document, CDtRibbonCustomizeRibbonInfo i_ribbonInfo)
        {
            // Tabs, groups and controls are written in collection order, and the loader reads them
            // back in the same order.
            foreach (CDtRibbonCustomizeTabInfo tabInfo in i_ribbonInfo.Tabs)
            {
                XmlElement tabElement = io_document.CreateElement(ELEMENT_TAB);
                writeBaseInfo(tabElement, tabInfo);
                // isVisible is always written; if it were missing, readBoolean would load the tab
                // as hidden.
                tabElement.SetAttribute(ATTRIBUTE_IS_VISIBLE, XmlConvert.ToString(tabInfo.IsVisible));
                writeString(tabElement, ATTRIBUTE_KEY_TIP, tabInfo.KeyTip);

                foreach (CDtRibbonCustomizeGroupInfo groupInfo in tabInfo.Groups)
                {
                    XmlElement groupElement = io_document.CreateElement(ELEMENT_GROUP);
                    writeBaseInfo(groupElement, groupInfo);
                    groupElement.SetAttribute(ATTRIBUTE_IS_VISIBLE, XmlConvert.ToString(groupInfo.IsVisible));
                    groupElement.SetAttribute(ATTRIBUTE_IS_ADD_DEFAULT_GROUP, XmlConvert.ToString(groupInfo.IsAddDefaultGroup));
                    writeString(groupElement, ATTRIBUTE_KEY_TIP, groupInfo.KeyTip);
                    writeString(groupElement, ATTRIBUTE_LAUNCHER_BUTTON_KEY_TIP, groupInfo.LauncherButtonKeyTip);

                    foreach (CDtRibbonCustomizeControlInfo controlInfo in groupInfo.Controls)
                    {
                        // createControlElement recurses for sub controls, mirroring
                        // readControlInfo.
                        groupElement.AppendChild(createControlElement(io_document, controlInfo));
                    }

                    tabElement.AppendChild(groupElement);
                }

                io_document.DocumentElement.AppendChild(tabElement);
            }
        }

        /// <summary>
        /// コントロール（サブコントロールを含む）の要素を作成します。
        /// </summary>
        /// <param name="io_document">ドキュメント</param>
        /// <param name="i_controlInfo">コントロールのカスタマイズ情報</param>
        /// <returns>コントロールの要素</returns>
        private static XmlElement createControlElement(XmlDocument io_document, CDtRibbonCustomizeControlInfo i_controlInfo)
        {
            XmlElement controlElement = io_document.CreateElement(ELEMENT_CONTROL);
            writeBaseInfo(controlElement, i_controlInfo);
            controlElement.SetAttribute(ATTRIBUTE_IS_DYNAMIC, XmlConvert.ToString(i_controlInfo.IsDynamic));
            writeString(controlElement, ATTRIBUTE_KEY_TIP, i_controlInfo.KeyTip);

            // Sub controls are nested as child Control elements, which is exactly where
            // readControlInfo looks for them.
            foreach (CDtRibbonCustomizeControlInfo subControlInfo in i_controlInfo.SubControls)
            {
                controlElement.AppendChild(createControlElement(io_document, subControlInfo));
            }

            return controlElement;
        }

        /// <summary>
        /// コントロール（サブコントロールを含む）の要素からカスタマイズ情報を作成します。
        /// </summary>
        /// <param name="i_controlElement">コントロールの要素</param>
        /// <returns>コントロールのカスタマイズ情報</returns>
        private static CDtRibbonCustomizeControlInfo readControlInfo(XmlElement i_controlElement)
        {
            CDtRibbonCustomizeControlInfo controlInfo = new CDtRibbonCustomizeControlInfo();
            readBaseInfo(i_controlElement, controlInfo);
            controlInfo.IsDynamic = readBoolean(i_controlElement, ATTRIBUTE_IS_DYNAMIC);
            controlInfo.KeyTip = readString(i_controlElement, ATTRIBUTE_KEY_TIP);

            // SelectNodes with a plain name returns only direct Control children; deeper levels
            // are reached through the recursive call.
            foreach (XmlElement subControlElement in i_controlElement.SelectNodes(ELEMENT_CONTROL))
            {
                CDtRibbonCustomizeControlInfo subControlInfo = readControlInfo(subControlElement);
                // Sub controls link to their parent control, not to the group; only top-level
                // controls get ParentGroup, in the load method.
                subControlInfo.ParentControl = controlInfo;
                controlInfo.SubControls.Add(subControlInfo);
            }

            return controlInfo;
        }

        /// <summary>
        /// タブ・グループ・コントロール共通の値を属性に書き込みます。
        /// </summary>
        /// <param name="io_element">書き込み先の要素</param>
        /// <param name="i_info">カスタマイズ情報</param>
        private static void writeBaseInfo(XmlElement io_element, CDtRibbonCustomizeBaseInfo i_info)
        {
            // String values are skipped when null, but the four flags are always written, so every
            // saved element carries them.
            writeString(io_element, ATTRIBUTE_ID, i_info.ID);
            writeString(io_element, ATTRIBUTE_MODE, i_info.Mode);
            writeString(io_element, ATTRIBUTE_LABEL, i_info.Label);
            writeString(io_element, ATTRIBUTE_LABEL_RESOURCE_KEY, i_info.LabelResourceKey);
            io_element.SetAttribute(ATTRIBUTE_IS_LABEL_CUSTOMIZE, XmlConvert.ToString(i_info.IsLabelCustomize));
            io_element.SetAttribute(ATTRIBUTE_IS_CUSTOMIZE, XmlConvert.ToString(i_info.IsCustomize));
            io_element.SetAttribute(ATTRIBUTE_IS_CONTEXTUAL, XmlConvert.ToString(i_info.IsContextual));
            io_element.SetAttribute(ATTRIBUTE_IS_MODAL, XmlConvert.ToString(i_info.IsModal));
        }

        /// <summary>
        /// タブ・グループ・コントロール共通の値を属性から読み込みます。
        /// </summary>
        /// <param name="i_element">読み込む要素</param>
        /// <param name="io_info">設定先のカスタマイズ情報</param>
        private static void readBaseInfo(XmlElement i_element, CDtRibbonCustomizeBaseInfo io_info)
        {
            // Mirrors writeBaseInfo attribute for attribute; a missing string reads as null and a
            // missing flag reads as false.
            io_info.ID = readString(i_element, ATTRIBUTE_ID);
            io_info.Mode = readString(i_element, ATTRIBUTE_MODE);
            io_info.Label = readString(i_element, ATTRIBUTE_LABEL);
            io_info.LabelResourceKey = readString(i_element, ATTRIBUTE_LABEL_RESOURCE_KEY);
            io_info.IsLabelCustomize = readBoolean(i_element, ATTRIBUTE_IS_LABEL_CUSTOMIZE);
            io_info.IsCustomize = readBoolean(i_element, ATTRIBUTE_IS_CUSTOMIZE);
            io_info.IsContextual = readBoolean(i_element, ATTRIBUTE_IS_CONTEXTUAL);
            io_info.IsModal = readBoolean(i_element, ATTRIBUTE_IS_MODAL);
        }

        /// <summary>
        /// 文字列の属性を書き込みます（null の場合は書き込みません）。
        /// </summary>
        /// <param name="io_element">書き込み先の要素</param>
        /// <param name="i_name">属性名</param>
        /// <param name="i_value">値</param>
        private static void writeString(XmlElement io_element, string i_name, string i_value)
        {
            // An empty string still writes an empty attribute, so null and empty stay distinct
            // through a save and load.
            if (i_value != null)
            {
                io_element.SetAttribute(i_name, i_value);
            }
        }

        /// <summary>
        /// 文字列の属性を読み込みます（属性がない場合は null）。
        /// </summary>
        /// <param name="i_element">読み込む要素</param>
        /// <param name="i_name">属性名</param>
        /// <returns>値</returns>
        private static string readString(XmlElement i_element, string i_name)
        {
            // GetAttributeNode is used instead of GetAttribute because only it tells a missing
            // attribute apart from an empty one.
            XmlAttribute attribute = i_element.GetAttributeNode(i_name);
            return (attribute != null) ? attribute.Value : null;
        }

        /// <summary>
        /// 真偽値の属性を読み込みます（属性がない場合は false）。
        /// </summary>
        /// <param name="i_element">読み込む要素</param>
        /// <param name="i_name">属性名</param>
        /// <returns>値</returns>
        /// <exception cref="FormatException">値が真偽値でない</exception>
        private static bool readBoolean(XmlElement i_element, string i_name)
        {
            string value = readString(i_element, i_name);
            // A present but non-boolean value such as "yes" throws FormatException, which the load
            // method's inner catch wraps.
            return value != null && XmlConvert.ToBoolean(value);
        }

        /// <summary>
        /// ドキュメントをファイルに保存します（フォルダがなければ作成します）。
        /// </summary>
        /// <param name="i_document">ドキュメント</param>
        /// <param name="i_filePath">保存先のファイルパス</param>
        private static void saveDocument(XmlDocument i_document, string i_filePath)
        {
            try
            {
                // GetDirectoryName returns an empty string for a bare file name and null for a
                // root path; in both cases no folder is created.
                string directory = Path.GetDirectoryName(i_filePath);
                if (!string.IsNullOrEmpty(directory))
                {
                    // CreateDirectory creates all missing parent folders and does nothing if the
                    // folder already exists.
                    Directory.CreateDirectory(directory);
                }

                // Save replaces any existing file at the path.
                i_document.Save(i_filePath);
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Write failures always carry USER_SETTING_ERROR, including when the target is an
                // export file.
                throw new CDtRibbonCustomizeException(ex.Message, ex, i_filePath, CDtDefines.MODULE_ID, USER_SETTING_ERROR);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtRibbonCustomizeException(ex.Message, ex, i_filePath, CDtDefines.MODULE_ID, USER_SETTING_ERROR);
            }
        }
        #endregion
    }
}
