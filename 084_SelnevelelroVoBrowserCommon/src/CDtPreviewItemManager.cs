/*
 * Maps file extensions to preview plugin names read from an XML definition file, and separately
 * checks the Windows registry for a shell preview handler registered for an extension.
 * SetPreviewItem must run first to fill the in-memory list. GetPreviewItem searches that list,
 * GetPreviewPlugIn resolves the matched item's plugin name through the plugin manager, and
 * CheckPreivewPlugin only tests that result for null. The registry methods are static and never
 * touch the list, so both routes can be tested for the same file independently.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビュー項目 (拡張子とプレビュープラグインの対応) の管理クラス。
    /// プレビュー領域は、ファイルの拡張子からプレビュープラグインでプレビューするか、
    /// Windows のプレビューハンドラでプレビューするかを決めます。
    /// </summary>
    public class CDtPreviewItemManager
    {
        #region 定数

        /// <summary>
        /// プレビューハンドラの ShellEx キー名 (IPreviewHandler のインターフェース ID)
        /// </summary>
        private const string PREVIEW_HANDLER_SHELLEX_KEY = @"ShellEx\{8895b1c6-b41f-4c1c-a562-0d564250836f}";

        #endregion

        #region フィールド

        /// <summary>
        /// プレビュー項目の一覧 (BrowserPreviewItem.xml の記述順)
        /// </summary>
        private readonly List<CDtPreviewItem> m_previewItemList = new List<CDtPreviewItem>();

        #endregion

        #region メソッド

        /// <summary>
        /// プレビュー項目定義ファイル (BrowserPreviewItem.xml) からプレビュー項目の一覧を読み込みます。
        /// </summary>
        public void SetPreviewItem()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetPreviewItem"));

                // Clearing first makes each call a full reload rather than an append; if loading
                // throws or the root element is missing, the list stays empty.
                m_previewItemList.Clear();

                XmlDocument previewItemXmlDocument = new XmlDocument();
                var xmlAccess = new CDtXmlFileAccess();
                xmlAccess.LoadXmlFile(ref previewItemXmlDocument,
                    CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + CDtBrowserDataFileConstants.BROWSER_PREVIEW_ITEM_XML_FILE_NAME);
                XmlNode rootNode = previewItemXmlDocument.DocumentElement;
                if (rootNode == null)
                {
                    return;
                }

                // Only element children become items; comments and other non-element nodes are
                // skipped, and list order follows document order.
                foreach (XmlNode child in rootNode.ChildNodes)
                {
                    var previewItemElement = child as XmlElement;
                    if (previewItemElement == null)
                    {
                        continue;
                    }

                    int itemId;
                    // A missing or non-numeric itemId leaves itemId at 0 because the TryParse
                    // result is ignored; missing extension or pluginName attributes become empty
                    // strings, since GetAttribute returns an empty string for absent attributes.
                    int.TryParse(previewItemElement.GetAttribute("itemId"), out itemId);
                    m_previewItemList.Add(new CDtPreviewItem()
                    {
                        ItemID = itemId,
                        ItemExtension = previewItemElement.GetAttribute("extension"),
                        ItemPluginName = previewItemElement.GetAttribute("pluginName"),
                    });
                }
            }
            finally
            {
                // Runs on every exit path, including the early return for a missing root and any
                // exception from loading, so start and end log entries stay paired.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetPreviewItem"));
            }
        }

        /// <summary>
        /// ファイルをプレビュープラグインでプレビューするかを判定します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_plugInManager">プラグインマネージャ</param>
        /// <returns>拡張子に対応するプレビュープラグインが読み込まれている場合は true</returns>
        public bool CheckPreivewPlugin(string i_filePath, CDtPlugInManager i_plugInManager)
        {
            return GetPreviewPlugIn(i_filePath, i_plugInManager) != null;
        }

        /// <summary>
        /// ファイルをプレビューするプレビュープラグインを取得します。
        /// 拡張子に対応するプレビュー項目のプラグイン名で、プレビュープラグイン周知ポイントから取得します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_plugInManager">プラグインマネージャ</param>
        /// <returns>プレビュープラグイン。拡張子に対応するプレビュー項目がない、またはプラグインが読み込まれていない場合は null</returns>
        public IDtPreviewPlugIn GetPreviewPlugIn(string i_filePath, CDtPlugInManager i_plugInManager)
        {
            CDtPreviewItem item = GetPreviewItem(i_filePath);
            // A file with no listed extension or a null plugin manager yields null, which
            // CheckPreivewPlugin turns into false.
            if (item == null || i_plugInManager == null)
            {
                return null;
            }

            CDtPreviewPlugInPointManager previewPlugInPointManager = i_plugInManager.GetPreviewPlugInPointManager();
            return (previewPlugInPointManager == null) ? null : previewPlugInPointManager.GetTargetPlugIn(item.ItemPluginName);
        }

        /// <summary>
        /// ファイルの拡張子に対応するプレビュー項目を取得します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>プレビュー項目。拡張子に対応するプレビュー項目がない場合は null</returns>
        public CDtPreviewItem GetPreviewItem(string i_filePath)
        {
            if (string.IsNullOrEmpty(i_filePath))
            {
                return null;
            }

            // Path.GetExtension keeps the leading dot and only the last extension, e.g.
            // "report.tar.PDF" gives ".PDF", which matches an item with extension ".pdf" because
            // the comparison ignores case; a path with no extension gives an empty string and
            // matches only an item whose extension attribute is empty or missing.
            string extension = Path.GetExtension(i_filePath);
            // Returns the first match, so with duplicate extensions the earlier entry in the XML
            // file wins.
            foreach (CDtPreviewItem item in m_previewItemList)
            {
                if (string.Equals(item.ItemExtension, extension, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// ファイルの拡張子にプレビューハンドラが登録されているかを判定します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>プレビューハンドラが登録されている場合は true</returns>
        public static bool ExistPreviewHandlerKey(string i_filePath)
        {
            if (string.IsNullOrEmpty(i_filePath))
            {
                return false;
            }

            // Only the extension is used; the file itself is never opened, so the answer reflects
            // registry state alone.
            return Guid.Empty != GetClsidFromExt(Path.GetExtension(i_filePath));
        }

        /// <summary>
        /// 拡張子に登録されているプレビューハンドラの CLSID を取得します。
        /// </summary>
        /// <param name="i_extension">拡張子 (先頭のピリオドを含む)</param>
        /// <returns>プレビューハンドラの CLSID。登録がない場合は Guid.Empty</returns>
        public static Guid GetClsidFromExt(string i_extension)
        {
            if (string.IsNullOrEmpty(i_extension))
            {
                return Guid.Empty;
            }

            // The handler is looked up under the extension key first, then under its ProgID.
            using (RegistryKey extensionKey = Registry.ClassesRoot.OpenSubKey(i_extension))
            {
                // An extension with no key under HKEY_CLASSES_ROOT returns Guid.Empty without
                // trying the ProgID step.
                if (extensionKey == null)
                {
                    return Guid.Empty;
                }

                Guid clsid = readHandlerClsid(extensionKey);
                if (Guid.Empty != clsid)
                {
                    return clsid;
                }

                // The extension key's default value names its ProgID; e.g. for ".abc" with default
                // value "Abc.Document", the second lookup reads Abc.Document\ShellEx\{...}. A
                // non-string or empty value ends the search.
                string progId = extensionKey.GetValue(string.Empty) as string;
                if (string.IsNullOrEmpty(progId))
                {
                    return Guid.Empty;
                }

                using (RegistryKey progIdKey = Registry.ClassesRoot.OpenSubKey(progId))
                {
                    return progIdKey == null ? Guid.Empty : readHandlerClsid(progIdKey);
                }
            }
        }

        /// <summary>
        /// キーの ShellEx からプレビューハンドラの CLSID を読み取ります。
        /// </summary>
        /// <param name="i_key">拡張子または ProgID のキー</param>
        /// <returns>プレビューハンドラの CLSID。登録がない場合は Guid.Empty</returns>
        private static Guid readHandlerClsid(RegistryKey i_key)
        {
            using (RegistryKey handlerKey = i_key.OpenSubKey(PREVIEW_HANDLER_SHELLEX_KEY))
            {
                Guid clsid;
                // The handler key's default value must be a string that parses as a GUID; a
                // missing key, non-string value or malformed string all give Guid.Empty, which
                // callers treat as not registered.
                if (handlerKey != null && Guid.TryParse(handlerKey.GetValue(string.Empty) as string, out clsid))
                {
                    return clsid;
                }
            }

            return Guid.Empty;
        }

        #endregion
    }
}
