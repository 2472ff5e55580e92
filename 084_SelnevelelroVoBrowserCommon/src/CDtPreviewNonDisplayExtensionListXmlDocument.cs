/*
 * Decides per file whether a preview should be shown by checking its extension against two lists
 * of suppressed extensions, a default list and a user list, plus a flag that turns the user list
 * on. setInitialNodeData reads a PreviewNonDisplayExtenisons document and appends normalised,
 * deduplicated extensions to whichever list it is given. The use flag is taken only from the first
 * document whose flag is read and kept through later loads. IsPreview checks the default list
 * first and consults the user list only when the flag is set. Saving writes the flag and the user
 * list, but not the default list, back in the same structure, and the static path properties build
 * their file locations on first access and cache them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.Common {
    /// <summary>
    /// プレビュー非表示拡張子リスト XMLドキュメント クラスです。
    /// </summary>
    public class CDtPreviewNonDisplayExtensionListXmlDocument {

        #region フィールドに関して

        /// <summary>
        /// プレビュー非表示拡張子リスト 使用フラグ
        /// </summary>
        private bool m_usePreviewNonDisplayExtensionListFlag;

        /// <summary>
        /// プレビュー非表示拡張子フラグ 取得済みフラグ
        /// </summary>
        private bool m_getUseFlag;

        /// <summary>
        /// プレビュー非表示拡張子リスト
        /// </summary>
        private List<string> m_previewNonDisplayDefaultExtensionList;

        /// <summary>
        /// ユーザー追加プレビュー非表示拡張子リスト
        /// </summary>
        private List<string> m_previewNonDisplayUserExtensionList;

        #endregion

        #region XML データ カテゴリ

        /// <summary>
        /// XML データ カテゴリ
        /// </summary>
        /// <remarks>
        /// <para CatID="XML_DATA_STRUCTURE" />
        /// </remarks>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_PREVIEWNONDSIPLAYEXT = "PreviewNonDisplayExtenisons";

        /// <summary>
        /// XML データ カテゴリ
        /// </summary>
        /// <remarks>
        /// <para CatID="XML_DATA_STRUCTURE" />
        /// </remarks>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_USEPREVIEWNONDISPLAYEXT = "UsePreviewNonDisplayExtensions";

        /// <summary>
        /// XML データ カテゴリ
        /// </summary>
        /// <remarks>
        /// <para CatID="XML_DATA_STRUCTURE" />
        /// </remarks>
        private const string PREVIEW_NON_DISPLAY_XMLATTRIBUTE_VALUE = "value";

        /// <summary>
        /// XML データ カテゴリ
        /// </summary>
        /// <remarks>
        /// <para CatID="XML_DATA_STRUCTURE" />
        /// </remarks>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_ITEMLIST = "ItemList";

        /// <summary>
        /// XML データ カテゴリ
        /// </summary>
        /// <remarks>
        /// <para CatID="XML_DATA_STRUCTURE" />
        /// </remarks>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_ITEM = "Item";

        /// <summary>
        /// XML データ カテゴリ
        /// </summary>
        /// <remarks>
        /// <para CatID="XML_DATA_STRUCTURE" />
        /// </remarks>
        private const string PREVIEW_NON_DISPLAY_XMLATTRIBUTE_EXTENSION = "extension";

        #endregion


        #region プレビュー非表示拡張子リスト XML データ ファイルパス 関連

        /// <summary>
        /// プレビュー非表示拡張子リスト default XML データ ファイルパス
        /// </summary>
        private static string s_defaultPreviewNonDisplayXmlPath = null;

        /// <summary>
        /// プレビュー非表示拡張子リスト user XML データ ファイルパス
        /// </summary>
        private static string s_previewNonDisplayXmlPath = null;

        #endregion

        #region コンストラクタ 関連

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public CDtPreviewNonDisplayExtensionListXmlDocument() {

            // プレビュー非表示拡張子リスト 使用フラグ
            m_usePreviewNonDisplayExtensionListFlag = false;

            // プレビュー非表示拡張子フラグ 取得済みフラグ
            m_getUseFlag = false;

            // Both lists start empty, so IsPreview and the loaders can be used before any list is
            // set. With empty lists every file counts as previewable.
            m_previewNonDisplayDefaultExtensionList = new List<string>();
            m_previewNonDisplayUserExtensionList = new List<string>();

        }

        #endregion


        #region プレビュー非表示拡張子リスト XML データ ファイルパス 取得 プロパティ

        /// <summary>
        /// デフォルトのプレビュー非表示拡張子リスト XMLファイルパスの取得を行います。
        /// </summary>
        /// <returns>デフォルトのプレビュー非表示拡張子リスト XMLファイルパス</returns>
        public static string DefaultPreviewNonDisplayXmlPath {
            // The path is built from the neutral data folder on first read and cached in a static
            // field that all instances share.
            get {

                // default ファイルパスを取得していない場合
                if (s_defaultPreviewNonDisplayXmlPath == null) {

                    // default ファイルパスを取得
                    s_defaultPreviewNonDisplayXmlPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH
                                                      + "DefaultPreviewNonDisplayExtensionList.xml";

                }

                // default ファイルパスを返す
                return s_defaultPreviewNonDisplayXmlPath;

            }
        }

        /// <summary>
        /// プレビュー非表示拡張子リスト XMLファイルパスの取得を行います。
        /// </summary>
        /// <returns>プレビュー非表示拡張子リスト XMLファイルパス</returns>
        public static string PreviewNonDisplayXmlPath {
            // The path is joined by plain string concatenation, so any separator has to come from
            // the two constants. The result is cached statically like the default path.
            get {

                // ファイルパスを取得していない場合
                if (s_previewNonDisplayXmlPath == null) {

                    // ファイルパスを取得
                    s_previewNonDisplayXmlPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                                                  + CDtBrowserDataFileConstants.USER_SETTINGS_PREVIEW_NON_DISPLAY_EXTLIST_XML_FILE_PATH;

                }

                // ファイルパスを返す
                return s_previewNonDisplayXmlPath;

            }
        }

        #endregion

        #region プレビュー非表示拡張子リスト 関連プロパティ 公開メソッド


        /// <summary>
        /// プレビュー非表示拡張子リストの取得を行います。
        /// </summary>
        /// <returns>プレビュー非表示拡張子リスト</returns>
        /// <note>default値のみ</note>
        public IList<string> PreviewNonDisplayDefaultExtList {
            get {
                // This returns the live list rather than a copy, so changes the caller makes
                // affect IsPreview immediately.
                return this.m_previewNonDisplayDefaultExtensionList;
            }
        }

        /// <summary>
        /// プレビュー非表示拡張子リストの取得を行います。
        /// </summary>
        /// <returns>プレビュー非表示拡張子リスト</returns>
        /// <note>user値のみ</note>
        public IList<string> PreviewNonDisplayUserExtList {
            // This returns the live user list, which is exactly what
            // SavePreviewNonDisplayUserExtensionListXmlDocument writes out.
            get {
                return this.m_previewNonDisplayUserExtensionList;
            }
        }

        /// <summary>
        /// プレビュー非表示拡張子リスト 使用フラグのプロパティプロシージャー
        /// </summary>
        /// <returns>プレビュー非表示拡張子リスト 使用フラグ</returns>
        public bool UsePreviewNonDisplayExt {
            // Decides whether IsPreview consults the user list and is also the value that gets
            // saved.
            get {
                return m_usePreviewNonDisplayExtensionListFlag;
            }
            // A value set before the first load is replaced by that load, because m_getUseFlag is
            // still false; a value set after a load stays.
            set {
                m_usePreviewNonDisplayExtensionListFlag = value;
            }
        }


        /// <summary>
        /// プレビュー非表示拡張子リストのセットを行います。
        /// </summary>
        /// <param name="i_previewNonDisplayDefaultExtensionList">プレビュー非表示拡張子リスト</param>
        public void SetPreviewNonDisplayDefaultExtList(IList<string> i_previewNonDisplayDefaultExtensionList) {
            // The caller's list object is kept, not copied, when it is a List<string>. Any other
            // IList implementation makes the as-cast yield null.
            this.m_previewNonDisplayDefaultExtensionList = i_previewNonDisplayDefaultExtensionList as List<string>;
        }

        /// <summary>
        /// プレビュー非表示拡張子リストのセットを行います。
        /// </summary>
        /// <param name="i_previewNonDisplayUserExtensionList">プレビュー非表示拡張子リスト</param>
        public void SetPreviewNonDisplayUserExtList(IList<string> i_previewNonDisplayUserExtensionList) {
            // Follows the same rule as the default list: the caller's List<string> is shared, and
            // any other IList type yields null.
            this.m_previewNonDisplayUserExtensionList = i_previewNonDisplayUserExtensionList as List<string>;
        }



        #endregion

        #region 初期設定用

        /// <summary>
        /// プレビュー非表示拡張子リスト に プレビュー非表示拡張子リストをセットします。
        /// </summary>
        /// <param name="i_path">default固定 XMLドキュメント ファイルパス</param>
        public void SetInitialDefaultNodeData(string i_path) {
            // This overload shows a message when the load fails.
            this.SetInitialDefaultNodeData(i_path, true);
        }

        /// <summary>
        /// プレビュー非表示拡張子リスト に プレビュー非表示拡張子リストをセットします。
        /// </summary>
        /// <param name="i_path">default固定 XMLドキュメント ファイルパス</param>
        /// <param name="i_isShowMessage">読込みエラー時にメッセージを表示するか否か</param>
        public void SetInitialDefaultNodeData(string i_path, bool i_isShowMessage) {
            // Entries are appended to the current default list rather than replacing it, so
            // loading twice merges the two files without duplicates.
            setInitialNodeData(i_path, m_previewNonDisplayDefaultExtensionList, i_isShowMessage);
        }

        /// <summary>
        /// プレビュー非表示拡張子リスト に プレビュー非表示拡張子リストをセットします。
        /// </summary>
        /// <param name="i_path">user固定 XMLドキュメント ファイルパス</param>
        public void SetInitialUserNodeData(string i_path) {
            // This overload shows a message when the load fails.
            this.SetInitialUserNodeData(i_path, true);
        }

        /// <summary>
        /// プレビュー非表示拡張子リスト に プレビュー非表示拡張子リストをセットします。
        /// </summary>
        /// <param name="i_path">user固定 XMLドキュメント ファイルパス</param>
        /// <param name="i_isShowMessage">読込みエラー時にメッセージを表示するか否か</param>
        public void SetInitialUserNodeData(string i_path, bool i_isShowMessage) {
            // Entries are appended to the current user list in the same merging way as for the
            // default list.
            setInitialNodeData(i_path, m_previewNonDisplayUserExtensionList, i_isShowMessage);
        }

        #endregion


        /// <summary>
        /// ファイルがプレビュー対象か否かを判定する
        /// </summary>
        /// <param name="i_path">判定対象のファイルパス</param>
        /// <returns>true=プレビュー対象 false=プレビュー対象外</returns>
        public bool IsPreview(string i_path) {
            // Defaults to true, so a file without an extension, or one whose path makes
            // GetExtension throw ArgumentException, is treated as previewable.
            bool targetFile = true;
            try {
                // GetExtension keeps the leading dot, so "C:\docs\Report.PDF" gives ".PDF".
                string ext = Path.GetExtension(i_path);
                if (!string.IsNullOrEmpty(ext)) {
                    // Trimming and invariant lower-casing turn ".PDF" into ".pdf", the same form
                    // the loader stores, so the lookups below match regardless of case.
                    ext = ext.Trim().ToLower(CultureInfo.InvariantCulture);

                    //非表示拡張子リストに該当拡張子があるか判定
                    targetFile = !m_previewNonDisplayDefaultExtensionList.Contains(ext);
                    // The user list is consulted only when the default list did not already
                    // exclude the file and the flag is on. For example, ".pdf" present only in the
                    // user list returns true while the flag is off and false once it is on.
                    if (targetFile && m_usePreviewNonDisplayExtensionListFlag) {
                        //非表示拡張子リストに該当拡張子がない場合&&ユーザーリスト使用がONの場合
                        //ユーザーリストを見に行く
                        targetFile = !m_previewNonDisplayUserExtensionList.Contains(ext);
                    }
                }
            }
            catch (System.ArgumentException ae) {
                CDtDefines.Logger.LogErrorException(ae);
            }
            return targetFile;
        }

        /// <summary>
        /// プレビュー非表示拡張子リスト ユーザー リスト情報を XMLドキュメント に保存します。
        /// </summary>
        /// <param name="i_xmlFilePath">XMLドキュメント ファイルパス</param>
        public void SavePreviewNonDisplayUserExtensionListXmlDocument(string i_xmlFilePath) {

            // There is no catch here, so load and save errors reach the caller unwrapped, while
            // the end of the call is still logged.
            try {

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SavePreviewNonDisplayUserExtensionListXmlDocument"), null, null);

                // A fresh document is built, so the target file is fully replaced, and the default
                // list is never written to it.
                XmlDocument previewNonDisplayExtensionListXmlDoc = new XmlDocument();

                // PreviewNonDisplayExtenisons 作成
                XmlNode previewNonDisplayExtenisons = previewNonDisplayExtensionListXmlDoc.CreateElement(PREVIEW_NON_DISPLAY_XMLNODE_PREVIEWNONDSIPLAYEXT);
                previewNonDisplayExtensionListXmlDoc.AppendChild(previewNonDisplayExtenisons);

                #region UsePreviewNonDisplayExtensions を作成し追加する

                XmlNode usePreviewNonDisplayExtenisons = previewNonDisplayExtensionListXmlDoc.CreateNode(XmlNodeType.Element, PREVIEW_NON_DISPLAY_XMLNODE_USEPREVIEWNONDISPLAYEXT, null);
                XmlAttribute usePreviewNonDisplayExtenisonsValue = previewNonDisplayExtensionListXmlDoc.CreateAttribute(PREVIEW_NON_DISPLAY_XMLATTRIBUTE_VALUE);
                // bool.ToString gives "True" or "False", which is lowered to "true" or "false".
                // bool.Parse on load accepts either case.
                usePreviewNonDisplayExtenisonsValue.Value = m_usePreviewNonDisplayExtensionListFlag.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                usePreviewNonDisplayExtenisons.Attributes.Append(usePreviewNonDisplayExtenisonsValue);
                previewNonDisplayExtenisons.AppendChild(usePreviewNonDisplayExtenisons);

                #endregion

                #region Item リストを作成し追加する

                // Exactly one ItemList is always written, even when the user list is empty, which
                // keeps the saved file acceptable to setInitialNodeData.
                XmlNode items = previewNonDisplayExtensionListXmlDoc.CreateNode(XmlNodeType.Element, PREVIEW_NON_DISPLAY_XMLNODE_ITEMLIST, null);

                // Entries are written as they stand in the list, with no normalisation, validation
                // or duplicate removal; those happen only on load.
                foreach (string extension in m_previewNonDisplayUserExtensionList) {

                    XmlNode item = previewNonDisplayExtensionListXmlDoc.CreateNode(XmlNodeType.Element, PREVIEW_NON_DISPLAY_XMLNODE_ITEM, null);

                    XmlAttribute extensionAttribute = previewNonDisplayExtensionListXmlDoc.CreateAttribute(PREVIEW_NON_DISPLAY_XMLATTRIBUTE_EXTENSION);
                    extensionAttribute.Value = extension;
                    item.Attributes.Append(extensionAttribute);

                    items.AppendChild(item);

                }
                //保存
                previewNonDisplayExtenisons.AppendChild(items);

                #endregion

                #region 保存した内容をXMLファイルとして保存する

                CDtXmlFileAccess sdk = new CDtXmlFileAccess();
                sdk.SaveXmlFile(previewNonDisplayExtensionListXmlDoc, i_xmlFilePath);

                #endregion

            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SavePreviewNonDisplayUserExtensionListXmlDocument"), null, null);
            }

        }

        /// <summary>
        /// プレビュー非表示拡張子リスト に XMLドキュメントの拡張子データをセットします。
        /// </summary>
        /// <param name="i_path">XMLドキュメント ファイルパス</param>
        /// <param name="i_extensionList">追加先の拡張子リスト</param>
        /// <param name="i_isShowMessage">読込みエラー時にメッセージを表示するか否か</param>
        private void setInitialNodeData(string i_path, List<string> i_extensionList, bool i_isShowMessage) {
            // Failures are logged and rethrown as CDtBrowserXmlLoadException. Entries already
            // appended before the failure, and a flag already read, stay in place.
            try {

                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("setInitialNodeData"), null, null);

                XmlDocument xmlDocument = new XmlDocument();

                CDtXmlFileAccess sdk = new CDtXmlFileAccess();

                // i_isShowMessage only selects the loader variant; the validation below is the
                // same either way.
                if (i_isShowMessage) {
                    sdk.LoadXmlFile(ref xmlDocument, i_path);
                }
                else {
                    sdk.LoadXmlFileWithoutMessageShowing(ref xmlDocument, i_path);
                }

                XmlNode previewNonDisplayExtensionListNode = xmlDocument.DocumentElement;

                // The root element must be named exactly as the constant, including its spelling;
                // otherwise a FormatException is raised and wrapped.
                if (previewNonDisplayExtensionListNode == null || !previewNonDisplayExtensionListNode.Name.Equals(PREVIEW_NON_DISPLAY_XMLNODE_PREVIEWNONDSIPLAYEXT)) {
                    throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "PreviewNonDisplayExtenisons Node don't exist."));
                }

                // UsePreviewNonDisplayExtensions
                var usePreviewNonDisplayExtenisonsNodeList = previewNonDisplayExtensionListNode.SelectNodes(PREVIEW_NON_DISPLAY_XMLNODE_USEPREVIEWNONDISPLAYEXT);
                // Exactly one UsePreviewNonDisplayExtensions element is required in every file,
                // even when its value will be ignored.
                if (usePreviewNonDisplayExtenisonsNodeList.Count != 1) {
                    throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "UsePreviewNonDisplayExtensions Node Count isn't 1."));
                }

                // Only the first document whose flag gets read sets it. When the default file and
                // then the user file are loaded, the default file's value wins. A missing value
                // attribute, or text other than true or false, throws and is wrapped by the catch.
                if (!m_getUseFlag) {
                    XmlNode usePreviewNonDisplayExtenisons = usePreviewNonDisplayExtenisonsNodeList[0].Attributes.GetNamedItem(PREVIEW_NON_DISPLAY_XMLATTRIBUTE_VALUE);

                    m_usePreviewNonDisplayExtensionListFlag = bool.Parse(usePreviewNonDisplayExtenisons.Value);

                    m_getUseFlag = true;
                }

                // Item リスト
                XmlNodeList itemsNodeList = previewNonDisplayExtensionListNode.SelectNodes(PREVIEW_NON_DISPLAY_XMLNODE_ITEMLIST);
                // Exactly one ItemList is required; with none, or with two, the load fails.
                if (itemsNodeList.Count != 1) {
                    throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "ItemList Node Count isn't 1."));
                }

                // Only Item children of that ItemList are read, and any other child elements are
                // skipped.
                foreach (XmlNode item in itemsNodeList[0].SelectNodes(PREVIEW_NON_DISPLAY_XMLNODE_ITEM)) {

                    XmlNode extenisonAttribute = item.Attributes.GetNamedItem(PREVIEW_NON_DISPLAY_XMLATTRIBUTE_EXTENSION);

                    // A single Item without an extension attribute aborts the rest of the load,
                    // although items appended earlier remain.
                    if (extenisonAttribute == null) {
                        throw new System.FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "extension Attribute don't exist."));
                    }

                    string extension = extenisonAttribute.Value;

                    // Empty values are skipped silently rather than treated as errors.
                    if (!string.IsNullOrEmpty(extension)) {
                        // For example, " .TXT " becomes ".txt", the same form IsPreview produces
                        // from a file path.
                        extension = extension.Trim().ToLower(CultureInfo.InvariantCulture);

                        //標準リスト および　ユーザーリストに含まれていないものを追加する
                        if (!string.IsNullOrEmpty(extension) && !i_extensionList.Contains(extension)
                            && Regex.Match(extension, "^[.][0-9a-zA-Z]+$").Success) {
                            // An entry is added only when it is not already in the target list and
                            // matches a dot followed by ASCII letters or digits. ".txt" and ".mp4"
                            // pass, while "txt", ".tar.gz" and ".c#" are dropped silently. The
                            // other list is not checked, so one extension can appear in both
                            // lists.
                            i_extensionList.Add(extension);
                        }
                    }

                }

            }
            catch (System.Exception ex) {
                // The original exception is logged before wrapping, so its details appear in the
                // log even if the caller discards the wrapper.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", ex);
            }
            finally {
                // Runs on both success and failure, pairing each start entry in the log with an
                // end entry.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("setInitialNodeData"), null, null);
            }
        }

    }
}
