/*
 * Deletes the files and folders listed in a clipboard data object from a cabinet root. Each item
 * is either moved to the recycle bin or deleted outright, and the affected tree nodes, file lists,
 * search results and document monitor are then refreshed. Execute builds the delete list, hands
 * off to the base command and starts its BackgroundWorker. DeleteItems wraps
 * deleteCabinetFileFolder, which passes each sorted item through deleteItem and delete into the
 * root item's Delete call. SortDeleteItems must fill m_sortedDeleteItems before the loop or the
 * size check reads it, and m_deletedItems gathers the items the loop counts as deleted.
 * RunWorkerSync attaches both lists to the result, so the outcome carries what was requested and
 * what was removed.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ルートノードのファイルを削除（ごみ箱に移動）するコマンドです。
    /// </summary>
    public class CDtFileDeleteToRecycleCommand : CDtFileDeleteCommandBase
    {
        /// <summary>
        /// m_ClipboardData - メンバ変数
        /// 切り取り/削除対象のアイテム
        /// </summary>
        private CDtClipboardData m_clipboardData;

        /// <summary>
        /// m_IsCompleteDelete - メンバ変数
        /// 完全削除
        /// </summary>
        private bool m_isCompleteDelete;

        /// <summary>
        /// m_SortedDeleteItems - メンバ変数
        /// 切り取り/削除対象のアイテム（ソート済み）
        /// </summary>
        private List<CDtCopyItemData> m_sortedDeleteItems;

        /// <summary>
        /// m_deletedItems - メンバ変数
        /// 削除済みアイテム
        /// </summary>
        private List<CDtItem> m_deletedItems;

        /// <summary>
        /// 完全削除の確認メッセージを表示するデリゲートです。
        /// </summary>
        /// <param name="i_deleteItem">削除対象アイテム</param>
        /// <returns>true - キャンセルしない,false - キャンセルする</returns>
        private delegate bool confirmCompleteDeleteDelegate(CDtItem i_deleteItem);

        /// <summary>
        /// CDtFileDeleteToRecycleCommandクラスのインスタンスを生成します。
        /// </summary>
        /// <param name="i_logicViewModel">i_LogicViewModel - 引数</param>
        /// <param name="i_commandParameter">i_CommandParameter - 引数</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">i_ParentNavigationPaneDirectoryItem - 引数</param>
        /// <param name="i_clipboardData">CDtClipboardData - 引数</param>
        /// <param name="i_isCompleteDelete">完全削除か否か</param>
        public CDtFileDeleteToRecycleCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtClipboardData i_clipboardData,
            bool i_isCompleteDelete)
            : base(
            i_logicViewModel,
            i_commandParameter,
            i_parentNavigationPaneDirectoryItem)
        {
            // The constructor only records its two extra arguments; everything else comes through
            // the base constructor call above, and no deletion work starts until Execute is
            // called.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // m_clipboardData supplies the items to sort (CopyItemDataList), the address used
                // to resolve the root node on every pass of the delete loop (RootNodePath), and
                // the drag source that decides whether search results are refreshed.
                this.m_clipboardData = i_clipboardData;
                // m_isCompleteDelete chooses in delete between deleting outright and moving to the
                // recycle bin, and makes checkShowMessegeResult skip its prompts.
                this.m_isCompleteDelete = i_isCompleteDelete;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ルートノードのファイルを削除（ごみ箱に移動）を実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // The delete list is taken from the items selected in the executing browser's file
                // list when Execute runs, while the worker deletes the items listed in
                // m_clipboardData.
                SetDeleteList(this.ExecuteAgent.Browser.Status.SelectedFileListItems);
                base.Execute();

                // 検索結果のビューアイテムリストがキャビネットのキャッシュではない場合、キャビネットのキャッシュを更新対象とする。
                // ※ コマンドの基底クラスで検索結果のビューアイテムリストが更新されていないための対応
                if (null != this.DeleteList && 0 < this.DeleteList.Count)
                {
                    // Only the first entry decides: if it is a search result, the whole list is
                    // treated as coming from a search, and the cabinet cache of the file list's
                    // parent node becomes the list to update.
                    IDtViewItemInfo tempViewItem = this.DeleteList[0];
                    // ParentNode is null-checked because its CacheItems is read next; when it is
                    // null, ViewItemInfoList keeps whatever value it had.
                    if (null != tempViewItem && tempViewItem.IsSearchResult && null != this.ExecuteAgent.Browser.Status.FileListData.ParentNode)
                    {
                        base.ViewItemInfoList = this.ExecuteAgent.Browser.Status.FileListData.ParentNode.CacheItems;
                    }
                }

                // The three handlers are attached before RunWorkerAsync because BackgroundWorker
                // raises DoWork as soon as it starts, and events raised before a handler is
                // subscribed would not reach it.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(DeleteFileWorkerProgressChangedEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeleteFileWorkerRunWorkerCompletedEventHandler);
                this.Worker.DoWork += new DoWorkEventHandler(DoDeleteFileWorkEventHandler);
                // RunWorkerAsync returns at once, so Execute ends while the deletion may still be
                // running; BackgroundWorker throws InvalidOperationException if the worker is
                // already busy.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 同期部分を実行する。
        /// </summary>
        /// <param name="i_argument">引数。</param>
        /// <returns>戻り値。</returns>
        public override object RunWorkerSync(object i_argument)
        {
            // The base result is expected to be an object array whose first element is a
            // CDtResultData; any other shape, including null or an empty array, is returned
            // unchanged.
            object result = base.RunWorkerSync(i_argument);
            object[] oResult = result as object[];

            if (null != oResult && 0 != oResult.Length)
            {
                CDtResultData tempResult = oResult[0] as CDtResultData;

                if (null != tempResult)
                {
                    // DetailData becomes a two-element array: index 0 holds the sorted items that
                    // were requested and index 1 the items the loop counted as deleted, so readers
                    // must use this order. Either entry is null if SortDeleteItems or
                    // deleteCabinetFileFolder has not run yet.
                    object[] detailData = new object[]
                    {
                        this.m_sortedDeleteItems, this.m_deletedItems
                    };

                    // Anything already stored in DetailData is replaced.
                    tempResult.DetailData = detailData;
                    oResult[0] = tempResult;
                    result = oResult;
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes the items search window.
        /// </summary>
        public void DeleteItemsSearchWindow()
        {
            // Removes the search window's entries with the same arguments as step 3 of
            // deleteCabinetFileFolder, comparing the requested items with those actually deleted,
            // so both lists should already be filled.
            CDtLogicViewModelUtility.RemoveSearchResultFileListView(
                this.LogicViewModel, 
                ExecuteAgent.Browser.Type,
                m_sortedDeleteItems,
                m_deletedItems,
                true);
        }

        /// <summary>
        ///  削除アイテムを並び替える
        /// </summary>
        protected override void SortDeleteItems()
        {
            // The as cast yields null when CopyItemDataList is a collection of some other type
            // than List<CDtCopyItemData>, and that null is passed on to the sort.
            List<CDtCopyItemData> sourceCopyItemDataList = this.m_clipboardData.CopyItemDataList as List<CDtCopyItemData>;
            // This sorted list is what every later step reads: the merge in
            // deleteCabinetFileFolder, the size total in chackFileSize, the search-result removal
            // and the detail data in RunWorkerSync.
            this.m_sortedDeleteItems = CDtItemSortCommon.SortCopyItemDataList(sourceCopyItemDataList) as List<CDtCopyItemData>;
        }

        /// <summary>
        /// アイテムを削除する。
        /// </summary>
        /// <returns><see cref="CDtResultData"/>インスタンス</returns>
        protected override CDtResultData DeleteItems()
        {
            // result is created up front so that the finally block can log result.Result even when
            // deleteCabinetFileFolder throws before returning a value.
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // deleteCabinetFileFolder has its own IOException and CIwException clauses, so
                // these clauses only see what escapes it, such as an exception thrown during the
                // refresh steps that follow its try block.
                result = this.deleteCabinetFileFolder();
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;

                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    e,
                    "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            catch (CIwException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;

                // Unlike the matching clause in deleteCabinetFileFolder, which passes the root of
                // the item being processed, this one passes base.Cabinet when building the
                // message.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(e, result, base.Cabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// カレントのペインを設定する
        /// </summary>
        protected override void setCurrentPane()
        {
            // When the executing browser's current pane is anything other than the file list, the
            // pane is left as it is and the base behaviour is skipped.
            if (DtPaneType.FileList == this.ExecuteAgent.Browser.Status.CurrentPane) // 実行元のブラウザ（画面）のカレントペインでファイルリストペインの場合
            {
                base.setCurrentPane();
            }
        }

        /// <summary>
        /// キャビネットのファイル/フォルダを削除します。
        /// </summary>
        /// <returns>結果</returns>
        private CDtResultData deleteCabinetFileFolder()
        {
            // updatePanes lists the tree nodes whose views are refreshed at the end; the loop
            // checks with == before adding, so each node appears once.
            Collection<CDtTreeItemViewModel> updatePanes = new Collection<CDtTreeItemViewModel>();
            CDtResultData result = new CDtResultData();
            // updateFilePaths collects only the locations of deleted files, not folders, for the
            // document monitor update at the end of the method.
            List<string> updateFilePaths = new List<string>();
            // 削除成功アイテムのリスト
            this.m_deletedItems = new List<CDtItem>();
            DtRecycleCancelResult wasCanceled = DtRecycleCancelResult.None; // 処理中止ダイアログのRadioButton = 完全削除のIndex"0"を設定
            // parentRootItemInfo is set to the current item's root early in each pass and cleared
            // at its end, so the CIwException clause below receives the root of the item that
            // failed, or null if the exception came before a root was resolved.
            IDtRootItemInfo parentRootItemInfo = null;
            // wasNotAnyProcessingYet becomes true after the first item is counted as deleted, or
            // when Suspend is chosen in the cancel dialog; while it stays false, the refresh steps
            // after the loop are skipped entirely.
            bool wasNotAnyProcessingYet = false;

            // DtRecycleCancelResult.None:完全削除 DtRecycleCancelResult.Cancel:中止 DtRecycleCancelResult.Suspend:キャビネット削除
            List<CDtCopyItemData> sourceItems = null;
            try
            {
                // 1.アイテムを元にキャビネットからファイル/フォルダを削除する。
                sourceItems = CDtCopyMoveCommon.MergeCopyMoveData(this.m_sortedDeleteItems) as List<CDtCopyItemData>;
                // isCheck stays true unless the recycle bin prompts run and return false. A false
                // value skips the loop, leaving result as newly constructed and
                // wasNotAnyProcessingYet false, so nothing is deleted and no refresh follows.
                var isCheck = true;
                if (CDtCabinetCheckCommon.IsNetworkLibraryRecycleBinUse(Cabinet) == true)
                {
                    // The prompts are considered only when IsNetworkLibraryRecycleBinUse is true
                    // for the cabinet; checkShowMessegeResult itself returns true at once for a
                    // complete delete.
                    isCheck = checkShowMessegeResult();
                }

                if (isCheck)
                {
                    foreach (CDtCopyItemData sourceItem in sourceItems)
                    {
                        // Cancellation is checked only before each item, so an item already passed
                        // to deleteItem is finished before the request takes effect; later items
                        // are left untouched.
                        if (this.Worker.CancellationPending)
                        {
                            result.Result = DtResultType.Cancel;
                            break;
                        }
                        // wasCanceled is non-None here only after an earlier pass caught
                        // CDtOperationCanceledException with a status other than Cancel or Suspend
                        // and carried on; this pass then stops with Cancel.
                        if (wasCanceled != DtRecycleCancelResult.None)
                        {
                            // 削除中断
                            result.Result = DtResultType.Cancel;
                            break;
                        }
                        // The root node is resolved again from the same RootNodePath on every
                        // pass. If it cannot be found, or its ViewItem is not an IDtRootItemInfo,
                        // the method returns at once with an error.
                        var rootItemViewModelTemp = LogicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(m_clipboardData.RootNodePath);
                        if (null == rootItemViewModelTemp)
                        {
                            result.Result = DtResultType.Error;

                            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                null,
                                "MG_FLV_0019",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("111"));

                            // Returning from inside the try still runs the finally block, but it
                            // skips every refresh and monitor step after it, including those for
                            // items already deleted earlier in this run.
                            return result;
                        }
                        var rootItemInfoTemp = rootItemViewModelTemp.ViewItem as IDtRootItemInfo;
                        parentRootItemInfo = rootItemInfoTemp;
                        if (null == rootItemInfoTemp)
                        {
                            result.Result = DtResultType.Error;

                            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                null,
                                "MG_FLV_0019",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("112"));

                            return result;
                        }

                        // Progress is always reported as 0 percent; only the display name passed
                        // as user state changes from item to item.
                        this.Worker.ReportProgress(0, rootItemInfoTemp.GetDisplayItemName(sourceItem.FilePath));

                        // A path ending in a separator is rejected before any item object is
                        // built, and this ends the whole run with an error rather than skipping
                        // that item.
                        if (CDtBrowserPathUtility.EndsWithSeparator(sourceItem.FilePath))
                        {
                            result.Result = DtResultType.Error;

                            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                null,
                                "MG_FLV_0041",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("115"));

                            return result;
                        }

                        // createItem returns null for any type other than File or Folder, which
                        // also ends the run with an error.
                        CDtItem deleteTargetItem = createItem(sourceItem);
                        if (null == deleteTargetItem)
                        {
                            result.Result = DtResultType.Error;

                            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                null,
                                "MG_FLV_0019",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("113"));

                            return result;
                        }

                        try
                        {
                            // isForce and useTrush are always true from this loop, so every item
                            // first goes through the CanRemoveItem check. A false return means
                            // either an error already written into result by delete's handlers or
                            // a declined complete-delete prompt; only a result that is not Error
                            // is turned into Cancel here.
                            if (!deleteItem(rootItemInfoTemp, deleteTargetItem, isForce: true, useTrush: true, io_resultData: result))
                            {
                                if (result.Result != DtResultType.Error)
                                {
                                    result.Result = DtResultType.Cancel;
                                }

                                break;
                            }
                        }
                        catch (CDtOperationCanceledException cException)
                        {
                            // Status is cast directly to DtRecycleCancelResult, so its numeric
                            // values must line up with the members of that enum.
                            CDtDefines.Logger.LogComment(15u, "FileDelete Cancel:{0} at {1} cancelResult={2}", deleteTargetItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName(), cException.Status);
                            wasCanceled = (DtRecycleCancelResult)cException.Status;
                            if (wasCanceled == DtRecycleCancelResult.Cancel)
                            {
                                result.Result = DtResultType.Cancel;
                                break;
                            }
                            else if (wasCanceled == DtRecycleCancelResult.Suspend)
                            {
                                // Suspend marks wasNotAnyProcessingYet true even if nothing has
                                // been deleted yet, so the refresh steps after the loop still run
                                // for this cancel.
                                wasNotAnyProcessingYet = true;
                                result.Result = DtResultType.Cancel;
                                break;
                            }
                        }

                        // This line is also reached when CDtOperationCanceledException carried a
                        // status other than Cancel or Suspend; that item is then counted as
                        // deleted like a normal success.
                        this.m_deletedItems.Add(deleteTargetItem);

                        if (DtItemType.FILE == deleteTargetItem.FileType)
                        {
                            updateFilePaths.Add(deleteTargetItem.Location); // ファイルの場合だけ
                        }
                        if (!wasNotAnyProcessingYet)
                        {
                            wasNotAnyProcessingYet = true;
                        }

                        // For a library root, the item is looked for in the cache of the root node
                        // and of every direct child, and only nodes whose cache actually changed
                        // are queued for refresh.
                        if (rootItemInfoTemp.IsThereforeLibrary)    // ライブラリの場合
                        {
                            List<CDtTreeItemViewModel> updateSourceTreeViewModels = new List<CDtTreeItemViewModel>() { rootItemViewModelTemp };
                            updateSourceTreeViewModels.AddRange(rootItemViewModelTemp.ChildNodes);  // RootNodeからは直下のWorkSpaceを更新しないため

                            foreach (CDtTreeItemViewModel targetItem in updateSourceTreeViewModels)
                            {
                                // A new wrapper is built for each node visited, all of them for
                                // the same deleted item.
                                CDtFileItemWrapper targetItemWrapper = CDtFileItemWrapper.CreateInstance(CDtCommonDataUtility.CastFileItem(deleteTargetItem), rootItemInfoTemp);

                                // The count is compared before and after removal to learn whether
                                // this node held the item. Example: a cache of 5 file infos that
                                // drops to 4 is queued in updatePanes; a child whose count stays
                                // at 3 is not.
                                int countBefore = targetItem.CacheItems.FileInfosCount;
                                targetItem.CacheItems.RemoveFileInfo(targetItemWrapper);
                                int countAfter = targetItem.CacheItems.FileInfosCount;

                                if (countBefore != countAfter)
                                {
                                    // The scan over updatePanes keeps each node in the list once,
                                    // however many deleted items it held.
                                    var isAdd = true;
                                    foreach (CDtTreeItemViewModel tItem in updatePanes)
                                    {
                                        if (tItem == targetItem)
                                        {
                                            isAdd = false;
                                            break;
                                        }
                                    }

                                    if (isAdd)
                                    {
                                        updatePanes.Add(targetItem);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside libraries, the deleted item's parent tree node is queued for
                            // refresh whether or not its cache held the item; if no parent node is
                            // found, nothing is queued and no cache is touched.
                            CDtTreeItemViewModel deleteItemParenetNode = CDtCabinetGetListCommon.GetSourceItemParentTreeItem(rootItemViewModelTemp, deleteTargetItem);
                            if (null != deleteItemParenetNode)
                            {
                                var isAdd = true;
                                foreach (CDtTreeItemViewModel tItem in updatePanes)
                                {
                                    if (tItem == deleteItemParenetNode)
                                    {
                                        isAdd = false;
                                        break;
                                    }
                                }

                                if (isAdd)
                                {
                                    updatePanes.Add(deleteItemParenetNode);
                                }

                                if (DtItemType.FILE == deleteTargetItem.FileType)
                                {
                                    // Files come out of the parent's file cache and folders out of
                                    // its subfolder cache; other item types leave the cache as it
                                    // is.
                                    CDtFileItemWrapper deleteItemWrapper = CDtFileItemWrapper.CreateInstance(deleteTargetItem as CDtFileItem, rootItemInfoTemp);
                                    deleteItemParenetNode.CacheItems.RemoveFileInfo(deleteItemWrapper);
                                }
                                else if (DtItemType.FOLDER == deleteTargetItem.FileType)
                                {
                                    CDtFolderItemWrapper deleteItemWrapper = CDtFolderItemWrapper.CreateInstance(deleteTargetItem as CDtFolderItem, this.ThumbnailsRequest);
                                    // The deleted folder's location is compared with the
                                    // navigation tree item's address, ignoring case; when they
                                    // match and a view monitor manager exists, it is cleared
                                    // before the folder is removed from the cache.
                                    if (deleteItemWrapper.EqualsLocation(this.NavigationTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (this.LogicViewModel.IsExistenceOfViewMonitorManager)
                                        {
                                            // 表示先を削除した場合、タブ、アドレスバー、ファイルリストを初期化する
                                            this.LogicViewModel.ViewMonitorManager.Clear(this.NavigationTreeItem);
                                        }
                                    }

                                    deleteItemParenetNode.CacheItems.RemoveSubFolderInfo(deleteItemWrapper);
                                }
                            }
                        }

                        // Because the root is cleared here, an exception thrown before the next
                        // pass has resolved its root reaches the CIwException clause with a null
                        // root.
                        parentRootItemInfo = null;
                    }
                }
            }
            catch (IOException e)
            {
                // An IOException anywhere in the loop ends the whole run; items deleted before it
                // stay in m_deletedItems and still drive step 3 below if wasNotAnyProcessingYet is
                // set, while step 2 is skipped because the result is Error.
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;

                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    e,
                    "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("114"));
            }
            catch (CDtCabinetBusinessWorkerException)
            {
            }
            catch (CIwException e)
            {
                // Catch clauses are tried in order, so a CDtCabinetBusinessWorkerException has
                // already been taken by the empty clause above, which logs nothing and leaves
                // result as it was.
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;

                // parentRootItemInfo is null here unless the exception arose while an item was
                // being processed.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(e, result, parentRootItemInfo);
            }
            finally
            {
                // #1223「ごみ箱からの完全削除中にごみ箱表示に戻った場合に進捗ダイアログの走行が止まらない」。キャンセルを明示的に記述。
                if (wasCanceled == DtRecycleCancelResult.Cancel)
                {
                    // Whichever path left the try, a Cancel chosen in the cancel dialog is written
                    // into result here.
                    result.Result = DtResultType.Cancel;
                }
            }

            // 削除対象が存在し、ユーザによる処理が終了した場合【AWT登録/自動アーカイブ定義/自動実行監視から削除しない】
            if (wasNotAnyProcessingYet && !Syncflg)
            {
                // 2.ごみ箱の場合は、内容を更新する。
                if (DtResultType.Success == result.Result || DtResultType.Cancel == result.Result)
                {
                    // Step 2 runs only for Success or Cancel, and it works on the currently
                    // selected navigation node rather than on the node the items came from.
                    CDtTreeItemViewModel updateItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                    if (null != updateItem)
                    {
                        IDtViewItemInfo itemInfo = updateItem.ViewItem;

                        // The type test is exact: GetType is compared with typeof, so a subclass
                        // of CDtRecycleBin or CDtCategoryRecycleBin would not match.
                        if (typeof(CDtRecycleBin).Equals(itemInfo.GetType()) ||
                            typeof(CDtCategoryRecycleBin).Equals(itemInfo.GetType()))
                        {
                            // 非同期用にgの値でコピー
                            CDtCabinet cabinet = updateItem.LogicalRootNode.ViewItem as CDtCabinet;
                            CDtViewItemInfoList sourceViewItemInfoList = updateItem.CacheItems;

                            // A fresh BackgroundWorker is handed to GetRecycleBinItemList and
                            // disposed when the call returns; result is passed in so that the
                            // listing can record its outcome, which is checked next.
                            using (BackgroundWorker worker = new BackgroundWorker())
                            {
                                // ごみ箱からアイテムの一覧取得
                                CDtRecycleBinGetItemListCommon.GetRecycleBinItemList(base.LogicViewModel, cabinet, updateItem, worker, sourceViewItemInfoList, result);
                            }

                            // アイテム一覧取得で異常終了した場合
                            if (DtResultType.Error == result.Result)
                            {
                                // An error while reloading the recycle bin returns at once, which
                                // skips the next-item selection, step 3 and the document monitor
                                // update.
                                return result;
                            }

                            // ファイルリストの更新
                            this.ExecuteAgent.Invoke(new UpdateNavigationFileListViewDelegate(base.UpdateNavigationFileListView), updateItem, true);
                        }

                        // 「削除/切り取り貼り付け」の成功の時だけ、次のファイルのディレクトリ・ファイルオブジェクトをマークする
                        if (DtResultType.Success == result.Result)
                        {
                            // targetAgent starts as the executing agent and switches to the search
                            // browser's agent when the command came from a search browser or a
                            // search window drag, but only if such an agent exists.
                            CDtUIAgent targetAgent = this.ExecuteAgent;

                            if (DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type) ||
                                (null != this.m_clipboardData && DtDragSourceType.SearchWindow.Equals(this.m_clipboardData.DragSourceType)))
                            {
                                CDtUIAgent changedAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);

                                if (null != changedAgent)
                                {
                                    targetAgent = changedAgent;
                                }
                            }

                            Collection<IDtViewItemInfo> deletedFileListItems = null;
                            // deletedFileListItems stays null unless items were deleted and the
                            // target browser has a non-empty file-list selection; in that case
                            // null is passed on to SelectNextCurrentItem as it is.
                            if (null != m_deletedItems && m_deletedItems.Count > 0 && null != targetAgent &&
                                null != targetAgent.Browser && null != targetAgent.Browser.Status &&
                                null != targetAgent.Browser.Status.SelectedFileListItems && targetAgent.Browser.Status.SelectedFileListItems.Count > 0)
                            {
                                deletedFileListItems = new Collection<IDtViewItemInfo>();
                                foreach (var deleteItem in m_deletedItems)
                                {
                                    // The deleted location and each selected address both go
                                    // through ConcatSeparator before a case-insensitive
                                    // comparison, so the two are compared in the same form.
                                    var deletedPath = CDtBrowserPathUtility.ConcatSeparator(deleteItem.Location);
                                    // Item types other than file and folder keep DtFileType.None
                                    // and can only match selected items whose view type is also
                                    // None.
                                    DtFileType paneItemType = DtFileType.None;
                                    if (DtItemType.FILE == deleteItem.FileType)
                                    {
                                        paneItemType = DtFileType.File;
                                    }
                                    else if (DtItemType.FOLDER == deleteItem.FileType)
                                    {
                                        paneItemType = DtFileType.Folder;
                                    }

                                    // Each deleted item adds at most one selected view item, the
                                    // first that matches by type and path.
                                    foreach (var viewItemInfo in targetAgent.Browser.Status.SelectedFileListItems)
                                    {
                                        if (paneItemType == viewItemInfo.ViewItemType)
                                        {
                                            var selectedItemPath = CDtBrowserPathUtility.ConcatSeparator(viewItemInfo.Address);
                                            if (deletedPath.Equals(selectedItemPath, StringComparison.OrdinalIgnoreCase))
                                            {
                                                deletedFileListItems.Add(viewItemInfo);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Selecting the next item is marshalled through the target agent's
                            // Invoke, and the lambda captures deletedFileListItems as built above.
                            targetAgent.Invoke(new Action(() =>
                                {
                                    CDtCabinetCommandUtility.SelectNextCurrentItem(targetAgent, deletedFileListItems);
                                }));
                        }
                    }
                }

                // 3.結果に応じて、UIを更新する。
                bool isDeleteThumbnailInfo = false;

                // Step 3 runs for any result, Error included, once the gate above is passed; in
                // the search case it also sets isDeleteThumbnailInfo, which is passed to the
                // per-node refresh check.
                if (DtBrowserType.Search.Equals(this.ExecuteAgent.Browser.Type) ||
                    (null != this.m_clipboardData && DtDragSourceType.SearchWindow.Equals(this.m_clipboardData.DragSourceType)))
                {
                    isDeleteThumbnailInfo = true;
                    // 検索結果のビューアイテムリストを変更する。
                    CDtLogicViewModelUtility.RemoveSearchResultFileListView(this.LogicViewModel, this.ExecuteAgent.Browser.Type, this.m_sortedDeleteItems, this.m_deletedItems, true);
                }

                // Each queued node is refreshed only if IsUpdateNavigationPaneAndFileListViewPane
                // agrees; the second argument here is null, where the recycle bin refresh above
                // passes true.
                foreach (CDtTreeItemViewModel updatePaneItem in updatePanes)
                {
                    if (CDtCabinetCommandUtility.IsUpdateNavigationPaneAndFileListViewPane(updatePaneItem, isDeleteThumbnailInfo))
                    {
                        this.ExecuteAgent.Invoke(new UpdateNavigationFileListViewDelegate(base.UpdateNavigationFileListView), updatePaneItem, null);
                    }
                }
            }

            // The document monitor is told about deleted files even when the refresh gate was not
            // passed, for example when Syncflg is set; only the early returns skip it.
            if (updateFilePaths.Count > 0)
            {
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(base.LogicViewModel, this.ExecuteAgent.Browser.Type, updateFilePaths, DtNewArrivalUpdateDataTypes.Deleted);
            }

            return result;
        }

        /// <summary>
        /// 削除目標データからキャビネットアイテムを作成します。
        /// </summary>
        /// <param name="i_copyItemData">目標データ</param>
        /// <returns>キャビネットアイテム</returns>
        private static CDtItem createItem(CDtCopyItemData i_copyItemData)
        {
            CDtItem item = null;

            // File and Folder map to a file or folder item built from the path; any other type
            // gives null, which the caller treats as an error.
            if (DtFileType.File.Equals(i_copyItemData.FileType))
            {
                item = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);
            }
            else if (DtFileType.Folder.Equals(i_copyItemData.FileType))
            {
                item = CDtCommonDataUtility.CreateFolderItem(i_copyItemData.FilePath);
            }

            return item;
        }

        /// <summary>
        /// アイテムを削除します。
        /// </summary>
        /// <param name="i_rootItemInfo">ルートアイテム</param>
        /// <param name="deleteItem">削除対象アイテム</param>
        /// <param name="isForce">強制フラグ</param>
        /// <param name="useTrush">ごみ箱使用フラグ</param>
        /// <param name="io_resultData">データのリセット</param>
        /// <returns>true - 削除,false - 削除しない</returns>
        private bool deleteItem(
            IDtRootItemInfo i_rootItemInfo, CDtItem deleteItem, bool isForce, bool useTrush, CDtResultData io_resultData)
        {
            // With useTrush true, CanRemoveItem is called first with the shared result object; its
            // return value is not examined here, and delete runs next unless it throws.
            if (useTrush)
            {
                CDtCabinetCheckCommon.CanRemoveItem(i_rootItemInfo, deleteItem, io_resultData);
            }

            // The true or false from delete goes straight back to the loop.
            return delete(i_rootItemInfo, deleteItem, isForce, useTrush, io_resultData);
        }

        /// <summary>
        /// ルートアイテムから指定したアイテムを削除します。削除対象がディレクトリの場合は再帰的に削除を行います。
        /// </summary>
        /// <param name="i_rootItemInfo">ルートアイテム</param>
        /// <param name="deleteItem">削除対象アイテム</param>
        /// <param name="isForce">強制削除フラグ</param>
        /// <param name="useTrush">ごみ箱経由で削除するフラグ</param>
        /// <param name="io_resultData">削除結果（削除した場合のロジックで使用）</param>
        /// <returns>削除の結果（true - 削除,false - キャンセル）</returns>
        private bool delete(
            IDtRootItemInfo i_rootItemInfo,
            CDtItem deleteItem,
            bool isForce,
            bool useTrush,
            CDtResultData io_resultData)
        {
            // Every exception clause below writes its outcome into io_resultData and falls through
            // to return false; the two direct delete paths return true, and an accepted
            // complete-delete retry returns whatever the retry returns.
            try
            {
                if (useTrush)
                {
                    try
                    {
                        /////////////////////////////////////////////////////////////////
                        ///DMSの削除処理を実行する。
                        /////////////////////////////////////////////////////////////////

                        if (this.m_isCompleteDelete)
                        {
                            // In complete-delete mode the item is removed with
                            // DtRecycleBinOperation.None and gets no progress reporting or
                            // cancellation token, so the cancel dialog cannot interrupt it; the
                            // lock check follows IsIgnoreLockFile.
                            i_rootItemInfo.Delete(deleteItem, isForce, DtRecycleBinOperation.None, LogicViewModel, !IsIgnoreLockFile, null, default(CancellationToken));
                        }
                        else
                        {
                            // ごみ箱に移動操作を行う。
                            i_rootItemInfo.Delete(deleteItem, isForce, DtRecycleBinOperation.User, LogicViewModel, !IsIgnoreLockFile, RecycleProgress, RecycleCancellationTokenSource.Token);
                        }

                        // The command log records a hashed form of the path from GetHashCodePath,
                        // while the comment log at level 15 writes the location unchanged.
                        CDtDefines.Logger.LogCommand(
                            false,
                            "DeleteItem",
                            "Method[{0}] Item[{1}]",
                            this.GetType().Name + "." + CIwLogger.GetMethodName(),
                            CDtBrowserPathUtility.GetHashCodePath(deleteItem.Location));

                        CDtDefines.Logger.LogComment(15u, "FileDelete:{0} at {1}", deleteItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName());
                    }
                    catch (CDtInvalidOperationException ie)
                    {
                        ////*************************************************************/
                        ///ごみ箱にxmlが存在しないため、削除を行うと、「完全削除しますか？」ダイアログが表示される。
                        /////*************************************************************/

                        CDtDefines.Logger.LogErrorException(ie);
                        // UIスレッドにメッセージ表示を呼び出す。
                        confirmCompleteDeleteDelegate confirmCompleteDelete = this.confirmCompleteDelete;
                        // ExecuteAgent.Invoke runs confirmCompleteDelete with the item and returns
                        // its bool boxed as an object, which is cast back here.
                        if ((bool)ExecuteAgent.Invoke(confirmCompleteDelete, deleteItem))
                        {
                            // From here on m_isCompleteDelete stays true for the rest of this
                            // command, so later items are cleared outright instead of moved, with
                            // no further prompt. The retry passes useTrush false, so it skips the
                            // CanRemoveItem precheck and uses DtRecycleBinOperation.None rather
                            // than Clear.
                            this.m_isCompleteDelete = true;
                            return this.deleteItem(i_rootItemInfo, deleteItem, isForce, false, io_resultData);
                        }

                        // Declining leaves io_resultData as it was, so unless it already holds
                        // Error, the loop turns this false into Cancel and stops.
                        return false;
                    }

                    return true;
                }
                else
                {
                    /////////////////////////////////////////////////////////////////
                    ///DMSの削除処理を実行する。
                    /////////////////////////////////////////////////////////////////
                    i_rootItemInfo.Delete(deleteItem, isForce, DtRecycleBinOperation.None, LogicViewModel, true, null, default(CancellationToken));

                    CDtDefines.Logger.LogCommand(
                        false,
                        "DeleteItem",
                        "Method[{0}] Item[{1}]",
                        this.GetType().Name + "." + CIwLogger.GetMethodName(),
                        CDtBrowserPathUtility.GetHashCodePath(deleteItem.Location));

                    CDtDefines.Logger.LogComment(15u, "FileDelete:{0} at {1}", deleteItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName());

                    return true;
                }
            }
            /////////////////////////////////////////////////////////////////
            ///DMSの削除処理で発生したエラー/例外のハンドリング（ロジック層）。
            /////////////////////////////////////////////////////////////////
            // キャビネットが存在しない
            catch (CDtDMSNotFoundException cloudStorageNotFoundException)
            {
                // Clauses are tried top to bottom, so each specific exception listed before the
                // CDtDMSException clause is handled by its own clause first. This clause, like the
                // locked and operation-denied ones, also sets ErrorType, which the other clauses
                // leave unchanged.
                CDtDefines.Logger.LogErrorException(cloudStorageNotFoundException);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    cloudStorageNotFoundException,
                    "MG_FLV_0040",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(cloudStorageNotFoundException._ReturnCode));
            }
            // 指定されたアイテムが見つかりませんでした。
            catch (CDtItemNotFoundException itemNotFoundException)
            {
                CDtDefines.Logger.LogErrorException(itemNotFoundException);

                io_resultData.Result = DtResultType.Error;

                // The message id for a missing item is chosen by CDtCabinetHelper from the root
                // item, as it is for locked items and for the general DMS case.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    itemNotFoundException,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(i_rootItemInfo),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(itemNotFoundException._ReturnCode));
            }
            // 指定されたリソースが最大数を超えています。
            catch (CDtItemMaxCountOverException itException)
            {
                CDtDefines.Logger.LogErrorException(itException);

                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    itException,
                    "MG_FLV_0222",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(itException._ReturnCode));
            }
            // アクセス権限が足りない
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0133",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            // ごみ箱アクセス権限が足りない。
            catch (CDtRemoveUnauthorizedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            // ファイル/フォルダが他ユーザにより登録ジョブで使用中
            catch (CDtItemLockedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(i_rootItemInfo),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            // アクセス権限不正
            catch (CDtAccessDeniedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            // 操作が不正。ユーザに見せないエラーであるため、10320タスク追加【ごみ箱のみのLLD追加】 #12586で追加。
            catch (CDtOperationDeniedException operationDeniedException)
            {
                CDtDefines.Logger.LogErrorException(operationDeniedException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    operationDeniedException,
                    "MG_FLV_0254",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(operationDeniedException._ReturnCode));
            }
            // 限度値超過。#12059対応。
            catch (CDtResourceThresholdException resourceThresholdException)
            {
                CDtDefines.Logger.LogErrorException(resourceThresholdException);
                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    resourceThresholdException,
                    "MG_FLV_0230",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(resourceThresholdException._ReturnCode));
            }
            // ごみ箱XMLロードに失敗した。#11745に対応。
            catch (CDtRecycleXmlLoadException recycleXmlLoadException)
            {
                CDtDefines.Logger.LogErrorException(recycleXmlLoadException);
                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    recycleXmlLoadException,
                    "MG_FLV_0350",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(recycleXmlLoadException._ReturnCode));
            }
            // ごみ箱最大数オーバーエラー(5000点)。10153デグレ対応。
            catch (CDtRecycleMaxCountOverException recycleMaxCountOverException)
            {
                CDtDefines.Logger.LogErrorException(recycleMaxCountOverException);
                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    recycleMaxCountOverException,
                    "MG_FLV_0351",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(recycleMaxCountOverException._ReturnCode));
            }
            // ごみ箱空き領域不足エラー。10153追加対応。
            catch (CDtRecycleDiskFullException recycleDiskFullException)
            {
                CDtDefines.Logger.LogErrorException(recycleDiskFullException);
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    recycleDiskFullException,
                    "MG_FLV_0352",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(recycleDiskFullException._ReturnCode));
            }
            // 空き領域不足エラー
            catch (CDtDiskFullException dException)
            {
                // 10153 - チェックコマンド対応。
                string messageId = null;
                if (CDtCabinetCheckCommon.IsNetworkLibraryRecycleBinUse(Cabinet) == true)
                {
                    // The disk-full message depends on the cabinet's network-library recycle bin
                    // setting and on RecycleBinUsed equalling 1 in base.RootNode's library data,
                    // not on the root passed into this method.
                    if (base.RootNode.LibraryData.RecycleBinUsed.Equals(1))
                    {
                        messageId = "MG_FLV_0359";
                    }
                    else
                    {
                        messageId = "MG_FLV_0166";
                    }
                }
                else
                {
                    messageId = "MG_FLV_0166";
                }

                CDtDefines.Logger.LogErrorException(dException);
                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                   dException,
                   messageId,
                   CDtBrowserErrorCodeManager.Instance.GetProperty(dException._ReturnCode));
            }
            // パス長オーバーエラー
            catch (CDtPathTooLongException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0155",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            // 処理がタイムアウトしましたエラー 10591不具合対応 #15047
            catch (CDtOperationTimeoutException operationException)
            {
                CDtDefines.Logger.LogErrorException(operationException);
                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    operationException,
                    "MG_THR_0006",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(operationException._ReturnCode));
            }
            // その他 ＤＭＳエラー
            catch (CDtDMSException exception)
            {
                // This clause receives any CDtDMSException not matched by a clause above it.
                CDtDefines.Logger.LogErrorException(exception);
                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0132_OR_MG_THR_0021(i_rootItemInfo),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            // PDFファイルがロックされているため呼ばれる
            catch (CDtPdfLockedException x)
            {
                // A locked PDF carries a ready-made result whose Result and message are copied as
                // they are, with nothing logged; if that Result is not Error, the loop reports the
                // stop as Cancel.
                io_resultData.Result = x.PdfLockedResult.Result;
                io_resultData.ErrorMessageData = x.PdfLockedResult.ErrorMessageData;
            }
            // 権限がない場合
            catch (UnauthorizedAccessException unAccessException)
            {
                CDtDefines.Logger.LogErrorException(unAccessException);
                // The platform's UnauthorizedAccessException gets a fixed error code property
                // instead of one read from the exception.
                io_resultData.Result = DtResultType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    unAccessException,
                    "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
            }

            // Every exception clause ends here, so the loop stops after any handled failure.
            return false;
        }

        /// <summary>
        /// メッセージの表示確認。10153対応。
        /// </summary>
        /// <returns>表示継続の有無。</returns>
        private bool checkShowMessegeResult()
        {
            // 完全削除の場合は、メッセージの表示は行わない。
            if (this.m_isCompleteDelete)
            {
                // A complete delete skips both prompts and always proceeds.
                return true;
            }

            CDtTreeItemViewModel rootItemViewModel = LogicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(m_clipboardData.RootNodePath);
            if (null == rootItemViewModel)
            {
                // A missing root node or missing library data returns false, which skips the
                // delete loop with no message: result keeps its initial state.
                return false;
            }

            var rootItemInfo = rootItemViewModel.ViewItem as IDtRootItemInfo;
            if (null == rootItemInfo || null == rootItemInfo.LibraryData)
            {
                return false;
            }

            // Both prompts apply only when RecycleBinUsed equals 1; otherwise the method proceeds
            // without asking.
            if (rootItemInfo.LibraryData.RecycleBinUsed.Equals(1))
            {
                // iwbrws.xmlのダイアログ表示設定
                if (CDtUserSettings.SystemSettingXmlDocument.IsRecyclerDeleteTimeMessage.Equals(false))
                {
                    // 指定された容量より大きい場合
                    if (chackFileSize())
                    {
                        // The size prompt appears only when the user has not turned it off and
                        // chackFileSize finds the selection at or above the cabinet's limit. The
                        // box is shown through LogicViewModel.Agent.Invoke, and its result is cast
                        // to CDtMessageBoxResultData.
                        var messageBoxResult = LogicViewModel.Agent
                            .Invoke(
                                new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                                OwnerWindowInfo.OwnerWindow,
                                CDtMessageDataCommon.CreateBrowserMessageData(
                                null,
                                "MG_FLV_0354")
                                ) as CDtMessageBoxResultData;
                        // Yes continues, and with the check box ticked it also stores the
                        // suppression flag and saves the settings; a failed save is ignored and
                        // the flag stays set in memory. No returns false, and any other answer
                        // continues like Yes without saving.
                        if (messageBoxResult.MessageResult.Equals(DtMessageResult.Yes))
                        {
                            // チェックボックスがチェックされた場合
                            if (messageBoxResult.CheckBoxResult)
                            {
                                // xmlの設定変更
                                CDtUserSettings.SystemSettingXmlDocument.IsRecyclerDeleteTimeMessage = true;

                                // iwbrws.xml保存
                                try
                                {
                                    CDtUserSettings.SaveSystemSettingSettingFile();
                                }
                                catch (CDtBrowserXmlSaveException)
                                {
                                }
                            }
                        }
                        // Noの場合
                        else if (messageBoxResult.MessageResult.Equals(DtMessageResult.No))
                        {
                            return false;
                        }
                    }
                }

                // iwbrws.xmlのダイアログ表示設定
                if (CDtUserSettings.SystemSettingXmlDocument.IsRecyclerAccessRightClearMessage.Equals(false))
                {
                    // The second prompt follows the same rules with its own suppression flag but
                    // is shown regardless of size, so the user may see two, one or no prompts.
                    var messageBoxResult = LogicViewModel.Agent
                        .Invoke(
                            new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                            OwnerWindowInfo.OwnerWindow,
                            CDtMessageDataCommon.CreateBrowserMessageData(
                            null,
                            "MG_FLV_0353")) as CDtMessageBoxResultData;
                    if (messageBoxResult.MessageResult.Equals(DtMessageResult.Yes))
                    {
                        // チェックボックスがチェックされた場合
                        if (messageBoxResult.CheckBoxResult)
                        {
                            // xmlの設定変更
                            CDtUserSettings.SystemSettingXmlDocument.IsRecyclerAccessRightClearMessage = true;

                            // iwbrws.xml保存
                            try
                            {
                                CDtUserSettings.SaveSystemSettingSettingFile();
                            }
                            catch (CDtBrowserXmlSaveException)
                            {
                            }
                        }
                    }
                    // Noの場合
                    else if (messageBoxResult.MessageResult.Equals(DtMessageResult.No))
                    {
                        return false;
                    }
                }
            }

            // Reaching the end means every prompt shown was answered with something other than No.
            return true;
        }

        /// <summary>
        /// ファイル/フォルダーの容量を確認する。10153追加対応。
        /// </summary>
        /// <returns>ファイル容量判定結果。</returns>
        private bool chackFileSize()
        {
            try
            {
                // The same merge of m_sortedDeleteItems as in deleteCabinetFileFolder is repeated,
                // so the size is measured over the same items the loop will delete.
                List<CDtCopyItemData> sourceItems = CDtCopyMoveCommon.MergeCopyMoveData(this.m_sortedDeleteItems) as List<CDtCopyItemData>;

                long chackFileSize = 0;
                foreach (CDtCopyItemData sourceItem in sourceItems)
                {
                    // Sizes are read from the local file system through GetLocalUriString, so the
                    // item paths need a local form that FileInfo and DirectoryInfo can open.
                    string path = CDtBrowserPathUtility.GetLocalUriString(sourceItem.FilePath);
                    if (sourceItem.FileType.Equals(DtFileType.Folder))
                    {
                        DirectoryInfo dInfo = new DirectoryInfo(path);
                        chackFileSize += getDirectoryFileSize(dInfo);
                    }
                    else if (sourceItem.FileType.Equals(DtFileType.File))
                    {
                        FileInfo fInfo = new FileInfo(path);
                        // FileInfo.Length throws FileNotFoundException for a missing file, and the
                        // catch below then makes the whole check return false, so the size prompt
                        // is not shown.
                        chackFileSize += fInfo.Length;
                    }
                }

                // RecyclerDeleteSize is multiplied by 1048576 (2^20), so the limit is compared in
                // mebibytes. Example: a limit of 10 gives 10485760 bytes; a selection of exactly
                // that many bytes returns true, and one byte fewer returns false.
                if (chackFileSize >= 1048576 * Cabinet.CabinetCapability.RecyclerDeleteSize)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure while measuring is logged and treated as being below the limit.
                CDtDefines.Logger.LogErrorException(ex);
            }

            return false;
        }

        /// <summary>
        /// フォルダ配下にある全てのファイル容量を合計する。10153追加対応。
        /// </summary>
        /// <param name="i_directoryInfo">フォルダ情報。</param>
        /// <returns>フォルダ容量。</returns>
        private long getDirectoryFileSize(DirectoryInfo i_directoryInfo)
        {
            long resultFolderSize = 0;

            // A null or non-existent folder counts as 0 bytes.
            if (null != i_directoryInfo && i_directoryInfo.Exists)
            {
                try
                {
                    // Files directly in the folder are summed first, and a failure here is logged
                    // while the subfolders are still visited, so the total can be partial.
                    // Example: files of 100 and 200 bytes plus a subfolder holding 50 bytes give
                    // 350.
                    foreach (var fileInfo in i_directoryInfo.GetFiles())
                    {
                        resultFolderSize += fileInfo.Length;
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }

                try
                {
                    foreach (var subDirectoryInfo in i_directoryInfo.GetDirectories())
                    {
                        // The method recurses once per subfolder, and each level catches and logs
                        // its own failures, so one unreadable subfolder does not stop its siblings
                        // from being counted.
                        resultFolderSize += getDirectoryFileSize(subDirectoryInfo);
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            return resultFolderSize;
        }

        /// <summary>
        /// 完全削除の確認メッセージを表示します。
        /// </summary>
        /// <param name="i_deleteItem">削除対象アイテム</param>
        /// <returns>キャンセル判定 - true - キャンセルしない,false - キャンセルする</returns>
        private bool confirmCompleteDelete(CDtItem i_deleteItem)
        {
            try
            {
                string messageId = null;
                string fileLeafName = null;

                // Only file and folder items get a confirmation; any other type throws
                // ArgumentException, which the catch below turns into an error box and a false
                // result.
                if (DtItemType.FILE.Equals(i_deleteItem.FileType))
                {
                    messageId = "MG_FLV_0090";
                }
                else if (DtItemType.FOLDER.Equals(i_deleteItem.FileType))
                {
                    messageId = "MG_FLV_0330";
                }
                else
                {
                    throw new ArgumentException("i_deleteItem is not file or folder.");
                }

                fileLeafName = i_deleteItem.FileLeafName;

                // Only OK counts as consent; every other answer returns false, which delete
                // reports back as a declined delete.
                if (CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow,
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        null,
                        messageId,
                        fileLeafName)).MessageResult == DtMessageResult.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // 例外も不正なアイテムの場合と画一的に扱う。
            catch (ArgumentException)
            {
                // メッセージ表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow,
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        null,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("121")));
                // Any ArgumentException thrown inside the try, including one from the message box
                // helpers, ends up here and is treated as a refusal.
                return false;
            }
        }
    }
}
