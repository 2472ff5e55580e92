/*
 * Pastes files and folders into a cabinet-side destination and then refreshes the affected views
 * and the new-document monitor. PasteMain starts the shared PasteFileFolder loop at hierarchy 0,
 * and that loop calls back into PasteFile and PasteFolder for each item. PasteFolder re-enters the
 * loop one level deeper for folder contents. Each item goes to one of three paths: a rename path,
 * an extension path (extension function or inner move), or an outer paste that locks, copies and,
 * in move mode, deletes the source. Paths touched along the way are collected in member lists that
 * PasteMain and UpdateViews read after the loop. PreExecute snapshots the file-list selection so
 * that RestoreFileListView can reapply it after a move.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Windows;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Command;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    public partial class CDtFileOuterPasteCommand :
        CDtFileCopyPasteCommandBase,
        IDtBrowserBackgroundWorker
    {
        /// <summary>
        /// Checks the navigation-tree target and the items to paste for paths ending in a directory
        /// separator. The first failing check is returned as is, so its error data reaches the
        /// caller unchanged.
        /// </summary>
        private CDtResultData checkSpace(IList<CDtCopyItemData> i_tempOuterPasteItems)
        {
            // Starts as Error so that an exception escaping the try is logged with an Error result
            // in the finally block.
            CDtResultData retValue = new CDtResultData(DtResultType.Error);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("checkSpace"));

                // パスの末尾に Path.DirectorySeparatorChar が付いている
                // ファイル/フォルダが選ばれていると
                // 書庫の処理でエラーになります。対処する。
                if (NavigationTreeItem != null
                    && NavigationTreeItem.ViewItem != null && NavigationTreeItem.ViewItem.Address != null)
                {
                    // Runs only when the navigation item, its view item and its address are all
                    // present; otherwise this check is skipped and does not count as a failure.
                    retValue = CDtCabinetCommandUtility.CheckFilePathEndsWithSeparator(NavigationTreeItem.ViewItem);
                    if (!DtResultType.Success.Equals(retValue.Result))
                    {
                        return retValue;
                    }
                }

                // A null item list skips this check. With both checks skipped, the result goes
                // straight from Error to Success.
                if (i_tempOuterPasteItems != null)
                {
                    retValue = CDtCabinetCommandUtility.CheckSelectedItemEndsWithSeparator(i_tempOuterPasteItems);
                    if (!DtResultType.Success.Equals(retValue.Result))
                    {
                        return retValue;
                    }
                }

                // When a check ran, this sets Success on the object that check returned rather
                // than on the initial one.
                retValue.Result = DtResultType.Success;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("checkSpace"), "Result = {0}", retValue.Result);
            }
            return retValue;
        }

        /// <summary>
        /// Pastes all outer paste items from hierarchy 0, then pushes the collected path lists to
        /// the document monitor window. The monitor updates run whatever the paste result was, so
        /// partially completed work is still reported.
        /// </summary>
        protected override CDtResultData PasteMain()
        {
            // ペースト処理
            CDtResultData retValue = PasteFileFolder(m_outerPasteItems, 0, false);

            // 新着ドキュメント監視の更新。
            if (m_outerMovedSourceItemsPathList.Count > 0)
            {
                // Paths recorded as moved in from outside are reported with the Add type.
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                    LogicViewModel, CommandParameter.BrowserType, m_outerMovedSourceItemsPathList, DtNewArrivalUpdateDataTypes.Add);
            }
            if (m_movedSourceItemsPathList.Count > 0)
            {
                // Source paths deleted after a move out of a cabinet are reported with the Deleted
                // type, and PasteFile fills this list only after a successful delete.
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                    LogicViewModel, CommandParameter.BrowserType, m_movedSourceItemsPathList, DtNewArrivalUpdateDataTypes.Deleted);
            }

            if (m_renameItemsPathList.Count > 0)
            {
                // Renamed paths are reported with the UpdateDocumentName type.
                CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(
                    LogicViewModel, CommandParameter.BrowserType, m_renameItemsPathList, DtNewArrivalUpdateDataTypes.UpdateDocumentName);
            }
            return retValue;
        }

        /// <summary>
        /// Handles one file for the PasteFileFolder loop. Proceed lets the loop continue and Break
        /// stops it. Rename takes priority. Otherwise the extension function is tried, then inner
        /// move, and finally the outer paste when neither is available.
        /// </summary>
        protected override DtResultLoopType PasteFile(CDtCopyItemData i_copyItemData, int i_hierarchical, bool i_isFolderOverwriteConfirm, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFile"));

                // i_copyItemData を検証します。
                if (i_copyItemData == null)
                {
                    // The helper is consulted only for a null argument, and whatever it returns is
                    // used from here on.
                    i_copyItemData = CDtBrowserUtility.ValidateArgument<CDtCopyItemData>(i_copyItemData, "i_copyItemData");
                }

                // io_resultData を検証します。
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Stays Proceed unless a chosen path returns something else.
                DtResultLoopType retValue = DtResultLoopType.Proceed;

                // 貼り付け先のアイテムを取得します。
                CDtItem tempDestItem = GetDestItem(i_copyItemData.FilePath, i_hierarchical, DtItemType.FILE);
                // Without a destination item there is nothing to paste into, so the loop is
                // stopped without touching io_resultData.
                if (tempDestItem == null)
                {
                    return DtResultLoopType.Break;
                }

                // リネーム
                if (IsRename)
                {
                    // In rename mode the destination item is passed on and none of the copy paths
                    // below run.
                    retValue = renameSingleFileToCabinet(i_copyItemData, i_isFolderOverwriteConfirm, io_resultData, tempDestItem);
                }
                else
                {
                    // The source cabinet's IsThereforeLibrary flag picks between the category
                    // paste and the cabinet paste; the last argument false marks a non-inner-move
                    // call.
                    if (m_canUseExtensionFunction)
                    {
                        // 図書館配下かどうか判定します。
                        if(m_pasteSourceCabinet.IsThereforeLibrary)
                        {
                            // Items from a library-type source go to the category paste, which
                            // takes no overwrite-confirm flag.
                            retValue = extensionPasteFileToCategory(i_copyItemData, io_resultData);
                        }
                        else
                        {
                            retValue = extensionPasteFileToCabinet(i_copyItemData, i_isFolderOverwriteConfirm, io_resultData, false);
                        }
                    }
                    else if(m_canInnerMove)
                    {
                        // An inner move that throws on the very first attempt switches inner move
                        // off for the rest of the command. The check below then sends this same
                        // item to the outer paste. Example: if item 1 throws, it is pasted the
                        // outer way and item 2 never tries inner move. If item 1 succeeds and item
                        // 2 throws, the exception is rethrown.
                        try
                        {
                            retValue = extensionPasteFileToCabinet(i_copyItemData, i_isFolderOverwriteConfirm, io_resultData, true);
                        }
                        catch(Exception ex)
                        {
                            // 初回のみ処理を継続します。
                            if( m_firstInnerMoveFlg )
                            {
                                m_canInnerMove = false;
                            }
                            else
                            {
                                throw;
                            }
                        }
                        finally
                        {
                            // Cleared after the first attempt whether it succeeded or failed.
                            // PasteFolder clears the same flag, so whichever method runs first
                            // uses up the one allowed fallback.
                            m_firstInnerMoveFlg = false;
                        }
                    }
                    // Checked after the branches above, so it also catches the case where inner
                    // move has just been switched off by a first-attempt failure.
                    if(!m_canUseExtensionFunction && !m_canInnerMove)
                    {
                        // outerPasteSingleFile fills in the lock manager and the lock-direction
                        // flag by ref, so the finally block below can release whatever lock was
                        // taken.
                        CIwLockManagerImpl tempLockManager = null;
                        bool tempIsDestForLock = false;
                        try
                        {
                            bool tempAfterMovedSourceFileDelete = false;
                            // Also reports by ref whether the source may be deleted afterwards;
                            // the move-mode deletion below depends on that flag.
                            retValue = outerPasteSingleFile(
                                i_copyItemData, i_hierarchical, i_isFolderOverwriteConfirm,
                                ref tempLockManager, io_resultData, ref tempAfterMovedSourceFileDelete, tempDestItem,
                                ref tempIsDestForLock);
                            // Returning here still runs the unlock in the finally block.
                            if (DtResultLoopType.Break.Equals(retValue))
                            {
                                return retValue;
                            }

                            // 書庫外への移動の場合、移動元ファイルを削除します。
                            if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode)
                                & tempAfterMovedSourceFileDelete)
                            {
                                // 移動元ファイルを削除します。
                                CDtFileItem sourceFileItem = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);
                                // The delete result is merged into io_resultData, and a failed
                                // delete stops the loop before any cache or view bookkeeping for
                                // this source.
                                io_resultData.SetResultData(deleteItem(sourceFileItem, false));
                                if (!DtResultType.Success.Equals(io_resultData.Result))
                                {
                                    return DtResultLoopType.Break;
                                }

                                // Removes the deleted source from the source cabinet's file cache
                                // so the cache no longer lists it.
                                CDtFileItemWrapper tempMovedSourceItemWrapper = CDtFileItemWrapper.CreateInstance(sourceFileItem, m_pasteSourceCabinet);
                                m_pasteSourceCabinet.RemoveFileCache(tempMovedSourceItemWrapper);

                                // The moved-source lists are passed by ref. UpdateViews later
                                // iterates m_moveItemSourceDirectoryItemCollection to refresh the
                                // source directories.
                                CDtTreeItemViewModel tempRootDirectoryItem = SearchRootDirectoryItem(ClipboardData.RootNodePath);
                                RemoveMoveItemSourceViewItemInfoList(sourceFileItem, tempRootDirectoryItem, ref m_movedSourceItemList, ref m_moveItemSourceDirectoryItemCollection);

                                // 新着ドキュメント監視の更新用に移動元ファイルのパスを格納します。
                                m_movedSourceItemsPathList.Add(i_copyItemData.FilePath);
                            }
                        }
                        finally
                        {
                            // Runs on every exit from the outer paste, including Break returns and
                            // exceptions.
                            unLockItem(tempLockManager, i_copyItemData.FilePath, tempIsDestForLock);
                        }
                    }
                }
                return retValue;
            }
            finally
            {
                // The duplicate-dialog choice is reset after every file, so it never carries over
                // to the next item.
                m_duplicatedDialogSelectedFlg = false;
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFile"));

            }
        }

        /// <summary>
        /// Handles one folder. On the outer path it creates the destination folder and pastes its
        /// contents through PasteFileFolder one level deeper. In move mode it then deletes the
        /// source folder once it is empty. io_isFolderOverwriteConfirm is passed by ref so an
        /// overwrite answer given here carries on to the contents. Example: a top-level folder is
        /// at 0 and its children are pasted at 1.
        /// </summary>
        protected override DtResultLoopType PasteFolder(
            CDtCopyItemData i_copyItemData, int i_hierarchical, CDtResultData io_resultData, ref bool io_isFolderOverwriteConfirm)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFolder"));

                // i_copyItemData を検証します。
                if (i_copyItemData == null)
                {
                    i_copyItemData = CDtBrowserUtility.ValidateArgument<CDtCopyItemData>(i_copyItemData, "i_copyItemData");
                }

                // io_resultData を検証します。
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // Only a log entry is written at int.MaxValue, and processing goes on.
                if (i_hierarchical == int.MaxValue)
                {
                    CDtDefines.Logger.LogComment(15u, 
                        "i_hierarchical is MaxValue.");
                }

                DtResultLoopType retValue = DtResultLoopType.Proceed;

                // Same path choice and first-attempt inner-move fallback as in PasteFile, sharing
                // the same flags.
                if (m_canUseExtensionFunction)
                {
                    retValue = extensionPasteFolder(i_copyItemData, ref io_isFolderOverwriteConfirm,io_resultData,false);
                }
                else if (m_canInnerMove)
                {
                    try
                    {
                        retValue = extensionPasteFolder(i_copyItemData, ref io_isFolderOverwriteConfirm, io_resultData, true);
                    }
                    catch (Exception ex)
                    {
                        // 初回のみ処理を継続します。
                        if (m_firstInnerMoveFlg)
                        {
                            m_canInnerMove = false;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    finally
                    {
                        m_firstInnerMoveFlg = false;
                    }
                }
                // Also reached after a first-attempt inner-move failure, so that folder is then
                // pasted the outer way.
                if ((!m_canUseExtensionFunction) && (!m_canInnerMove))
                {
                    // フォルダを作成します。
                    retValue = createFolder(
                        i_copyItemData, i_hierarchical, io_resultData, ref io_isFolderOverwriteConfirm);
                    // The contents are listed and pasted only when folder creation returned
                    // Proceed.
                    if (retValue.Equals(DtResultLoopType.Proceed))
                    {
                        // 貼り付け対象ファイル/フォルダ一覧を取得します。
                        List<CDtCopyItemData> destCopyItemDataCollection = null;
                        try
                        {
                            // Lists the source folder's contents; a worker exception from listing
                            // stops the loop.
                            destCopyItemDataCollection = getFileFolderList(m_pasteSourceCabinet, i_copyItemData.FilePath, io_resultData);
                        }
                        catch (CDtCabinetBusinessWorkerException)
                        {
                            retValue = DtResultLoopType.Break;
                            return retValue;
                        }
                        // Cancellation is checked between listing and pasting, and it marks the
                        // result as Cancel.
                        if (Worker.CancellationPending)
                        {
                            io_resultData.Result = DtResultType.Cancel;
                            retValue = DtResultLoopType.Break;
                            return retValue;
                        }
                        if (DragDropEffects.Copy.Equals(ClipboardData.ClipboardMode))
                        {
                            // In copy mode the listed contents are passed through
                            // checkCopySourceFileFolderList before being pasted.
                            destCopyItemDataCollection = checkCopySourceFileFolderList(
                                destCopyItemDataCollection);
                        }

                        // フォルダ貼り付け処理
                        io_resultData.SetResultData(PasteFileFolder(destCopyItemDataCollection, i_hierarchical + 1, io_isFolderOverwriteConfirm));
                        // The recursive result is merged into io_resultData, and any non-Success
                        // result stops the loop at this level as well.
                        if (!DtResultType.Success.Equals(io_resultData.Result))
                        {
                            retValue = DtResultLoopType.Break;
                            return retValue;
                        }

                        // 書庫外への移動の場合、移動元フォルダを削除します。
                        if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode))
                        {
                            // Failures while removing the source folder are only logged. retValue
                            // stays Proceed, so the paste itself still counts as done.
                            try
                            {
                                List<CDtCopyItemData> tempDestCopyItemDataCollection = null;
                                try
                                {
                                    // The source is listed again after its contents were moved.
                                    // Only a folder that is now empty is deleted, and anything
                                    // left in it keeps the folder.
                                    tempDestCopyItemDataCollection = getFileFolderList(m_pasteSourceCabinet, i_copyItemData.FilePath, io_resultData);
                                }
                                catch (CDtCabinetBusinessWorkerException)
                                {
                                    retValue = DtResultLoopType.Break;
                                    return retValue;
                                }
                                if ((tempDestCopyItemDataCollection != null) && (tempDestCopyItemDataCollection.Count == 0))
                                {
                                    CDtFolderItem sourceFolderItem = CDtCommonDataUtility.CreateFolderItem(i_copyItemData.FilePath);
                                    // Uses the single-argument deleteItem overload, unlike the
                                    // file path.
                                    CDtResultData sourceFolderDeleteResultData = deleteItem(sourceFolderItem);
                                    if (DtResultType.Success.Equals(sourceFolderDeleteResultData.Result))
                                    {
                                        // フォルダ削除成功したの場合、移動元フォルダアイテムを削除します。
                                        CDtTreeItemViewModel tempRootDirectoryItem = SearchRootDirectoryItem(ClipboardData.RootNodePath);
                                        RemoveMoveItemSourceViewItemInfoList(sourceFolderItem, tempRootDirectoryItem, ref m_movedSourceItemList, ref m_moveItemSourceDirectoryItemCollection);
                                    }
                                    else
                                    {
                                        // A failed delete leaves the view info in place and is
                                        // only logged.
                                        CDtDefines.Logger.LogError(
                                            "Folder delete Failed. Path:{0} Result:{1}",
                                            i_copyItemData.FilePath, sourceFolderDeleteResultData.Result);
                                    }
                                }
                                else
                                {
                                    // Logs -1 as the count when the listing came back null.
                                    CDtDefines.Logger.LogError(
                                        "Did not delete folder. Path:{0} ItemCount:{1}",
                                        i_copyItemData.FilePath, tempDestCopyItemDataCollection == null ? -1 : tempDestCopyItemDataCollection.Count);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception in the deletion block ends here, so it does not
                                // reach PasteFileFolder.
                                CDtDefines.Logger.LogErrorException(ex);
                                CDtDefines.Logger.LogError(
                                    "Folder delete Failed. Path:{0}", 
                                    i_copyItemData.FilePath);
                            }
                        }
                    }
                }
                return retValue;
            }
            finally
            {
                // As in PasteFile, the duplicate-dialog choice is cleared after each folder.
                m_duplicatedDialogSelectedFlg = false;
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("PasteFolder"));
            }
        }

        /// <summary>
        /// Turns auto-sort off on the target tree item and on every collected source directory
        /// before the base refresh, to avoid freezing. In move mode it also refreshes the source
        /// directories and removes moved items from search results.
        /// </summary>
        protected override void UpdateViews(CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateViews"));

                // フリーズしないようにツリービュー画面以外は最後に自動更新設定をOFFにします。
                LogicViewModel.Agent.Invoke(
                        new AutoSortDisableDelegate(AutoSortDisable), NavigationTreeItem);

                // These directory items were collected by ref during the paste loop.
                foreach (CDtTreeItemViewModel moveItemSourceDirectoryItem in m_moveItemSourceDirectoryItemCollection)
                {
                    // フリーズしないようにツリービュー画面以外は最後に自動更新設定をOFFにします。
                    LogicViewModel.Agent.Invoke(
                            new AutoSortDisableDelegate(AutoSortDisable), moveItemSourceDirectoryItem);
                }

                // 基底クラスのUpdate処理を行います。
                base.UpdateViews(io_resultData);

                // After a real move, as opposed to a rename, the file-list selection is updated
                // from the clipboard data.
                if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode) && !IsRename)
                {
                    // Runs through LogicViewModel.Agent.Invoke, like the other view changes here.
                    LogicViewModel.Agent.Invoke(new FileListViewSelectChangeDelegate(this.FileListViewSelectChange), ClipboardData);
                }

                // フリーズしないようにツリービュー画面以外は最後に自動更新設定をONにします。
                bool isDragSourceTypeFileList = ClipboardData.DragSourceType.Equals(DtDragSourceType.None);
                // Each source directory is refreshed only when the utility says the navigation and
                // file-list panes need it, judged with the drag-source flag (true when
                // DragSourceType is None).
                foreach (CDtTreeItemViewModel moveItemSourceDirectoryItem in m_moveItemSourceDirectoryItemCollection)
                {
                    if (CDtCabinetCommandUtility.IsUpdateNavigationPaneAndFileListViewPane(moveItemSourceDirectoryItem, isDragSourceTypeFileList))
                    {
                        LogicViewModel.Agent.Invoke(
                            new UpdateNavigationFileListViewDelegate(UpdateNavigationFileListView), moveItemSourceDirectoryItem, null);
                    }
                }

                // 検索結果画面を更新します。
                CDtLogicViewModelUtility.RemoveSearchResultFileListView(
                    LogicViewModel, CommandParameter.BrowserType, ClipboardData.CopyItemDataList, m_movedSourceItemList, isDragSourceTypeFileList);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("UpdateViews"));
            }
        }

        /// <summary>
        /// The cabinet utility is asked first, using the source cabinet and
        /// m_isSameFileExtensionProperties. The base implementation is used only when the utility
        /// returns null.
        /// </summary>
        protected override CDtItem GetUpdateItem(CDtCabinet i_destCabinet, CDtCopyItemData i_copyItemData, CDtItem i_destItem, CDtThumbnailsRequest i_thumbnailsRequest)
        {
            CDtItem tempItem = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("GetUpdateItem"));

                tempItem = CDtCabinetCommandUtility.GetUpdateItem(
                    LogicViewModel, m_pasteSourceCabinet, i_destCabinet, i_copyItemData,
                    i_destItem, i_thumbnailsRequest, m_isSameFileExtensionProperties);
                // A null from the utility means it produced no item, so this falls back to the
                // base behaviour.
                if (tempItem == null)
                {
                    tempItem = base.GetUpdateItem(i_destCabinet, i_copyItemData, i_destItem, i_thumbnailsRequest);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("GetUpdateItem"));

            }
            return tempItem;
        }

        /// <summary>
        /// Copies the current selection into a new collection before base.PreExecute, so later
        /// selection changes do not alter the snapshot.
        /// </summary>
        protected override void PreExecute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("PreExecute"));

                // 処理前のファイルリストの選択状態を保存します。
                m_beforeSelectedItems = new Collection<IDtViewItemInfo>();
                foreach (IDtViewItemInfo beforeSelectedItem in LogicViewModel.Agent.Browser.Status.SelectedFileListItems)
                {
                    m_beforeSelectedItems.Add(beforeSelectedItem);
                }

                base.PreExecute();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("PreExecute"));
            }
        }

        /// <summary>
        /// Reapplies the pre-paste selection only after a move whose drag source is not None, when
        /// a snapshot exists and the file list now has nothing selected.
        /// </summary>
        protected override void RestoreFileListView()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("RestoreFileListView"));

                // With no clipboard data, nothing is restored.
                if (ClipboardData != null)
                {
                    if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode))
                    {
                        // ファイルリスト以外からの移動で選択状態が失われた場合、
                        // 処理前の選択状態を復元します。
                        if (
                            !DtDragSourceType.None.Equals(ClipboardData.DragSourceType)
                            &&
                            m_beforeSelectedItems != null
                            &&
                            m_beforeSelectedItems.Count > 0
                            &&
                            LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count == 0)
                        {
                            // Snapshot items are matched against the current file-list items, and
                            // the current instances are selected. Example: three items were
                            // selected, two of them still in the list, so those two become
                            // selected.
                            Collection<IDtViewItemInfo> tempList = new Collection<IDtViewItemInfo>();
                            foreach (IDtViewItemInfo existItem in m_beforeSelectedItems)
                            {
                                foreach (IDtViewItemInfo item in LogicViewModel.Agent.Browser.Status.FileListItems)
                                {
                                    // Only the first matching current item is taken for each
                                    // snapshot item.
                                    if (item.EqualsItem(existItem))
                                    {
                                        tempList.Add(item);
                                        break;
                                    }
                                }
                            }
                            // If none of the snapshot items is still listed, the selection is left
                            // empty.
                            if (tempList.Count > 0)
                            {
                                LogicViewModel.Agent.Browser.Status.SetSelectedFileItems(tempList);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("RestoreFileListView"));
            }
        }

        /// <summary>
        /// 書庫や図書館生成、書庫接続および図書館接続を行います。
        /// </summary>
        ///
        /// <remarks>
        /// 書庫や図書館に接続できない場合、内部で適切なエラーメッセージを出力し、
        /// 結果データにその情報を格納します。
        /// </remarks>
        ///
        /// <param name="i_rootItemInfo">
        /// 接続を行う書庫や図書館。
        /// </param>
        ///
        /// <returns>
        /// 接続結果。
        /// </returns>
        ///
        protected CDtResultData ConnectCabinet(IDtRootItemInfo i_rootItemInfo)
        {
            // i_rootItemInfo を検証します。
            if (i_rootItemInfo == null)
            {
                // The helper is consulted only when the argument is null, and its return value is
                // used below.
                i_rootItemInfo = CDtBrowserUtility.ValidateArgument<IDtRootItemInfo>(i_rootItemInfo, "i_rootItemInfo");
            }

            // Returned unchanged when the root is already connected or the connection succeeds;
            // only a failed connection fills it in.
            CDtResultData retValue = new CDtResultData();

            if(! i_rootItemInfo.IsConnected)
            {
                // Connects with the owner window and the logic view model. A failed connection
                // returns at once without expanding any address.
                CDtResultData connectResultData = i_rootItemInfo.Connect(OwnerWindowInfo, LogicViewModel);
                // 接続失敗の場合
                if(!DtResultType.Success.Equals(connectResultData.Result))
                {
                    // Copies the result, error message data, error type and detail data, so the
                    // caller sees the connection failure as is.
                    retValue.Result         = connectResultData.Result;
                    retValue.ErrorMessageData = connectResultData.ErrorMessageData;
                    retValue.ErrorType      = connectResultData.ErrorType;
                    retValue.DetailData     = connectResultData.DetailData;
                    return retValue;
                }

                if (LogicViewModel != null)
                {
                    // The address is expanded only when target items are to be selected, or when
                    // the navigation item with its view item is currently selected.
                    if (IsSelectTargetItems ||
                        ((NavigationTreeItem != null) && 
                         (NavigationTreeItem.ViewItem != null) &&
                          NavigationTreeItem.IsSelected))
                    {
                        // Stays String.Empty when RootNode or its address is null.
                        string navigationTreeAddress = String.Empty;

                        if (RootNode != null && 
                            RootNode.Address != null)
                        {
                            navigationTreeAddress = RootNode.Address;
                        }

                        // アドレスを展開します。
                        LogicViewModel.Execute(
                            CDtLogicViewModelUtility.CreateAddressExpandForSystemParameter(
                                CommandParameter, true, true, NavigationTreeItem.ViewItem.Address, navigationTreeAddress));
                       
                        // Waits for the address expansion and then the file list fetch, so both
                        // have finished before the result is returned.
                        WaitAddressExpand();
                        WaitFileListGet();
                    }
                }
            }
            return retValue;
        }
    }
}
