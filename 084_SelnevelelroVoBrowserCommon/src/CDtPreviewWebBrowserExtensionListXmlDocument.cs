/*
 * Loads two lists of file extensions from an XML file and answers whether a file path's extension
 * is in either list. SetInitialNodeData checks that the root element is
 * WebBrowserPreviewExtensionList. It then fills the browser-preview list from the
 * WebBrowserPreview section and the process-preview list from the WebBrowserProcessPreview
 * section, both through setExtensionList. IsWebBrowser and IsWebBrowserProcess lower-case a path's
 * extension and look it up in the matching list, so both return false for every path until a load
 * has added entries. Any failure during loading is logged and rethrown as
 * CDtBrowserXmlLoadException.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// web閲覧ファイル拡張子リストの管理クラス。
    /// </summary>
    /// <remarks>
    /// web閲覧ファイル拡張子リストの管理を行います
    /// </remarks>
    public class CDtPreviewWebBrowserExtensionListXmlDocument
    {     
        /// <summary>
        /// ブラウザプレビュー拡張子リスト
        /// </summary>
        private List<string> m_previewWebBrowserExtensionList = null;

        /// <summary>
        /// プロセスブラウザプレビュー拡張子リスト
        /// </summary>
        private List<string> m_previewWebBrowserProcessExtensionList = null;
        #region 定数
        /// <summary>
        /// WebBrowser対象拡張子Node
        /// </summary>
        private const string WEB_BROWSER_PREVIEW_EXTENSION_LIST_XMLNODE
            = "WebBrowserPreviewExtensionList";
        /// <summary>
        /// WebBrowserプレビュー
        /// </summary>
        private const string WEB_BROWSER_PREVIEW
            = "WebBrowserPreview";
        /// <summary>
        /// WebBrowserプロセスプレビュー
        /// </summary>
        private const string WEB_BROWSER_PROCESS_PREVIEW
            = "WebBrowserProcessPreview";
        /// <summary>
        /// PreviewWebBrowserの拡張子DataItem
        /// </summary>
        private const string PREVIEW_WEB_BROWSER_XMLNODE_ITEM
            = "Item";
        /// <summary>
        /// PreviewWebBrowserの拡張子のAttribute
        /// </summary>
        private const string PREVIEW_WEB_BROWSER_XMLATTRIBUTE_EXTENSION
            = "extension";
        #endregion

        #region 初期化
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPreviewWebBrowserExtensionListXmlDocument()
        {
            // Both lists start empty rather than null, so the Is methods can be called before
            // SetInitialNodeData and simply answer false.
            this.m_previewWebBrowserExtensionList = new List<string>();
            this.m_previewWebBrowserProcessExtensionList = new List<string>();
        }
        /// <summary>
        /// XML格納Nodeからweb閲覧ファイル拡張子リストの情報を読み込み、格納します。
        /// </summary>
        public void SetInitialNodeData(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), null, null);

                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                XmlDocument xmlDoc = new XmlDocument();
                xmlAccess.LoadXmlFile(ref xmlDoc, i_path);
                XmlNode rootNode = xmlDoc.DocumentElement;

                // The root must exist and its name must equal WebBrowserPreviewExtensionList
                // exactly, since string.Equals here is case-sensitive; otherwise the
                // FormatException is wrapped by the catch below.
                if (rootNode == null || !rootNode.Name.Equals(WEB_BROWSER_PREVIEW_EXTENSION_LIST_XMLNODE))
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                            "指定されたXMLファイルの内容が不正です。詳細：{0}",
                            WEB_BROWSER_PREVIEW_EXTENSION_LIST_XMLNODE + " data don't exist."));
                }


                // The lists are appended to and never cleared, so a second call adds to what is
                // already loaded. If the second section fails, extensions already taken from the
                // first section stay in its list.
                setExtensionList(rootNode, WEB_BROWSER_PREVIEW, m_previewWebBrowserExtensionList);
                setExtensionList(rootNode, WEB_BROWSER_PROCESS_PREVIEW, m_previewWebBrowserProcessExtensionList);
            }
            catch (Exception ex)
            {
                // Every exception, including the FormatExceptions thrown in this method and in
                // setExtensionList, is logged and then wrapped. Callers therefore see only
                // CDtBrowserXmlLoadException, with the cause as its inner exception.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), null, null);
            }
        }

        /// <summary>
        /// 拡張子リストをXMLから設定する処理を行います
        /// </summary>
        /// <param name="i_rootNode">XMLのrootNode</param>
        /// <param name="i_xpath">xpath</param>
        /// <param name="io_extensionList">拡張子リスト</param>
        private static void setExtensionList(XmlNode i_rootNode, string i_xpath, List<string> io_extensionList)
        {
            // The section name is used as a relative XPath, so only direct children of the root
            // with that name count. Zero matches or two or more matches both abort the load.
            XmlNodeList prevWebBrowserNodeList = i_rootNode.SelectNodes(i_xpath);
            if (prevWebBrowserNodeList.Count != 1)
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}",
                        i_xpath + " count is not equal to 1."));
            }
            XmlNode prevWebBrowserListXmlNode = prevWebBrowserNodeList[0];
            if (prevWebBrowserListXmlNode.ChildNodes == null)
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}",
                        "ChildNodes of " + i_xpath + " don't exist. "));
            }


            // Only child elements named Item are read, and other children are ignored. An Item
            // without an extension attribute aborts the whole load, while an Item whose value is
            // empty is skipped.
            foreach (XmlNode itemNode in prevWebBrowserListXmlNode.SelectNodes(PREVIEW_WEB_BROWSER_XMLNODE_ITEM))
            {
                XmlNode extensionAttribute = itemNode.Attributes.GetNamedItem(PREVIEW_WEB_BROWSER_XMLATTRIBUTE_EXTENSION);
                if (extensionAttribute == null)
                {
                    throw new FormatException(string.Format(
                        CultureInfo.CurrentCulture,
                        "指定されたXMLファイルの内容が不正です。詳細：{0}",
                        PREVIEW_WEB_BROWSER_XMLATTRIBUTE_EXTENSION + " Attribute don't exist."));
                }
                string extensionXmlString = extensionAttribute.Value;

                // 拡張子をセットする
                if (!String.IsNullOrEmpty(extensionXmlString))
                {
                    // Example: " .HTM " becomes ".htm". The invariant-culture lower-casing matches
                    // the normalisation done in IsWebBrowser and IsWebBrowserProcess, so lookups
                    // ignore case.
                    extensionXmlString = extensionXmlString.Trim().ToLower(CultureInfo.InvariantCulture);

                    // 重複チェック
                    if (!String.IsNullOrEmpty(extensionXmlString)
                        && !io_extensionList.Contains(extensionXmlString)
                        && Regex.Match(extensionXmlString, "^[.][0-9a-zA-Z]+$").Success)
                    {
                        // A value is stored only if it is not already present and is a dot
                        // followed by one or more ASCII letters or digits. For example, ".htm" is
                        // kept, while "htm", ".tar.gz" or ".x-y" are dropped without any error.
                        io_extensionList.Add(extensionXmlString);
                    }
                }
            }
        }

        /// <summary>
        /// 指定したパスが、Webブラウザでのプレビュー可能なファイルかどうかを調べます。
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <returns>指定したパスが、Webブラウザでのプレビュー可能なファイルかどうか</returns>
        public bool IsWebBrowser(string i_path)
        {
            bool returnValue = false;
            try
            {
                // Path.GetExtension returns the text from the last dot onward. For example,
                // "C:\docs\page.HTML" gives ".HTML", which is looked up as ".html". A path with no
                // extension gives an empty string, and a null path gives null; both result in
                // false.
                string extension = Path.GetExtension(i_path);
                if (!String.IsNullOrEmpty(extension))
                {
                    returnValue = this.m_previewWebBrowserExtensionList.
                                Contains(extension.Trim().ToLower(CultureInfo.InvariantCulture));
                }
            }
            catch (ArgumentException ex)
            {
                // An ArgumentException from Path.GetExtension is logged and turned into a false
                // result rather than passed to the caller.
                CDtDefines.Logger.LogErrorException(ex);
            }
            return returnValue;
        }
        /// <summary>
        /// 指定したパスが、Webブラウザのプロセスでプレビュー可能なファイルかどうかを調べます。
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <returns>指定したパスが、Webブラウザのプロセスでプレビュー可能なファイル</returns>
        public bool IsWebBrowserProcess(string i_path)
        {
            bool returnValue = false;
            try
            {
                // This is the same lookup as IsWebBrowser but against the process-preview list.
                // One extension may appear in both lists, in one, or in neither.
                string extension = Path.GetExtension(i_path);
                if (!String.IsNullOrEmpty(extension))
                {
                    returnValue = this.m_previewWebBrowserProcessExtensionList.
                                Contains(extension.Trim().ToLower(CultureInfo.InvariantCulture));
                }
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            return returnValue;
        }
        #endregion
    }
}
