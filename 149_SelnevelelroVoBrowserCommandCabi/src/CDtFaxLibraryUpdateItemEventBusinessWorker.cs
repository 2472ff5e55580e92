/*
 * Keeps a fax library's file list, navigation tree and recipient dialog in step with change events
 * from a cabinet watched through a filter node. SetEvent stores the logic view model, filter node,
 * data manager and list maximum in fields, then registers OnChanged as the cabinet's items watcher
 * for the filter when the cabinet can watch files or poll; Clear removes that watcher again.
 * OnChanged turns each event into CDtViewMonitorAcquireData requests pushed onto an acquire
 * manager, each carrying a callback: UpdateBrowserWindow for created, changed and deleted items,
 * updateGetItemList for a full reload, and updateFilters for the navigation pane. The callbacks
 * first check the shared fields and the selected node, build their change lists, and then apply UI
 * changes in delegates passed to Agent.Invoke. SetEvent must run first, because every other path
 * reads the fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Browser.Dialog;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 캐비넷 Item Update Event에 대한 Business 처리 구현
    /// </summary>
    public class CDtFaxLibraryUpdateItemEventBusinessWorker : CDtCabinetUpdateItemEventBusinessWorker
    {
        public CDtFaxLibraryUpdateItemEventBusinessWorker()
        {
        }

        /// <summary>
        /// 監視の解除
        /// </summary>
        /// <param name="i_directoryItemViewModel">対象のディレクトリ情報</param>
        public override void Clear(object i_directoryItemViewModel)
        {
            try
            {
                // The cabinet comes from the argument's logical root node, but the filter comes
                // from this worker's own DirectoryItemViewModel, which SetEvent sets; if either is
                // missing, nothing is removed.
                CDtTreeItemViewModel directoryItemViewModel = i_directoryItemViewModel as CDtTreeItemViewModel;
                if (directoryItemViewModel != null &&
                    directoryItemViewModel.LogicalRootNode != null &&
                    this.DirectoryItemViewModel != null)
                {
                    CDtCabinet cabinet = directoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
                    CDtSearchItemWrapper filter = this.DirectoryItemViewModel.ViewItem as CDtSearchItemWrapper;
                    if (cabinet != null &&
                        cabinet.CabinetCapability != null &&
                        filter != null)
                    {
                        // The same capability test guards the AddItemsWatcher call in SetEvent, so
                        // removal is tried only for cabinets that could have had a watcher added.
                        if (cabinet.CabinetCapability.CanFileSystemWatcher ||
                            cabinet.CabinetCapability.CanPolling)
                        {
                            // The watcher is removed for the filter item under the filter
                            // address. Any entries still in the watcher list afterwards are only
                            // logged as a warning.
                            cabinet.RemoveItemsWatcher(filter.Address, filter.Item);
                            ICollection<CDtItem> itemsWatcherList = cabinet.GetItemsWatcherList();
                            if (itemsWatcherList != null && itemsWatcherList.Count > 0)
                            {
                                CDtDefines.Logger.LogWarning(
                                    "RemoveItemsWatcher is Error. itemsWatcherList.Count={0}",
                                    new object[] { itemsWatcherList.Count });
                            }
                        }
                    }
                }
            }
            catch (CIwException except)
            {
                // Every failure is only logged and never rethrown, so a caller of Clear sees no
                // error even if the watcher could not be removed.
                CDtDefines.Logger.LogErrorException(except);
            }
            catch (System.OutOfMemoryException except)
            {
                CDtDefines.Logger.LogErrorException(except);
            }
            catch (Exception except)
            {
                CDtDefines.Logger.LogErrorException(except);
            }
        }

        #region 캐비넷 폴더와 파일 리스트 갱신
        /// <summary>
        /// 팩스 라이브러리를 갱신함
        /// </summary>
        /// <param name="i_data">수행 데이타</param>
        public override void UpdateBrowserWindow(CDtViewMonitorAcquireData i_data)
        {
            try
            {
                // Because the end entry is written in the finally block, every early return below
                // still closes the start entry logged here.
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName()
                    );

                // 갱신에 필요한 정보
                bool isSelectLost = false;
                // isAddRemove later triggers a tree ItemsSource refresh, isUpdate triggers the
                // list refresh and thumbnail requests, and isUpdateNeedRefresh turns true once any
                // updated wrapper is not bound; after that the whole file list is refreshed.
                bool isAddRemove = false;
                bool isUpdate = false;
                bool isUpdateNeedRefresh = false;
                IList<IDtViewItemInfo> addItemWrapperList = new List<IDtViewItemInfo>();
                IList<IDtViewItemInfo> removeItemWrapperList = new List<IDtViewItemInfo>();
                IList<IDtViewItemInfo> updateItemWrapperList = new List<IDtViewItemInfo>();
                CDtCabinet cabinet = null;
                // The focus state is read before the UI delegate runs, because the delegate's own
                // UI changes can move the focus.
                bool isFileListViewPaneFocused = false;
                // Only the Change branch sets this wrapper, and only for the selected item. When
                // it is set, the delegate cancels the current preview and pushes a new download.
                CDtFaxItemWrapper previewFileItemWrapper = null;
                IList<IDtViewItemInfo> faxItemWrapperList = null;

                // 갱신 데이타
                IList<CDtItem> faxItemArray = i_data.Item as IList<CDtItem>;
                // Set only when exactly one file list item is selected and that item is a fax
                // wrapper. Both the recipient dialog sync and the auto preview depend on it.
                CDtFaxItemWrapper selectedFaxItemWrapper = null;
                // Filled by the window search below. It stays null when no recipient list dialog
                // is open.
                CDtRecipientListDialog recipientListDialog = null;
                IList<IDtViewItemInfo> recipientFaxItemWrapperList = new List<IDtViewItemInfo>();

                // 제한수
                int canAddTotal = 0;

                #region Check
                // Each guard ends the update before any UI work, with only a log entry: an empty
                // or non-list item set, no filter node, no logic view model, or a selected root
                // that is not a fax library.
                if (faxItemArray == null || faxItemArray.Count < 1)
                {
                    CDtDefines.Logger.LogComment(
                        15u,
                        "NoUpdate item == null");
                    return;
                }
                else if (this.DirectoryItemViewModel == null)
                {
                    CDtDefines.Logger.LogComment(
                        15u,
                        "No selected group or filter");
                    return;
                }
                else if (this.LogicViewModel == null)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate LogicViewModel == null");
                    return;
                }
                else if (this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode == null ||
                    this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode == null)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate SelectedNavigationNode == null");
                    return;
                }
                // The cabinet is first taken from the navigation node selected in the browser
                // status and must be a fax library. It is read again later from
                // DirectoryItemViewModel for the actual list work.
                cabinet = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinet == null ||
                    !cabinet.IsFaxLibrary)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate LogicalRootNode is not FaxLibrary");
                    return;
                }

                // The search stops at the first recipient list dialog. If there is none, the
                // variable ends up null, because each cast of a window of another type assigns
                // null to it.
                Action exeAction = delegate
                {
                    foreach (Window wnd in System.Windows.Application.Current.Windows)
                    {
                        recipientListDialog = wnd as CDtRecipientListDialog;
                        if (recipientListDialog != null)
                            return;
                    }
                };
                this.LogicViewModel.Agent.Invoke(exeAction);

                // This check runs after the window search, so the search happens even when the fax
                // library turns out not to be active.
                if (!this.LogicViewModel.Agent.NavigationHelper.IsFaxLibraryActive)
                {
                    CDtDefines.Logger.LogComment(
                        15u,
                        "No selected fax library");
                    return;
                }
                #endregion

                // The list read here is the live collection of shown wrappers. Incoming items are
                // matched against it by location, and the room left for new items is counted from
                // it.
                isFileListViewPaneFocused = this.LogicViewModel.Agent.Browser.Status.CurrentPane == DtPaneType.FileList;
                faxItemWrapperList = this.DirectoryItemViewModel.FileListItems.ViewItemInfoList.FileInfos;

                if (this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count == 1)
                {
                    selectedFaxItemWrapper = this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems[0] as CDtFaxItemWrapper;
                }

                if (this.DirectoryItemViewModel != null)
                {
                    // SetEvent normally loads TotalMaxCount. If it is still zero here, it is
                    // loaded again from the protocol helper's item list maximum.
                    if (this.TotalMaxCount == 0)
                    {
                        this.TotalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;
                    }
                    // canAddTotal is the room left under the maximum. With a maximum of 1000 and
                    // 990 wrappers shown it is 10; when the list is already at or above the
                    // maximum it stays 0, and no item is added in either branch.
                    if (this.TotalMaxCount > faxItemWrapperList.Count)
                    {
                        canAddTotal = this.TotalMaxCount - faxItemWrapperList.Count;
                    }
                    // From here on, the cabinet is the root of the worker's own directory node. It
                    // is also the cabinet passed to CreateInstance and used for the preview
                    // checks.
                    cabinet = this.DirectoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;

                    #region RecipientList
                    // This runs only with an open dialog and a single selected fax item. When an
                    // incoming item has the same location and leaf name as the selected one, the
                    // cabinet's recipient list for the selected item is wrapped for the dialog.
                    if (recipientListDialog != null)
                    {
                        CDtFaxItemWrapper faxItemWrapper = selectedFaxItemWrapper;
                        if (faxItemWrapper != null)
                        {
                            foreach (CDtFaxItem faxItem in faxItemArray)
                            {
                                // These string Equals calls compare with case, unlike the
                                // case-insensitive location match in getFaxItemWrapper.
                                if (faxItem.Location.Equals(faxItemWrapper.FaxItem.Location) &&
                                    faxItem.FileLeafName.Equals(faxItemWrapper.FaxItem.FileLeafName))
                                {
                                    IList<CDtItem> recipientList = cabinet.GetRecipientList(faxItemWrapper.FaxItem);
                                    if (recipientList != null && recipientList.Count > 0)
                                    {
                                        foreach (CDtItem recipient in recipientList)
                                        {
                                            // Each recipient is cast to CDtFaxItem before it is
                                            // wrapped. A wrapper that CreateInstance returns as
                                            // null is skipped.
                                            CDtFaxItemWrapper faxItemWrapper4Sync = CDtFaxItemWrapper.CreateInstance((CDtFaxItem)recipient);
                                            if (faxItemWrapper4Sync != null)
                                            {
                                                recipientFaxItemWrapperList.Add(faxItemWrapper4Sync);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region Update
                    // Only one branch runs for each request, chosen by the type OnChanged gave it.
                    // Any other type leaves the three lists empty, but the UI delegate below still
                    // runs.
                    if (i_data.UpdateType == DtUpdateType.Create)
                    {
                        #region Add
                        // An item is added only if no wrapper with the same location, ignoring
                        // case, is already listed, and the loop stops when the room is used up.
                        // With a room of 2 and five new items, only the first two unlisted ones
                        // are added.
                        if (canAddTotal > 0)
                        {
                            foreach (CDtFaxItem faxItem in faxItemArray)
                            {
                                if (faxItem != null)
                                {
                                    if (getFaxItemWrapper(faxItem, faxItemWrapperList) == null)
                                    {
                                        CDtFaxItemWrapper faxItemWrapper = CDtFaxItemWrapper.CreateInstance(faxItem, i_data.ThumbnailsRequest, cabinet);
                                        addItemWrapperList.Add(faxItemWrapper);
                                        isAddRemove = true;

                                        canAddTotal--;
                                        if (canAddTotal <= 0)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else if (i_data.UpdateType == DtUpdateType.Change)
                    {
                        #region Update
                        // A changed item that already has a wrapper is updated in place from a
                        // freshly built wrapper, so the listed instance stays the same. A changed
                        // item with no wrapper is added as new while room remains.
                        foreach (CDtFaxItem faxItem in faxItemArray)
                        {
                            CDtFaxItemWrapper origWrapper = null;
                            CDtFaxItemWrapper faxItemWrapper = getFaxItemWrapper(faxItem, faxItemWrapperList);
                            if (faxItemWrapper != null)
                            {
                                CDtFaxItemWrapper tmpWrapper = CDtFaxItemWrapper.CreateInstance(faxItem, i_data.ThumbnailsRequest, cabinet);
                                faxItemWrapper.UpdateData(tmpWrapper);
                                updateItemWrapperList.Add(faxItemWrapper);
                                origWrapper = faxItemWrapper;

                                isUpdate = true;
                                // Once true, this stays true. A single updated wrapper whose
                                // IsBind is false is enough to force a full file list refresh
                                // later.
                                isUpdateNeedRefresh = isUpdateNeedRefresh ? isUpdateNeedRefresh : !faxItemWrapper.IsBind;
                            }

                            if (origWrapper == null)
                            {
                                // This check has no break, unlike the Create branch: once the room
                                // reaches zero, the remaining unlisted items are simply skipped.
                                if (canAddTotal > 0)
                                {
                                    CDtFaxItemWrapper tmpwrapper = CDtFaxItemWrapper.CreateInstance(faxItem, i_data.ThumbnailsRequest, cabinet);
                                    addItemWrapperList.Add(tmpwrapper);
                                    isAddRemove = true;

                                    canAddTotal--;
                                }
                            }

                            // A preview reload is considered only for a listed item. It also needs
                            // the cabinet not to reference files directly, or to accept location
                            // sharing, or the request to force a preview.
                            if (selectedFaxItemWrapper != null &&
                                origWrapper != null)
                            {
                                bool isNeedAutoPreview = !cabinet.FileDirectReference || cabinet.AcceptLocationSharing || i_data.ForcePreview;
                                if (isNeedAutoPreview)
                                {
                                    if (selectedFaxItemWrapper != null &&
                                        selectedFaxItemWrapper.FaxItem.Location.Equals(origWrapper.FaxItem.Location, StringComparison.OrdinalIgnoreCase))
                                    {
                                        bool needsDownload = CDtPreviewCommon.CanPreviewDownload(cabinet);
                                        // A forced preview always takes the item. Otherwise the
                                        // cabinet must allow preview download and
                                        // IsPreviewAutoUpload must accept the wrapper.
                                        if (i_data.ForcePreview)
                                        {
                                            previewFileItemWrapper = origWrapper;
                                        }
                                        else if (needsDownload && CDtUpdateItemBusinessWorkerCommon.IsPreviewAutoUpload(cabinet, origWrapper))
                                        {
                                            previewFileItemWrapper = origWrapper;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else if (i_data.UpdateType == DtUpdateType.Delete)
                    {
                        #region Remove
                        // Deleted items are matched to listed wrappers by location. An item with
                        // no wrapper is ignored and does not set isAddRemove, so it causes no tree
                        // refresh.
                        foreach (CDtFaxItem faxItem in faxItemArray)
                        {
                            if (faxItem != null)
                            {
                                CDtFaxItemWrapper faxItemWrapper = getFaxItemWrapper(faxItem, faxItemWrapperList);
                                if (faxItemWrapper != null)
                                {
                                    removeItemWrapperList.Add(faxItemWrapper);
                                    isAddRemove = true;
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion
                }

                // All UI changes are applied in this one delegate, in this order: removals, then
                // updates and the preview reload, then additions, the tree refresh, the full list
                // refresh and thumbnails, the recipient dialog sync, and finally the pane focus.
                Action ExeAction = delegate
                {
                    #region Execute Action
                    // UI Change
                    if (removeItemWrapperList.Count > 0)
                    {
                        this.DirectoryItemViewModel.CacheItems.RemoveFileInfos(removeItemWrapperList);
                    }
                    // A forced preview enters this block even with no updated items. Even then, a
                    // reload still needs previewFileItemWrapper, which only the Change branch
                    // sets.
                    if (updateItemWrapperList.Count > 0 ||
                        i_data.ForcePreview)
                    {
                        if (this.DirectoryItemViewModel != null &&
                            updateItemWrapperList.Count > 0)
                        {
                            this.DirectoryItemViewModel.CacheItems.UpdateFileInfos(updateItemWrapperList);
                        }

                        if (previewFileItemWrapper != null)
                        {
                            // The current main window preview is cancelled with
                            // CancelWithoutCancelEvent before a new download command is pushed, so
                            // the pane moves to the updated content.
                            CDtPreviewCommon.CancelPreview(
                                    this.LogicViewModel,
                                    this.LogicViewModel.Agent,
                                    DtPreviewCancelType.CancelWithoutCancelEvent,
                                    DtPreviewWindow.MainWindow);
                            CDtCabinetCommandUtility.PushPreviewDownloadCommand(
                                    this.LogicViewModel,
                                    CommandParameter,
                                    DtPreviewWindow.MainWindow);
                        }
                    }
                    if (addItemWrapperList.Count > 0)
                    {
                        this.DirectoryItemViewModel.CacheItems.AddFileInfos(addItemWrapperList, true, new CDtResultData());
                    }
                    // A tree refresh is needed only when the set of files changed; an in-place
                    // update leaves the tree as it is.
                    if (isAddRemove)
                    {
                        this.UpdateTreeViewItemItemsSourceProperty(this.DirectoryItemViewModel);
                    }

                    if (isUpdate)
                    {
                        if (isUpdateNeedRefresh)
                        {
                            this.LogicViewModel.Agent.FileListHelper.RefreshFileListItems();
                        }

                        // Thumbnails are queued for the updated fax wrappers only when the file
                        // list is not a search result list. Each request carries the current
                        // parent node and list type.
                        if (!DtFileListType.SearchFileListView.Equals(
                            this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType))
                        {
                            #region Create Thumbnail
                            foreach (IDtViewItemInfo wrapper in updateItemWrapperList)
                            {
                                CDtFaxItemWrapper faxItemWrapper = wrapper as CDtFaxItemWrapper;
                                if (faxItemWrapper != null)
                                {
                                    this.LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(
                                        faxItemWrapper,
                                        this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode,
                                        this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType
                                        );
                                }
                            }
                            #endregion
                        }
                    }

                    // This list fills only when a dialog was found, so recipientListDialog is
                    // never null when this call runs.
                    if (recipientFaxItemWrapperList.Count > 0)
                    {
                        recipientListDialog.UpdateRecipientList(recipientFaxItemWrapperList);
                    }

                    // Focus goes back to the file list only when isSelectLost is set, the list
                    // pane had focus, and the search browser is either absent or minimized.
                    CDtUIAgent tain = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                    bool isTargetAgentVisible = false;
                    if (tain != null &&
                        tain.Browser.WindowState != System.Windows.WindowState.Minimized)
                    {
                        isTargetAgentVisible = true;
                    }
                    if (isSelectLost & isFileListViewPaneFocused && !isTargetAgentVisible)
                    {
                        CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                    }
                    #endregion
                };
                this.LogicViewModel.Agent.Invoke(ExeAction);
            }
            finally
            {
                // The logged result is the request's update type, so each Create, Change or Delete
                // pass can be told apart in the log.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Result = {0}", new object[] { i_data.UpdateType }
                    );
            }
        }

        /// <summary>
        /// ナビゲーション枠の更新を要求する処理
        /// </summary>
        /// <param name="i_window">対象ウィンドウ</param>
        /// <param name="i_directoryItemViewModel">対象のディレクトリ情報</param>
        public override void UpdateNavigationPane(Window i_window, object i_directoryItemViewModel)
        {
            // The request is queued for the parent filter of the given node, not for the node
            // itself. Nothing is queued when there is no parent filter or no logic view model.
            CDtTreeItemViewModel selectedNode = i_directoryItemViewModel as CDtTreeItemViewModel;
            if (selectedNode != null)
            {
                CDtTreeItemViewModel filter = CDtCabinetUtility.GetParentFilter(selectedNode);
                if (filter != null && this.LogicViewModel != null)
                {
                    CDtFaxLibraryViewMonitorAcqureManager acquireManager = 
                        LogicViewModel.ViewMonitorManager.FaxLibViewMonitorAcquireManager;

                    CDtSearchItemWrapper searchItemWrapper = filter.ViewItem as CDtSearchItemWrapper;
                    // The request asks for no thumbnails and names updateFilters as its callback,
                    // so it refreshes the navigation tree through the filter's search item.
                    CDtViewMonitorAcquireData viewMonitorAcquireData
                        = new CDtViewMonitorAcquireData(
                            filter,
                            new GetItemDataDelegete(CDtCabinetUtility.GetViewMonitorItemData),
                            new UpdateViewDelegate(this.updateFilters),
                            searchItemWrapper.Item,
                            CDtProtocolHandlerHelper.NoneThumbnailRequest,
                            DtUpdateType.GetItemList
                        );
                    acquireManager.PushRequestQueue(viewMonitorAcquireData);
                }
            }
        }
        #endregion

        #region 캐비넷 폴더 내용 취득

        /// <summary>
        /// 変更監視を登録する
        /// </summary>
        /// <param name="i_argument">[0] = LogicViewModel,[1] = TreeItemViewModel</param>
        /// <returns>結果</returns>
        protected override CDtResultData SetEvent(object i_argument)
        {
            // The argument is an object array. Index 0 is the logic view model; only when the
            // array has exactly two entries is index 1 read as the filter tree node.
            CDtResultData resultData = new CDtResultData();
            CDtUIAgent targetAgent = null;
            CDtTreeItemViewModel directoryItemViewModel = null;

            try
            {
                object[] args = i_argument as object[];
                if (args == null)
                {
                    resultData.Result = DtResultType.Failure;
                    CDtDefines.Logger.LogComment(
                        15u,
                        "args == null");
                    return resultData;
                }

                // LogicViewModel is stored before the length check. A one-element array therefore
                // sets it, registers no watcher, and returns the new result unchanged.
                this.LogicViewModel = args[0] as CDtLogicViewModel;
                if (this.LogicViewModel == null)
                {
                    resultData.Result = DtResultType.Failure;
                    CDtDefines.Logger.LogComment(
                        15u,
                        "LogicViewModel == null");
                    return resultData;
                }

                if (args.Length == 2)
                {
                    // These fields are the shared state that Clear, OnChanged,
                    // UpdateBrowserWindow, updateGetItemList and updateFilters all read later.
                    this.DirectoryItemViewModel = args[1] as CDtTreeItemViewModel;

                    // Data Managerの参照
                    this.CabinetPlugInDataManager = this.LogicViewModel.CabinetPlugInDataManager;
                    // リスト取得上限数
                    this.TotalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;

                    CDtCabinet cabinet = this.DirectoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
                    CDtSearchItemWrapper filter = this.DirectoryItemViewModel.ViewItem as CDtSearchItemWrapper;
                    if (cabinet != null &&
                        cabinet.CabinetCapability != null &&
                        filter != null)
                    {
                        if (cabinet.CabinetCapability.CanFileSystemWatcher ||
                            cabinet.CabinetCapability.CanPolling)
                        {
                            // OnChanged is registered as the callback for the filter's address and
                            // item. Clear removes the watcher using the same address and item.
                            cabinet.AddItemsWatcher(filter.Address, filter.Item, this.OnChanged);
                        }
                    }
                }
            }
            catch (System.InvalidCastException except)
            {
                // A cast failure marks the result as a failure with error type Error, but attaches
                // no message data.
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
            }
            catch (System.OutOfMemoryException except)
            {
                CDtDefines.Logger.LogErrorException(except);
                // For out of memory, SetOutOfMemoryMessage fills the result instead of this method
                // setting its fields.
                CDtMessageDataCommon.SetOutOfMemoryMessage(resultData, directoryItemViewModel, this.LogicViewModel,
                    3);
            }
            catch (CDtInvalidItemNameException except)
            {
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = except.DisplayMessageData;
            }
            catch (CDtDMSNotFoundException except)
            {
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                // A missing DMS target uses message MG_ADR_0004. The exception's return code
                // selects the browser error property shown with it.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(except,
                    "MG_ADR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty(except._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException except)
            {
                // For access, credential, missing item and license failures, the cabinet helper
                // chooses the message id from the node and the exception. The error type is not
                // set in these cases.
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    except, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.DirectoryItemViewModel, except),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(except._ReturnCode));
            }
            catch (CDtCredentialException except)
            {
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    except, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.DirectoryItemViewModel, except),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(except._ReturnCode));
            }
            catch (CDtItemNotFoundException except)
            {
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    except, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.DirectoryItemViewModel, except),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(except._ReturnCode));
            }
            catch (CDtArgumentException except)
            {
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    except, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(except._ReturnCode));
            }
            catch (CDtInvalidLicenseException except)
            {
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        except, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(this.DirectoryItemViewModel, except),
                       CDtBrowserErrorCodeManager.Instance.GetProperty(except._ReturnCode));
            }
            catch (CDtResourceThresholdException except)
            {
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                // A resource threshold failure uses MG_FLV_0230, and an argument failure uses
                // MG_FLV_0019; both take their error property from the exception's code.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    except, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(except._ReturnCode));
            }
            catch (Exception except)
            {
                // Any other exception falls back to MG_FLV_0019, with the fixed error property 001
                // in place of a code from the exception.
                CDtDefines.Logger.LogErrorException(except);
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    except, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }

            return resultData;
        }


        /// <summary>
        /// 감시 대상의 내용이 변경되었을 때 발생하는 이벤트
        /// </summary>
        /// <param name="source">변경을 감지한 항목</param>
        /// <param name="e">변경된 대상</param>
        [CLSCompliant(false)]
        protected void OnChanged(object source, CDtItemsChangedEventArgs e)
        {
            try
            {
                // A call with no event data is logged as an error together with its source and
                // then ignored.
                if (e == null)
                {
                    CDtDefines.Logger.LogError(
                        "OnChanged e=null source:{0}",
                        new object[] { source }
                    );
                    return;
                }

                WatcherChangeTypes changeType = e.ChangeType;
                CDtDefines.Logger.LogComment(
                    15u,
                    "Browser OnChanged [WatcherChangeTypes:{0}]",
                    new object[] { changeType }
                );

                // All means the whole list has to be reloaded. Pending requests on the general
                // acquire manager are dropped, a GetItemList request with an empty item list is
                // queued with updateGetItemList as its callback, and the navigation pane is
                // refreshed as well.
                if (changeType == WatcherChangeTypes.All)
                {
                    CDtViewMonitorAcquireManager acquireManager = this.LogicViewModel.ViewMonitorManager.ViewMonitorAcquireManager;
                    acquireManager.ClearQueue();

                    IList<CDtItem> itemList = new List<CDtItem>();
                    CDtViewMonitorAcquireData viewMonitorAcquireData
                        = new CDtViewMonitorAcquireData(
                            this.DirectoryItemViewModel,
                            new GetItemDataDelegete(CDtCabinetUtility.GetViewMonitorItemData),
                            new UpdateViewDelegate(this.updateGetItemList),
                            itemList,
                            this.ThumbnailsRequest,
                            DtUpdateType.GetItemList
                     );

                    acquireManager.PushRequestQueue(viewMonitorAcquireData);
                    requestNavigationPaneUpdate();
                }
                else
                {
                    if (this.DirectoryItemViewModel != null)
                    {
                        // Only filter-condition nodes get incremental updates. Their filtered
                        // changed, created and deleted lists each become a separate request.
                        if (this.DirectoryItemViewModel.ViewItem.ViewItemInfoType == DtViewItemInfoType.FilterCondition)
                        {
                            IList<CDtItem> changedList = e.FilteredChangedItems;
                            IList<CDtItem> createdList = e.FilteredCreatedItems;
                            IList<CDtItem> deletedList = e.FilteredDeletedItems;

                            // The threshold is zero, so a list qualifies as soon as it holds one
                            // item.
                            int loc_tmpNoMatchListCount = 0;

                            if ((changedList != null && changedList.Count > loc_tmpNoMatchListCount) ||
                                (createdList != null && createdList.Count > loc_tmpNoMatchListCount) ||
                                (deletedList != null && deletedList.Count > loc_tmpNoMatchListCount))
                            {
                                CDtViewMonitorAcquireManager acquireManager = this.LogicViewModel.ViewMonitorManager.FaxLibViewMonitorAcquireManager;

                                // Thumbnails are switched off in the shared field, so this request
                                // and any later one built from ThumbnailsRequest ask for none.
                                this.ThumbnailsRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;
                                #region Push

                                CDtViewMonitorAcquireData viewMonitorAcquireData = null;
                                // Requests go onto the fax library acquire manager in this order:
                                // changed, then created, then deleted. Each has
                                // UpdateBrowserWindow as its callback.
                                if (changedList != null && changedList.Count > loc_tmpNoMatchListCount)
                                {
                                    viewMonitorAcquireData
                                        = new CDtViewMonitorAcquireData(
                                            this.DirectoryItemViewModel,
                                            new GetItemDataDelegete(CDtCabinetUtility.GetViewMonitorItemData),
                                            new UpdateViewDelegate(this.UpdateBrowserWindow),
                                            changedList,
                                            this.ThumbnailsRequest,
                                            DtUpdateType.Change,
                                            string.Empty
                                     );
                                    acquireManager.PushRequestQueue(viewMonitorAcquireData);
                                }
                                if (createdList != null && createdList.Count > loc_tmpNoMatchListCount)
                                {
                                    viewMonitorAcquireData
                                        = new CDtViewMonitorAcquireData(
                                            this.DirectoryItemViewModel,
                                            new GetItemDataDelegete(CDtCabinetUtility.GetViewMonitorItemData),
                                            new UpdateViewDelegate(this.UpdateBrowserWindow),
                                            createdList,
                                            this.ThumbnailsRequest,
                                            DtUpdateType.Create,
                                            string.Empty
                                     );
                                    acquireManager.PushRequestQueue(viewMonitorAcquireData);
                                }
                                if (deletedList != null && deletedList.Count > loc_tmpNoMatchListCount)
                                {
                                    viewMonitorAcquireData
                                        = new CDtViewMonitorAcquireData(
                                            this.DirectoryItemViewModel,
                                            new GetItemDataDelegete(CDtCabinetUtility.GetViewMonitorItemData),
                                            new UpdateViewDelegate(this.UpdateBrowserWindow),
                                            deletedList,
                                            this.ThumbnailsRequest,
                                            DtUpdateType.Delete,
                                            string.Empty
                                     );
                                    acquireManager.PushRequestQueue(viewMonitorAcquireData);
                                }
                                #endregion
                            }
                        }
                    }

                    // This test uses the unfiltered lists, so changes the filter excludes still
                    // refresh the navigation pane. Deletions alone do not trigger it.
                    if ((e.ChangedItems != null && e.ChangedItems.Count > 0) ||
                        (e.CreatedItems != null && e.CreatedItems.Count > 0))
                    {
                        requestNavigationPaneUpdate();
                    }
                }
            }
            catch (System.Exception except)
            {
                // Any failure during dispatch is only logged, so a bad event cannot stop the
                // watcher from calling again.
                CDtDefines.Logger.LogErrorException(except);
            }
        }

        /// <summary>
        /// 지정된 폴더에 포함된 철을 갱신한다.
        /// 성공 시에는 파일 목록 취득도 수행
        /// </summary>
        /// <param name="i_data">표시 제어용 정보</param>
        private void updateFilters(CDtViewMonitorAcquireData i_data)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName()
                    );

                CDtTreeItemViewModel selectedDirectoryItem = null;
                CDtCabinet cabinet = null;

                // The item is the filter's search item, put into the request by
                // UpdateNavigationPane or requestNavigationPaneUpdate. Its Location is passed on
                // to getUpdateDirectoryItems.
                CDtItem item = i_data.Item as CDtItem;
                if (item == null)
                {
                    CDtDefines.Logger.LogComment(
                        15u,
                        "NoUpdate item == null");
                    return;
                }
                if (this.LogicViewModel == null)
                {
                    CDtDefines.Logger.LogWarning("LogicViewModel == null");
                    return;
                }
                if (this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode == null ||
                    this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode == null)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate SelectedNavigationNode == null");
                    return;
                }
                // These are the same fax library root checks as in UpdateBrowserWindow; any
                // failure ends the refresh with a log entry.
                cabinet = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinet == null ||
                    !cabinet.IsFaxLibrary)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate LogicalRootNode is not FaxLibrary");
                    return;
                }

                selectedDirectoryItem = i_data.SelectedDirectoryItem;
                if (selectedDirectoryItem != null)
                {
                    cabinet = selectedDirectoryItem.LogicalRootNode.ViewItem as CDtCabinet;
                    CDtSearchItemWrapper filter = selectedDirectoryItem.ViewItem as CDtSearchItemWrapper;
                    if (filter != null)
                    {
                        // displayUpdateAsync stays true unless the filter condition first has to
                        // be rebuilt from the cabinet's property definitions; in that case false
                        // is passed.
                        bool displayUpdateAsync = true;
                        if (filter.IsNeedUpdateFilterCondtion())
                        {
                            CDtCabinetItemPropertyDefinition definition
                                 = cabinet.GetItemPropertyDefinitions(filter.SearchItem);
                            filter.UpdateFilterCondition(definition);

                            displayUpdateAsync = false;
                        }

                        getUpdateDirectoryItems(cabinet, selectedDirectoryItem, displayUpdateAsync, item.Location);
                    }

                    // This runs even when the node is not a filter, so the parent filter's child
                    // group count keeps following the node's child count.
                    updateFilterExpandIcon(selectedDirectoryItem);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Result = {0}", new object[] { i_data.UpdateType }
                    );
            }
        }
        /// <summary>
        /// キャビネットに紐づくフィルター・リスト内容を再帰的に更新する。
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_directoryItemViewModel">ディレクトリの情報</param>
        /// <param name="i_displayUpdateAsync">非同期に画面反映を行うか否か</param>
        /// <param name="i_location">検査対象とするパス</param>
        /// <returns>検索結果</returns>
        private CDtResultData getUpdateDirectoryItems(
            CDtCabinet i_cabinet, 
            CDtTreeItemViewModel i_directoryItemViewModel, 
            bool i_displayUpdateAsync, 
            string i_location)
        {
            // UpdateAllSearchItemList does the work. It is given a callback that refreshes only
            // the navigation tree of a node, and it fills the result that is returned here, which
            // updateFilters does not read.
            CDtResultData resultData = new CDtResultData();

            Action<CDtTreeItemViewModel> call
                = delegate(CDtTreeItemViewModel directoryItemViewModel)
                {
                    this.UpdateTreeViewItemItemsSourceProperty(directoryItemViewModel, true);
                };

            CDtCabinetUpdateCommon.UpdateAllSearchItemList(
                        this.LogicViewModel,
                        i_cabinet,
                        i_directoryItemViewModel,
                        this,
                        this.ThumbnailsRequest,
                        i_location,
                        resultData,
                        call,
                        i_displayUpdateAsync
                        );

            return resultData;
        }

        /// <summary>
        /// ディレクトリツリーのItemsSource の再取得
        /// </summary>
        /// <param name="i_directoryItemViewModel">対象のディレクトリ情報</param>
        /// <param name="i_isNaviOnly">ナビゲーション枠のみ更新するか否か</param>
        protected void UpdateTreeViewItemItemsSourceProperty(CDtTreeItemViewModel i_directoryItemViewModel, bool i_isNaviOnly)
        {
            // A null node is ignored. The navigation-only refresh needs the plug-in data manager;
            // without it, or when i_isNaviOnly is false, the single-argument overload does the
            // refresh instead.
            if (i_directoryItemViewModel != null)
            {
                if (i_isNaviOnly && this.CabinetPlugInDataManager != null)
                {
                    i_directoryItemViewModel.Update(
                        this.LogicViewModel.Agent.NavigationHelper,
                        new CDtViewItemInfoToNavigationPaneTreeViewItemConverter(
                        this.CabinetPlugInDataManager, null),
                        false, true);

                    return;
                }

                this.UpdateTreeViewItemItemsSourceProperty(i_directoryItemViewModel);
            }
        }

        /// <summary>
        /// ナビゲーション枠更新のリクエスト
        /// </summary>
        private void requestNavigationPaneUpdate()
        {
            // Works like UpdateNavigationPane, but starts from the worker's own node. It queues a
            // GetItemList request for its parent filter with updateFilters as callback, after
            // turning off the shared thumbnail request.
            CDtTreeItemViewModel filter = CDtCabinetUtility.GetParentFilter(this.DirectoryItemViewModel);
            if (filter != null)
            {
                CDtFaxLibraryViewMonitorAcqureManager acquireManager = this.LogicViewModel.ViewMonitorManager.FaxLibViewMonitorAcquireManager;

                this.ThumbnailsRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;
                #region Push

                CDtSearchItemWrapper searchItemWrapper = filter.ViewItem as CDtSearchItemWrapper;
                CDtViewMonitorAcquireData viewMonitorAcquireData
                    = new CDtViewMonitorAcquireData(
                        filter,
                        new GetItemDataDelegete(CDtCabinetUtility.GetViewMonitorItemData),
                        new UpdateViewDelegate(this.updateFilters),
                        searchItemWrapper.Item,
                        this.ThumbnailsRequest,
                        DtUpdateType.GetItemList
                    );
                acquireManager.PushRequestQueue(viewMonitorAcquireData);
                #endregion
            }
        }

        /// <summary>
        /// ビュー更新スレッドから呼ばれる更新処理
        /// </summary>
        /// <param name="i_data">更新データ</param>
        private void updateGetItemList(CDtViewMonitorAcquireData i_data)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                   this.GetType().Name + "." + CIwLogger.GetMethodName()
                   );

                // 一覧取得スレッドから呼ばれた場合の処理
                #region Check
                if (this.DirectoryItemViewModel == null)
                {
                    CDtDefines.Logger.LogComment(
                        15u,
                        "No selected filter or group !");
                    return;
                }
                else if (this.LogicViewModel == null)
                {
                    CDtDefines.Logger.LogWarning("LogicViewModel == null");
                    return;
                }
                else if (this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode == null ||
                    this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode == null)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate SelectedNavigationNode == null");
                    return;
                }

                CDtCabinet cabinet = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinet == null ||
                    !cabinet.IsFaxLibrary)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate LogicalRootNode is not FaxLibrary");
                    return;
                }
                #endregion

                // The sort column and the selected fax items are captured before the list is
                // cleared, so the selection can be restored after the reload.
                CDtColumnInfo sortColumn
                    = this.LogicViewModel.Agent.Browser.Status.FileListData.Sort.GetSortedGridViewColumn();

                IList<CDtItem> selectedFaxItems = new Collection<CDtItem>();
                foreach (IDtViewItemInfo wrapper in this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems)
                {
                    CDtFaxItemWrapper faxItemWrapper = wrapper as CDtFaxItemWrapper;
                    if (faxItemWrapper != null)
                    {
                        selectedFaxItems.Add(faxItemWrapper.FaxItem);
                    }
                }

                Action ExeAction = delegate
                {
                    this.LogicViewModel.Agent.FileListHelper.ClearFileListItems();
                };
                // The file list is cleared through Agent.Invoke before the new items are fetched.
                this.LogicViewModel.Agent.Invoke(ExeAction);

                CDtSearchItemWrapper searchItemWrapper = this.DirectoryItemViewModel.ViewItem as CDtSearchItemWrapper;
                // If the node is not a search item, the list stays cleared and nothing is loaded
                // again.
                if (searchItemWrapper == null)
                {
                    CDtDefines.Logger.LogComment(
                        15u,
                        "selected item is not fax item");
                    return;
                }

                cabinet = this.DirectoryItemViewModel.LogicalRootNode.ViewItem as CDtCabinet;
                string location = searchItemWrapper.SearchItem.Location;

                // A filter whose condition is not yet set gets it from the cabinet's item property
                // definitions before any order is added to that condition.
                if (searchItemWrapper.IsFilter &&
                    !searchItemWrapper.IsSetCondition)
                {
                    #region フィルタ表示の場合、検索条件を設定する
                    CDtCabinetItemPropertyDefinition definition
                        = cabinet.GetItemPropertyDefinitions(searchItemWrapper.SearchItem);

                    CDtSearchItemWrapper.SetFilterCondition(searchItemWrapper, definition);
                    #endregion
                }

                #region ソートの設定

                // The first visible basic property whose Item matches the sort column id, ignoring
                // case, is added as the order in the column's direction. If none matches, no order
                // is added.
                if (sortColumn != null)
                {
                    IList<CDtItemProperty> properties = cabinet.BasicProperties;

                    CDtDefines.Logger.LogComment(
                        4096u,
                        "[View or SortKey Access]SortKeyCheck, target={0}, SortKey={1}, at {2}",
                        searchItemWrapper.Address,
                        sortColumn.ID,
                        this.GetType().Name + "." + CIwLogger.GetMethodName());

                    foreach (CDtItemProperty property in properties)
                    {
                        if (property.Item.Equals(sortColumn.ID, StringComparison.OrdinalIgnoreCase) &&
                            property.IsVisible)
                        {
                            CDtDefines.Logger.LogComment(
                                4096u,
                                "[View or SortKey Access]Call CDtSearchCondition.AddOrderBy, target={0}, SortKey={1}, at {2}",
                                searchItemWrapper.Address,
                                property.Item,
                                this.GetType().Name + "." + CIwLogger.GetMethodName());

                            searchItemWrapper.SearchItem.Condition.AddOrderBy(
                                property,
                                sortColumn.IsAscSort ? DtSortDirection.ASC : DtSortDirection.DESC
                            );
                            break;
                        }
                    }
                }

                #endregion

                if (!searchItemWrapper.IsFilter)
                {
                    // フィルタでないならここでリストを取得し、選択保持処理へ移行する
                    CDtResultData resultData = new CDtResultData();
                    CDtGetItemListCommon.GetItemList(
                        this.LogicViewModel,
                        cabinet,
                        this.DirectoryItemViewModel,
                        this,
                        i_data.ThumbnailsRequest,
                        resultData,
                        location,
                        true
                    , null);

                    // A cancelled load returns at once, skipping the tree refresh, the selection
                    // restore and the focus change.
                    if (DtResultType.Cancel.Equals(resultData.Result))
                    {
                        return;
                    }
                }

                // The tree refresh, selection restore and focus change run together. Focus moves
                // to the file list only if restoring left at least one item selected.
                Action ExeAction1 = delegate
                {
                    this.UpdateTreeViewItemItemsSourceProperty(this.DirectoryItemViewModel);
                    // Selectの保持
                    CDtCabinetUtility.SelectFileListViewPaneItems(
                        CDtCabinetGetListCommon.GetSelectFileListViewPaneItems(selectedFaxItems, this.LogicViewModel),
                        this.LogicViewModel);

                    // Focusの設定
                    if (this.LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count != 0)
                    {
                        CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                    }
                };
                this.LogicViewModel.Agent.Invoke(ExeAction1);

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "UpdateType = {0}", new object[] { i_data.UpdateType }
                    );
            }
        }
        #endregion

        #region 補助メソッド

        /// <summary>
        /// FaxItemWrapperリストから指定したファックスアイテムのインスタンスを返す。
        /// </summary>
        /// <param name="i_faxItem">検索するファックスアイテム</param>
        /// <param name="i_flvWrapperList">ファックスアイテムリスト</param>
        /// <returns>検索結果</returns>
        private static CDtFaxItemWrapper getFaxItemWrapper(CDtFaxItem i_faxItem, IList<IDtViewItemInfo> i_flvWrapperList)
        {
            // A linear search that returns the first wrapper whose location equals the item's,
            // ignoring case. A match that is not a fax wrapper gives null, the same as no match,
            // and an empty list gives null.
            CDtFaxItemWrapper retFaxWrapper = null;
            foreach (IDtViewItemInfo flvWrapper in i_flvWrapperList)
            {
                if (flvWrapper.EqualsLocation(i_faxItem.Location, StringComparison.OrdinalIgnoreCase))
                {
                    retFaxWrapper = flvWrapper as CDtFaxItemWrapper;
                    break;
                }
            }
            return retFaxWrapper;
        }

        /// <summary>
        /// 親フィルタのExpandIconを更新する。
        /// </summary>
        /// <param name="i_selectedDirectoryItem">リスト取得起動項目</param>
        private static void updateFilterExpandIcon(CDtTreeItemViewModel i_selectedDirectoryItem)
        {
            // The parent filter's ChildGroupCount is set to the node's child count, so a node with
            // 3 children gives 3. Nothing changes when there is no parent filter wrapper or no
            // child collection.
            CDtTreeItemViewModel filter = CDtCabinetUtility.GetParentFilter(i_selectedDirectoryItem);
            if (filter != null)
            {
                CDtSearchItemWrapper searchItemWrapper = filter.ViewItem as CDtSearchItemWrapper;
                if (searchItemWrapper != null && i_selectedDirectoryItem.ChildNodes != null)
                {
                    searchItemWrapper.ChildGroupCount = i_selectedDirectoryItem.ChildNodes.Count;
                }
            }
        }

        #endregion
    }
}
