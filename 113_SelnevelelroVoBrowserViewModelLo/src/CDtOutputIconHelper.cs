/*
 * Supports output-icon view models by keeping lists of icon view models keyed by EqualsItem,
 * reading shortcut keys from two XML files in the user output bar folder, and checking outer icon
 * data against a list. Instance methods take the browser state from the logic view model. They
 * find navigation-pane plug-in commands and business workers by plug-in name and integer index,
 * build argument arrays from the selected items and their parent folder node, and run those
 * workers either synchronously or as background workers. The file-path and application workers are
 * started by Run methods, and their completion handlers store results in fields. Callers wait with
 * the matching Wait method before reading SelectedFilePathsGetResult,
 * GetSelectedFilePathsFromWorker or ApplicationResult. Dispose releases whichever of the two
 * workers is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;
using ClipboardMode = System.Windows.DragDropEffects;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ヘルパーの基本クラスです。
    /// </summary>
    public class CDtOutputIconHelper : IDisposable
    {
        #region メンバー変数

        /// <summary>
        /// Source of the browser agent, the search views, the address helper and the plug-in
        /// manager. It is set once in the constructor and never replaced.
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        /// <summary>
        /// Taken from the logic view model's plug-in manager in the constructor. Every command and
        /// business-worker lookup in this class goes through it, keyed by plug-in name and a
        /// worker-type enum converted to an int.
        /// </summary>
        private CDtNavigationPanePlugInPointManager m_navigationPlugInManager;

        /// <summary>
        /// バックグラウンドワーカー(選択アイテムのファイルパス取得)。
        /// </summary>
        private BackgroundWorker m_filePathsGetWorker;
        /// <summary>
        /// バックグラウンドワーカー(選択アイテムのファイルパス取得)の実行結果。
        /// </summary>
        private CDtResultData m_filePathsGetResult;
        /// <summary>
        /// バックグラウンドワーカー(選択アイテムのファイルパス取得)での取得データ。
        /// </summary>
        private IList<string> m_selectedFilePathList;

        /// <summary>
        /// アプリケーションオープン・アプリケーションペインタブ変更済み通知のバックグラウンドワーカー。
        /// </summary>
        private BackgroundWorker m_applicationWorker;
        /// <summary>
        /// アプリケーションオープン・アプリケーションペインタブ変更済み通知のバックグラウンドワーカーの実行結果。
        /// </summary>
        private CDtResultData m_applicationResult;

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// When i_logicVM is null, the value returned by ValidateArgument replaces it before it is
        /// stored and before its PlugInManager is read.
        /// </summary>
        public CDtOutputIconHelper(CDtLogicViewModel i_logicVM)
        {
            if (i_logicVM == null)
            {
                i_logicVM = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicVM, "i_logicVM");
            }

            m_logicVM = i_logicVM;
            // Must run after m_logicVM is assigned, because the manager is read from that field.
            m_navigationPlugInManager = m_logicVM.PlugInManager.GetNavigationPanePlugInPointManager();
        }

        #endregion

        #region 静的メソッド

        /// <summary>
        /// Returns the first icon whose BaseIconInfo EqualsItem the given info. Failing that, it
        /// adopts a view model stored in the info's Tag: the view model is added to the list
        /// through SetIcon and the Tag is cleared, so it is adopted only once. A null list or null
        /// info returns default(T), which is null for this reference-type constraint.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1"), CLSCompliant(false)]
        public static T GetIcon<T>(IList<T> io_iconList,
                                   CDtOutputIconInfo io_iconInfo)
            where T : CDtOutputIconViewModel
        {
            if (io_iconList == null ||
                io_iconInfo == null)
            {
                return default(T);
            }

            T foundItem = io_iconList.FirstOrDefault(x => x.BaseIconInfo.EqualsItem(io_iconInfo));

            if (foundItem == null)
            {
                // The as cast gives null when Tag holds nothing or holds a view model of another
                // type, and in that case the method returns null.
                foundItem = io_iconInfo.Tag as T;
                if (foundItem != null)
                {
                    SetIcon(io_iconList, foundItem);
                    // Cleared only after the icon is in the list, so a later GetIcon for the same
                    // info finds it through the list search instead.
                    io_iconInfo.Tag = null;
                }
            }

            return foundItem;
        }

        /// <summary>
        /// Replaces an existing entry only when the new icon has a non-empty Id. In that case the
        /// first entry that EqualsItem the new icon's info is removed before the add. An icon with
        /// a null or empty Id is appended without any check, so several such entries can coexist.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), CLSCompliant(false)]
        public static void SetIcon<T>(IList<T> io_iconList, T i_icon)
            where T : CDtOutputIconViewModel
        {
            if (io_iconList == null ||
                i_icon == null)
            {
                return;
            }

            if (! string.IsNullOrEmpty(i_icon.BaseIconInfo.Id))
            {
                T foundIcon = io_iconList.FirstOrDefault(x => x.BaseIconInfo.EqualsItem(i_icon.BaseIconInfo));
                if (foundIcon != null)
                {
                    io_iconList.Remove(foundIcon);
                }
            }

            // The icon always goes to the end, so a replaced icon moves from its old position to
            // the last slot.
            io_iconList.Add(i_icon);
        }

        /// <summary>
        /// Removes only the first entry that EqualsItem the info and returns true when an entry was
        /// removed. It returns false for null arguments or when nothing matches.
        /// </summary>
        [CLSCompliant(false)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Security", "CA2136:TransparencyAnnotationsShouldNotConflict")]
        public static bool RemoveIcon<T>(IList<T> io_iconList,
                                         CDtOutputIconInfo i_iconInfo)
            where T : CDtOutputIconViewModel
        {
            if (io_iconList == null ||
                i_iconInfo == null)
            {
                return false;
            }

            T foundItem = io_iconList.FirstOrDefault(x => x.BaseIconInfo.EqualsItem(i_iconInfo));
            if (foundItem != null)
            {
                io_iconList.Remove(foundItem);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Merges shortcut keys from UserOutputBarList.xml and then WorkIconList.xml. The file
        /// names are appended directly to the folder path, so that path has to end with a separator
        /// to name files inside the folder. Because entries go in through Dictionary.Add, an ID
        /// that appears in both files, or twice in one file, raises ArgumentException.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static Dictionary<string, Key> GetShortcutKeyList()
        {
            Dictionary<string, Key> shortcutKeyList = new Dictionary<string, Key>();
            getShortcutKeyList(CDtOutputBarCommon.GetUserOutputBarDataFolderPath() + "UserOutputBarList.xml", shortcutKeyList);
            getShortcutKeyList(CDtOutputBarCommon.GetUserOutputBarDataFolderPath() + "WorkIconList.xml", shortcutKeyList);

            return shortcutKeyList;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void getShortcutKeyList(string i_userXmlPath, Dictionary<string, Key> io_shortcutKeyList)
        {
            // A missing file adds nothing and raises no error, so one or both files may be absent.
            if (File.Exists(i_userXmlPath))
            {
                var doc = new System.Xml.XmlDocument();
                var fileAccess = new CDtXmlFileAccess();
                fileAccess.LoadXmlFile(ref doc, i_userXmlPath);

                // Each child of the document element is one entry. Only its ShortcutKey and ID
                // child elements are read, and if either appears more than once, the last one
                // wins.
                foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    Key shortcutKey = Key.None;
                    var id = string.Empty;

                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name.Equals("ShortcutKey"))
                        {
                            // Text that does not match ShortcutKeyRegex leaves the key at
                            // Key.None, which makes the entry be skipped below.
                            if (CDtOutputBarCheckCommon.ShortcutKeyRegex.IsMatch(childNode.InnerText))
                            {
                                shortcutKey = (Key)Enum.Parse(typeof(Key), childNode.InnerText);
                            }
                        }
                        else if (childNode.Name.Equals("ID"))
                        {
                            id = childNode.InnerText;
                        }
                    }

                    // An entry is kept only when both a key and a non-empty ID were found. For
                    // example, an entry with an ID but no ShortcutKey element keeps Key.None and
                    // is not added.
                    if (!(Key.None.Equals(shortcutKey) || string.IsNullOrEmpty(id)))
                    {
                        io_shortcutKeyList.Add(id, shortcutKey);
                    }
                }
            }
        }

        /// <summary>
        /// Returns normally only when the list holds an entry that EqualsItem the given data and
        /// IsChangeData reports no change. In every other case, including a null argument, a
        /// missing entry or changed data, it throws CDtOutputBarException with message MG_OTB_0156
        /// and error code 002.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"),
        CLSCompliant(false)]
        public static void CheckCompeting(CDtOuterOutputIconData i_outerIconData, IList<CDtOuterOutputIconData> i_outerIconDataList)
        {
            bool isDiff = false;
            bool isMatched = false;
            if (i_outerIconData != null && i_outerIconDataList != null)
            {
                foreach (var outerIconData in i_outerIconDataList)
                {
                    // Both branches break, so only the first matching entry is compared and any
                    // later duplicates are ignored.
                    if (outerIconData.EqualsItem(i_outerIconData))
                    {
                        isMatched = true;
                        if (outerIconData.IsChangeData(i_outerIconData))
                        {
                            isDiff = true;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            if (isDiff || ! isMatched)
            {
                // 他プロセスによって外部アイコンが変更されました
                string returnCode = CDtOutputBarException.GetErrorCode("002");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0156", returnCode), returnCode);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Passes straight through to the navigation-pane plug-in point manager, which does the
        /// lookup.
        /// </summary>
        public object GetCommand(string plugInName, int index)
        {
            return m_navigationPlugInManager.GetCommand(plugInName, index);
        }

        /// <summary>
        /// Same pass-through as GetCommand, but for business workers.
        /// </summary>
        public object GetBusinessWorker(string plugInName, int index)
        {
            return m_navigationPlugInManager.GetBusinessWorker(plugInName, index);
        }

        /// <summary>
        /// Returns the folder node whose file list is shown. For the search window it prefers the
        /// parent node of a separate search UI agent, then falls back to the main browser's related
        /// search view, and it returns null if neither exists. Otherwise it uses the main browser's
        /// file list parent.
        /// </summary>
        public CDtTreeItemViewModel GetTreeItemVM(bool i_onSearchWindow)
        {
            CDtTreeItemViewModel result = null;
            if (i_onSearchWindow)
            {
                CDtUIAgent uiAgent = m_logicVM.GetTargetAgent(DtBrowserType.Search);
                if (uiAgent != null)
                {
                    result = uiAgent.Browser.Status.FileListData.ParentNode;
                }
                else
                {
                    IDtBrowserViewModel serchResultBrowserVM = m_logicVM.Agent.Browser.GetRelatedViewModel(DtBrowserType.Search);
                    if (serchResultBrowserVM != null)
                    {
                        result = serchResultBrowserVM.Status.FileListData.ParentNode;
                    }
                }
            }
            else
            {
                result = m_logicVM.Agent.Browser.Status.FileListData.ParentNode;
            }

            return result;
        }

        /// <summary>
        /// True as soon as one item is an IDtItemWrapper with IsThereforeItem set. Items that are
        /// not wrappers are ignored, and a null or empty list gives false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static bool IsThereforeItemList(IList<IDtViewItemInfo> i_itemInfoList)
        {
            if (i_itemInfoList != null && i_itemInfoList.Count > 0)
            {
                foreach (IDtViewItemInfo itemInfo in i_itemInfoList)
                {
                    IDtItemWrapper itemWrapper = itemInfo as IDtItemWrapper;
                    if (itemWrapper != null && itemWrapper.IsThereforeItem)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// ワーカーを実行し、処理結果を返します。
        /// </summary>
        /// <param name="i_selectedItems">選択アイテム</param>
        /// <returns>処理結果</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public CDtResultData RunGetSelectedItemWorkerSync(IList<IDtViewItemInfo> i_selectedItems)
        {
            // Runs the item-data worker without detail information.
            return RunGetSelectedItemWorkerSync(i_selectedItems, false);
        }

        /// <summary>
        /// ワーカーを実行し、処理結果を返します。
        /// </summary>
        /// <param name="i_selectedItems">選択アイテム</param>
        /// <param name="i_isGetDetail">詳細情報を取得する場合は<see langword="true"/>、それ以外の場合は<see langword="false"/></param>
        /// <returns>処理結果</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public CDtResultData RunGetSelectedItemWorkerSync(IList<IDtViewItemInfo> i_selectedItems, bool i_isGetDetail)
        {
            // The first item alone decides the plug-in and the folder (search window or browser)
            // for the whole list. The list is therefore expected to come from one plug-in and one
            // view.
            if (i_selectedItems != null && i_selectedItems.Count > 0)
            {
                var plugInName = i_selectedItems[0].PlugInName;
                var directoryVM = GetTreeItemVM(i_selectedItems[0].IsSearchResult);
                if (directoryVM != null)
                {
                    // The arguments are the folder node, the selected items and the detail flag,
                    // in that order.
                    object[] args = new object[] { directoryVM, i_selectedItems, i_isGetDetail };
                    // The worker registered under GetBrowserItemData must implement
                    // IDtSynchronizableBusinessWorker, since the result of the as cast is used
                    // without a null check. A worker result that is not a CDtResultData comes back
                    // as null.
                    var worker = m_navigationPlugInManager.GetBusinessWorker(plugInName, Convert.ToInt32(DtBusinessWorkerType.GetBrowserItemData, CultureInfo.CurrentCulture)) as IDtSynchronizableBusinessWorker;
                    return worker.RunWorkerSync(args) as CDtResultData;
                }
            }

            // Returned for a null or empty list, or when no folder node can be found.
            return new CDtResultData(DtResultType.Error);
        }

        /// <summary>
        /// ワーカーを実行し、処理結果を返します。再ログイン完了時専用
        /// </summary>
        /// <param name="i_selectedItems">選択アイテム</param>
        /// <param name="i_parentTreeItem">親ツリーアイテム</param>
        /// <returns>処理結果</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public CDtResultData RunGetSelectedItemWorkerSyncForAutoExecution(IList<IDtViewItemInfo> i_selectedItems, CDtTreeItemViewModel i_parentTreeItem)
        {
            // Unlike RunGetSelectedItemWorkerSync, the parent node is supplied by the caller
            // instead of being looked up with GetTreeItemVM, and the detail flag is fixed to
            // false.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    nameof(CDtOutputIconHelper) + "." + CIwLogger.GetMethodName("RunGetSelectedItemWorkerSyncForAutoExecution"),
                           "Argument1 = {0} : Argument2 = {1}",
                                        i_selectedItems, i_parentTreeItem);
                if (i_selectedItems != null && i_selectedItems.Count > 0)
                {
                    var plugInName = i_selectedItems[0].PlugInName;
                    if (i_parentTreeItem != null)
                    {
                        object[] args = new object[] { i_parentTreeItem, i_selectedItems, false };
                        var worker = m_navigationPlugInManager.GetBusinessWorker(plugInName, Convert.ToInt32(DtBusinessWorkerType.GetBrowserItemData, CultureInfo.CurrentCulture)) as IDtSynchronizableBusinessWorker;
                        return worker.RunWorkerSync(args) as CDtResultData;
                    }
                }
            }
            finally
            {
                // Runs in finally, so the end of the function is logged on normal return, on the
                // early fallthrough and when the worker throws.
                CDtDefines.Logger.LogFunctionEnd(
                    nameof(CDtOutputIconHelper) + "." + CIwLogger.GetMethodName("RunGetSelectedItemWorkerSyncForAutoExecution"));
            }

            return new CDtResultData(DtResultType.Error);
        }

        /// <summary>
        /// ワーカーを実行し、処理結果を返します。
        /// </summary>
        /// <param name="i_directoryVM">プレビューサムネイル取得登録を行うフォルダのVM</param>
        /// <param name="i_selectedItems">選択アイテム</param>
        /// <param name="i_args">引数</param>
        /// <returns>処理結果</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public CDtResultData RunUpdateSelectedItemWorkerSync(CDtTreeItemViewModel i_directoryVM, IList<IDtViewItemInfo> i_selectedItems, params object[] i_args)
        {
            // A null or empty item list, a null folder or null i_args gives an Error result.
            // Calling with no extra arguments passes an empty params array, not null, so that call
            // still runs.
            if (i_selectedItems != null && i_selectedItems.Count > 0)
            {
                var plugInName = i_selectedItems[0].PlugInName;
                if (i_directoryVM != null && i_args != null)
                {
                    int index = 0;
                    // Packs the folder and items in front of the extra arguments. For example, two
                    // extra arguments a and b give a length-4 array {folder, items, a, b}.
                    object[] args = new object[2 + i_args.Length];
                    args[index++] = i_directoryVM;
                    args[index++] = i_selectedItems;
                    foreach (object arg in i_args)
                    {
                        args[index++] = arg;
                    }
                    // Uses the UpdateBrowserItemData worker, which, like the get worker, must
                    // implement IDtSynchronizableBusinessWorker.
                    var worker = m_navigationPlugInManager.GetBusinessWorker(plugInName, Convert.ToInt32(DtBusinessWorkerType.UpdateBrowserItemData, CultureInfo.CurrentCulture)) as IDtSynchronizableBusinessWorker;
                    return worker.RunWorkerSync(args) as CDtResultData;
                }
            }

            return new CDtResultData(DtResultType.Error);
        }

        /// <summary>
        /// 選択アイテムのファイルパスを取得するワーカーを実行します。
        /// </summary>
        /// <param name="selectedItems">選択アイテム</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void RunGetSelectedFilePathsWorker(IList<IDtViewItemInfo> selectedItems)
        {
            // Defaults to no fax-to-PDF conversion, no PDF settings, no old-annotation check and
            // no page mode.
            RunGetSelectedFilePathsWorker(selectedItems, false);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void RunGetSelectedFilePathsWorker(IList<IDtViewItemInfo> selectedItems, bool isConvertFaxItem2Pdf)
        {
            // Passes null PDF settings and skips the old-annotation check.
            RunGetSelectedFilePathsWorker(selectedItems, isConvertFaxItem2Pdf, null, false);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void RunGetSelectedFilePathsWorker(IList<IDtViewItemInfo> selectedItems, bool isConvertFaxItem2Pdf, bool i_isPage)
        {
            // Keeps the page flag but uses null PDF settings and no old-annotation check.
            RunGetSelectedFilePathsWorker(selectedItems, isConvertFaxItem2Pdf, null, false, i_isPage);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void RunGetSelectedFilePathsWorker(IList<IDtViewItemInfo> selectedItems, bool isConvertFaxItem2Pdf, CDtPdfSettingsData i_pdfPasswordSettingData, bool i_isCheckOldAnnotation)
        {
            // Fills in page mode as false.
            RunGetSelectedFilePathsWorker(selectedItems, isConvertFaxItem2Pdf, i_pdfPasswordSettingData, i_isCheckOldAnnotation, false);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void RunGetSelectedFilePathsWorker(IList<IDtViewItemInfo> selectedItems, bool isConvertFaxItem2Pdf, CDtPdfSettingsData i_pdfPasswordSettingData, bool i_isCheckOldAnnotation, bool i_isPage)
        {
            // Starts the file-path worker and returns without waiting. Results arrive through
            // GetSelectedFilePathsCompletedEventHandler, so callers use
            // WaitGetSelectedFilePathsWorker before reading SelectedFilePathsGetResult or
            // GetSelectedFilePathsFromWorker. Values from an earlier run stay in those fields
            // until the new run completes.
            if (selectedItems == null ||
                selectedItems.Count == 0)
            {
                return;
            }

            var plugInName = selectedItems[0].PlugInName;
            var directoryVM = GetTreeItemVM(selectedItems[0].IsSearchResult);
            if (directoryVM != null)
            {
                IDtViewItemInfo parentViewInfo = null;
                // The worker receives the logical root's view item when the folder has one, and
                // otherwise the folder's own view item.
                if (directoryVM.LogicalRootNode != null)
                {
                    parentViewInfo = directoryVM.LogicalRootNode.ViewItem;
                }
                else
                {
                    parentViewInfo = directoryVM.ViewItem;
                }

                // The worker's argument order is the parent view item, the items, the fax
                // conversion flag, the PDF settings, the annotation check flag and the page flag.
                object[] args = new object[] { parentViewInfo, selectedItems, isConvertFaxItem2Pdf, i_pdfPasswordSettingData, i_isCheckOldAnnotation, i_isPage };

                // This worker comes from GetCommand rather than GetBusinessWorker. The command
                // must implement IDtBrowserBackgroundWorker, whose BackgroundWorker is stored for
                // later waiting, cancelling and disposal.
                var plugIn = m_navigationPlugInManager.GetCommand(plugInName, Convert.ToInt32(DtBusinessWorkerType.GetSelectedItemsFilePaths, CultureInfo.CurrentCulture)) as IDtBrowserBackgroundWorker;
                m_filePathsGetWorker = plugIn.BrowserBackgroundWorker;
                m_filePathsGetWorker.RunWorkerCompleted += GetSelectedFilePathsCompletedEventHandler;
                try
                {
                    // BackgroundWorker.RunWorkerAsync throws InvalidOperationException while the
                    // worker is already busy. That exception is logged and rethrown as
                    // CDtOutputBarException with return code 101 and a module id derived from this
                    // class's namespace.
                    m_filePathsGetWorker.RunWorkerAsync(args);
                }
                catch (InvalidOperationException ioex)
                {
                    CDtDefines.Logger.LogErrorException(ioex);
                    var moduleId = CDtOutputBarException.GetModuleId(MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                    var returnCode = CDtOutputBarException.GetReturnCode("101");
                    throw new CDtOutputBarException(ioex.Message, ioex, moduleId, returnCode);
                }
            }
        }

        /// <summary>
        /// アイテム情報取得ワーカーの実行をキャンセルします。
        /// </summary>
        public void CancelGetSelectedFilePathsWorker()
        {
            if (m_filePathsGetWorker != null &&
                m_filePathsGetWorker.IsBusy)
            {
                try
                {
                    m_filePathsGetWorker.CancelAsync();
                }
                catch (InvalidOperationException ioex)
                {
                    CDtDefines.Logger.LogErrorException(ioex);
                }
            }
        }

        /// <summary>
        /// アイテム情報取得ワーカー完了時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行元オブジェクト。</param>
        /// <param name="e">イベント引数。</param>
        private void GetSelectedFilePathsCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reading e.Result rethrows when the worker raised an error or was cancelled, so those
            // outcomes surface from this handler. The worker is expected to set a CDtResultData as
            // its result.
            m_filePathsGetResult = e.Result as CDtResultData;
            if (m_filePathsGetResult.Result == DtResultType.Success)
            {
                // On success the path list is taken from DetailData; a DetailData of any other
                // type leaves the list null.
                m_selectedFilePathList = m_filePathsGetResult.DetailData as IList<string>;
            }
            else
            {
                // Any outcome other than success clears the list, so a stale list from an earlier
                // run is not returned.
                m_selectedFilePathList = null;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), CLSCompliant(false)]
        [SecurityCritical]
        public void WaitGetSelectedFilePathsWorker(CDtOutputIconViewModel i_iconVM)
        {
            // A null icon is passed to ValidateArgument, and its return value is what gets polled
            // for IsClosed.
            if (i_iconVM == null)
            {
                i_iconVM = CDtBrowserUtility.ValidateArgument<CDtOutputIconViewModel>(i_iconVM, "i_iconVM");
            }

            if (m_filePathsGetWorker != null)
            {
                // Pumps UI events while the worker runs so that its completion handler can be
                // raised. It stops early when the icon is closed, and in that case the result
                // fields may not yet hold this run's values.
                while (m_filePathsGetWorker.IsBusy)
                {
                    CDtOutputBarCommon.DoEvents();

                    if (i_iconVM.IsClosed)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The result of the last completed file-path run, or null before any run has completed.
        /// </summary>
        public CDtResultData SelectedFilePathsGetResult
        {
            get
            {
                return m_filePathsGetResult;
            }
        }

        /// <summary>
        /// The paths from the last successful run; null before any run or after a failed one.
        /// </summary>
        public IList<string> GetSelectedFilePathsFromWorker()
        {
            return m_selectedFilePathList;
        }

        /// <summary>
        /// アプリケーションオープン・アプリケーションペインタブ変更済み通知ワーカーを実行します。
        /// </summary>
        /// <param name="i_selectedItems">選択アイテム</param>
        /// <param name="i_applicationPath">アプリケーションのパス</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void RunApplicationWorker(IList<IDtViewItemInfo> i_selectedItems, string i_applicationPath)
        {
            // Defaults to starting as multiple processes.
            RunApplicationWorker(i_selectedItems, i_applicationPath, true);
        }

        /// <summary>
        /// アプリケーションオープン・アプリケーションペインタブ変更済み通知ワーカーを実行します。
        /// </summary>
        /// <param name="i_selectedItems">選択アイテム</param>
        /// <param name="i_applicationPath">アプリケーションのパス</param>
        /// <param name="i_isMultiProcess">マルチプロセス起動する場合は true 、それ以外は、false</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void RunApplicationWorker(IList<IDtViewItemInfo> i_selectedItems, string i_applicationPath, bool i_isMultiProcess)
        {
            try
            {
                // A null list returns before the start is logged, but the finally block still logs
                // the end.
                if (i_selectedItems == null)
                {
                    return;
                }

                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("RunApplicationWorker"),
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                        i_selectedItems.Count, i_applicationPath, i_isMultiProcess);

                if (i_selectedItems.Count > 0)
                {
                    var plugInName = i_selectedItems[0].PlugInName;
                    var directoryVM = GetTreeItemVM(i_selectedItems[0].IsSearchResult);
                    if (directoryVM != null)
                    {
                        IDtViewItemInfo parentViewInfo = null;
                        if (directoryVM.LogicalRootNode != null)
                        {
                            parentViewInfo = directoryVM.LogicalRootNode.ViewItem;
                        }
                        else
                        {
                            parentViewInfo = directoryVM.ViewItem;
                        }

                        // The argument order is the parent view item, the application path, the
                        // items, the multi-process flag and the first item's search-result flag.
                        object[] args = new object[] { parentViewInfo, i_applicationPath, i_selectedItems, i_isMultiProcess, i_selectedItems[0].IsSearchResult };
                        m_applicationWorker = m_navigationPlugInManager.GetBusinessWorker(plugInName, Convert.ToInt32(DtBusinessWorkerType.ApplicationCommand, CultureInfo.CurrentCulture));
                        m_applicationWorker.RunWorkerCompleted += ApplicationCompletedEventHandler;
                        try
                        {
                            // A busy worker makes RunWorkerAsync throw InvalidOperationException.
                            // It is logged and rethrown with return code 102.
                            m_applicationWorker.RunWorkerAsync(args);
                        }
                        catch (InvalidOperationException ioex)
                        {
                            CDtDefines.Logger.LogErrorException(ioex);
                            var moduleId = CDtOutputBarException.GetModuleId(MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                            var returnCode = CDtOutputBarException.GetReturnCode("102");
                            throw new CDtOutputBarException(ioex.Message, ioex, moduleId, returnCode);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RunApplicationWorker"), null, null);
            }
        }

        /// <summary>
        /// アプリケーションオープン・アプリケーションペインタブ変更済み通知ワーカー完了時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発行元オブジェクト。</param>
        /// <param name="e">イベント引数。</param>
        private void ApplicationCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reading e.Result rethrows when the worker failed or was cancelled, and a
            // non-CDtResultData result is stored as null.
            m_applicationResult = e.Result as CDtResultData;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), CLSCompliant(false)]
        [SecurityCritical]
        public void WaitApplicationWorker(CDtOutputIconViewModel i_iconVM)
        {
            // Unlike WaitGetSelectedFilePathsWorker, a null icon makes this return at once without
            // waiting.
            if (i_iconVM == null)
            {
                return;
            }

            if (m_applicationWorker != null)
            {
                // Keeps pumping UI events until the worker finishes or the icon is closed. Same
                // polling pattern as the file-path wait.
                while (m_applicationWorker.IsBusy)
                {
                    CDtOutputBarCommon.DoEvents();

                    if (i_iconVM.IsClosed)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// アプリケーションオープン・アプリケーションペインタブ変更済み通知ワーカーの実行をキャンセルします。
        /// </summary>
        public void CancelApplicationWorker()
        {
            // Requests cancellation only. An InvalidOperationException, for example from a worker
            // without cancellation support, is logged and not rethrown.
            if (m_applicationWorker != null &&
                m_applicationWorker.IsBusy)
            {
                try
                {
                    m_applicationWorker.CancelAsync();
                }
                catch (InvalidOperationException ioex)
                {
                    CDtDefines.Logger.LogErrorException(ioex);
                }
            }
        }

        /// <summary>
        /// The result of the last completed application run, or null before any run has completed.
        /// </summary>
        public CDtResultData ApplicationResult
        {
            get
            {
                return m_applicationResult;
            }
        }

        /// <summary>
        /// ワーカー実行(同期)
        /// </summary>
        /// <param name="plugInName">プラグイン名</param>
        /// <param name="workerType">ビジネスワーカータイプ</param>
        /// <param name="argument">引数</param>
        /// <returns>戻り値</returns>
        public object RunWorkerSync(string plugInName, DtBusinessWorkerType workerType, object argument)
        {
            // Returns null when no worker is registered or the worker is not synchronizable.
            // Otherwise it returns whatever the worker returns.
            IDtSynchronizableBusinessWorker worker = m_navigationPlugInManager.GetBusinessWorker(plugInName, Convert.ToInt32(workerType, CultureInfo.CurrentCulture)) as IDtSynchronizableBusinessWorker;
            if (worker != null)
            {
                return worker.RunWorkerSync(argument);
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public IDictionary<string, string> GetReplyNumberData(IList<IDtViewItemInfo> i_targetItems)
        {
            // Returns null for a null or empty list. When no folder node is found, the worker
            // still runs but with a null parent view item.
            if (i_targetItems != null && i_targetItems.Count > 0)
            {
                var plugInName = i_targetItems[0].PlugInName;
                IDtViewItemInfo parentViewInfo = null;

                var directoryVM = GetTreeItemVM(i_targetItems[0].IsSearchResult);
                if (directoryVM != null)
                {
                    if (directoryVM.LogicalRootNode != null)
                    {
                        parentViewInfo = directoryVM.LogicalRootNode.ViewItem;
                    }
                    else
                    {
                        parentViewInfo = directoryVM.ViewItem;
                    }
                }

                object[] args = new object[] { parentViewInfo, i_targetItems };
                return getReplyNumberData(plugInName, args);
            }

            return null;
        }

        /// <summary>
        /// Returns the dictionary from DetailData on success, and null when the worker is missing
        /// or returns no CDtResultData. Every failed result throws.
        /// </summary>
        private IDictionary<string, string> getReplyNumberData(string i_plugInName, object[] i_args)
        {
            CDtResultData result = RunWorkerSync(i_plugInName, DtBusinessWorkerType.GetBrowserItemData, i_args) as CDtResultData;
            if (result != null)
            {
                if (result.Result == DtResultType.Success)
                {
                    return result.DetailData as IDictionary<string, string>;
                }
                
                // エラー発生時に呼び出している、こちらに呼ばれる場合はiW.Common.Exceptionで扱われるはや
                if (result.DetailData is CIwException)
                {
                    var iwEx = result.DetailData as CIwException;
                    var returnCode = CDtOutputBarException.GetErrorCode(iwEx);
                    CDtMessageData messageData;
                    if (string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", returnCode);
                    }
                    else
                    {
                        messageData = result.ErrorMessageData;
                    }
                    throw new CDtOutputBarException(messageData, iwEx, returnCode);
                }

                // Failures without a CIwException detail throw with code 001 and message
                // MG_OTB_0030.
                var errorCode = CDtOutputBarException.GetErrorCode("001");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode), errorCode);
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string GetLibraryName(string i_libraryPath)
        {
            IDtRootItemInfo viewItem = null;
            // Resolves the root tree node from the address. The result is an empty string when no
            // root is found or its view item is not an IDtRootItemInfo.
            CDtTreeItemViewModel rootVM = m_logicVM.Agent.AddressHelper.GetRootNodeFromAddress(i_libraryPath);
            if (rootVM != null)
            {
                viewItem = rootVM.RootNode.ViewItem as IDtRootItemInfo;
            }

            if (viewItem != null)
            {
                return viewItem.DisplayFileLeafName;
            }

            return string.Empty;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"),
        CLSCompliant(false)]
        public void Cancel(CDtOutputIconViewModel i_iconVM)
        {
            // For each worker, cancellation is requested before the wait, so the wait ends as soon
            // as the worker stops. The file-path worker is handled before the application worker.
            CancelGetSelectedFilePathsWorker();
            WaitGetSelectedFilePathsWorker(i_iconVM);
            CancelApplicationWorker();
            WaitApplicationWorker(i_iconVM);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), CLSCompliant(false)]
        [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "r")]
        public static bool RunEditorWorkerSync(CDtOutputIconViewModel i_iconVM, CDtEditorProcessManager i_editorProcessManager, CDtStartupInformation i_startupInformation, string i_saveFilePath)
        {
            // Runs the editor launch on a private BackgroundWorker while pumping UI events on the
            // calling thread. A null icon returns false without starting anything.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    nameof(CDtOutputIconHelper) + "." + CIwLogger.GetMethodName("RunEditorWorkerSync"),
                           "Argument1 = {0} : Argument2 = {1}",
                                        i_startupInformation, i_saveFilePath);
                if (i_iconVM == null)
                {
                    return result;
                }

                Exception error = null;
                using (BackgroundWorker mainWorker = new BackgroundWorker())
                {
                    mainWorker.DoWork += editorDoWorkHandler;
                    // Raised on the calling thread during DoEvents. It records either the worker's
                    // exception or its boolean result.
                    mainWorker.RunWorkerCompleted += (sender, e) =>
                        {
                            if (e.Error != null)
                            {
                                error = e.Error;
                                return;
                            }

                            result = (bool)e.Result;  
                        };

                    var args = new object[] { i_editorProcessManager, i_startupInformation, i_saveFilePath };

                    mainWorker.RunWorkerAsync(args);
                    // Stops polling when the icon closes. The method then returns whatever result
                    // has been recorded so far, which is false unless completion already ran.
                    while (mainWorker.IsBusy)
                    {
                        CDtOutputBarCommon.DoEvents();

                        if (i_iconVM.IsClosed)
                        {
                            break;
                        }
                    }
                }

                // An exception thrown inside editorDoWorkHandler arrives here through e.Error and
                // is thrown on the calling thread.
                if (error != null)
                {
                    throw error;
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    nameof(CDtOutputIconHelper) + "." + CIwLogger.GetMethodName("RunEditorWorkerSync"),
                           "Return = {0}",
                                       result);
            }
        }

        /// <summary>
        /// Runs on the worker thread and expects exactly the manager, the startup information and
        /// the save path. IPC success gives true, IPC error logs the details and throws
        /// CDtOutputBarException, and any other result type gives false.
        /// </summary>
        private static void editorDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            var argList = e.Argument as object[];
            if (argList == null || argList.Length != 3)
            {
                throw new ArgumentException("editorDoWorkHandler args is null or illegal.");
            }

            var editorProcessManager = argList[0] as CDtEditorProcessManager;
            var startupInformation = argList[1] as CDtStartupInformation;
            var saveFilePath = argList[2] as string;

            // The manager taken from the argument array is used without a null check.
            var ipcResultData = editorProcessManager.OpenEditor(startupInformation, saveFilePath);
            if (ipcResultData.Result == DtResultType.Success)
            {
                e.Result = true;
            }
            else if (ipcResultData.Result == DtResultType.Error)
            {
                CDtDefines.Logger.LogError("IpcError [Type:{0} ID:{1} Code:{2}]", ipcResultData.ErrorType, ipcResultData.ErrorMessageID, ipcResultData.ErrorCode);
                var messageData = CDtOutputBarException.GetErrorMessage(ipcResultData.ErrorMessageID, ipcResultData.ErrorCode);
                throw new CDtOutputBarException(messageData, ipcResultData.InnerException, ipcResultData.ErrorCode);
            }
            else
            {
                e.Result = false;
            }
        }

        /// <summary>
        /// エディタ起動時にページ取得判定をおこないます
        /// </summary>
        /// <returns>取得が必要な場合はtrue</returns>
        public static bool CheckIsSelectPagesInEditor(CDtLogicViewModel i_logicVM)
        {
            // Returns false, with a log entry, when there is no logic view model or no preview
            // item.
            if (i_logicVM == null ||
                i_logicVM.Agent.Browser.Status.PreviewItem == null)
            {
                 CDtDefines.Logger.LogError("CheckIsSelectPagesInEditor: i_logicVM is illegal.");
                 return false;
            }

            // Pages need fetching only when the selection is non-empty and is not the single page
            // 0. For example, [3, 5] gives true, [0] gives false, [0, 2] gives true and an empty
            // list gives false.
            if (i_logicVM.Agent.Browser.Status.PreviewItem.SelectPagesInEditor != null &&
                i_logicVM.Agent.Browser.Status.PreviewItem.SelectPagesInEditor.Count > 0)
            {
                if (i_logicVM.Agent.Browser.Status.PreviewItem.SelectPagesInEditor.Count == 1 &&
                    i_logicVM.Agent.Browser.Status.PreviewItem.SelectPagesInEditor[0] == 0)
                {
                    return false;
                }

                return true;
            }        

            return false;
        }

        #region IDisposable メンバ

        /// <summary>
        /// Disposes each worker that is set and clears the field, so a second call does nothing.
        /// The file-path worker is the object supplied by the plug-in command.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_filePathsGetWorker != null)
                {
                    m_filePathsGetWorker.Dispose();
                    m_filePathsGetWorker = null;
                }
                if (m_applicationWorker != null)
                {
                    m_applicationWorker.Dispose();
                    m_applicationWorker = null;
                }
            }
        }

        /// <summary>
        /// Suppresses finalization after disposal so the finalizer does not run a second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CDtOutputIconHelper()
        {
            Dispose(true);
        }

        #endregion

        #endregion

        #region クリップボード

        /// <summary>
        /// Returns null for a null list. The first item decides the source: a search result takes
        /// the parent node from the related search view and marks the drag source as SearchWindow;
        /// otherwise the main browser's parent node is used.
        /// </summary>
        public CDtClipboardData CreateClipboardData(IList<IDtViewItemInfo> i_targetItems,
                                                    string i_plugInName,
                                                    ClipboardMode i_clipboardMode)
        {
            CDtClipboardData clipboardData = null;
            if (i_targetItems != null)
            {
                CDtTreeItemViewModel parentNode = null;

                DtDragSourceType dragSourceType = DtDragSourceType.Browser;
                if (i_targetItems.Count > 0 && i_targetItems[0].IsSearchResult)
                {
                    parentNode = m_logicVM.Agent.Browser.GetRelatedViewModel(DtBrowserType.Search).Status.FileListData.ParentNode;
                    dragSourceType = DtDragSourceType.SearchWindow;
                }
                else
                {
                    parentNode = m_logicVM.Agent.Browser.Status.FileListData.ParentNode;
                }

                // Each item is recorded only by its address and view-item type, in list order.
                IList<CDtCopyItemData> copyItems = new List<CDtCopyItemData>();
                foreach (IDtViewItemInfo itemInfo in i_targetItems)
                {
                    CDtCopyItemData copyItemData = new CDtCopyItemData(itemInfo.Address, itemInfo.ViewItemType);
                    copyItems.Add(copyItemData);
                }
                // Both the root and the logical root addresses of the parent node are stored, so
                // the parent node must have both set. An empty list still produces clipboard data,
                // with no items and the browser as its source.
                clipboardData = new CDtClipboardData(copyItems, i_clipboardMode, i_plugInName, parentNode.RootNode.ViewItem.Address, parentNode.LogicalRootNode.ViewItem.Address, null, dragSourceType);
            }

            return clipboardData;
        }

        #endregion
    }
}
