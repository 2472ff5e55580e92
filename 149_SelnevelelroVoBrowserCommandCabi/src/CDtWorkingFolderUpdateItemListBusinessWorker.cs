/*
 * Works out how the working-folder items from the store differ from those already shown under the
 * selected browser node, and queues one view-monitor request for each differing item so that the
 * view is refreshed later. UpdateItemList is the entry point. It receives the logic view model,
 * the tree node and an optional list of items. It fetches either those items or the full list,
 * diffs them against the displayed entries, and pushes each difference to the acquire manager with
 * UpdateBrowserWindow as the callback. UpdateBrowserWindow then adds or updates the cached entry,
 * restarts the preview when needed, and runs those view changes through Agent.Invoke.
 * LogicViewModel, CabinetPlugInDataManager and m_totalMaxCount are assigned in UpdateItemList and
 * read by the callback, so UpdateItemList has to run first.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Cabinet更新作業ビジネスワーカークラスです。
    /// </summary>
    public class CDtWorkingFolderUpdateItemListBusinessWorker : CDtCabinetUpdateItemListBusinessWorker, IDtUpdateItemBusinessWorker
    {
        /// <summary>
        /// Upper limit on displayed items, copied from
        /// CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount on every UpdateItemList call.
        /// Create requests are dropped once the displayed list reaches it. While it is unset it
        /// stays 0, so every create with a non-null cache is dropped.
        /// </summary>
        private int m_totalMaxCount;

        /// <summary>
        /// CDtWorkingFolderUpdateItemListBusinessWorkerのデフォルトコンストラクタです。
        /// </summary>
        public CDtWorkingFolderUpdateItemListBusinessWorker() : base()
        {
        }

        /// <summary>
        /// UpdateViewDelegate の呼び出し先として登録される、ブラウザ画面を更新するメソッドです。
        /// </summary>
        /// <param name="i_data">ブラウザ画面を更新するのに必要な情報</param>
        public void UpdateBrowserWindow(CDtViewMonitorAcquireData i_data)
        {
            // Both references are assigned only by UpdateItemList. If that method returned early
            // or was never called, the callback logs a warning and changes nothing.
            if (this.LogicViewModel == null)
            {
                CDtDefines.Logger.LogWarning("NoUpdate LogicViewModel == null");
                return;
            }
            if (this.CabinetPlugInDataManager == null)
            {
                CDtDefines.Logger.LogWarning("NoUpdate CabinetPlugInDataManager == null");
                return;
            }
            // The node is read again at callback time rather than taken from i_data. If the user
            // has moved off a working folder by then, the queued update is discarded.
            CDtTreeItemViewModel browserTreeViewActive = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            if (browserTreeViewActive == null || browserTreeViewActive.ViewItem.ViewItemInfoType != DtViewItemInfoType.WorkingFolder)
            {
                CDtDefines.Logger.LogWarning("NoUpdate treeItemViewModel is not WorkingFolder");
                return;
            }
            // Entries currently displayed under the node. They are used for the limit check and
            // for finding the entry that a create or change refers to.
            IList<IDtViewItemInfo> movieCache = browserTreeViewActive.FileListItems.ViewItemInfoList.SubFolderFileInfos;

            // If the queued item is not a CDtWorkingFolderItem, the target is null. A create then
            // adds nothing, and a change still calls EqualsItem with null.
            CDtWorkingFolderItem targetWorkingFolderItem = i_data.Item as CDtWorkingFolderItem;
            CDtWorkingFolderItem addWorkingFolderItem = null;
            CDtWorkingFolderItem updateWorkingFolderItem = null;
            // Create is skipped when the cache is already full or already holds the item. For
            // example, with a limit of 500 and 500 entries shown, nothing is added. A create
            // queued twice for the same item adds it only once.
            if (DtUpdateType.Create.Equals(i_data.UpdateType))
            {
                if (movieCache != null)
                {
                    if (this.m_totalMaxCount <= movieCache.Count)
                    {
                        return;
                    }
                    if (targetWorkingFolderItem != null)
                    {
                        foreach (IDtViewItemInfo fileInfo in movieCache)
                        {
                            if (fileInfo.EqualsItem(targetWorkingFolderItem))
                            {
                                return;
                            }
                        }
                    }
                }
                // With no cache at all, the new item is added without the limit or duplicate
                // checks.
                if (targetWorkingFolderItem != null)
                {
                    targetWorkingFolderItem.UpdateData(targetWorkingFolderItem);
                    addWorkingFolderItem = targetWorkingFolderItem;
                }
            }
            else if (DtUpdateType.Change.Equals(i_data.UpdateType) && movieCache != null)
            {
                // Change copies the fetched data into the first displayed entry that matches, and
                // keeps that displayed instance for the view update. If that entry is not a
                // CDtWorkingFolderItem, no update follows. Delete and None leave both flags false.
                foreach (IDtViewItemInfo fileInfo in movieCache)
                {
                    if (fileInfo.EqualsItem(targetWorkingFolderItem))
                    {
                        fileInfo.UpdateData(targetWorkingFolderItem);
                        updateWorkingFolderItem = fileInfo as CDtWorkingFolderItem;
                        break;
                    }
                }
            }
            // The flags are computed before the action is built; the lambda captures them together
            // with the items and the node.
            bool isAdd       = (addWorkingFolderItem != null);
            bool isUpdate    = (updateWorkingFolderItem != null);

            DtAutoUpdateType autoUpdateType = DtAutoUpdateType.None;
            {
                // The auto-update type is taken only from a command parameter that is a
                // two-element object array with a DtAutoUpdateType in its second slot. In every
                // other case it stays None.
                CDtCommandParameter<Object[]> commandParameter = this.CommandParameter as CDtCommandParameter<Object[]>;
                if ((commandParameter != null) && (commandParameter.Args.Length == 2) && (commandParameter.Args[1] is DtAutoUpdateType))
                {
                    autoUpdateType = ((DtAutoUpdateType)commandParameter.Args[1]);
                }
            }

            // The view is touched only when the active node's address is recognised as a
            // working-folder name.
            if (CDtBrowserCheckUtility.IsWorkingFolderName(browserTreeViewActive.ViewItem.Address))
            {
                // ForcePreview alone is enough to enter this block. With no add and no update,
                // only the preview refresh part can then run.
                if ((isAdd || isUpdate) || i_data.ForcePreview)
                {
                    // All view-model changes are collected into one action and handed to
                    // Agent.Invoke instead of running directly on the calling thread.
                    Action action = () =>
                    {
                        if (isAdd)
                        {
                            // AddFileInfos takes a collection, so the single new item is wrapped
                            // in one.
                            browserTreeViewActive.CacheItems.AddFileInfos(new System.Collections.ObjectModel.Collection<IDtViewItemInfo>() { addWorkingFolderItem });
                        }

                        if (isUpdate || i_data.ForcePreview)
                        {
                            // When the command asked for SortByName, both the cache update and the
                            // preview refresh are skipped.
                            if (autoUpdateType != DtAutoUpdateType.SortByName)
                            {
                                if (browserTreeViewActive != null)
                                {
                                    if (isUpdate)
                                    {
                                        browserTreeViewActive.CacheItems.UpdateFileInfo(updateWorkingFolderItem);
                                    }
                                }
                                if (targetWorkingFolderItem != null)
                                {
                                    // If the main window is previewing the target item, its
                                    // preview is first cancelled while the cache is kept. A fresh
                                    // download command is pushed only after that, so the preview
                                    // reloads the changed content.
                                    IDtViewItemInfo item = this.LogicViewModel.Agent.PreviewHelper.GetPreviewItem(DtPreviewWindow.MainWindow, false);
                                    if (targetWorkingFolderItem.EqualsItem(item))
                                    {
                                        CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.LogicViewModel.Agent, DtPreviewCancelType.MaintainCache, DtPreviewWindow.MainWindow);
                                        CDtCabinetCommandUtility.PushPreviewDownloadCommand(this.LogicViewModel, this.CommandParameter, DtPreviewWindow.MainWindow);
                                    }
                                }
                            }
                        }

                        if (isAdd)
                        {
                            // After an add, the node's items source is refreshed so that the new
                            // entry becomes visible.
                            UpdateTreeViewItemItemsSourceProperty(browserTreeViewActive);
                        }
                        if (isUpdate)
                        {
                            // Thumbnails are regenerated for the updated entry unless the file
                            // list is virtual. The property pane is refreshed in either case.
                            if (!DtFileListType.VirtualFileList.Equals(this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType))
                            {
                                this.LogicViewModel.ThumbnailManager.AddCreateThumbnailQueue(updateWorkingFolderItem, this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode, this.LogicViewModel.Agent.Browser.Status.FileListData.FileListType);
                            }
                            UpdatePropertyPane();
                        }
                    };
                    // The action built above is handed to Agent.Invoke, which runs it.
                    this.LogicViewModel.Agent.Invoke(action);
                }
            }
        }

        /// <summary>
        /// ブラウザ画面を更新するのに必要なアイテム一覧を、Cabinetから取得し、UpdateViewDelegate の呼び出し先として登録されている UpdateBrowserWindow メソッドで扱える型に変換しキューに溜めます。
        /// </summary>
        /// <param name="i_argument">コマンドパラメータ</param>
        /// <returns>コマンドの実行結果</returns>
        protected override CDtResultData UpdateItemList(Object i_argument)
        {
            // The same result object is returned on every path. Each handler below sets Failure,
            // except the out-of-memory one, which leaves filling the result to
            // SetOutOfMemoryMessage.
            CDtResultData returnResult = new CDtResultData();
            CDtTreeItemViewModel treeViewActive = null;

            try
            {
                // The argument must be an object array: slot 0 is the logic view model, slot 1 the
                // tree node, and an optional slot 2 the item list. A one-element array throws
                // IndexOutOfRangeException on the next read, which the final handler turns into
                // MG_FLV_0019.
                Object[] UpdateItemListParams = i_argument as Object[];
                if (UpdateItemListParams == null)
                {
                    returnResult.Result = DtResultType.Failure;
                    return returnResult;
                }
                this.LogicViewModel       = UpdateItemListParams[0] as CDtLogicViewModel;
                // A null or non-working-folder node is not rejected here. Both diff methods then
                // return an empty dictionary, so nothing is queued.
                treeViewActive = UpdateItemListParams[1] as CDtTreeItemViewModel;

                if (this.LogicViewModel == null)
                {
                    returnResult.Result = DtResultType.Failure;
                    return returnResult;
                }

                // Set here so that the guards in UpdateBrowserWindow pass when the queued
                // callbacks run.
                this.CabinetPlugInDataManager = this.LogicViewModel.CabinetPlugInDataManager;

                m_totalMaxCount = CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount;

                // Three elements means a partial refresh of the given items. Any other length
                // fetches the whole working-folder list.
                if (UpdateItemListParams.Length == 3)
                {
                    // If slot 2 is not an IList<CDtWorkingFolderItem>, this is null. getItem then
                    // throws NullReferenceException, which is caught by the final handler.
                    IList<CDtWorkingFolderItem> updateSubItemList = UpdateItemListParams[2] as IList<CDtWorkingFolderItem>;

                    returnResult = getItem(updateSubItemList);
                }
                else
                {
                    returnResult = getItemList();
                }

                // A failed fetch stops the method before any diffing or queueing takes place.
                if (DtResultType.Failure.Equals(returnResult.Result))
                {
                    return returnResult;
                }

                IList<CDtWorkingFolderItem> actualItemList = returnResult.DetailData as IList<CDtWorkingFolderItem>;

                Dictionary<CDtWorkingFolderItem, DtUpdateType> updateItemList = null;
                if (UpdateItemListParams.Length == 3)
                {
                    // The partial path can only report additions. The full path also reports
                    // deletions and changes.
                    updateItemList = getUpdateAddItemList(actualItemList, treeViewActive);
                }
                else
                {
                    updateItemList = getUpdateItemList(actualItemList, treeViewActive);
                }

                var manager = this.LogicViewModel.ViewMonitorManager.ViewMonitorAcquireManager;
                // One request is pushed per differing item. TryGetValue always succeeds here
                // because the key comes from the dictionary's own Keys.
                foreach (var updateItem in updateItemList.Keys)
                {
                    DtUpdateType updateType = DtUpdateType.None;
                    updateItemList.TryGetValue(updateItem, out updateType);
                    // Each request carries the node captured now, the item and its update type,
                    // and UpdateBrowserWindow as the callback. It also carries ThumbnailsRequest,
                    // which both fetch helpers set to NoneThumbnailRequest.
                    var viewMonitorAcquireData = new CDtViewMonitorAcquireData(
                        treeViewActive,
                        CDtCabinetUtility.GetViewMonitorItemData,
                        UpdateBrowserWindow,
                        updateItem,
                        this.ThumbnailsRequest,
                        updateType);
                    manager.PushRequestQueue(viewMonitorAcquireData);
                }
                // DetailData is replaced by the diff dictionary, so the caller receives the
                // differences rather than the fetched list.
                returnResult.DetailData = updateItemList;
            }
            catch (InvalidCastException ex)
            {
                // Reached when a cast fails. Only the Generic
                // error type is set, with no message.
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result = DtResultType.Failure;
                returnResult.ErrorType = DtResultErrorType.Error;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Logs the exception; SetOutOfMemoryMessage then fills the result for the node and
                // view model.
                CDtMessageDataCommon.SetOutOfMemoryMessage(returnResult, treeViewActive, this.LogicViewModel, 3);
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result = DtResultType.Failure;
                // This handler and the not-found handler below set ErrorType Error with the
                // exception's own message.
                returnResult.ErrorType        = DtResultErrorType.Error;
                // Invalid item name: the display message comes from the exception itself.
                returnResult.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result            = DtResultType.Failure;
                returnResult.ErrorType         = DtResultErrorType.Error;
                // Not found: message MG_ADR_0004, with the exception's return code mapped through
                // the error code manager.
                returnResult.ErrorMessageData  = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_ADR_0004", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result = DtResultType.Failure;
                // Unauthorized access, credential, item-not-found and license failures all choose
                // their message id through the same helper, based on the node and the exception.
                // None of these handlers sets ErrorType.
                returnResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(treeViewActive, ex), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtCredentialException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result = DtResultType.Failure;
                returnResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(treeViewActive, ex), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result = DtResultType.Failure;
                returnResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(treeViewActive, ex), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result = DtResultType.Failure;
                // Argument errors share MG_FLV_0019 with the final handler. The final handler has
                // no return code to map, so it passes the fixed code "001" instead.
                returnResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtInvalidLicenseException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result = DtResultType.Failure;
                returnResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(treeViewActive, ex), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result = DtResultType.Failure;
                // Resource threshold errors use message MG_FLV_0230 with the mapped return code.
                returnResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                returnResult.Result = DtResultType.Failure;
                returnResult.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
            }

            return returnResult;
        }

        private CDtResultData getItemList()
        {
            // Result is never set here, so the caller's failure check depends only on the defaults
            // of CDtResultData.
            CDtResultData returnResult = new CDtResultData();
            // Items are fetched without thumbnails. The same request value is later attached to
            // every queued update.
            this.ThumbnailsRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;
            IList<CDtWorkingFolderItem> resultItemList = new List<CDtWorkingFolderItem>();
            // Failed entries reported by the IO helper are collected here but not used afterwards.
            IList<CDtWorkingFolderErrorData> iDtFailedMovieDatamts = new List<CDtWorkingFolderErrorData>();
            // A fresh BackgroundWorker is passed to the IO helper and disposed once the fetch
            // returns.
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                IList<CDtWorkingFolderItem> serverItemList = CDtWorkingFolderIOHelper.GetItemList(this.ThumbnailsRequest, worker, iDtFailedMovieDatamts);
                // A null list from the helper produces an empty result rather than a failure.
                if (serverItemList != null)
                {
                    foreach (CDtWorkingFolderItem movieServerData in serverItemList)
                    {
                        resultItemList.Add(movieServerData);
                    }
                }
            }
            returnResult.DetailData = resultItemList;
            return returnResult;
        }

        private CDtResultData getItem(IList<CDtWorkingFolderItem> i_WorkingFolderUpdateList)
        {
            // Each requested item is re-read individually, in the input order, without thumbnails.
            CDtResultData returnResult = new CDtResultData();
            this.ThumbnailsRequest = CDtProtocolHandlerHelper.NoneThumbnailRequest;
            IList<CDtWorkingFolderItem> resultItemList = new List<CDtWorkingFolderItem>();
            foreach (var i_WorkingFolderUpdateItem in i_WorkingFolderUpdateList)
            {
                // Whatever GetItem returns, including null, is added as it is; the diff step then
                // works on that value.
                CDtWorkingFolderItem temp = CDtWorkingFolderIOHelper.GetItem(i_WorkingFolderUpdateItem, this.ThumbnailsRequest, false);
                resultItemList.Add(temp);
            }
            returnResult.DetailData = resultItemList;
            return returnResult;
        }

        /// <summary>
        /// 取得した新一覧と表示済み一覧の差分を取得します。
        /// </summary>
        /// <param name="i_actualItemList">新一覧</param>
        /// <param name="i_treeItemViewModel">表示済み一覧</param>
        /// <returns>取得した差分一覧。</returns>
        private static Dictionary<CDtWorkingFolderItem, DtUpdateType> getUpdateItemList(IList<CDtWorkingFolderItem> i_actualItemList, CDtTreeItemViewModel i_treeItemViewModel)
        {
            // Runs three passes over the displayed and fetched lists, comparing them by address
            // while ignoring case. For example, with displayed {A modified at t1, B} and fetched
            // {A modified at t2, C}, the result is C as Create, B as Delete and A as Change.
            Dictionary<CDtWorkingFolderItem, DtUpdateType> workingFolderItemList = new Dictionary<CDtWorkingFolderItem, DtUpdateType>();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderUpdateItemListBusinessWorker." + CIwLogger.GetMethodName());

                // Without a working-folder node there is nothing to compare against, so an empty
                // dictionary is returned.
                if (i_treeItemViewModel == null || i_treeItemViewModel.ViewItem.ViewItemInfoType != DtViewItemInfoType.WorkingFolder)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate i_treeItemViewModel is not WorkingFolder");
                    return workingFolderItemList;
                }

                IList<IDtViewItemInfo> subFolderFileInfos = i_treeItemViewModel.FileListItems.ViewItemInfoList.SubFolderFileInfos;

                // Only displayed entries of type CDtWorkingFolderItem take part in the comparison.
                IList<CDtWorkingFolderItem> cachedItemList = new List<CDtWorkingFolderItem>();
                for (int j = 0; j < subFolderFileInfos.Count; j++)
                {
                    IDtViewItemInfo fileInfo = subFolderFileInfos[j];
                    CDtWorkingFolderItem item = fileInfo as CDtWorkingFolderItem;
                    if (item != null)
                    {
                        cachedItemList.Add(item);
                    }
                }

                bool isExist = false;

                // First pass: fetched items with no displayed counterpart become Create, keyed by
                // the fetched instance.
                foreach (CDtWorkingFolderItem i_actual in i_actualItemList)
                {
                    isExist = false;
                    foreach (CDtWorkingFolderItem cached in cachedItemList)
                    {
                        if (i_actual.EqualsLocation(cached.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            isExist = true;
                            break;
                        }
                    }
                    if (!isExist)
                    {
                        // 追加
                        workingFolderItemList.Add(i_actual, DtUpdateType.Create);
                        continue;
                    }
                }

                // Second pass: displayed entries missing from the fetch become Delete, keyed by
                // the displayed instance.
                foreach (CDtWorkingFolderItem cached in cachedItemList)
                {
                    isExist = false;
                    foreach (CDtWorkingFolderItem i_actual in i_actualItemList)
                    {
                        if (cached.EqualsLocation(i_actual.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            isExist = true;
                            break;
                        }
                    }
                    if (!isExist)
                    {
                        // 削除
                        workingFolderItemList.Add(cached, DtUpdateType.Delete);
                    }
                }

                // 前回取得した一覧に新一覧があるかチェック
                foreach (CDtWorkingFolderItem cached in cachedItemList)
                {
                    // Third pass: for each matching pair, only a different Modified value produces
                    // Change. The key is the fetched instance, so UpdateBrowserWindow can copy the
                    // new data into the displayed entry.
                    foreach (CDtWorkingFolderItem i_actual in i_actualItemList)
                    {
                        if (cached.EqualsLocation(i_actual.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            if (cached.Modified.Equals(i_actual.Modified))
                            {
                                break;
                            }
                            else
                            {
                                // 更新の場合
                                workingFolderItemList.Add(i_actual, DtUpdateType.Change);
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                // The end of the function is logged even when the method returns early or throws.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderUpdateItemListBusinessWorker." + CIwLogger.GetMethodName());
            }
            return workingFolderItemList;
        }

        /// <summary>
        /// 取得した新一覧と表示済み一覧の差分を取得します。
        /// </summary>
        /// <param name="i_addItemList">新一覧</param>
        /// <param name="i_treeItemViewModel">表示済み一覧</param>
        /// <returns>取得した差分一覧。</returns>
        private static Dictionary<CDtWorkingFolderItem, DtUpdateType> getUpdateAddItemList(IList<CDtWorkingFolderItem> i_addItemList, CDtTreeItemViewModel i_treeItemViewModel)
        {
            // Works only with the subset of items that was re-read. It reports Create for those
            // not yet displayed, and cannot detect deletions or changes.
            Dictionary<CDtWorkingFolderItem, DtUpdateType> resultItemList = new Dictionary<CDtWorkingFolderItem, DtUpdateType>();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtWorkingFolderUpdateItemListBusinessWorker." + CIwLogger.GetMethodName());

                // As in the full diff, a missing or non-working-folder node yields an empty
                // result.
                if (i_treeItemViewModel == null || i_treeItemViewModel.ViewItem.ViewItemInfoType != DtViewItemInfoType.WorkingFolder)
                {
                    CDtDefines.Logger.LogWarning("NoUpdate i_treeItemViewModel is not WorkingFolder");
                    return resultItemList;
                }

                IList<IDtViewItemInfo> subFolderFileInfos = i_treeItemViewModel.FileListItems.ViewItemInfoList.SubFolderFileInfos;

                bool isExist = false;
                foreach (CDtWorkingFolderItem i_actual in i_addItemList)
                {
                    isExist = false;

                    // Each displayed entry is read as a CDtWorkingFolderItem; entries of any other
                    // type and null entries are skipped by the check below.
                    foreach (IDtViewItemInfo fileInfo in subFolderFileInfos)
                    {
                        CDtWorkingFolderItem i_old = fileInfo as CDtWorkingFolderItem;
                        // Matching is by address, ignoring case, just as in the full diff.
                        if (i_old != null && i_actual.EqualsLocation(i_old.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            isExist = true;
                            break;
                        }
                    }

                    if (!isExist)
                    {
                        // 追加
                        resultItemList.Add(i_actual, DtUpdateType.Create);
                        continue;
                    }
                }
            }
            finally
            {
                // The end of the function is logged on every exit path.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtWorkingFolderUpdateItemListBusinessWorker." + CIwLogger.GetMethodName());
            }

            return resultItemList;
        }
    }
}
