using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Linq;
using System.Threading;

using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

using Selnevel.elroVo.Library.UI;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ユーティリティクラスです。
    /// </summary>
    public static class CDtCabinetCommandUtility
    {
        #region ファイルリスト表示自動更新
        /// <summary>
        /// ファイルリスト表示自動更新をします。
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_libraryPath">FilePath [iwc://....]</param>
        public static void AutoUpdateFileListViewItem(CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter, string i_libraryPath)
        {
            // Passes a null old path, so the four-argument overload never takes its rename
            // handling and every request it queues is a plain Change keyed by i_libraryPath.
            AutoUpdateFileListViewItem(i_logicViewModel, i_commandParameter, i_libraryPath, null);
        }

        /// <summary>
        /// ファイルリスト表示自動更新をします。
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_libraryPath">FilePath [iwc://....]</param>
        /// <param name="i_oldFilePath">oldFilePath [iwc://....]</param>
        public static void AutoUpdateFileListViewItem(
            CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, 
            string i_libraryPath, string i_oldFilePath)
        {
            // Queues a forced refresh of one changed file, choosing the worker by where the file
            // lives. An iwc path gets a working-folder item, a browser whose current address is
            // the checkout folder gets a checkout-folder item, and anything else gets a cabinet
            // item. Each request is pushed to the ViewMonitorAcquireManager queue with
            // ForcePreview and ForceUpdate set. Exceptions are logged and swallowed, so the caller
            // is not told when nothing was queued.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("AutoUpdateFileListViewItem"));

                // A null view model is handed to CDtBrowserUtility.ValidateArgument and replaced
                // by what it returns; the same pattern guards the other public methods below.
                if (null == i_logicViewModel)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
                        i_logicViewModel,"i_logicViewModel");
                }

                CDtViewMonitorAcquireManager viewMonitorAcquire = i_logicViewModel.ViewMonitorManager.ViewMonitorAcquireManager;
                // No thumbnail is asked for anywhere in this refresh. The same request object goes
                // to GetItem and to every CDtViewMonitorAcquireData built below.
                CDtThumbnailsRequest thumbnailRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;
                CDtViewMonitorAcquireData updateData = null;

                // Only the main browser checks whether the changed file is also previewed in the
                // search window. The status manager answers that from i_libraryPath, and only a
                // SearchWindow answer leads on to the search agent.
                if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
                {
                    DtPreviewWindow previewWindowType = i_logicViewModel.Agent.PreviewHelper.StatusManager.GetRePreviewWindowType(i_libraryPath);
                    if (DtPreviewWindow.SearchWindow.Equals(previewWindowType))
                    {
                        CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                        // With exactly one item selected in the search browser, the old preview is
                        // reset and a new preview download is queued for the search window, before
                        // the list refresh further down is queued. A missing search agent or any
                        // other selection count skips this.
                        if ((null != agent) && (1 == agent.Browser.Status.SelectedFileListItems.Count))
                        {
                            CDtPreviewCommon.CancelPreview(i_logicViewModel, agent,
                                DtPreviewCancelType.PreviewReset, previewWindowType);
                            PushPreviewDownloadCommand(i_logicViewModel, i_commandParameter, previewWindowType);
                        }
                    }
                }

                // The branches exclude each other, and an iwc path wins even while the browser
                // shows the checkout folder. The checkout test reads the browser's current
                // address, not i_libraryPath.
                if (CDtBrowserCheckUtility.IsIwc(i_libraryPath)) // キャビネット内
                {
                    /// 当クラスメソッドは、保存ダイアログのコンテキストメニュー等ライブラリ以外のファイルリスト表示部から
                    /// 呼び出されることはないので、ワーキングフォルダパスのみ考慮。
                    string localPath = CDtAbstractItemWrapperHelper.ConvertToLocalPath(i_libraryPath);
                    // A converted local path outside the working folder queues nothing at all for
                    // an iwc path.
                    if (CDtWorkingFolderConstants.IsWorkingFolderPath(localPath))
                    {
                        // The item is built from the local path and the CabinetPlugIn tag alone
                        // and then reloaded through CDtWorkingFolderIOHelper.GetItem. A null
                        // reload means no refresh is queued.
                        CDtWorkingFolderItem fileItem = new CDtWorkingFolderItem(
                            localPath, null, null, null, default(DtTransferType), "CabinetPlugIn", null);
                        fileItem = CDtWorkingFolderIOHelper.GetItem(fileItem, thumbnailRequest, false);
                        if (null != fileItem)
                        {
                            // The worker's UpdateBrowserWindow becomes the request's callback, so
                            // its view model, plug-in data manager and command parameter are set
                            // before the request is created and pushed.
                            using (CDtWorkingFolderUpdateItemListBusinessWorker worker = new CDtWorkingFolderUpdateItemListBusinessWorker())
                            {
                                worker.LogicViewModel = i_logicViewModel;
                                worker.CabinetPlugInDataManager = i_logicViewModel.CabinetPlugInDataManager;
                                worker.CommandParameter = i_commandParameter;
                                // The owning directory is the selected navigation node, as
                                // returned by GetCurrentDirectoryItemViewModel.
                                updateData = new CDtViewMonitorAcquireData(
                                    GetCurrentDirectoryItemViewModel(i_logicViewModel),
                                    CDtCabinetUtility.GetViewMonitorItemData,
                                    new UpdateViewDelegate(worker.UpdateBrowserWindow),
                                    fileItem,
                                    thumbnailRequest,
                                    DtUpdateType.Change);
                                updateData.ForcePreview = true; //プレビュー強制更新
                                updateData.ForceUpdate = true; //アイテム強制更新
                                viewMonitorAcquire.PushRequestQueue(updateData);
                            }
                        }
                    }

                }
                else if (CDtBrowserCheckUtility.IsCheckoutFolderName(i_logicViewModel.Agent.Browser.Status.CurrentAddress)) // チェックアウトフォルダー
                {
                    /// 名称、拡張子が変更された場合は、旧ファイル名を返してくるので、条件を利用
                    string updateFile = i_libraryPath;
                    // For example, after a.txt is renamed to b.txt the list entry is searched for
                    // under the a.txt path; with no old path the new path is searched.
                    if (!string.IsNullOrEmpty(i_oldFilePath))
                    {
                        updateFile = i_oldFilePath;
                    }

                    CDtCheckoutFolderItem updateFileItem = null;
                    // The search ignores case, skips entries that are not checkout-folder items,
                    // and stops at the first match. With no match updateFileItem stays null and
                    // the request is still built and pushed with it. Nothing is queued when the
                    // browser has no file list.
                    Collection<IDtViewItemInfo> listViewinfos = i_logicViewModel.Agent.Browser.Status.FileListItems;
                    if (null != listViewinfos)
                    {
                        foreach (IDtViewItemInfo tempItem in listViewinfos)
                        {
                            CDtCheckoutFolderItem checkoutFolderItem = tempItem as CDtCheckoutFolderItem;
                            if ((null != checkoutFolderItem) &&
                                checkoutFolderItem.EqualsLocation(updateFile, StringComparison.OrdinalIgnoreCase))
                            {
                                updateFileItem = checkoutFolderItem;
                                break;
                            }
                        }

                        using (CDtCheckoutFolderUpdateItemListBusinessWorker worker = new CDtCheckoutFolderUpdateItemListBusinessWorker())
                        {
                            worker.LogicViewModel = i_logicViewModel;
                            worker.CabinetPlugInDataManager = i_logicViewModel.CabinetPlugInDataManager;
                            updateData = new CDtViewMonitorAcquireData(
                                GetCurrentDirectoryItemViewModel(i_logicViewModel),
                                CDtCabinetUtility.GetViewMonitorItemData,
                                new UpdateViewDelegate(worker.UpdateCheckOutFolder),
                                updateFileItem,
                                thumbnailRequest,
                                DtUpdateType.Change);
                            updateData.ForcePreview = true; //プレビュー強制更新
                            updateData.ForceUpdate = true; //アイテム強制更新
                            viewMonitorAcquire.PushRequestQueue(updateData);
                        }
                    }
                }
                else　// 上記以外（キャビネット直下）
                {
                    // Cabinet-root branch. The cabinet is found through a null-conditional chain
                    // from the selected navigation node up to its root's view item.
                    using (CDtCabinetUpdateItemEventBusinessWorker worker = new CDtCabinetUpdateItemEventBusinessWorker())
                    {
                        CDtItem updateItem = null;
                        // If the chain yields no CDtCabinet, the plain FILE item below is used.
                        CDtCabinet cabient = i_logicViewModel?.Agent?.Browser?.Status?.SelectedNavigationNode?.RootNode?.ViewItem as CDtCabinet;
                        if ((null != cabient) && (cabient.IsThereforeLibrary))
                        {
                            // For a Therefore library the item is created as a file item. Its
                            // Location is then rebuilt from the selected node's location by
                            // CreateCategoryFileLocation, so the refresh matches the category
                            // entry shown in the list.
                            updateItem = CDtCommonDataUtility.CreateFileItem(i_libraryPath);
                            string locating = CDtCommonDataUtility.CreateCategoryFileLocation(
                                i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem.Location,
                                updateItem);
                            updateItem.Location = locating;
                        }
                        else
                        {
                            updateItem = CDtCommonDataUtility.CreateItem(i_libraryPath, DtItemType.FILE);
                        }

                        // Unlike the working-folder branch, the directory is stored on the worker
                        // first and then handed to the request from there.
                        worker.LogicViewModel = i_logicViewModel;
                        worker.DirectoryItemViewModel = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                        worker.CabinetPlugInDataManager = i_logicViewModel.CabinetPlugInDataManager;
                        worker.CommandParameter = i_commandParameter;
                        // A non-empty old path turns the update into a rename. The request carries
                        // Renamed together with the old path as the path to replace, and
                        // ForceRename is set below. With no old path the request is a Change keyed
                        // by the new path.
                        DtUpdateType updateType = DtUpdateType.Change;
                        string updatePath = i_libraryPath;
                        if (!string.IsNullOrEmpty(i_oldFilePath))
                        {
                            updateType = DtUpdateType.Renamed;
                            updatePath = i_oldFilePath;
                        }

                        updateData = new CDtViewMonitorAcquireData(
                                worker.DirectoryItemViewModel,
                                CDtCabinetUtility.GetViewMonitorItemData,
                                new UpdateViewDelegate(worker.UpdateBrowserWindow),
                                updateItem,
                                thumbnailRequest,
                                updateType,
                                updatePath);
                        updateData.ForcePreview = true; //プレビュー強制更新
                        updateData.ForceUpdate = true; //アイテム強制更新
                        if (DtUpdateType.Renamed.Equals(updateType))
                        {
                            updateData.ForceRename = true; //リネーム強制更新
                        }
                        viewMonitorAcquire.PushRequestQueue(updateData);
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are only logged; the end-of-function log line is still written by the
                // finally block.
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("AutoUpdateFileListViewItem"));
            }
        }

        /// <summary>
        /// 現在のディレクトリアイテムビューモデルを取得します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <returns>現在のディレクトリアイテムビューモデル</returns>
        public static CDtTreeItemViewModel GetCurrentDirectoryItemViewModel(CDtLogicViewModel i_logicViewModel)
        {
            // Returns the browser's selected navigation node. The refresh requests use it as their
            // owning directory, and it is read from the navigation state, not from the file list.
            if (null == i_logicViewModel)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
                    i_logicViewModel, "i_logicViewModel");
            }

            return i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
        }

        /// <summary>
        /// プレビューダウンロードコマンドを実行キューに追加
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_previewWindow">プレビュー対象のファイルリスト表示ペインの種別</param>
        /// <returns>プレビューダウンロードコマンド</returns>
        public static CDtPreviewDownloadFileCommand PushPreviewDownloadCommand(
            CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, 
            DtPreviewWindow i_previewWindow)
        {
            // Passes the list {0}, the value that requests all pages, so callers that do not deal
            // with pages get the whole document previewed.
            return PushPreviewDownloadCommand(i_logicViewModel, i_commandParameter, 
                i_previewWindow, new List<int>() { 0 });
        }

        /// <summary>
        /// プレビューダウンロードコマンドを実行キューに追加
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_previewWindow">プレビュー対象のファイルリスト表示ペインの種別</param>
        /// <param name="i_pageNumList">ページ番号１始まり、０すべてのページ</param>
        /// <returns>プレビューダウンロードコマンド</returns>
        public static CDtPreviewDownloadFileCommand PushPreviewDownloadCommand(
            CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, 
            DtPreviewWindow i_previewWindow, IList<int> i_pageNumList)
        {
            // Queues a preview download only when every condition holds. The browser view model
            // for the preview window must exist with exactly one file-list item selected and its
            // preview pane visible. The item must be a file, working-folder or fax item, and the
            // status manager must report AlreadyPreview or NONE for it. In every other case null
            // is returned and nothing is queued.
            if (null == i_logicViewModel)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
                    i_logicViewModel, "i_logicViewModel");
            }

            // GetEachTypeViewModel picks the browser view model that belongs to the preview window
            // kind. The selection, the pane visibility and the parent node are all read from that
            // view model, not from the agent's own browser.
            IDtBrowserViewModel browserViewModel = CDtPreviewStatusManager.GetEachTypeViewModel(
                i_logicViewModel.Agent.Browser, i_previewWindow);
            if ((null != browserViewModel) && (1 == browserViewModel.Status.SelectedFileListItems.Count))
            {
                if (browserViewModel.PreviewPaneVisibility.Equals(Visibility.Visible))
                {
                    // Exactly one item is selected at this point, so index 0 is that item.
                    IDtViewItemInfo selectedItem = browserViewModel.Status.SelectedFileListItems[0];
                    // The file list's parent node is handed to the command as the folder that
                    // holds the selected item.
                    CDtTreeItemViewModel currentNode = browserViewModel.Status.FileListData.ParentNode;

                    if (selectedItem is CDtFileItemWrapper ||
                        selectedItem is CDtWorkingFolderItem ||
                        selectedItem is CDtFaxItemWrapper)
                    {
                        DtPreviewItemStatus isExecuted = DtPreviewItemStatus.Preview;
                        // SetPreviewStatus records the item as the one previewed in that window.
                        // Its return value replaces the initial Preview and decides whether a
                        // download is queued.
                        isExecuted = i_logicViewModel.Agent.PreviewHelper.StatusManager.SetPreviewStatus(
                            i_logicViewModel.Agent.Browser, selectedItem, i_previewWindow);
                        if (DtPreviewItemStatus.AlreadyPreview.Equals(isExecuted) ||
                            DtPreviewItemStatus.NONE.Equals(isExecuted))
                        {
                            // A new parameter with PreviewDownloadFileCommandId is derived from
                            // the caller's one. Its browser type is then aligned with the preview
                            // window, so the command acts on the pane being previewed even when
                            // the trigger came from the other browser.
                            CDtCommandParameter preCommandParameter = CDtLogicViewModelUtility.CreateCommandParameter(
                                i_commandParameter, DtCommandId.PreviewDownloadFileCommandId, false);
                            equalsWindowType(i_previewWindow, preCommandParameter);

                            CDtPreviewDownloadFileCommand previewDownloadFileCommand = new CDtPreviewDownloadFileCommand(
                                i_logicViewModel,
                                preCommandParameter,
                                currentNode,
                                selectedItem,
                                i_pageNumList,
                                i_previewWindow,
                                isExecuted);
                            // Cancellation support is copied from the logic status at queue time.
                            // The queued command is returned so the caller can keep a handle to
                            // it.
                            previewDownloadFileCommand.SupportsCancellation = i_logicViewModel.LogicStatus.CanPreviewCancel;
                            i_logicViewModel.ActionCommandInvoker.PushActionCommand(previewDownloadFileCommand);
                            return previewDownloadFileCommand;
                        } 
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 自動更新トリガー、プレビュー対象種別でブラウザー種別を一致させる
        /// </summary>
        /// <param name="i_previewWindow">プレビュー対象種別</param>
        /// <param name="io_commandParameter">コマンドパラメーター</param>
        private static void equalsWindowType(DtPreviewWindow i_previewWindow,
            CDtCommandParameter io_commandParameter)
        {
            // Only MainWindow and SearchWindow are mapped, to MainBrowser and Search. For any
            // other window kind BrowserType is left as it was, and the early returns only skip an
            // assignment that would change nothing.
            if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
            {
                if (DtBrowserType.MainBrowser.Equals(io_commandParameter.BrowserType))
                {
                    return;
                }
                io_commandParameter.BrowserType = DtBrowserType.MainBrowser;

            }
            else if (DtPreviewWindow.SearchWindow.Equals(i_previewWindow))
            {
                if (DtBrowserType.Search.Equals(io_commandParameter.BrowserType))
                {
                    return;
                }
                io_commandParameter.BrowserType = DtBrowserType.Search;
            }
        }

        #endregion

        #region キャビネットPlugInに取込み
        /// <summary>
        /// 取込み時の更新データを取得
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_sourceCabinet">コキャビネット情報</param>
        /// <param name="i_destCabinet">共通キャビネット情報</param>
        /// <param name="i_copyItemData">コピー元情報データ</param>
        /// <param name="i_destItem">取込み元のアイテム情報</param>
        /// <param name="i_thumbnailsRequest">おまかせサムネイル情報 変更されたサムネイル情報をアイテムに設定し直すためにリクエストサイズの係数を変更する</param>
        /// <param name="i_isSameFileExtensionProperties">同一のファイル拡張属性が定義されているか(false:していない、true:している)</param>
        /// <returns>アイテム情報</returns>
        [CLSCompliant(false)]
        public static CDtItem GetUpdateItem(
            CDtLogicViewModel i_logicViewModel, CDtCabinet i_sourceCabinet, CDtCabinet i_destCabinet, CDtCopyItemData i_copyItemData,
            CDtItem i_destItem, CDtThumbnailsRequest i_thumbnailsRequest, bool i_isSameFileExtensionProperties)
        {
            // Builds the destination item with the source file's special extension properties
            // added, for a PDF brought from one cabinet into another. The result is null unless
            // all four reference arguments are set and the caller reports matching extension
            // definitions. Both cabinets must also allow direct file reference, location sharing,
            // upload, inner copy and inner move, and the destination item must be a PDF file
            // outside both cabinets' DB-exclude folders.
            CDtItem resultItem = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("GetUpdateItem"));

                // Any null argument returns null at once; the finally block still writes the end
                // log line.
                if ((null == i_destItem) || (null == i_copyItemData) || (null == i_sourceCabinet) || (null == i_destCabinet))
                {
                    return resultItem;
                }

                if (i_isSameFileExtensionProperties &&
                    i_sourceCabinet.FileDirectReference && i_sourceCabinet.AcceptLocationSharing &&
                    i_sourceCabinet.CanUpload && i_sourceCabinet.CanInnerCopy && i_sourceCabinet.CanInnerMove &&
                    i_destCabinet.FileDirectReference && i_destCabinet.AcceptLocationSharing &&
                    i_destCabinet.CanUpload && i_destCabinet.CanInnerCopy && i_destCabinet.CanInnerMove)
                {
                    if (DtItemType.FILE.Equals(i_destItem.FileType) && CDtBrowserCheckUtility.IsPdf(i_destItem.Location))
                    {
                        // Both the destination location and the source file path are checked. If
                        // either lies in an excluded folder, the two flags are logged and null is
                        // returned.
                        bool isExcludeDirectoryForDest = i_destCabinet.IsDBExcludeFolder(i_destItem.Location, true);
                        bool isExcludeDirectoryForSource = i_sourceCabinet.IsDBExcludeFolder(i_copyItemData.FilePath, true);
                        if (isExcludeDirectoryForDest || isExcludeDirectoryForSource)
                        {
                            CDtDefines.Logger.LogComment(
                                15u, "DestFolder({0}) or SourceFolder({1}) is ExcludeFolder.",
                                isExcludeDirectoryForDest, isExcludeDirectoryForSource);
                            return resultItem;
                        }

                        // The destination is reloaded from its cabinet with no property list and
                        // no thumbnail request. Properties are added only when the reloaded item
                        // is a FILE; any other type is returned as reloaded.
                        resultItem = i_destCabinet.GetItem(null, null, i_destItem);
                        if (DtItemType.FILE.Equals(resultItem.FileType))
                        {
                            // The source item comes from the navigation cache when possible. Only
                            // on a miss is it fetched from the source cabinet, with that cabinet's
                            // extension definitions and the caller's thumbnail request.
                            CDtItem sourceFileItem = GetCacheFileItem(i_copyItemData.FilePath, i_sourceCabinet, i_logicViewModel);
                            if (null == sourceFileItem)
                            {
                                sourceFileItem = i_sourceCabinet.GetItem(
                                    i_sourceCabinet.ExtensionProperties,
                                    i_thumbnailsRequest,
                                    CDtCommonDataUtility.CreateItem(i_copyItemData.FilePath, DtItemType.FILE));
                            }

                            // Each property is cloned without its value and the source value is
                            // assigned after, so the result gets property objects of its own. They
                            // are appended to whatever the reloaded destination item already
                            // holds.
                            foreach (CDtItemProperty citeinetProperty in sourceFileItem.ExtendProperties)
                            {
                                CDtItemProperty clone = citeinetProperty.CloneExceptValue();
                                clone.Value = citeinetProperty.Value;
                                resultItem.ExtendProperties.Add(clone);
                            }
                            
                            // An item left with no extension properties is dropped to null. The
                            // log line records how many properties the source had.
                            if ((null != resultItem.ExtendProperties) && (0 == resultItem.ExtendProperties.Count))
                            {
                                CDtDefines.Logger.LogComment(
                                    15u, "UpdateItem have not ExtendProperties(count={0}).",
                                    sourceFileItem.ExtendProperties.Count);
                                resultItem = null;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // Any exception, including one from the reload or the source fetch, yields null.
                resultItem = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("GetUpdateItem"));
            }
            return resultItem;
        }

        /// <summary>
        /// キャッシュファイルを取得
        /// </summary>
        /// <param name="i_FilePath">ファイルパス</param>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <returns>キャッシュファイル</returns>
        [CLSCompliant(false)]
        public static CDtItem GetCacheFileItem(string i_FilePath, CDtCabinet i_cabinet, CDtLogicViewModel i_logicViewModel)
        {
            // Finds a file item in the navigation cache without asking the cabinet. It takes the
            // cached node for the file's folder and scans that node's cached file infos for a
            // case-insensitive location match. The result is null for an empty path, a null view
            // model or cabinet, an uncached folder, no match, or a match that is not a
            // CDtFileItemWrapper. There is no catch here, so exceptions reach the caller after the
            // end log line.
            CDtItem item = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("GetCacheFileItem"));
                if ((!string.IsNullOrEmpty(i_FilePath)) && (null != i_logicViewModel) && (null != i_cabinet))
                {

                    // With false, GetFolderPath gives the parent folder, which together with the
                    // cabinet is the key for the navigation cache.
                    string folderPath = CDtBrowserPathUtility.GetFolderPath(i_FilePath, false);
                    CDtTreeItemViewModel nodeItem = i_logicViewModel.Agent.NavigationHelper.GetCache(folderPath, i_cabinet);
                    if (null != nodeItem)
                    {
                        foreach (IDtViewItemInfo viewInfo in nodeItem.CacheItems.FileInfos) // キャッシュ済みのアイテムからアイテムを取得
                        {
                            if (viewInfo.EqualsLocation(i_FilePath, StringComparison.OrdinalIgnoreCase))
                            {
                                CDtFileItemWrapper fileItem = viewInfo as CDtFileItemWrapper;
                                // Only the first matching entry is examined. If it is not a file
                                // wrapper the scan stops with null instead of looking further.
                                if (null == fileItem)
                                {
                                    break;
                                }

                                item = fileItem.Item;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("GetCacheFileItem"));
            }
            return item;
        }
        #endregion

        #region 共通部品パラメーターセット

        /// <summary>
        /// 共通部品のチェックイン確認ダイアログを呼び出す (UIスレッドで呼び出す)
        /// </summary>
        /// <param name="i_fileItem">選択アイテム情報</param>
        /// <param name="i_isFiles">ファイル数(true:複数,false:単数)。複数のときだけ「すべてはい」を押せる</param>
        /// <param name="i_owner">オーナービュー</param>
        /// <param name="i_isPropertyUpdate">プロパティ更新のチェックインなら true (メッセージが変わる)</param>
        /// <returns>ダイアログ表示結果 (Yes / AllYes / No / Cancel)</returns>
        [CLSCompliant(false)]
        public static DtBrowserDialogResult CheckInConfirmDialog(CDtItem i_fileItem, bool i_isFiles, Window i_owner, bool i_isPropertyUpdate)
        {
            // Shows the check-in confirmation dialog on the calling thread and returns its result
            // unchanged.
            if (null == i_fileItem)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(
                    i_fileItem, "i_fileItem");
            }

            // The dialog reads these entries by position: the property-update flag, the file's
            // leaf name, the multiple-files flag, then a fixed true. Changing their order or count
            // changes what the dialog receives.
            Object[] uiLoadParameter = new object[]
            {
                i_isPropertyUpdate,
                Path.GetFileName(i_fileItem.Location),
                i_isFiles,
                true
            };

            var dialogData = new CDtDialogData(
                i_owner,
                null,
                null,
                uiLoadParameter);

            // CreateDialogBaseInstance builds the dialog from its type, and the as-cast gives the
            // concrete dialog, whose ShowDialog returns a DtBrowserDialogResult.
            CDtCabinetFileCheckInConfirmDialog checkInConfirmDialog
                = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileCheckInConfirmDialog), dialogData) as CDtCabinetFileCheckInConfirmDialog;

            return checkInConfirmDialog.ShowDialog();
        }

        /// <summary>
        /// 共通部品のCheckInDialogを呼び出す
        /// </summary>
        /// <param name="i_fileItem">選択アイテム情報</param>
        /// <param name="i_isFiles">ファイル数(true:複数,false:単数)</param>
        /// <param name="i_owner">オーナービュー</param>
        /// <param name="i_checkinCommentType">チェックイン時にコメント入力欄(false:非表示 true:表示)</param>
        /// <param name="i_isVisbleFileName"> ファイル名を画面に表示するか。true:表示する。false:表示しない。</param>
        /// <param name="i_restrictData">文字数制限。</param>
        /// <returns>ダイアログ表示結果と入力された文字列のリストを返却</returns>
        [CLSCompliant(false)]
        public static IList<object> CheckInDialog(CDtItem i_fileItem, bool i_isFiles, 
            Window i_owner, DtCheckinCommentType i_checkinCommentType, bool i_isVisbleFileName, 
            CDtRestrictData i_restrictData)
        {
            // Shows the check-in dialog and returns a two-element list: index 0 is the
            // DtBrowserDialogResult and index 1 the comment string. The comment is read only on
            // OK, so any other result comes back with an empty string.
            if (null == i_fileItem)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(
                    i_fileItem, "i_fileItem");
            }

            List<object> paramList = new List<object>();
            string comment = string.Empty;
            // The dialog reads these by position: leaf name, multiple-files flag, comment-field
            // type, show-file-name flag and the length restriction.
            Object[] uiLoadParameter = new object[]
            {
                Path.GetFileName(i_fileItem.Location),
                i_isFiles,
                i_checkinCommentType,
                i_isVisbleFileName,
                i_restrictData
            };

            var dialogData = new CDtDialogData(
                i_owner,
                null,
                null,
                uiLoadParameter);

            CDtCabinetFileCheckInDialog cabinetFileCheckInDialog 
                = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileCheckInDialog), dialogData) as CDtCabinetFileCheckInDialog;

            // The result is kept in a local so the apply-to-all check below can upgrade it before
            // it is stored.
            DtBrowserDialogResult result = cabinetFileCheckInDialog.ShowDialog();
            if (DtBrowserDialogResult.OK == result)
            {
                comment = cabinetFileCheckInDialog.Comment;
                // IsChecked is a nullable bool, and comparing it with true treats an undetermined
                // null as unchecked. OK with the box ticked becomes AllApply carrying the typed
                // comment, while OK with the box clear stays OK.
                if (true == cabinetFileCheckInDialog.CheckFileAll.IsChecked)
                {
                    result = DtBrowserDialogResult.AllApply;
                }
            }

            // Callers read the list by index, so the result must stay first and the comment
            // second.
            paramList.Add(result);
            paramList.Add(comment);

            return paramList;
        }

        /// <summary>
        /// 共通部品Dialog呼び出し + アクションコマンド実行キュープッシュまでを実行
        /// </summary>
        /// <param name="i_fileItem">選択アイテム情報</param>
        /// <param name="i_isFiles">ファイル数(true:複数,false:単数)</param>
        /// <param name="i_owner">オーナービュー</param>
        /// <param name="i_checkinCommentType">チェックイン時にコメント入力欄(false:非表示 true:表示)</param>
        /// <param name="i_isVisbleFileName"> ファイル名を画面に表示するか。true:表示する。false:表示しない。</param>
        /// <param name="i_restrictData">文字数制限。</param>
        /// <returns>ダイアログ表示結果と入力された文字列のリストを返却</returns>
        [CLSCompliant(false)]
        public static IList<object> PushActionCommandFromDialog(CDtItem i_fileItem, bool i_isFiles, 
            Window i_owner, DtCheckinCommentType i_checkinCommentType, bool i_isVisbleFileName, 
            CDtRestrictData i_restrictData)
        {
            // Shows the check-in dialog exactly as CheckInDialog does, with the same positional
            // load parameters, and returns the same two-element list of result and comment. Acting
            // on that result is left to the caller.
            if (null == i_fileItem)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(
                    i_fileItem, "i_fileItem");
            }

            List<object> paramList = new List<object>();
            string comment = string.Empty;
            // Same order as in CheckInDialog: leaf name, multiple-files flag, comment-field type,
            // show-file-name flag, length restriction.
            Object[] uiLoadParameter = new object[] 
            { 
                Path.GetFileName(i_fileItem.Location),
                i_isFiles,
                i_checkinCommentType,
                i_isVisbleFileName,
                i_restrictData
            };

            var dialogData = new CDtDialogData(
                i_owner,
                null,
                null,
                uiLoadParameter);

            CDtCabinetFileCheckInDialog cabinetFileCheckInDialog 
                = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetFileCheckInDialog), dialogData) as CDtCabinetFileCheckInDialog;

            DtBrowserDialogResult result = cabinetFileCheckInDialog.ShowDialog();
            if (DtBrowserDialogResult.OK == result)
            {
                comment = cabinetFileCheckInDialog.Comment;
                // As in CheckInDialog, a ticked apply-to-all box turns OK into AllApply, and the
                // comment stays empty for any result other than OK.
                if (true == cabinetFileCheckInDialog.CheckFileAll.IsChecked)
                {
                    result = DtBrowserDialogResult.AllApply;
                }
            }
            
            paramList.Add(result);
            paramList.Add(comment);

            return paramList;
        }

        /// <summary>
        /// 201　キャビネットPlugInに取込み、特殊拡張属性を変換名称が一致するものにコピーする
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_cabinet">キャビネットの情報</param>
        /// <param name="i_copyItemData">コピー情報</param>
        /// <returns>特殊拡張属性リスト（コピーしない場合は空の配列を返却する）</returns>
        [CLSCompliant(false)]
        public static IList<CDtItemProperty> GetExtendProperties(CDtLogicViewModel i_logicViewModel, CDtCabinet i_cabinet, CDtCopyItemData i_copyItemData)
        {
            // Returns copies of a PDF's special extension properties from the given cabinet so
            // they can be carried into the plug-in cabinet. The list stays empty unless the
            // cabinet allows direct file reference, location sharing, upload, inner copy and inner
            // move, its library data has LibraryMode equal to 1, and the path is a PDF. An
            // exception yields null instead, so callers see three outcomes: filled, empty or null.
            IList<CDtItemProperty> extendPropertyList = new List<CDtItemProperty>();

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("GetExtendProperties"));

                if ((null != i_copyItemData) && (null != i_cabinet) &&
                     i_cabinet.FileDirectReference && i_cabinet.AcceptLocationSharing && i_cabinet.CanUpload &&
                     i_cabinet.CanInnerCopy && i_cabinet.CanInnerMove &&
                     (i_cabinet.LibraryData as CDtLibraryData).LibraryMode == 1 &&
                     CDtBrowserCheckUtility.IsPdf(i_copyItemData.FilePath))
                {
                    // The cached item is used first. The cabinet is queried only on a cache miss,
                    // with the cabinet's extension definitions and no thumbnail request.
                    CDtItem itemData = GetCacheFileItem(i_copyItemData.FilePath, i_cabinet, i_logicViewModel);
                    if (null == itemData)
                    {
                        itemData = i_cabinet.GetItem(i_cabinet.ExtensionProperties,
                                                                       CDtProtocolHandlerHelper.NoneThumbnailRequest,
                                                                       CDtCommonDataUtility.CreateItem(i_copyItemData.FilePath, DtItemType.FILE));
                    }

                    // Each entry is a clone made without its value, with the source value assigned
                    // afterwards, in the order the source item lists them.
                    foreach (CDtItemProperty citeinetProperty in itemData.ExtendProperties)
                    {
                        CDtItemProperty clone = citeinetProperty.CloneExceptValue();
                        clone.Value = citeinetProperty.Value; // 値をコピー
                        extendPropertyList.Add(clone);
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                extendPropertyList = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("GetExtendProperties"));
            }

            return extendPropertyList;
        }

        #endregion  // 共通部品パラメーターセット

        #region 共通処理

        /// <summary>
        /// 次に選択すべきアイテム情報がある場合は次にアイテムを選択する。
        /// </summary>
        /// <param name="i_targetAgent">ターゲットエージェント</param>
        /// <param name="i_deletedFileListItems">削除対象のファイルリスト項目</param>
        public static void SelectNextCurrentItem(CDtUIAgent i_targetAgent, Collection<IDtViewItemInfo> i_deletedFileListItems)
        {
            // Moves the selection after file-list items have been deleted. The agent's
            // FileListHelper picks the item to select from the deleted set, the whole file list is
            // unselected, and then only that item is selected. A null agent does nothing, and a
            // null or empty deleted list just clears the selection.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("SelectNextCurrentItem"));

                if (null == i_targetAgent)
                {
                    return;
                }

                IDtViewItemInfo nextItem = null;
                if (null != i_deletedFileListItems && 0 < i_deletedFileListItems.Count)
                {
                    // The next item is worked out before UnselectAllFileList runs, so the helper
                    // sees the list state from before the selection is cleared.
                    nextItem = i_targetAgent.FileListHelper.GetDeleteSelectItem(i_deletedFileListItems);
                }

                CDtLogicViewModelUtility.UnselectAllFileList(i_targetAgent.Browser);
                if (nextItem != null)
                {
                    i_targetAgent.Browser.Status.SetSelectedFileItems(new Collection<IDtViewItemInfo>() { nextItem });
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("SelectNextCurrentItem"));
            }
        }

        /// <summary>
        /// ナビゲーションペインで、Faxライブラリが選択されているか
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <returns>ナビゲーションペインでFaxライブラリが選択されているか</returns>
        public static IDtViewItemInfo GetNavigarionPaneSelectedFaxLibrary(CDtLogicViewModel i_logicViewModel)
        {
            if (null == i_logicViewModel)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
                    i_logicViewModel, "i_logicViewModel");
            }

            // Returns the view item of the node selected on the fax-folder tab of the navigation
            // pane, or null when that tab has no selected node. Callers test the returned item for
            // null.
            CDtTreeItemViewModel itemViewModel = i_logicViewModel.Agent.NavigationHelper.GetNavigationSelectedNode(DtTabId.FaxFolderTab);
            IDtViewItemInfo viewItemInfo = null;
            if (null != itemViewModel)
            {
                viewItemInfo = itemViewModel.ViewItem;
            }

            return viewItemInfo;
        }

        /// <summary>
        /// 外部アプリケーションからの操作で共通動作が可能かチェックする
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <returns>外部アプリケーションからの制御が可能か</returns>
        public static bool CanExternalOperation(CDtLogicViewModel i_logicViewModel)
        {
            // Decides whether an operation started from another application may run now. Each
            // blocking state is checked in turn, and the first one found logs a warning naming it
            // and returns false.
            if (null == i_logicViewModel)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
                    i_logicViewModel, "i_logicViewModel");
            }

            // Property editing blocks the operation even when the agent has no owner window. The
            // remaining checks run only when an owner window exists, so with none the method
            // returns true after this one.
            if (i_logicViewModel.Agent.Browser.Status.IsEditProperty)
            {
                CDtDefines.Logger.LogWarning("Operation cancelled (PropertyEdit) at {0}",
                    "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CanExternalOperation"));
                return false;
            }

            Window ownerWindow = i_logicViewModel.Agent.OwnerWindow;
            if (null != ownerWindow)
            {
                if (i_logicViewModel.Agent.Browser.Status.IsRenaming)
                {
                    CDtDefines.Logger.LogWarning("Operation cancelled (Renaming) at {0}",
                        "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CanExternalOperation"));
                    return false;
                }

                if (i_logicViewModel.Agent.Browser.Status.IsEditPreview)
                {
                    CDtDefines.Logger.LogWarning("Operation cancelled (EditPreview) at {0}",
                        "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CanExternalOperation"));
                    return false;
                }

                // A wait cursor on the browser counts as busy, and the external operation is
                // refused.
                if (Cursors.Wait == i_logicViewModel.Agent.Browser.Cursor)
                {
                    CDtDefines.Logger.LogWarning("Operation cancelled (WaitCursor) at {0}",
                        "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CanExternalOperation"));
                    return false;
                }

                // A browser that cannot take focus gets one retry, and only as a minimized main
                // browser. It must also have a search agent and a Visible application status; then
                // it is restored to Normal and focusability is tested again. Any other unfocusable
                // case fails at once.
                bool focusable = i_logicViewModel.Agent.IsFocusable();
                if (!focusable)
                {
                    if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type) &&
                        i_logicViewModel.Agents.ContainsKey(DtBrowserType.Search))
                    {
                        if (DtApplicationStatus.Visible.Equals(i_logicViewModel.Agent.Browser.ApplicationStatus))
                        {
                            if (WindowState.Minimized.Equals(i_logicViewModel.Agent.Browser.WindowState))
                            {
                                i_logicViewModel.Agent.Browser.WindowState = WindowState.Normal;
                                focusable = i_logicViewModel.Agent.IsFocusable();
                            }
                        }
                    }

                    if (!focusable)
                    {
                        CDtDefines.Logger.LogWarning("Operation cancelled (Focusable) at {0}",
                            "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CanExternalOperation"));
                        return false;
                    }
                }

                // An owned window other than the search window also blocks the operation, even
                // after the focus checks have passed.
                if (CDtBrowserCheckUtility.IsWindowExceptSearchInOwnedWindows(ownerWindow))
                {
                    CDtDefines.Logger.LogWarning("Operation cancelled (OwnedWindows) at {0}",
                        "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CanExternalOperation"));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 状態が検索条件選択タブの画面表示メニュー無効かを判定を行います。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <returns>無効であるか</returns>
        public static bool IsSearchConditionsTabSelectedMenuDisable(CDtLogicViewModel i_logicViewModel)
        {
            // Returns true only when the selected navigation tab is the search-condition tab and
            // the current pane is the file list; any other tab or pane gives false.
            if (null == i_logicViewModel)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
                    i_logicViewModel,"i_logicViewModel");
            }

            if (DtTabId.SearchConditionTab.Equals(i_logicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
            {
                if (DtPaneType.FileList.Equals(i_logicViewModel.Agent.Browser.Status.CurrentPane))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// キャビネット接続、切断コマンドを実行できるかチェック
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_isConnect">true:connect,false:disconnect</param>
        /// <returns>可能</returns>
        public static bool CanExecuteCabinetConnectDisconnectCommand(
            CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, bool i_isConnect)
        {
            // The checks run in order: the fax-tab menu rule, the focused navigation item, its
            // root item info, and then that root's connect or disconnect flag, chosen by
            // i_isConnect. Any missing step returns false, so a focused node whose view item is
            // not an IDtRootItemInfo can neither connect nor disconnect.
            if (null == i_logicViewModel)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
                    i_logicViewModel,"i_logicViewModel");
            }

            /// FAXライブラリタブ選択状態でメニュー無効かを判別
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(i_logicViewModel, i_commandParameter))
            {
                return false;
            }

            CDtTreeItemViewModel itemViewModel = CDtCabinetGetListCommon.GetNavigationFocusedItem(i_logicViewModel.Agent);
            if (null == itemViewModel)
            {
                return false;
            }

            IDtRootItemInfo itemInfo = itemViewModel.ViewItem as IDtRootItemInfo;
            if (null == itemInfo)
            {
                return false;
            }
            if (i_isConnect)
            {
                return itemInfo.CanExecuteConnect;
            }
            else
            {
                return itemInfo.CanExecuteDisconnect;
            }
        }

        /// <summary>
        /// フォルダ名称の変更、移動が監視対象に影響するか
        /// </summary>
        /// <param name="i_oldPath">変更前のフルパス</param>
        /// <returns>影響するか判定する</returns>
        public static bool IsCheckFollowMonitorTarget(string i_oldPath)
        {
            try
            {
                // Tells whether renaming or moving the folder at i_oldPath affects a normal
                // folder-monitor target, that is a target equal to the path or lying beneath it.
                // Both tests ignore case. An empty path or any exception gives false.
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("IsCheckFollowMonitorTarget"));

                if (!string.IsNullOrEmpty(i_oldPath))
                {
                    foreach (CDtMonitorTarget monitorTarget in
                        CDtMoniTargetHandlerManager.Instance.TargetList.NormalMonitorTargetList)
                    {
                        // The subfolder test adds a separator after the old path before the prefix
                        // match. For an old path ending in Doc, a target at the sibling Docs does
                        // not match, while Doc followed by a separator and Sub does.
                        if (i_oldPath.Equals(monitorTarget.FolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                        else if (monitorTarget.FolderPath.StartsWith(CDtBrowserPathUtility.ConcatSeparator(i_oldPath), StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("IsCheckFollowMonitorTarget"));
            }
        }

        /// <summary>
        /// フォルダ名称の変更、移動がアクションアイコンに影響するか
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_oldPath">変更前のフルパス</param>
        /// <returns>影響するか判定する</returns>
        public static bool IsCheckFollowActionFolder(CDtLogicViewModel i_logicViewModel, string i_oldPath)
        {
            try
            {
                // A null view model returns false. So does any answer from the output bar other
                // than Success, and so does any exception.
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("IsCheckFollowActionFolder"));

                if (null != i_logicViewModel)
                {
                    CDtCommandParameter<object> paramForIsIncludeActionFolder =
                        new CDtCommandParameter<object>(DtCommandId.CmdRefrectFolderMaster, i_oldPath);
                    // The output bar's ActionFolder controller decides whether the path holds
                    // action folders. Only a Success result counts as affected.
                    DtOutputExecuteCommandResult isIncludeActionFolderCommand =
                            i_logicViewModel.OutputBarManager.Controller.ExecuteCommand(
                            "ActionFolder", paramForIsIncludeActionFolder);

                    if (DtOutputExecuteCommandResult.Success.Equals(isIncludeActionFolderCommand))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("IsCheckFollowActionFolder"));
            }
        }

        /// <summary>
        /// フォルダ名称の変更、移動が自動実行対象に影響するか
        /// </summary>
        /// <param name="i_oldPath">変更前のフルパス</param>
        /// <returns>影響するか判定する</returns>
        public static bool IsCheckFollowAutoExecutionTarget(string i_oldPath)
        {
            try
            {
                // Uses the same equal-or-beneath tests as IsCheckFollowMonitorTarget, over the
                // auto-execution targets. An empty path or any exception gives false.
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("IsCheckFollowAutoExecutionTarget"));

                if (!string.IsNullOrEmpty(i_oldPath))
                {
                    foreach (CDtAutoExecutionTarget autoExecutionTarget in
                        CDtAutoExecutionFolderManager.Instance.TargetList.TargetList)
                    {
                        // Only targets whose IsSuspended is true are considered; other
                        // auto-execution targets never make this return true.
                        if (autoExecutionTarget.IsSuspended)
                        {
                            if (i_oldPath.Equals(autoExecutionTarget.FolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                            else if (autoExecutionTarget.FolderPath.StartsWith(CDtBrowserPathUtility.ConcatSeparator(i_oldPath), StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("IsCheckFollowAutoExecutionTarget"));
            }
        }

        /// <summary>
        /// フォルダ名称の変更、移動を各監視のターゲット、アイコンに反映する
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_followFolderDataList">変更、移動情報</param>
        /// <param name="i_isCopy">コピーフラグ</param>
        /// <param name="i_sourceBrowserType">ソースブラウザタイプ</param>
        /// <param name="i_destBrowserType">デストブラウザタイプ</param>
        public static void FollowFolderPathList(CDtLogicViewModel i_logicViewModel, IList<CDtFollowFolderData> i_followFolderDataList, 
            bool i_isCopy, DtBrowserType i_sourceBrowserType, DtBrowserType i_destBrowserType)
        {
            try
            {
                // Carries a batch of folder renames or moves over to monitor targets, output
                // icons, work icons and auto-execution targets, in that order. Each entry's own
                // flags decide which of these it takes part in. A null view model or list does
                // nothing apart from logging.
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("FollowFolderPathList"));

                if ((null != i_logicViewModel) && (null != i_followFolderDataList))
                {
                    // The manager's ArrayList is copied into a list, and followMonitorFolderPath
                    // walks that copy while it removes and adds targets through the manager.
                    ArrayList monitors = CDtMoniTargetHandlerManager.Instance.TargetList.NormalMonitorTargetList;
                    IList<CDtMonitorTarget> normalMonitorTargetList = new List<CDtMonitorTarget>();
                    foreach (CDtMonitorTarget monitor in monitors) // Collectionのままでは、foreachで回せない
                    {
                        normalMonitorTargetList.Add(monitor);
                    }

                    bool isReturn = false;
                    // 各監視の移動対称分まわす
                    foreach (CDtFollowFolderData followFolderData in i_followFolderDataList) 
                    {
                        // For each flagged entry the monitor targets are moved first, and then the
                        // folder's monitor flags are refreshed in the tree and in the search
                        // results. The first failure stops the loop and leaves later entries
                        // unmoved; the failing helper has already shown a message box.
                        if (followFolderData.IsSetMonitorTarget)
                        {
                            isReturn = followMonitorFolderPath(i_logicViewModel,
                                followFolderData.SourceFolderPath, followFolderData.DestFolderPath, followFolderData.CabinetPath, normalMonitorTargetList);
                            if (!isReturn)
                            {
                                break;
                            }

                            // For a copy the source folder's flags are refreshed as well, using
                            // the source browser type, before the destination is refreshed with
                            // the destination browser type.
                            if (i_isCopy)
                            {
                                updateFolderIsMonitoring(
                                    i_logicViewModel, followFolderData.SourceFolderPath, followFolderData.CabinetPath, i_sourceBrowserType);
                            }
                            updateFolderIsMonitoring(
                                i_logicViewModel, followFolderData.DestFolderPath, followFolderData.CabinetPath, i_destBrowserType);
                        }
                    }

                    // isReturn holds only the last monitor result here, and it is false when no
                    // entry asked for monitor following. True re-raises SelectedFileListItems on
                    // the main browser, and also on the search browser when the source was the
                    // search browser.
                    if (isReturn)
                    {
                        i_logicViewModel.Agent.Browser.NotifyUpdate("SelectedFileListItems"); // 再更新
                        if (DtBrowserType.Search.Equals(i_sourceBrowserType))
                        {
                            CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                            if (null != agent)
                            {
                                agent.Browser.NotifyUpdate("SelectedFileListItems"); // 再更新
                            }
                        }
                    }

                    // Output-bar icons are followed for every entry flagged IsSetActionFolder,
                    // then work-folder icons in a second pass. A failure stops only its own pass,
                    // because isReturn is overwritten by the next pass.
                    IList<CDtOutputIconViewModel> outputIcons = i_logicViewModel.Agent.Browser.Status.OutputIcons;
                    // 各監視の移動対称分まわす
                    foreach (CDtFollowFolderData followFolderData in i_followFolderDataList) 
                    {
                        if (followFolderData.IsSetActionFolder)
                        {
                            isReturn = followActionFolderPath(i_logicViewModel,
                                followFolderData.SourceFolderPath, followFolderData.DestFolderPath, outputIcons, true);
                            if (!isReturn)
                            {
                                break;
                            }
                        }
                    }

                    IList<CDtOutputIconViewModel> workIcons = i_logicViewModel.Agent.Browser.Status.WorkIcons;
                    // 各監視の移動対称分まわす
                    foreach (CDtFollowFolderData followFolderData in i_followFolderDataList)
                    {
                        if (followFolderData.IsSetActionFolder)
                        {
                            isReturn = followActionFolderPath(i_logicViewModel,
                                followFolderData.SourceFolderPath, followFolderData.DestFolderPath, workIcons, false);
                            if (!isReturn)
                            {
                                break;
                            }
                        }
                    }

                    // Auto-execution targets are handled last by the list overload of
                    // followAutoExecutionFolderPath. That overload refreshes the flags, notifies
                    // the browsers and marks executing tasks as errors by itself.
                    isReturn = followAutoExecutionFolderPath(
                        i_logicViewModel, i_followFolderDataList, i_isCopy, i_sourceBrowserType, i_destBrowserType);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("FollowFolderPathList"));
            }
        }

        /// <summary>
        /// フォルダ名称の変更、移動を各監視のターゲット、アイコンに反映する
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_oldPath">変更前のパス</param>
        /// <param name="i_newPath">変更後のパス</param>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        /// <param name="i_isSetMonitorTarget">フォルダ監視ターゲットへ反映</param>
        /// <param name="i_isSetActionFolder">アクションアイコンへ反映</param>
        /// <param name="i_isSetAutoExecutionFolder">自動実行へ反映</param>
        /// <param name="i_browserType">ブラウザタイプ</param>
        public static void FollowFolderPath(CDtLogicViewModel i_logicViewModel, 
            string i_oldPath, string i_newPath, string i_cabinetPath, 
            bool i_isSetMonitorTarget, bool i_isSetActionFolder, bool i_isSetAutoExecutionFolder, 
            DtBrowserType i_browserType)
        {
            try
            {
                // Single-folder form of FollowFolderPathList, with the three kinds of target
                // chosen by the boolean arguments instead of per-entry flags. The monitor and
                // auto-execution parts refresh flags and notify the browsers only when their
                // follow helper returns true, and i_browserType decides whether the search browser
                // is refreshed too.
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("FollowFolderPath"));

                if (null != i_logicViewModel)
                {
                    if (i_isSetMonitorTarget)
                    {
                        // The manager's list is copied before followMonitorFolderPath walks it,
                        // the same way as in the list version.
                        ArrayList monitors = CDtMoniTargetHandlerManager.Instance.TargetList.NormalMonitorTargetList;
                        IList<CDtMonitorTarget> normalMonitorTargetList = new List<CDtMonitorTarget>();
                        foreach (CDtMonitorTarget monitor in monitors) // Collectionのままでは、foreachで回せない
                        {
                            normalMonitorTargetList.Add(monitor);
                        }

                        // A false result, for example when the old and new paths are equal
                        // ignoring case, skips the flag refresh and the notifications.
                        if (followMonitorFolderPath(i_logicViewModel, i_oldPath, i_newPath, i_cabinetPath, normalMonitorTargetList))
                        {
                            updateFolderIsMonitoring(i_logicViewModel, i_newPath, i_cabinetPath, i_browserType);
                            i_logicViewModel.Agent.Browser.NotifyUpdate("SelectedFileListItems"); // 再更新
                            if (DtBrowserType.Search.Equals(i_browserType))
                            {
                                CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                                if (null != agent)
                                {
                                    agent.Browser.NotifyUpdate("SelectedFileListItems"); // 再更新
                                }
                            }
                        }
                    }

                    if (i_isSetActionFolder)
                    {
                        IList<CDtOutputIconViewModel> outputIcons = i_logicViewModel.Agent.Browser.Status.OutputIcons;
                        // Output-bar icons and work icons are followed one after the other,
                        // whatever the first result. A failure has already been reported by its
                        // own message box.
                        followActionFolderPath(i_logicViewModel, i_oldPath, i_newPath, outputIcons, true);

                        IList<CDtOutputIconViewModel> workIcons = i_logicViewModel.Agent.Browser.Status.WorkIcons;
                        followActionFolderPath(i_logicViewModel, i_oldPath, i_newPath, workIcons, false);
                    }

                    if (i_isSetAutoExecutionFolder)
                    {
                        // The auto-execution target list is copied before the walk, so the
                        // removals and additions made by the manager during the walk do not affect
                        // the enumeration.
                        IList<CDtAutoExecutionTarget> autoExecutions = CDtAutoExecutionFolderManager.Instance.TargetList.TargetList;
                        IList<CDtAutoExecutionTarget> autoExecutionTargetList = new List<CDtAutoExecutionTarget>();
                        foreach (CDtAutoExecutionTarget monitor in autoExecutions)
                        {
                            autoExecutionTargetList.Add(monitor);
                        }

                        // After a successful move the new folder's auto-execution flags are
                        // refreshed and the browsers notified. Then any file still marked
                        // Executing under the new path is switched to Error.
                        if (followAutoExecutionFolderPath(i_logicViewModel, i_oldPath, i_newPath, i_cabinetPath, autoExecutionTargetList))
                        {
                            updateFolderIsAutoExecution(i_logicViewModel, i_newPath, i_cabinetPath, i_browserType);
                            i_logicViewModel.Agent.Browser.NotifyUpdate("SelectedFileListItems"); // 再更新
                            if (DtBrowserType.Search.Equals(i_browserType))
                            {
                                CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                                if (null != agent)
                                {
                                    agent.Browser.NotifyUpdate("SelectedFileListItems"); // 再更新
                                }
                            }

                            changeAutoExecutionTaskStatusExecutingToError(i_logicViewModel, i_newPath);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("FollowFolderPath"));
            }
        }
        #endregion // 共通処理

        /// <summary>
        /// ホストIDを取得する
        /// </summary>
        /// <param name="i_abstractRootItemInfo">ルートアイテム情報</param>
        /// <returns>ホストID(取得できない場合:null)</returns>
        [CLSCompliant(false)]
        public static string GetHostID(CDtAbstractRootItemInfo i_abstractRootItemInfo)
        {
            // The host ID comes from the root item's own LibraryData when it is set. Otherwise the
            // library is looked up by the item's Address in CDtLibraryManager. A null argument, a
            // missing library or any exception during the lookup leaves the result null.
            string hostID = null;
            if (null != i_abstractRootItemInfo)
            {
                if (null != i_abstractRootItemInfo.LibraryData)
                {
                    hostID = i_abstractRootItemInfo.LibraryData.HostID;
                }
                else
                {
                    try
                    {
                        CDtLibraryData data = CDtLibraryManager.GetInstance().GetLibrary(i_abstractRootItemInfo.Address);
                        if (null != data)
                        {
                            hostID = data.HostID;
                        }
                    }
                    catch (Exception exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }
            }
            return hostID;
        }

        /// <summary>
        /// 指定されたキャビネットに応じて、コンテキストメニューの無効コマンドを設定する
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_agent">UIエージェント</param>
        public static void SetContextMenuCollapseList(CDtCabinet i_cabinet, CDtUIAgent i_agent)
        {
            // Applies the cabinet's disabled-command list only when that cabinet is the logical
            // root of the folder the agent's file list is showing. Each link of that chain is
            // null-checked first, so a browser showing another cabinet, or nothing, keeps its
            // current commands.
            if ((null != i_cabinet) && 
                (null != i_agent) &&
                (null != i_agent.Browser.Status.FileListData) &&
                (null != i_agent.Browser.Status.FileListData.ParentNode) &&
                (null != i_agent.Browser.Status.FileListData.ParentNode.LogicalRootNode) &&
                (null != i_agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem) &&
                    i_agent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem.EqualsItem(i_cabinet))
            {
                // The ids come from getContextMenuCollapseList and are handed as a whole to the
                // navigation helper.
                IList<DtCommandId> collapseList = getContextMenuCollapseList(i_cabinet);
                i_agent.NavigationHelper.SetInvalidCommands(collapseList);
            }
        }

        /// <summary>
        /// ナビゲーションペイン、ファイルリスト表示ペインを更新するかを判定します。
        /// </summary>
        /// <param name="i_treeItemViewModel">ナビゲーションペインの選択アイテムです。</param>
        /// <param name="i_isSearchWindow">検索結果表示から判定するか。</param>
        /// <returns>true:更新する false:更新しない</returns>
        public static bool IsUpdateNavigationPaneAndFileListViewPane(
            CDtTreeItemViewModel i_treeItemViewModel, bool i_isSearchWindow)
        {
            // Any other combination returns true, including every call with i_isSearchWindow false
            // or with FileListItems null.
            if ( i_isSearchWindow && 
                (null != i_treeItemViewModel) &&
                (false == i_treeItemViewModel.HasItems) &&
                (null != i_treeItemViewModel.FileListItems) &&
                (0 >= i_treeItemViewModel.FileListItems.Count)) 
            {
                // 検索結果表示から判定する設定で、取得キャッシュをもたない、取得したファイルリストが空の場合は更新しない。
                return false;
            }

            return true;
        }

        /// <summary>
        /// 文末にセパレータがあるか
        /// </summary>
        /// <param name="i_copyItemDataList">移動元データリスト</param>
        /// <returns>文末にセパレータを含まない場合は処理成功:Success、さらで場合は処理失敗</returns>
        public static CDtResultData CheckSelectedItemEndsWithSeparator(IList<CDtCopyItemData> i_copyItemDataList)
        {
            // Checks each copy entry in order and returns the first result that is not Success,
            // together with its message. If every entry passes, the result in hand is set to
            // Success, so an empty list passes too. A null list is logged and becomes a Failure
            // carrying message MG_FLV_0019.
            CDtResultData checkResult = new CDtResultData(DtResultType.Failure);
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CheckSelectedItemEndsWithSeparator"));

                if (null == i_copyItemDataList)
                {
                    throw new ArgumentNullException("i_copyItemDataList");
                }

                // Each entry gets its own result object from the per-entry check, and checkResult
                // is replaced by it each time.
                foreach (CDtCopyItemData copyItemData in i_copyItemDataList)
                {
                    checkResult = checkFilePathEndsWithSeparator(copyItemData);
                    if (!DtResultType.Success.Equals(checkResult.Result))
                    {
                        return checkResult;
                    }
                }
                checkResult.Result = DtResultType.Success;
            }
            catch (ArgumentNullException argumentNullException)
            {
                CDtDefines.Logger.LogErrorException(argumentNullException);
                checkResult.Result = DtResultType.Failure;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                    "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("191"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CheckSelectedItemEndsWithSeparator"),
                    "resultData.Result:{0}", checkResult.Result);
            }
            return checkResult;
        }

        /// <summary>
        /// 文末にセパレータがあるか
        /// </summary>
        /// <param name="i_copyItemData">移動元データ</param>
        /// <returns>文末にセパレータを含まない場合は処理成功:Success、さらで場合は処理失敗</returns>
        private static CDtResultData checkFilePathEndsWithSeparator(CDtCopyItemData i_copyItemData)
        {
            // Per-entry check used by CheckSelectedItemEndsWithSeparator. The result starts as
            // Failure and only becomes Success once the entry passes, so the early return keeps
            // Failure together with the message data set just before it.
            CDtResultData checkResult = new CDtResultData(DtResultType.Failure);
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("checkFilePathEndsWithSeparator"));

                // 引数nullチェック
                if (null == i_copyItemData)
                {
                    throw new ArgumentNullException("i_copyItemData");
                }

                // Only entries typed File are rejected for a trailing separator; a folder entry
                // whose path ends in a separator passes this check.
                if ((DtFileType.File == i_copyItemData.FileType) && CDtBrowserPathUtility.EndsWithSeparator(i_copyItemData.FilePath))
                {
                    checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                        "MG_FLV_0041",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
                    return checkResult;
                }

                checkResult.Result = DtResultType.Success;
            }
            catch (ArgumentNullException argumentNullException)
            {
                CDtDefines.Logger.LogErrorException(argumentNullException);
                checkResult.Result = DtResultType.Failure;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                    "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("201"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("checkFilePathEndsWithSeparator"),
                    "resultData.Result:{0}", checkResult.Result);
            }
            return checkResult;
        }

        /// <summary>
        /// 文末にセパレータがあるか
        /// </summary>
        /// <param name="i_viewItemInfo">アイテム情報</param>
        /// <returns>文末にセパレータを含まない場合は処理成功:Success、さらで場合は処理失敗</returns>
        public static CDtResultData CheckFilePathEndsWithSeparator(IDtViewItemInfo i_viewItemInfo)
        {
            // Checks a view item for a trailing separator. Only CDtFolderItemWrapper items whose
            // Address ends in a separator are rejected, so files and other item kinds always pass.
            // A null item is logged and becomes a Failure with message MG_FLV_0019, using a
            // different error-code key from the copy-entry version.
            CDtResultData checkResult = new CDtResultData(DtResultType.Failure);
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CheckFilePathEndsWithSeparator"));

                // 引数nullチェック
                if (null == i_viewItemInfo)
                {
                    throw new ArgumentNullException("i_viewItemInfo");
                }

                // The test uses Address, not Location, and gives a Failure with message
                // MG_FLV_0041.
                if ((i_viewItemInfo is CDtFolderItemWrapper) && CDtBrowserPathUtility.EndsWithSeparator(i_viewItemInfo.Address))
                {
                    checkResult.Result = DtResultType.Failure;
                    checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                        "MG_FLV_0041",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                    return checkResult;
                }

                checkResult.Result = DtResultType.Success;
            }
            catch (ArgumentNullException argumentNullException)
            {
                CDtDefines.Logger.LogErrorException(argumentNullException);
                checkResult.Result = DtResultType.Failure;
                checkResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                    "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CheckFilePathEndsWithSeparator"),
                    "resultData.Result:{0}", checkResult.Result);
            }
            return checkResult;
        }

        /// <summary>
        /// エクスポート詳細ダイアログを表示します。
        /// </summary>
        /// <param name="i_ownerWindow">オーナービュー</param>
        /// <param name="i_title">タイトルキー</param>
        /// <param name="i_description">説明文キー</param>
        /// <param name="i_selectItems">初期表示アイテム</param>
        /// <returns>更新した初期表示アイテム</returns>
        [CLSCompliant(false)]
        public static IList<CDtExtractSettingDisplayData> ExportSelectDetailDialog(
            Window i_ownerWindow, string i_title, string i_description, IList<CDtExtractSettingDisplayData> i_selectItems)
        {
            // ShowDialog returns a nullable bool, and only an explicit true returns the dialog's
            // SelectedItems. False, or null for a dialog closed without a result, returns null, so
            // a null return means the choice was not confirmed.
            if (null == i_selectItems)
            {
                i_selectItems = CDtBrowserUtility.ValidateArgument<IList<CDtExtractSettingDisplayData>>(
                    i_selectItems, "i_selectItems");
            }

            CDtExportSelectDetailDialog dialog = new CDtExportSelectDetailDialog(i_ownerWindow, i_title, i_description, i_selectItems);
            bool? isOk = dialog.ShowDialog();
            if (isOk.HasValue && isOk.Value)
            {
                return dialog.SelectedItems;
            }

            return null;
        }

        /// <summary>
        /// 指定されたパスに存在するフォルダーの存在確認を行います。
        /// </summary>
        /// <param name="i_browserType">ブラウザータイプ</param>
        /// <param name="i_root">ルートアイテム</param>
        /// <param name="i_fullPath">フルパス</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="io_resultData">結果返却用</param>
        [CLSCompliant(false)]
        public static void CheckFolderExist(DtBrowserType i_browserType, IDtRootItemInfo i_root, string i_fullPath, string i_fileName, CDtResultData io_resultData)
        {
            // Checks that the folder part of a path exists by asking the root for its item list.
            // Success leaves io_resultData untouched, so the caller's initial state stands, and
            // each kind of failure writes Failure plus a matching message.
            try
            {
                if (null == io_resultData)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(
                        io_resultData, "io_resultData");
                }

                if (null == i_root)
                {
                    i_root = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(
                        i_root, "i_root");
                }

                if (null == i_fullPath)
                {
                    i_fullPath = CDtBrowserUtility.ValidateArgument<string>(
                        i_fullPath, "i_fullPath");
                }

                // Therefore libraries are not checked at all; the result stays as the caller set
                // it.
                if (i_root.IsThereforeLibrary)
                {
                    return;
                }

                string folderPath = string.Empty;
                if (string.IsNullOrEmpty(i_fileName))
                {
                    folderPath = i_fullPath;
                }
                else if (i_fullPath.EndsWith(i_fileName, StringComparison.OrdinalIgnoreCase))
                {
                    folderPath = i_fullPath.Substring(0, i_fullPath.LastIndexOf(i_fileName, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    throw new ArgumentException("This path is invalid.", i_fullPath);
                }

                // The list call below is used as an existence check; its item list and next-index
                // outputs are not read afterwards.
                CDtFolderItem folderItem = CDtCommonDataUtility.CreateFolderItem(folderPath);
                string nextIndex = null;
                IList<CDtItem> folderFileItems = new Collection<CDtItem>();
                i_root.GetItemList(folderItem, null, null,
                    1, ref nextIndex, ref folderFileItems);
            }
            catch (CDtItemNotFoundException itemNotFoundException)
            {
                // The message id for a missing item is chosen by CDtCabinetHelper from the root
                // and the exception, and the error-code text comes from the exception's return
                // code.
                CDtDefines.Logger.LogErrorException(itemNotFoundException);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    itemNotFoundException, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(i_root, itemNotFoundException),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(itemNotFoundException._ReturnCode));
            }
            catch (IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioException,
                    "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            catch (CIwException ce)
            {
                CDtDefines.Logger.LogErrorException(ce);
                io_resultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(
                    ce, io_resultData, i_root);
            }
            catch (WebException webException)
            {
                // Web errors are passed with the result to CDtExceptionUtility; Result is not set
                // in this block itself.
                CDtDefines.Logger.LogErrorException(webException);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, io_resultData);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                string classId = CDtCabinetUtility.ConvertDtBrowserTypeToClassId(i_browserType);
                CDtCabinetUtility.SetFailureResult(io_resultData, classId);
            }
        }

        /// <summary>
        /// 指定されたパスに存在するファイルの存在確認を行います。
        /// </summary>
        /// <param name="i_browserType">ブラウザータイプ</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_fullPath">フルパス</param>
        /// <param name="io_resultData">結果返却用</param>
        [CLSCompliant(false)]
        public static void CheckFileExist(DtBrowserType i_browserType, IDtRootItemInfo i_cabinet, string i_fullPath, CDtResultData io_resultData)
        {
            // Fetches the item at i_fullPath from the root and reports a failure when the item
            // found is not a FILE, such as a folder at that path. The failure carries Error type,
            // message MG_FLV_0051 and the item's leaf name. A file found leaves io_resultData
            // unchanged.
            try
            {
                if (null == io_resultData)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(
                        io_resultData, "io_resultData");
                }

                if (null == i_cabinet)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(
                        i_cabinet, "i_cabinet");
                }

                // アイテムが存在するか
                CDtItem reqestItem = CDtCommonDataUtility.CreateItem(i_fullPath);
                // Whether the item is missing entirely is left to the exceptions GetItem throws,
                // which the catch blocks map to failures by exception type.
                CDtItem itemForValidate = i_cabinet.GetItem(null, null, reqestItem);
                if (!DtItemType.FILE.Equals(itemForValidate.FileType))
                {
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                        "MG_FLV_0051",
                        itemForValidate.FileLeafName, CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                }
            }
            catch (IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ioException,
                    "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (CIwException ce)
            {
                CDtDefines.Logger.LogErrorException(ce);
                io_resultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(
                    ce, io_resultData, i_cabinet);
            }
            catch (WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);
                // Same mapping as in CheckFolderExist, except that the web handler and the generic
                // handler each get one more argument here.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, io_resultData, 3);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                string classId = CDtCabinetUtility.ConvertDtBrowserTypeToClassId(i_browserType);
                CDtCabinetUtility.SetFailureResult(io_resultData, classId, 2);
            }
        }

        /// <summary>
        /// 共通部品の初回イベントが実行済みか確認　true:使用可能/false:使用不可
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <returns>共通部品の初回イベントが実行済みか確認</returns>
        public static bool CheckCommonDialogLoadedEvent(CDtLogicViewModel i_logicViewModel)
        {
            // Returns false for a missing view model or logic status, and for the main browser
            // whatever its loaded flag says. For any other browser type it returns
            // IsBrowserWindowLoadedEvent.
            if ((null == i_logicViewModel) || (null == i_logicViewModel.LogicStatus))
            {
                return false;
            }

            // メインウィンドウの場合は使用不可とする
            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
            {
                return false;
            }

            return i_logicViewModel.LogicStatus.IsBrowserWindowLoadedEvent;
        }

        /// <summary>
        /// カテゴリーインポータ作成
        /// </summary>
        /// <param name="i_category">カテゴリー</param>
        /// <param name="i_dialogDispatcher">ダイアログスレッドのディスパッチャ</param>
        /// <param name="i_ownerWindowInfo">ダイアログのオーナー情報</param>
        /// <returns>カテゴリーインポータ</returns>
        public static CDtCategoryImporter CreateCategoryImporter(CDtCategory i_category, Dispatcher i_dialogDispatcher, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            // The two static dialog delegates on CDtCategoryImporter are filled only while they
            // are null. The first call installs the CDtBrowserDialogUtility dialogs, and a
            // delegate assigned elsewhere beforehand is kept. Both are in place before the
            // importer is constructed.
            if (null == CDtCategoryImporter.ShowFileCheckInDialogDelegate)
            {
                CDtCategoryImporter.ShowFileCheckInDialogDelegate = CDtBrowserDialogUtility.ShowFileCheckInDialog;
            }

            if (null == CDtCategoryImporter.ShowCategoryPropertyInputDialogDelegate)
            {
                CDtCategoryImporter.ShowCategoryPropertyInputDialogDelegate = CDtBrowserDialogUtility.ShowCategoryPropertyInputDialog;
            }

            return new CDtCategoryImporter(i_category, i_dialogDispatcher, i_ownerWindowInfo);
        }

        /// <summary>
        /// インポートする特殊拡張属性を作成する
        /// </summary>
        /// <param name="i_cabinet">格納先キャビネット</param>
        /// <param name="i_presetProperties">初期設定の特殊拡張属性</param>
        /// <returns>CDtResultData</returns>
        internal static CDtResultData CreateItemPropertyList(CDtCabinet i_cabinet, IList<CDtItemProperty> i_presetProperties)
        {
            // Turns preset properties into cabinet properties for an import. Each preset is
            // matched by Item name, ignoring case, first among the cabinet's extension properties
            // and then among its basic properties. The first preset that finds no match or fails a
            // check ends the call with Failure and an MG_OTB message. On success DetailData holds
            // clones of the matched definitions that carry the preset values.
            var result = new CDtResultData(DtResultType.Failure);

            var dtItemProperties = new Collection<CDtItemProperty>();

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CreateItemPropertyList")
                    , "Argument1 = {0}", new object[] { i_presetProperties == null ? (int?)null : i_presetProperties.Count });

                // A null preset list returns Failure with neither message data nor DetailData. An
                // empty list instead falls through to Success with an empty collection.
                if (i_presetProperties == null)
                {
                    // 特殊拡張属性の初期設定が無ければ終了する
                    return result;
                }

                foreach (CDtItemProperty presetProperty in i_presetProperties)
                {
                    // FirstOrDefault keeps the first definition with the name, so a name defined
                    // twice resolves to the earlier one.
                    CDtItemProperty matchedExtensionProperty = i_cabinet.ExtensionProperties.FirstOrDefault(
                            x => x.Item.Equals(presetProperty.Item, StringComparison.OrdinalIgnoreCase));

                    if (matchedExtensionProperty == null)
                    {
                        // 基本属性からマッチするものを探し出す
                        matchedExtensionProperty = i_cabinet.BasicProperties.FirstOrDefault(
                            x => x.Item.Equals(presetProperty.Item, StringComparison.OrdinalIgnoreCase));
                    }

                    // A match must agree with the preset on Format, IsVisible, IsUserEditable and
                    // IsSystemEditable; any difference is rejected with error-code key 011.
                    if (matchedExtensionProperty != null)
                    {
                        // 名称が一致する特殊拡張属性が見つかった
                        if (matchedExtensionProperty.Format != presetProperty.Format ||
                            matchedExtensionProperty.IsVisible != presetProperty.IsVisible ||
                            matchedExtensionProperty.IsUserEditable != presetProperty.IsUserEditable ||
                            matchedExtensionProperty.IsSystemEditable != presetProperty.IsSystemEditable)
                        {
                            // プロパティ種別が合わないか、表示/編集可否の属性が合わなければエラー
                            result.Result = DtResultType.Failure;
                            result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                                        "MG_OTB_0182",
                                        CDtOutputBarException.GetErrorCode("011"));
                            return result;
                        }
                        else
                        {
                            if (CDtBrowserCheckUtility.IsChoiceProperty(matchedExtensionProperty))
                            {
                                // The preset value is read as a string. A value of another type
                                // becomes null and is looked up in ChoiceItems as null.
                                string value = presetProperty.Value as string;
                                if (!matchedExtensionProperty.ChoiceItems.Contains(value))
                                {
                                    // プロパティ値が、候補リストにないものであればエラー
                                    result.Result = DtResultType.Failure;
                                    result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                                        "MG_OTB_0182",
                                        CDtOutputBarException.GetErrorCode("013"));
                                    return result;
                                }
                            }

                            // The clone takes the cabinet's definition and only the value from the
                            // preset. A preset that differs from the matched property only in
                            // value therefore yields that property with the preset value.
                            CDtItemProperty property = matchedExtensionProperty.CloneExceptValue();
                            property.Value = presetProperty.Value;
                            dtItemProperties.Add(property);
                        }
                    }
                    else
                    {
                        result.Result = DtResultType.Failure;
                        result.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                                    "MG_OTB_0181",
                                    CDtOutputBarException.GetErrorCode("012"));
                        return result;
                    }
                }

                result.Result = DtResultType.Success;
                result.DetailData = dtItemProperties;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("CreateItemPropertyList")
                    , "Return = {0} : Result1 = {1}", new object[] { result.Result, dtItemProperties.Count });
            }
        }

        /// <summary>
        /// フォルダ名称の変更、移動を各監視のターゲット、アイコンに反映する
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_oldPath">変更前のパス</param>
        /// <param name="i_newPath">変更後のパス</param>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        /// <param name="i_normalMonitorTargetList">フォルダ監視ターゲットリスト</param>
        private static bool followMonitorFolderPath(CDtLogicViewModel i_logicViewModel, 
            string i_oldPath, string i_newPath, string i_cabinetPath, IList<CDtMonitorTarget> i_normalMonitorTargetList)
        {
            try
            {
                // Moves every normal monitor target at or under i_oldPath to the matching path
                // under i_newPath. Each move removes the old target from
                // CDtMoniTargetHandlerManager, adds the new one, and reacts to every update status
                // reported. Equal paths return false with nothing changed. Failures in clearing or
                // setting emphasis, and any exception, show a message box and return false;
                // otherwise the result is true, also when no target matched.
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("followMonitorFolderPath"));

                // The comparison ignores case, so a rename that only changes letter case is
                // treated as no change.
                if (i_oldPath.Equals(i_newPath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                foreach (CDtMonitorTarget monitorTarget in i_normalMonitorTargetList)
                {
                    if ((null != monitorTarget) && 
                        (null != monitorTarget.FolderPath))
                    {
                        string taskTrayFolderPath = monitorTarget.FolderPath;
                        string tasstTrayFolderPathReplace = null;
                        // A target equal to the old path takes the new path as it is. For a target
                        // beneath it the old-path text is replaced by the new path, so old plus a
                        // separator plus Sub becomes new plus the same separator plus Sub.
                        if (taskTrayFolderPath.Equals(i_oldPath, StringComparison.OrdinalIgnoreCase))
                        {
                            tasstTrayFolderPathReplace = i_newPath;
                        }
                        else if (taskTrayFolderPath.StartsWith(
                            CDtBrowserPathUtility.ConcatSeparator(i_oldPath), StringComparison.OrdinalIgnoreCase))
                        {
                            tasstTrayFolderPathReplace = taskTrayFolderPath.Replace(i_oldPath, i_newPath);
                        }

                        if (null != tasstTrayFolderPathReplace)
                        {
                            IList<CDtUpdateTargetData> monitorTargetUpdate = 
                                new List<CDtUpdateTargetData>();
                            // The removal uses the target's own cabinet path and old folder path.
                            // The add further down uses i_cabinetPath, so a folder moved into
                            // another cabinet is recorded under the new cabinet.
                            CDtMoniTargetHandlerManager.Instance.RemoveMonitorTarget(
                                new CDtMonitorTarget(
                                    monitorTarget.CabinetPath,
                                    taskTrayFolderPath,
                                    monitorTarget.MonitorTargetType),
                                    monitorTargetUpdate);
                            foreach (CDtUpdateTargetData data in monitorTargetUpdate)
                            {
                                // A Failed status on removal clears the emphasis state of the old
                                // folder. When that succeeds, the event delegate (only if event
                                // monitoring is on in the system settings) and the monitor window
                                // delegate are queued through the agent with
                                // UnsetFolderMonitoring.
                                if (DtUpdateTargetStatus.Failed.Equals(data.UpdateTargetStatus))
                                {
                                    CDtResultData resultData = 
                                        CDtMonitorTargetUpdate.ClearEmphasisState(
                                            i_logicViewModel, taskTrayFolderPath);
                                    if (DtResultType.Success.Equals(resultData.Result))
                                    {
                                        Delegate updateDocumentMonitorEventDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorEventDelegate;
                                        if ((null != updateDocumentMonitorEventDelegate) &&
                                            (CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor))
                                        {
                                            // The event delegate's arguments are, in order, false,
                                            // the reported folder and i_cabinetPath; the call is
                                            // queued through BeginInvoke.
                                            i_logicViewModel.Agent.BeginInvoke(updateDocumentMonitorEventDelegate, new object[] { false, data.FolderPath, i_cabinetPath });
                                        }

                                        Delegate updateDocumentMonitorWindowDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                                        if (null != updateDocumentMonitorWindowDelegate)
                                        {
                                            i_logicViewModel.Agent.BeginInvoke(updateDocumentMonitorWindowDelegate, new object[] { data.FolderPath, false, DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring });
                                        }
                                    }
                                    else
                                    {
                                        CDtMessageData message = CDtMessageBoxHelper.GetMessageData(
                                            "MG_BRW_0001",
                                            new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, message);
                                        // A failed emphasis clear stops the whole walk with false,
                                        // leaving later targets unmoved and this target removed
                                        // but not re-added.
                                        return false;
                                    }
                                }
                                else if (DtUpdateTargetStatus.Remove.Equals(data.UpdateTargetStatus))
                                {
                                    Delegate updateDocumentMonitorWindowDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                                    if (null != updateDocumentMonitorWindowDelegate)
                                    {
                                        i_logicViewModel.Agent.BeginInvoke(updateDocumentMonitorWindowDelegate, new object[] { data.FolderPath, false, DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring });
                                    }
                                }
                                else
                                {
                                    CDtDefines.Logger.LogComment(
                                        65535u,
                                        "FolderPath={0} UpdateTargetStatus={1}",
                                        data.FolderPath, data.UpdateTargetStatus);
                                }
                            }
                            // A fresh list collects the statuses of the add, so the removal
                            // statuses are not handled a second time.
                            monitorTargetUpdate = new List<CDtUpdateTargetData>();
                            CDtMoniTargetHandlerManager.Instance.AddMonitorTarget(
                                new CDtMonitorTarget(
                                    i_cabinetPath,
                                    tasstTrayFolderPathReplace,
                                    monitorTarget.MonitorTargetType),
                                    monitorTargetUpdate);
                            foreach (CDtUpdateTargetData data in monitorTargetUpdate)
                            {
                                // For the add, Failed calls UpdateEmphasisState on the reported
                                // folder. The event delegate then gets true and the window
                                // delegate gets Check, and an emphasis failure shows a message box
                                // and returns false.
                                if (DtUpdateTargetStatus.Failed.Equals(data.UpdateTargetStatus))
                                {
                                    CDtResultData resultData = 
                                        CDtMonitorTargetUpdate.UpdateEmphasisState(i_logicViewModel, data.FolderPath);
                                    if (DtResultType.Success.Equals(resultData.Result))
                                    {
                                        Delegate updateDocumentMonitorEventDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorEventDelegate;
                                        if ((null != updateDocumentMonitorEventDelegate) &&
                                            (CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor))
                                        {
                                            i_logicViewModel.Agent.BeginInvoke(updateDocumentMonitorEventDelegate, new object[] { true, data.FolderPath, i_cabinetPath });
                                        }

                                        Delegate updateDocumentMonitorWindowDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                                        if (null != updateDocumentMonitorWindowDelegate)
                                        {
                                            i_logicViewModel.Agent.BeginInvoke(updateDocumentMonitorWindowDelegate, new object[] { data.FolderPath, false, DtNewArrivalUpdateDataTypes.Check });
                                        }
                                    }
                                    else
                                    {
                                        CDtMessageData message = CDtMessageBoxHelper.GetMessageData(
                                            "MG_BRW_0001",
                                            new  object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
                                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, message);
                                        return false;
                                    }
                                }
                                else if(DtUpdateTargetStatus.Remove.Equals(data.UpdateTargetStatus))
                                {
                                    Delegate updateDocumentMonitorWindowDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                                    if (null != updateDocumentMonitorWindowDelegate)
                                    {
                                        i_logicViewModel.Agent.BeginInvoke(updateDocumentMonitorWindowDelegate, new object[] { data.FolderPath, false, DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring });
                                    }
                                }
                                else
                                {
                                    CDtDefines.Logger.LogComment(
                                        65535u,
                                        "FolderPath={0} UpdateTargetStatus={1}",
                                        data.FolderPath, data.UpdateTargetStatus);
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (CDtMonitorXmlLoadException cDtMonitorXmlLoadException)
            {
                CDtDefines.Logger.LogErrorException(cDtMonitorXmlLoadException);
                // The return code is formatted as a zero-padded three-digit decimal, for example 7
                // becomes 007, and that text is the key into the browser error-code table.
                string hexadecimalErrorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", cDtMonitorXmlLoadException._ReturnCode);
                CDtMessageData message = CDtMessageDataCommon.CreateBrowserMessageData(
                    cDtMonitorXmlLoadException, "MG_NTF_0010",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(hexadecimalErrorCode) });
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, message);
                return false;
            }
            catch (CDtMonitorTargetSettingException cDtMonitorTargetSettingException)
            {
                CDtDefines.Logger.LogErrorException(cDtMonitorTargetSettingException);
                string hexadecimalErrorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", cDtMonitorTargetSettingException._ReturnCode);
                CDtMessageData message = CDtMessageDataCommon.CreateBrowserMessageData(
                    cDtMonitorTargetSettingException, "MG_FLV_0311",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(hexadecimalErrorCode) });
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, message);
                return false;
            }
            catch (Exception exception)
            {
                // Other exceptions show MG_FLV_0311 with a fixed error-code key and return false.
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageData message = CDtMessageBoxHelper.GetMessageData(
                    "MG_FLV_0311",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, message);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("followMonitorFolderPath"));
            }
        }

        /// <summary>
        /// フォルダ名称の変更、移動を各アクションアイコンに反映する
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_oldPath">変更前のパス</param>
        /// <param name="i_newPath">変更後のパス</param>
        /// <param name="i_outputIconViewModelList">アイコンリスト</param>
        /// <param name="i_isOutputBar">true:出力バー、false:作業フォルダ</param>
        private static bool followActionFolderPath(CDtLogicViewModel i_logicViewModel,
            string i_oldPath, string i_newPath, IList<CDtOutputIconViewModel> i_outputIconViewModelList, bool i_isOutputBar)
        {
            try
            {
                // Hands the old and new paths, in that order, as a two-element list to the output
                // bar controller's FollowIcons with CmdFolderRelocationUpdateIcon, and returns its
                // result. On any exception a message box is shown and false is returned.
                // i_isOutputBar picks MG_FLV_0312 for the output bar list or MG_FLV_0313 for the
                // work list.
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("followActionFolderPath"));

                IList<string> oldNewPathList = new List<string>();
                oldNewPathList.Add(i_oldPath);
                oldNewPathList.Add(i_newPath);
                return i_logicViewModel.OutputBarManager.Controller.FollowIcons(
                    i_outputIconViewModelList, DtCommandId.CmdFolderRelocationUpdateIcon, oldNewPathList);
            }
            catch (CDtOutputBarException cDtOutputBarException)
            {
                CDtDefines.Logger.LogErrorException(cDtOutputBarException);
                // The output bar error code is formatted the same zero-padded three-digit way
                // before it is looked up.
                string hexadecimalErrorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", cDtOutputBarException.HexadecimalErrorCode);
                CDtMessageData message = null;
                if (i_isOutputBar)
                {
                    message = CDtMessageDataCommon.CreateBrowserMessageData(
                        cDtOutputBarException, "MG_FLV_0312",
                            new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(hexadecimalErrorCode) });
                }
                else
                {
                    message = CDtMessageDataCommon.CreateBrowserMessageData(
                        cDtOutputBarException, "MG_FLV_0313",
                            new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(hexadecimalErrorCode) });
                }
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, message);
                return false;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageData message = null;
                if (i_isOutputBar)
                {
                    message = CDtMessageBoxHelper.GetMessageData(
                        "MG_FLV_0312",
                            new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("041") });
                }
                else
                {
                    message = CDtMessageBoxHelper.GetMessageData(
                        "MG_FLV_0313",
                            new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("051") });
                }
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, message);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("followActionFolderPath"));
            }
        }

        /// <summary>
        /// フォルダ名称の変更、移動を各自動実行に反映する
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_followFolderDataList">変更、移動情報</param>
        /// <param name="i_isCopy">コピーフラグ</param>
        /// <param name="i_sourceBrowserType">ソースブラウザタイプ</param>
        /// <param name="i_destBrowserType">デストブラウザタイプ</param>
        /// <returns>true:正常終了、false:異常終了</returns>
        private static bool followAutoExecutionFolderPath(CDtLogicViewModel i_logicViewModel, 
            IList<CDtFollowFolderData> i_followFolderDataList, bool i_isCopy, DtBrowserType i_sourceBrowserType, 
            DtBrowserType i_destBrowserType)
        {
            // Applies auto-execution following to each entry flagged
            // IsSetAutoExecutionFolderWithSuspended, over a snapshot of the target list. The first
            // failing entry stops the loop. result reflects the last entry processed and is false
            // when no entry was flagged, which also skips the browser notification.
            bool result = false;
            IList<CDtAutoExecutionTarget> autoExecutions = CDtAutoExecutionFolderManager.Instance.TargetList.TargetList;
            IList<CDtAutoExecutionTarget> autoExecutionTargetList = new List<CDtAutoExecutionTarget>();
            foreach (CDtAutoExecutionTarget monitor in autoExecutions)
            {
                autoExecutionTargetList.Add(monitor);
            }

            foreach (CDtFollowFolderData followFolderData in i_followFolderDataList)
            {
                if (followFolderData.IsSetAutoExecutionFolderWithSuspended)
                {
                    result = followAutoExecutionFolderPath(i_logicViewModel,
                        followFolderData.SourceFolderPath, followFolderData.DestFolderPath, followFolderData.CabinetPath, autoExecutionTargetList);
                    if (!result)
                    {
                        break;
                    }

                    // For a copy the source folder's auto-execution flags are refreshed with the
                    // source browser type before the destination is refreshed.
                    if (i_isCopy)
                    {
                        updateFolderIsAutoExecution(
                            i_logicViewModel, followFolderData.SourceFolderPath, followFolderData.CabinetPath, i_sourceBrowserType);
                    }
                    updateFolderIsAutoExecution(
                        i_logicViewModel, followFolderData.DestFolderPath, followFolderData.CabinetPath, i_destBrowserType);

                    // Files still marked Executing under the destination folder are switched to
                    // Error after the move.
                    changeAutoExecutionTaskStatusExecutingToError(i_logicViewModel, followFolderData.DestFolderPath);
                }
            }

            // Notifies the main browser, and also the search browser when the source was the
            // search browser, only if the last entry processed succeeded.
            if (result)
            {
                i_logicViewModel.Agent.Browser.NotifyUpdate("SelectedFileListItems"); // 再更新
                if (DtBrowserType.Search.Equals(i_sourceBrowserType))
                {
                    CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                    if (null != agent)
                    {
                        agent.Browser.NotifyUpdate("SelectedFileListItems"); // 再更新
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// フォルダ名称の変更、移動を自動実行の監視、アイコンに反映する
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_oldPath">変更前のパス</param>
        /// <param name="i_newPath">変更後のパス</param>
        /// <param name="i_newCabinetPath">変更後のキャビネットパス</param>
        /// <param name="i_autoExecutionTargetList">自動実行ターゲットリスト</param>
        private static bool followAutoExecutionFolderPath(CDtLogicViewModel i_logicViewModel, 
            string i_oldPath, string i_newPath, string i_newCabinetPath, IList<CDtAutoExecutionTarget> i_autoExecutionTargetList)
        {
            try
            {
                // Moves each auto-execution target at or under i_oldPath to the matching new path.
                // The old target is rebuilt and removed, and a new one is added with the new
                // cabinet path and the same type, suspended state and settings. File items are
                // then taken over to the new folder, and the watch thread is told to drop the old
                // folder and watch the new one. Any exception shows message MG_FLV_0384 and
                // returns false.
                CDtDefines.Logger.LogFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("followAutoExecutionFolderPath"));

                // Paths equal ignoring case return false at once, so nothing is removed or
                // re-added.
                if (i_oldPath.Equals(i_newPath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                foreach (CDtAutoExecutionTarget autoExecutionTarget in i_autoExecutionTargetList)
                {
                    if ((null != autoExecutionTarget) &&
                        (null != autoExecutionTarget.FolderPath))
                    {
                        string autoExecutionFolderPath = autoExecutionTarget.FolderPath;
                        string autoExecutionFolderPathReplace = null;
                        if (autoExecutionFolderPath.Equals(i_oldPath, StringComparison.OrdinalIgnoreCase))
                        {
                            autoExecutionFolderPathReplace = i_newPath;
                        }
                        else if (autoExecutionFolderPath.StartsWith(
                            CDtBrowserPathUtility.ConcatSeparator(i_oldPath), StringComparison.OrdinalIgnoreCase))
                        {
                            autoExecutionFolderPathReplace = autoExecutionFolderPath.Replace(i_oldPath, i_newPath);
                        }

                        if (null != autoExecutionFolderPathReplace)
                        {
                            CDtAutoExecutionTarget removeTarget = null;
                            // ConvertPdf targets are rebuilt with their PDF conversion settings
                            // and every other type with PrintSettings; the same choice is made
                            // again for the added target.
                            if (autoExecutionTarget.AutoExecutionType == DtAutoExecutionType.ConvertPdf)
                            {
                                removeTarget = new CDtAutoExecutionTarget(
                                        autoExecutionTarget.CabinetPath,
                                        autoExecutionFolderPath,
                                        autoExecutionTarget.AutoExecutionType,
                                        autoExecutionTarget.IsSuspended,
                                        autoExecutionTarget.ConvertPdfSettings);
                            }
                            else
                            {
                                removeTarget = new CDtAutoExecutionTarget(
                                        autoExecutionTarget.CabinetPath,
                                        autoExecutionFolderPath,
                                        autoExecutionTarget.AutoExecutionType,
                                        autoExecutionTarget.IsSuspended,
                                        autoExecutionTarget.PrintSettings);
                            }

                            // The status lists from the remove and the add are collected but not
                            // inspected here.
                            IList<CDtUpdateAutoExecutionTargetData> updateTargetData =
                                new List<CDtUpdateAutoExecutionTargetData>();
                            //旧フォルダーを削除して、新フォルダー追加する
                            CDtAutoExecutionFolderManager.Instance.RemoveAutoExecutionTarget(
                                removeTarget, updateTargetData);

                            CDtAutoExecutionTarget addTarget = null;
                            if (autoExecutionTarget.AutoExecutionType == DtAutoExecutionType.ConvertPdf)
                            {
                                addTarget = new CDtAutoExecutionTarget(
                                        i_newCabinetPath,
                                        autoExecutionFolderPathReplace,
                                        autoExecutionTarget.AutoExecutionType,
                                        autoExecutionTarget.IsSuspended,
                                        autoExecutionTarget.ConvertPdfSettings);
                            }
                            else
                            {
                                addTarget = new CDtAutoExecutionTarget(
                                        i_newCabinetPath,
                                        autoExecutionFolderPathReplace,
                                        autoExecutionTarget.AutoExecutionType,
                                        autoExecutionTarget.IsSuspended,
                                        autoExecutionTarget.PrintSettings);
                            }

                            IList<CDtUpdateAutoExecutionTargetData> updateAutoExecutionFolderData =
                                new List<CDtUpdateAutoExecutionTargetData>();
                            CDtAutoExecutionFolderManager.Instance.AddAutoExecutionTarget(addTarget,
                                updateAutoExecutionFolderData);

                            // File items are taken over from the old folder path to the new one
                            // after both the remove and the add have been made.
                            CDtAutoExecutionUtility.TakeOverAutoExecutionFileItems(autoExecutionFolderPath,
                                autoExecutionFolderPathReplace);

                            //自動実行監視スレッドイベントを実施する
                            Action<bool, string, string> autoExecutionWatchDelegate = i_logicViewModel?.AutoExecutionTaskManager?.UpdateAutoExecutionWatchEventDelegate;
                            // Both watch calls are queued through the agent's BeginInvoke, removal
                            // before addition, and both are skipped when the task manager or its
                            // delegate is missing. The removal carries the target's old cabinet
                            // path and the addition the new one.
                            if (null != autoExecutionWatchDelegate)
                            {
                                //削除を実施する
                                i_logicViewModel.Agent.BeginInvoke(autoExecutionWatchDelegate, new object[] { false, autoExecutionFolderPath, autoExecutionTarget.CabinetPath });
                                //追加を実施する
                                i_logicViewModel.Agent.BeginInvoke(autoExecutionWatchDelegate, new object[] { true, autoExecutionFolderPathReplace, i_newCabinetPath });
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageData message = CDtMessageBoxHelper.GetMessageData(
                    "MG_FLV_0384",
                        new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("081") });
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, message);
                return false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("followAutoExecutionFolderPath"));
            }
        }

        /// <summary>
        /// 処理中の自動実行情報をエラーに変更
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_folderPath">変更後のパス</param>
        private static void changeAutoExecutionTaskStatusExecutingToError(CDtLogicViewModel i_logicViewModel, string i_folderPath)
        {
            try
            {
                // Marks every file under i_folderPath whose auto-execution status is Executing as
                // Error. Exceptions are logged and swallowed, except OutOfMemoryException, which
                // is rethrown.
                CDtDefines.Logger.LogLocalFunctionStart("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("changeAutoExecutionTaskStatusExecutingToError")
                    , "i_newFolderPath:{0}", new object[] { i_folderPath });

                // 処理中の自動実行情報取得
                IList<CDtAutoExecutionFileItem> executingfiles = CDtAutoExecutionFilesManager.Instance.GetFiles(
                        i_folderPath, DtAutoExecutionTaskStatus.Executing);

                if (null != executingfiles)
                {
                    // A null list from the files manager skips the loop, and so does an empty one.
                    foreach (CDtAutoExecutionFileItem executingfile in executingfiles)
                    {
                        // The delegate reads these by position: the file's parent folder, the file
                        // location, the new status, and a result stamped with the current local
                        // time, a localized detail text and an empty saved path.
                        object[] changeParam =
                            new object[]
                            {
                                CDtBrowserPathUtility.GetFolderPath(executingfile.Location, false),
                                executingfile.Location,
                                DtAutoExecutionTaskStatus.Error,
                                new CDtAutoExecutionResult()
                                {
                                    ExecutionTime = DateTime.Now,
                                    Detail = CDtBrowserLocalizeData.Instance.GetProperty(
                                        "GL_FLV_0012_2500"),
                                    SavedPath = string.Empty,
                                }
                            };
                        // With null-conditional calls, a missing task manager or delegate skips
                        // the status change for each file.
                        i_logicViewModel?.AutoExecutionTaskManager?.SetFileExecutionStatusDelegate?.Invoke(changeParam);
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                if (exception is OutOfMemoryException)
                {
                    throw;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCabinetCommandUtility." + CIwLogger.GetMethodName("changeAutoExecutionTaskStatusExecutingToError"));
            }
        } 

        /// <summary>
        /// 監視ターゲットのフォルダアクションアイコン、編集アイコンの監視状態を更新する
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_folderPath">更新するフォルダパス</param>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        /// <param name="i_browserType">ブラウザタイプ</param>
        private static void updateFolderIsMonitoring(CDtLogicViewModel i_logicViewModel, string i_folderPath, string i_cabinetPath, DtBrowserType i_browserType)
        {
            // Refreshes the monitor-target type shown for the folder at i_folderPath. Its node in
            // the navigation tree gets MonitorTargetType from the manager, keyed by the root's
            // address, and fresh flags are pushed down to every folder wrapper beneath it. For the
            // search browser the matching search result is refreshed as well. A null path or
            // cabinet path, or a folder whose root is not in the tree, changes nothing.
            if ((null != i_folderPath) && (null != i_cabinetPath))
            {
                CDtTreeItemViewModel rootTreeItemViewModel = CDtCabinetGetListCommon.GetRootFolderTreeItem(i_folderPath, i_logicViewModel, false);
                if ((null != rootTreeItemViewModel) && (null != rootTreeItemViewModel.ViewItem))
                {
                    CDtTreeItemViewModel treeItemViewModel = null;
                    // When the root is a cabinet its children are searched directly. Otherwise
                    // GetSourceItemParentTreeItem finds the tree node that should hold the folder.
                    if (rootTreeItemViewModel.ViewItem.ViewItemInfoType.Equals(DtViewItemInfoType.Cabinet))
                    {
                        treeItemViewModel = rootTreeItemViewModel;
                    }
                    else
                    {
                        treeItemViewModel = CDtCabinetGetListCommon.GetSourceItemParentTreeItem(
                            rootTreeItemViewModel, CDtCommonDataUtility.CreateItem(i_folderPath, DtItemType.FOLDER));
                    }

                    if (null != treeItemViewModel)
                    {
                        // Only the first child whose location matches, ignoring case, is updated.
                        // A matching child that is not a monitor-target item ends the search with
                        // nothing changed.
                        foreach (CDtTreeItemViewModel childNode in treeItemViewModel.ChildNodes)
                        {
                            if (childNode.ViewItem.EqualsLocation(i_folderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                IDtMonitorTargetViewItem monitorTargetViewItem = childNode.ViewItem as IDtMonitorTargetViewItem;
                                if (null == monitorTargetViewItem)
                                {
                                    break;
                                }

                                CDtDefines.Logger.LogComment(
                                    15u,
                                    "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}",
                                    monitorTargetViewItem.MonitorTargetLocation, "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("updateFolderIsMonitoring"));

                                // The type is read from the manager using the root's Address and
                                // the item's own MonitorTargetLocation.
                                monitorTargetViewItem.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(
                                    rootTreeItemViewModel.ViewItem.Address,
                                    monitorTargetViewItem.MonitorTargetLocation);
                                // Descendants are refreshed after the node itself, keyed by
                                // i_cabinetPath and each wrapper's Address.
                                updateChidrenFolderIsMonitoring(childNode, i_cabinetPath);
                                break;
                            }
                        }
                    }

                    // Search results are refreshed only for the search browser type. The first
                    // matching folder wrapper gets its monitor type, auto-execution type and
                    // suspended state re-read from the managers.
                    if (DtBrowserType.Search.Equals(i_browserType))
                    {
                        CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                        if ((null != agent) && (null != agent.Browser.Status.FileListItems))
                        {
                            foreach (IDtViewItemInfo fileListItem in agent.Browser.Status.FileListItems)
                            {
                                CDtFolderItemWrapper folderItemWrapper = fileListItem as CDtFolderItemWrapper;
                                if ((null != folderItemWrapper) && (folderItemWrapper.EqualsLocation(i_folderPath, StringComparison.OrdinalIgnoreCase)))
                                {
                                    folderItemWrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(
                                        rootTreeItemViewModel.ViewItem.Address,
                                        i_folderPath);
                                    folderItemWrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(
                                        rootTreeItemViewModel.ViewItem.Address,
                                        i_folderPath);
                                    folderItemWrapper.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(
                                        rootTreeItemViewModel.ViewItem.Address,
                                        i_folderPath);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 中断側の自動実行の自動実行、編集アイコンの自動実行状態を更新する
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_folderPath">更新するフォルダパス</param>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        /// <param name="i_browserType">ブラウザタイプ</param>
        private static void updateFolderIsAutoExecution(CDtLogicViewModel i_logicViewModel, string i_folderPath, string i_cabinetPath, DtBrowserType i_browserType)
        {
            // Counterpart of updateFolderIsMonitoring for auto-execution. The matching tree item
            // gets its AutoExecutionType re-read and IsSuspended set to true, and its descendants
            // are updated by updateChidrenFolderIsAutoExection. In the search results only
            // AutoExecutionType is refreshed, and the suspended state there is left as it was.
            if ((null != i_folderPath) && (null != i_cabinetPath))
            {
                CDtTreeItemViewModel rootTreeItemViewModel = CDtCabinetGetListCommon.GetRootFolderTreeItem(i_folderPath, i_logicViewModel, false);
                if ((null != rootTreeItemViewModel) && (null != rootTreeItemViewModel.ViewItem))
                {
                    CDtTreeItemViewModel treeItemViewModel = null;
                    if (rootTreeItemViewModel.ViewItem.ViewItemInfoType.Equals(DtViewItemInfoType.Cabinet))
                    {
                        treeItemViewModel = rootTreeItemViewModel;
                    }
                    else
                    {
                        treeItemViewModel = CDtCabinetGetListCommon.GetSourceItemParentTreeItem(
                            rootTreeItemViewModel, CDtCommonDataUtility.CreateItem(i_folderPath, DtItemType.FOLDER));
                    }

                    if (null != treeItemViewModel)
                    {
                        foreach (CDtTreeItemViewModel childNode in treeItemViewModel.ChildNodes)
                        {
                            if (childNode.ViewItem.EqualsLocation(i_folderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                IDtAutoExecutionTargetViewItem autoExecutionFolderViewItem = childNode.ViewItem as IDtAutoExecutionTargetViewItem;
                                if (null == autoExecutionFolderViewItem)
                                {
                                    break;
                                }

                                CDtDefines.Logger.LogComment(
                                    15u,
                                    "CDtAutoExecutionFolderManager.GetAutoExecutionType {0} at {1}",
                                    autoExecutionFolderViewItem.AutoExecutionFolderLocation, "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("updateFolderIsAutoExecution"));

                                autoExecutionFolderViewItem.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(
                                    rootTreeItemViewModel.ViewItem.Address,
                                    autoExecutionFolderViewItem.AutoExecutionFolderLocation);
                                // IsSuspended is set to true directly instead of being read back
                                // from the manager.
                                autoExecutionFolderViewItem.IsSuspended = true;
                                updateChidrenFolderIsAutoExection(childNode, i_cabinetPath);
                                break;
                            }
                        }
                    }

                    if (DtBrowserType.Search.Equals(i_browserType))
                    {
                        CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                        if ((null != agent) && (null != agent.Browser.Status.FileListItems))
                        {
                            foreach (IDtViewItemInfo fileListItem in agent.Browser.Status.FileListItems)
                            {
                                CDtFolderItemWrapper folderItemWrapper = fileListItem as CDtFolderItemWrapper;
                                if ((null != folderItemWrapper) && (folderItemWrapper.EqualsLocation(i_folderPath, StringComparison.OrdinalIgnoreCase)))
                                {
                                    folderItemWrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(
                                        rootTreeItemViewModel.ViewItem.Address,
                                        i_folderPath);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 親フォルダ監視の状態を子フォルダに反映する
        /// </summary>
        /// <param name="i_treeItemViewModel">ツリーアイテムのビューモデル</param>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        private static void updateChidrenFolderIsMonitoring(CDtTreeItemViewModel i_treeItemViewModel, string i_cabinetPath)
        {
            // Walks the subtree depth first, updating each child's descendants before the child
            // itself. A child whose view item is not a CDtFolderItemWrapper is skipped together
            // with its whole subtree.
            foreach (CDtTreeItemViewModel childNode in i_treeItemViewModel.ChildNodes)
            {
                CDtFolderItemWrapper folderItemWrapper = childNode.ViewItem as CDtFolderItemWrapper;

                if (null != folderItemWrapper)
                {
                    // Recursing first means the deepest folders get their flags before their
                    // parents do.
                    updateChidrenFolderIsMonitoring(childNode, i_cabinetPath);
                    CDtDefines.Logger.LogComment(
                        15u,
                        "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}",
                        folderItemWrapper.Address, "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("updateChidrenFolderIsMonitoring"));
                    // Each folder wrapper gets its monitor type, auto-execution type and suspended
                    // state re-read from the managers, keyed by i_cabinetPath and the wrapper's
                    // Address.
                    folderItemWrapper.MonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(
                        i_cabinetPath, folderItemWrapper.Address);
                    folderItemWrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(
                        i_cabinetPath, folderItemWrapper.Address);
                    folderItemWrapper.IsSuspended = CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(
                        i_cabinetPath, folderItemWrapper.Address);
                }
            }
        }

        /// <summary>
        /// 親フォルダ監視の状態を子フォルダに反映する
        /// </summary>
        /// <param name="i_treeItemViewModel">ツリーアイテムのビューモデル</param>
        /// <param name="i_cabinetPath">キャビネットパス</param>
        private static void updateChidrenFolderIsAutoExection(CDtTreeItemViewModel i_treeItemViewModel, string i_cabinetPath)
        {
            // Same depth-first walk as updateChidrenFolderIsMonitoring, but only AutoExecutionType
            // is re-read, and IsSuspended is set to true on every folder wrapper reached.
            foreach (CDtTreeItemViewModel childNode in i_treeItemViewModel.ChildNodes)
            {
                CDtFolderItemWrapper folderItemWrapper = childNode.ViewItem as CDtFolderItemWrapper;

                if (null != folderItemWrapper)
                {
                    updateChidrenFolderIsAutoExection(childNode, i_cabinetPath);
                    CDtDefines.Logger.LogComment(
                        15u,
                        "CDtMoniTargetHandlerManager:GetMonitorTargetType {0} at {1}",
                        folderItemWrapper.Address, "CDtCabinetCommandUtility." + CIwLogger.GetMethodName("updateChidrenFolderIsAutoExection"));
                    folderItemWrapper.AutoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(
                        i_cabinetPath, folderItemWrapper.Address);
                    folderItemWrapper.IsSuspended = true;
                }
            }
        }

        /// <summary>
        /// コンテキストメニューで無効にする項目リストを取得する
        /// </summary>
        /// <param name="cabinet">対象となるキャビネットの情報</param>
        /// <returns>表示しない項目一覧</returns>
        private static IList<DtCommandId> getContextMenuCollapseList(CDtCabinet cabinet)
        {
            // The ids are matched against the commandId of each context menu item
            // (CDtMenuItemCreater.SetContextMenuItem), so an item the menus show carries its menu id.
            IList<DtCommandId> commandIDs = new List<DtCommandId>();

            // A null or disconnected cabinet, or a fax library, gets an empty list, so none of its
            // commands is disabled. Otherwise each capability flag adds the ids of the commands it
            // rules out.
            if ((null != cabinet) && cabinet.IsConnected)
            {
                if (cabinet.IsFaxLibrary)
                {
                    return commandIDs;
                }

                // Without connect rights both the menu and the button forms of the connect command
                // are disabled.
                if (!cabinet.CanConnect)
                {
                    // 接続
                    commandIDs.Add(DtCommandId.ConnectCabinetRootMenuCommandId);
                    commandIDs.Add(DtCommandId.ConnectCabinetRootButtonCommandId);
                }

                if (!cabinet.CanCreateFolder)
                {
                    // フォルダ作成
                    commandIDs.Add(DtCommandId.CommandId_101001);
                }

                // Import is disabled when the cabinet does allow direct file reference, the
                // opposite of most rules here, which disable a command when a capability is
                // missing.
                if (cabinet.FileDirectReference)
                {
                    // インポート
                    commandIDs.Add(DtCommandId.ImportCommandId);
                }

                // Without upload rights every file-list command that writes into the cabinet is
                // disabled. That covers paste, save-as, import, check-out and version edits, tag
                // and extract settings, the auto-execution commands, and category import,
                // check-out and check-in.
                if (!cabinet.CanUpload)
                {
                    // ファイル貼り付け
                    commandIDs.Add(DtCommandId.CommandId_102003);

                    // 名前を付けて保存
                    commandIDs.Add(DtCommandId.FileListViewContextMenuSaveAsCommandId);

                    // ファイルリスト表示エリアコンテキストメニュー：取り込み
                    commandIDs.Add(DtCommandId.FileListViewContextMenuImportCommandId);

                    // ファイルリスト表示エリアコンテキストメニュー：削除
                    commandIDs.Add(DtCommandId.ImportDeleteCommandId);

                    // ファイルリスト表示エリアコンテキストメニュー：最新版に更新
                    commandIDs.Add(DtCommandId.UpdateToNewestVersionCommandId);

                    // ファイルリスト表示エリアコンテキストメニュー：チェックアウトして修正
                    commandIDs.Add(DtCommandId.CheckoutAndEditCommandId);

                    // ファイルリスト表示エリアコンテキストメニュー：修正モードに変更
                    commandIDs.Add(DtCommandId.ToEditModeCommandId);

                    commandIDs.Add(DtCommandId.CancelCheckoutCommandId);
                    // ファイルリスト表示エリアコンテキストメニュー：レベルアップ
                    commandIDs.Add(DtCommandId.LevelupCommandId);
                    // ファイルリスト表示エリアコンテキストメニュー：名前付き保存
                    commandIDs.Add(DtCommandId.SaveNameCommandId);

                    // ファイルリスト表示エリアコンテキストメニュー：バージョンコメント編集
                    commandIDs.Add(DtCommandId.ModifyVersionCommentCommandId);
                    // ファイルリスト表示エリアコンテキストメニュー：チェックインコメント編集
                    commandIDs.Add(DtCommandId.ModifyCheckinCommentCommandId);
                    // ファイルリスト表示エリアコンテキストメニュー：タグ編集
                    commandIDs.Add(DtCommandId.ModifyTagCommandId);

                    // ファイルリスト表示エリアコンテキストメニュー：抜粋設定
                    commandIDs.Add(DtCommandId.ModifyExtractRuleCommandId);
                    // ファイルリスト表示エリアコンテキストメニュー：自動実行設定
                    commandIDs.Add(DtCommandId.ModifyExecutiveSettingCommandId);
                    // ファイルリスト表示エリアコンテキストメニュー：中断
                    commandIDs.Add(DtCommandId.SuspendAutoExecutiveSettingCommandId);
                    // ファイルリスト表示エリアコンテキストメニュー：自動実行一覧展開
                    commandIDs.Add(DtCommandId.ShowAutoExecutedListCommandId);

                    commandIDs.Add(DtCommandId.ResumeAutoExecutiveSettingCommandId);
                    commandIDs.Add(DtCommandId.CategoryImportCommandId);
                    commandIDs.Add(DtCommandId.OutputBarPasteCommandId);
                    commandIDs.Add(DtCommandId.WorkingFolderPasteCommandId);
                    commandIDs.Add(DtCommandId.CategoryCheckoutCommandId);
                    commandIDs.Add(DtCommandId.CategoryCheckinCommandId);
                }

                // Without name-edit rights the tree's rename command is disabled.
                if (!cabinet.CanEditNameProperty)
                {
                    // ツリービューコンテキストメニュー：名前変更
                    commandIDs.Add(DtCommandId.CommandId_101005);
                }

                // Without property-edit rights the property commands of both the tree and the file
                // list are disabled.
                if (!cabinet.CanEditProperty) ///プロパティー編集
                {
                    // ツリービューコンテキストメニュー：プロパティー
                    commandIDs.Add(DtCommandId.ConnectPropertiesCommandId);

                    // ファイルリスト表示エリアコンテキストメニュー：プロパティー
                    commandIDs.Add(DtCommandId.CommandId_101022);
                }

                if (!cabinet.IsCanMemo)
                {
                    // ツリービューコンテキストメニュー：メモ付加
                    commandIDs.Add(DtCommandId.AttachMemoCommandId);
                }

                if (!cabinet.IsCanMemo)
                {
                    // ファイルリスト表示エリアコンテキストメニュー：メモ付加
                    commandIDs.Add(DtCommandId.CommandId_101030);
                }

                if (!cabinet.RecycleBinManagement)
                {
                    // ツリービューコンテキストメニュー:復元操作
                    commandIDs.Add(DtCommandId.CommandId_101010);
                    // ツリービューコンテキストメニュー:完了操作
                    commandIDs.Add(DtCommandId.DeleteCompletelyCommandId);
                }

                if (!cabinet.FolderColorManagement ||
                    !cabinet.CanSpecifyFolderColorProperty)
                {
                    // ツリービューコンテキストメニュー:ハイライト色操作
                    commandIDs.Add(DtCommandId.CommandId_103007);
                }

                // Without check-in management the hold, release and version-up commands are
                // disabled. With check-in management but no undo-checkout management, only release
                // is disabled.
                if (!cabinet.CheckinManagement)
                {
                    // ファイルリスト表示エリアコンテキストメニュー：保留
                    commandIDs.Add(DtCommandId.CommandId_104003);
                    // ファイルリスト表示エリアコンテキストメニュー：保留解除
                    commandIDs.Add(DtCommandId.CommandId_104004);
                    // ファイルリスト表示エリアコンテキストメニュー：バージョンアップ
                    commandIDs.Add(DtCommandId.CommandId_104005);
                }
                else if (cabinet.CheckinManagement && !cabinet.UndoCheckoutManagement)
                {
                    // ファイルリスト表示エリアコンテキストメニュー：保留解除
                    commandIDs.Add(DtCommandId.CommandId_104004);
                }

                // The detail command is disabled only when history management is OTHER.
                if (DtHistoryManagementType.OTHER.Equals(cabinet.HistoryManagement))
                {
                    // ファイルリスト表示エリアコンテキストメニュー：詳細
                    commandIDs.Add(DtCommandId.DetailInfoCommandId);
                }

                // Opening by file reference is disabled when the cabinet has check-in management
                // or direct file reference.
                if (cabinet.CheckinManagement || cabinet.FileDirectReference)
                {
                    // ファイルリスト表示エリアコンテキストメニュー：ファイル直接参
                    commandIDs.Add(DtCommandId.OpenByFileReferenceCommandId);
                }
            }

            return commandIDs;
        }
    }
}
