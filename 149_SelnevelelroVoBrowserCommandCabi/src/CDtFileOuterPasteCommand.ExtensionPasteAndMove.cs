/*
 * Pastes one clipboard item from an outer source cabinet into the current cabinet or category, in
 * either move or copy mode. The three entry methods (file to cabinet, folder, and file to
 * category) first resolve the destination and report progress. They then call the matching move or
 * copy helper according to ClipboardData.ClipboardMode. On Proceed they refresh the view list and
 * record destination and moved-source paths in instance lists that persist across items. Each
 * method returns a DtResultLoopType that tells the caller's loop to proceed, skip or break, and
 * writes cancellations and errors into the shared CDtResultData. Name collisions go through an
 * overwrite confirmation, and "replace all" falls back to extensionCopyMoveNoOverwrite, which
 * retries with a growing copy counter until a free name is found.
 */
namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Threading;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.DMS.Exception;

    /// <summary>クラウド連携時の OUTリポジトリコピー&貼り付けコマンド実装基クラス</summary>
    public partial class CDtFileOuterPasteCommand : CDtFileCopyPasteCommandBase, IDtBrowserBackgroundWorker
    {
        /// <summary>フォルダの移動を行う。</summary>
        /// <param name="i_copyItemData">コピーアイテムデータ</param>
        /// <param name="io_isFolderOverwriteConfirm">すべて上書きを行うかどうか</param>
        /// <param name="io_resultData">処理結果</param>
        /// <param name="io_destItem">貼り付け先のアイテム</param>
        /// <param name="i_sameReposFlg">移動対象と操作先のリポジトリが同じかどうか(true：同じ fals：異なる)</param>
        /// <returns>ループ条件</returns>
        private DtResultLoopType extensionMoveSingleFolder(CDtCopyItemData i_copyItemData, ref bool io_isFolderOverwriteConfirm, CDtResultData io_resultData, ref CDtItem io_destItem, bool i_sameReposFlg)
        {
            // Stays Proceed unless a confirmation branch returns early. Exceptions other than the
            // duplicate ones caught below leave the method, so Proceed is returned only after a
            // move, or its overwrite variant, completes.
            DtResultLoopType result = DtResultLoopType.Proceed;
            // Built once from the clipboard path and used for the first attempt, the forced retry,
            // the copy-name fallback and the closing log.
            CDtFolderItem sourceFolder = CDtCommonDataUtility.CreateFolderItem(i_copyItemData.FilePath);
            // With the same repository, the move runs inside this.Cabinet and carries extension
            // properties. Otherwise the paste source cabinet performs ExtensionMove without them.
            if (i_sameReposFlg)
            {
                // Fetched before the try so that the first InnerMove, the forced retry and
                // innerCopyMoveNoOverwrite all receive the same property list.
                IList<CDtItemProperty> extensionProperties = CDtCabinetCommandUtility.GetExtendProperties(this.LogicViewModel, this.Cabinet, i_copyItemData);
                try
                {
                    // The first attempt passes false. After the user confirms, the retry below
                    // passes true in the same position for the same source and destination.
                    this.Cabinet.InnerMove(sourceFolder, io_destItem, false, this.LogicViewModel, extensionProperties);
                }
                catch (CDtDuplicatedAndRenamedException duplicatedAndRenamedException)
                {
                    // This exception is logged and then treated as completion rather than failure:
                    // execution falls through to the final log and returns Proceed.
                    CDtDefines.Logger.LogErrorException(duplicatedAndRenamedException);
                    // io_destItem is repointed to the renamed folder, so the caller's view update
                    // and the log below use the location the cabinet reported.
                    io_destItem = CDtCommonDataUtility.CreateItem(duplicatedAndRenamedException.RenamedItemLocation, DtItemType.FOLDER);
                }
                catch (CDtDuplicatedException duplicatedException)
                {
                    CDtDefines.Logger.LogErrorException(duplicatedException);
                    // If IsSameFileType fails for the existing destination, no overwrite is
                    // attempted and Skip tells the caller to move on to the next item.
                    if (!this.IsSameFileType(io_destItem, this.ProgressDialog))
                    {
                        return DtResultLoopType.Skip;
                    }

                    // The confirmation may prompt and updates the "apply to all" flag.
                    // Proceed means go ahead; Break also marks the whole result as
                    // cancelled; any other value is returned unchanged.
                    DtResultLoopType folderOverwriteConfirmResult = this.FolderOverwriteConfirm(io_destItem, ref io_isFolderOverwriteConfirm);
                    if (!DtResultLoopType.Proceed.Equals(folderOverwriteConfirmResult))
                    {
                        if (DtResultLoopType.Break.Equals(folderOverwriteConfirmResult))
                        {
                            io_resultData.Result = DtResultType.Cancel;
                        }

                        return folderOverwriteConfirmResult;
                    }

                    // When "apply to all" replacement is checked, innerCopyMoveNoOverwrite is
                    // called with an empty glossary. Its returned item becomes io_destItem and is
                    // used by the caller's view update.
                    if (this.IsCheckedFolderOverwriteConfirmDialog)
                    {
                        // 「すべて置き換え」で上書き処理
                        io_destItem = this.innerCopyMoveNoOverwrite(sourceFolder, string.Empty, extensionProperties);
                    }
                    else
                    {
                        // CancelPreview for the destination location runs through
                        // LogicViewModel.Agent before the existing folder is overwritten.
                        this.LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(this.CancelPreview), io_destItem.Location);

                        // 同一名称の上書き削除指示がない場合
                        this.Cabinet.InnerMove(sourceFolder, io_destItem, true, this.LogicViewModel, extensionProperties);
                    }
                }
            }
            else
            {
                try
                {
                    // Cross-repository moves are delegated to the paste source cabinet. Only
                    // CDtDuplicatedException is handled here, with no rename case as in the
                    // same-repository branch.
                    this.m_pasteSourceCabinet.ExtensionMove(sourceFolder, io_destItem, false, this.LogicViewModel);
                }
                catch (CDtDuplicatedException)
                {
                    // Unlike the same-repository branch, the duplicate is logged as a level-15
                    // comment with the method name rather than as an error with the exception.
                    CDtDefines.Logger.LogComment(
                        15u,
                        "CDtDuplicatedException at {0}",
                        this.GetType().Name + "." + CIwLogger.GetMethodName());

                    // Same rule as above: if IsSameFileType fails, the item is skipped with no
                    // confirmation shown.
                    if (!this.IsSameFileType(io_destItem, this.ProgressDialog))
                    {
                        return DtResultLoopType.Skip;
                    }

                    // Same confirmation contract as the same-repository branch: Break marks the
                    // result as Cancel, and any non-Proceed value is handed back to the caller.
                    DtResultLoopType folderOverwriteConfirmResult = this.FolderOverwriteConfirm(io_destItem, ref io_isFolderOverwriteConfirm);
                    if (!DtResultLoopType.Proceed.Equals(folderOverwriteConfirmResult))
                    {
                        if (DtResultLoopType.Break.Equals(folderOverwriteConfirmResult))
                        {
                            io_resultData.Result = DtResultType.Cancel;
                        }

                        return folderOverwriteConfirmResult;
                    }

                    if (this.IsCheckedFolderOverwriteConfirmDialog)
                    {
                        // 「すべて置き換え」で上書き処理
                        io_destItem = this.extensionCopyMoveNoOverwrite(sourceFolder, string.Empty);
                    }
                    else
                    {
                        CancelPreviewIsSameItemDelegate method = new CancelPreviewIsSameItemDelegate(this.CancelPreview);
                        // Unlike the same-repository branch, this Invoke passes
                        // DispatcherPriority.Normal explicitly.
                        this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, method, io_destItem.Location);

                        // 同一名称の上書き削除指示がない場合
                        this.m_pasteSourceCabinet.ExtensionMove(sourceFolder, io_destItem, true, this.LogicViewModel);
                    }
                }
            }

            // Reached only on paths that return Proceed. The logged destination can be the renamed
            // or copy-named item rather than the one originally computed.
            CDtDefines.Logger.LogComment(
                15u,
                "ExtensionMove:{0} -> {1} at {2}",
                sourceFolder.Location,
                io_destItem.Location,
                this.GetType().Name + "." + CIwLogger.GetMethodName());

            return result;
        }

        /// <summary>
        /// 配下アイテムを拡張貼り付けする
        /// </summary>
        /// <param name="i_copyItemData">コピーアイテムデータ</param>
        /// <param name="i_isFolderOverwriteConfirm">すべて上書きを行うかどうか</param>
        /// <param name="io_resultData">処理結果</param>
        /// <param name="i_sameReposFlg">移動対象と操作先のリポジトリが同じかどうか(true：同じ fals：異なる)</param>
        /// <returns>ループ条件</returns>
        private DtResultLoopType extensionPasteFileToCabinet(CDtCopyItemData i_copyItemData, bool i_isFolderOverwriteConfirm, CDtResultData io_resultData, bool i_sameReposFlg)
        {
            // Break and Skip values from the helpers are returned as they are. The catch below can
            // also override the result to Break.
            DtResultLoopType result = DtResultLoopType.Proceed;
            try
            {
                // Paired with the exit log in finally, which runs on every return path, including
                // the early Break returns.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // ファイル情報取得
                CDtFileItem sourceFile = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);
                // Counter 0 is passed for the destination name. A null result only suppresses the
                // progress report here, unless IsFileNameChange requires a destination.
                CDtItem destItem = this.GetDestItem(i_copyItemData.FilePath, 0, DtItemType.FILE);
                if (destItem != null)
                {
                    ((BackgroundWorker)this.Worker).ReportProgress(0, Path.GetFileName(destItem.Location));
                }

                // When file names may change, the destination must exist and pass two name checks
                // before anything is moved or copied.
                if (this.IsFileNameChange)
                {
                    // ファイル名変更チェック
                    if (destItem == null)
                    {
                        // A missing destination is recorded as Cancel and breaks the whole paste
                        // loop, not just this item.
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    // The checks run in order. The first Error result is copied into io_resultData
                    // and ends the loop, so later checks are not run.
                    CDtResultData checkFileNameResult = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(destItem.Location));
                    if (DtResultType.Error.Equals(checkFileNameResult.Result))
                    {
                        io_resultData.SetResultData(checkFileNameResult);
                        return DtResultLoopType.Break;
                    }

                    // The second check receives the full location and FileType, whereas the first
                    // receives only the file name.
                    CDtResultData checkItemNameResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(destItem.Location, destItem.FileType);
                    if (DtResultType.Error.Equals(checkItemNameResult.Result))
                    {
                        io_resultData.SetResultData(checkItemNameResult);
                        return DtResultLoopType.Break;
                    }
                }

                // A Move clipboard mode routes to the move helper, which also receives
                // i_sameReposFlg. Any other mode is treated as a copy.
                if (DragDropEffects.Move.Equals(this.ClipboardData.ClipboardMode))
                {
                    if (this.IsActionFolder)
                    {
                        // フォルダ内の移動の場合進捗ダイアログ上でファイル移動のアニメーションを表示するためにファイルの表示状態を変更する
                        this.LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(this.CancelPreview), i_copyItemData.FilePath);
                    }

                    // destItem is passed by ref, so the helper can replace it with the item
                    // actually created before the view update uses it.
                    result = this.extensionMoveSingleFileToCabinet(i_copyItemData, i_isFolderOverwriteConfirm, ref destItem, i_sameReposFlg, io_resultData);

                    // Only Proceed goes on to the view update; Skip and Break are
                    // returned to the caller as they are.
                    if (DtResultLoopType.Proceed.Equals(result))
                    {
                        // 表示一覧アイテム情報リスト更新
                        CDtResultData checkResultData = this.UpdateViewItemInfoList(destItem, this.ThumbnailsRequest, i_copyItemData);
                        // SetResultData overwrites io_resultData with the view-update result, so
                        // the follow-up steps run only if that update succeeded.
                        io_resultData.SetResultData(checkResultData);
                        if (DtResultType.Success.Equals(io_resultData.Result))
                        {
                            // 操作元論理キャビネット上のファイルキャッシュを削除
                            CDtFileItem sourceDesignateItem = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);
                            // The source file's cache entry is dropped from this.Cabinet after a
                            // successful move.
                            CDtFileItemWrapper sourceItemWrapper = CDtFileItemWrapper.CreateInstance(sourceDesignateItem, this.Cabinet);
                            this.Cabinet.RemoveFileCache(sourceItemWrapper);

                            // The root tree item for the clipboard's root node is needed to prune
                            // the moved source from the source-side view lists.
                            CDtTreeItemViewModel rootDirectoryItem = this.SearchRootDirectoryItem(this.ClipboardData.RootNodePath);

                            // 未操作の状態のソースアイテム情報を削除
                            this.RemoveMoveItemSourceViewItemInfoList(sourceDesignateItem, rootDirectoryItem, ref this.m_movedSourceItemList, ref this.m_moveItemSourceDirectoryItemCollection);

                            // 貼り付け先に移動したアイテムを拡張貼り付け操作完了後選択状態とする
                            this.m_outerMovedSourceItemsPathList.Add(destItem.Location);

                            // 移動済みのソース情報を記録
                            this.m_movedSourceItemsPathList.Add(sourceFile.Location);
                        }
                    }
                }
                else
                {
                    // The copy helper takes no repository flag. On success only the destination
                    // path is recorded, and the source is left in place.
                    result = this.extensionCopySingleFileToCabinet(i_copyItemData, i_isFolderOverwriteConfirm, ref destItem, io_resultData);
                    if (DtResultLoopType.Proceed.Equals(result))
                    {
                        // 表示一覧アイテム情報リスト更新
                        CDtResultData checkResultData = this.UpdateViewItemInfoList(destItem, this.ThumbnailsRequest, i_copyItemData);
                        io_resultData.SetResultData(checkResultData);
                        if (DtResultType.Success.Equals(io_resultData.Result))
                        {
                            // 貼り付け先に移動したアイテムを拡張貼り付け操作完了後選択状態とする
                            this.m_outerMovedSourceItemsPathList.Add(destItem.Location);
                        }
                    }
                }
            }
            catch (CDtCredentialException exception)
            {
                // 認証情報取得に失敗した場合
                result = DtResultLoopType.Break;
                // A CDtCredentialException from any step becomes an Error result with message
                // MG_FLV_0258 and a Break, which ends the caller's loop.
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0258",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            finally
            {
                // Runs on every exit, including the early Break returns and the credential catch,
                // pairing with the start log.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }

            return result;
        }

        /// <summary>
        /// フォルダ配下アイテムを拡張貼り付けする
        /// </summary>
        /// <param name="i_copyItemData">コピーアイテムデータ</param>
        /// <param name="io_isFolderOverwriteConfirm">すべて上書きを行うかどうか</param>
        /// <param name="io_resultData">処理結果</param>
        /// <param name="i_sameReposFlg">移動対象と操作先のリポジトリが同じかどうか(true：同じ fals：異なる)</param>
        /// <returns>ループ条件</returns>
        private DtResultLoopType extensionPasteFolder(CDtCopyItemData i_copyItemData, ref bool io_isFolderOverwriteConfirm, CDtResultData io_resultData, bool i_sameReposFlg)
        {
            // Folder counterpart of the file method. io_isFolderOverwriteConfirm is passed by ref
            // so an "apply to all" answer carries over to later folders in the caller's loop.
            DtResultLoopType result = DtResultLoopType.Proceed;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // フォルダ情報取得
                CDtItem destFolder = this.GetDestItem(i_copyItemData.FilePath, 0, DtItemType.FOLDER);
                // Progress is reported only when a destination folder was resolved. No null check
                // guards the helpers below.
                if (destFolder != null)
                {
                    ((BackgroundWorker)this.Worker).ReportProgress(0, Path.GetFileName(destFolder.Location));
                }

                if (DragDropEffects.Move.Equals(this.ClipboardData.ClipboardMode))
                {
                    // destFolder is passed by ref and can come back as the renamed or copy-named
                    // folder, which then drives the view update.
                    result = this.extensionMoveSingleFolder(i_copyItemData, ref io_isFolderOverwriteConfirm, io_resultData, ref destFolder, i_sameReposFlg);

                    if (DtResultLoopType.Proceed.Equals(result))
                    {
                        // 表示一覧アイテム情報リスト更新
                        CDtResultData checkResultData = this.UpdateViewItemInfoList(destFolder, this.ThumbnailsRequest, i_copyItemData);
                        io_resultData.SetResultData(checkResultData);
                        // Unlike the file paths, a successful folder move only prunes the source
                        // view lists. It removes no file cache and adds nothing to
                        // m_outerMovedSourceItemsPathList or m_movedSourceItemsPathList.
                        if (DtResultType.Success.Equals(io_resultData.Result))
                        {
                            // 操作元ファイルの情報取得
                            CDtFolderItem sourceFolder = CDtCommonDataUtility.CreateFolderItem(i_copyItemData.FilePath);
                            CDtTreeItemViewModel rootDirectoryItem = this.SearchRootDirectoryItem(this.ClipboardData.RootNodePath);

                            // 未操作の状態のソースアイテム情報を削除
                            this.RemoveMoveItemSourceViewItemInfoList(sourceFolder, rootDirectoryItem, ref this.m_movedSourceItemList, ref this.m_moveItemSourceDirectoryItemCollection);
                        }
                    }
                }
                else
                {
                    // The copy helper shares the overwrite-confirmation flag by ref. On success
                    // only the view list is updated, with no path recorded.
                    result = this.extensionCopySingleFolder(i_copyItemData, ref io_isFolderOverwriteConfirm, io_resultData, ref destFolder);

                    if (DtResultLoopType.Proceed.Equals(result))
                    {
                        // 表示一覧アイテム情報リスト更新
                        CDtResultData checkResultData = this.UpdateViewItemInfoList(destFolder, this.ThumbnailsRequest, i_copyItemData);
                        io_resultData.SetResultData(checkResultData);
                    }
                }
            }
            catch (CDtCredentialException exception)
            {
                // 認証情報取得に失敗した場合
                result = DtResultLoopType.Break;
                // Same credential handling as the file method: Error, message MG_FLV_0258, and
                // Break.
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0258",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }

            return result;
        }

        /// <summary>
        /// 直下にあるファイルを拡張貼り付けする
        /// </summary>
        /// <param name="i_copyItemData">コピーアイテムデータ</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>ループ条件</returns>
        private DtResultLoopType extensionPasteFileToCategory(CDtCopyItemData i_copyItemData, CDtResultData io_resultData)
        {
            // Category variant. Move mode is carried out as a copy followed by deleting the source
            // file.
            DtResultLoopType result = DtResultLoopType.Proceed;
            try
            {
                // Progress is reported before the destination is resolved, using the source
                // cabinet's display name for the clipboard path.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // ファイル情報取得
                ((BackgroundWorker)this.Worker).ReportProgress(0, this.m_pasteSourceCabinet.GetDisplayItemName(i_copyItemData.FilePath));
                // No null check follows. The resolved destination goes straight to the copy
                // helper, which may replace it by ref.
                CDtItem destFile = this.GetDestItem(i_copyItemData.FilePath, 0, DtItemType.FILE);

                if (DragDropEffects.Move.Equals(this.ClipboardData.ClipboardMode))
                {
                    if (this.IsActionFolder)
                    {
                        // フォルダ内の移動の場合進捗ダイアログ上でファイル移動のアニメーションを表示するためにファイルの表示状態を変更する
                        this.LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(this.CancelPreview), i_copyItemData.FilePath);
                    }

                    // In move mode the file is first copied with the same helper as copy mode. The
                    // source is deleted below only after the view update succeeds.
                    result = this.extensionCopySingleFileToCategory(i_copyItemData, ref destFile, io_resultData);

                    if (DtResultLoopType.Proceed.Equals(result))
                    {
                        // 表示一覧アイテム情報リスト更新
                        CDtResultData checkResultData = this.UpdateViewItemInfoList(destFile, this.ThumbnailsRequest, i_copyItemData);
                        io_resultData.SetResultData(checkResultData);
                        // At this point the destination exists and is recorded for selection, even
                        // if deleting the source fails afterwards.
                        if (DtResultType.Success.Equals(io_resultData.Result))
                        {
                            // 貼り付け先に移動したアイテムを拡張貼り付け操作完了後選択状態とする
                            this.m_outerMovedSourceItemsPathList.Add(destFile.Location);

                            // 操作元ファイルの情報取得
                            CDtFileItem sourceFile = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);

                            // 移動操作の場合は、削除を行う。
                            CDtResultData resultData = this.deleteItem(sourceFile, false);
                            // The delete result overwrites io_resultData. Anything other than
                            // Success breaks the loop, leaving the copy in place and the source
                            // undeleted.
                            io_resultData.SetResultData(resultData);
                            if (!DtResultType.Success.Equals(io_resultData.Result))
                            {
                                // 削除が成功しない場合
                                result = DtResultLoopType.Break;
                                return result;
                            }

                            // The cache and source-view cleanup happens only after a successful
                            // delete.
                            CDtFileItemWrapper sourceItemWrapper = CDtFileItemWrapper.CreateInstance(sourceFile, this.Cabinet);
                            this.Cabinet.RemoveFileCache(sourceItemWrapper);

                            CDtTreeItemViewModel rootDirectoryItem = this.SearchRootDirectoryItem(this.ClipboardData.RootNodePath);

                            // 未操作の状態のソースアイテム情報を削除
                            this.RemoveMoveItemSourceViewItemInfoList(sourceFile, rootDirectoryItem, ref this.m_movedSourceItemList, ref this.m_moveItemSourceDirectoryItemCollection);

                            // 移動済みのソース情報を記録
                            this.m_movedSourceItemsPathList.Add(i_copyItemData.FilePath);
                        }
                    }
                }
                else
                {
                    // Copy mode uses the same helper but never touches the source.
                    result = this.extensionCopySingleFileToCategory(i_copyItemData, ref destFile, io_resultData);
                    if (DtResultLoopType.Proceed.Equals(result))
                    {
                        // 表示一覧アイテム情報リスト更新
                        CDtResultData checkResultData = this.UpdateViewItemInfoList(destFile, this.ThumbnailsRequest, i_copyItemData);
                        io_resultData.SetResultData(checkResultData);
                        if (DtResultType.Success.Equals(io_resultData.Result))
                        {
                            // 貼り付け先に移動したアイテムを拡張貼り付け操作完了後選択状態とする
                            this.m_outerMovedSourceItemsPathList.Add(destFile.Location);
                        }
                    }
                }
            }
            catch (CDtCredentialException exception)
            {
                // 認証情報取得に失敗した場合
                result = DtResultLoopType.Break;
                // Same credential handling as the other entry methods.
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception,
                    "MG_FLV_0258",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }

            return result;
        }

        /// <summary>
        /// カテゴリ直下のファイルをコピーする。
        /// </summary>
        /// <param name="i_copyItemData">コピーアイテムデータ</param>
        /// <param name="io_destItem">貼り付け先アイテム</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>ループ条件</returns>
        private DtResultLoopType extensionCopySingleFileToCategory(CDtCopyItemData i_copyItemData, ref CDtItem io_destItem, CDtResultData io_resultData)
        {
            // Returns Proceed only after importCategory yields an item. An error while building
            // the property list, or a null import result, returns Break.
            DtResultLoopType result = DtResultLoopType.Proceed;

            // ファイル情報取得
            CDtFileItem sourceFile = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);
            // The source item is fetched with the source cabinet's extension properties so that
            // its ExtendProperties can feed the copy-or-default decision below.
            CDtItem copyTargetItem = (this.m_pasteSourceCabinet as CDtCategory).GetItem(this.m_pasteSourceCabinet.ExtensionProperties, null, sourceFile);
            IList<CDtItemProperty> updateExtensionProperties = null;
            if (this.m_isSameFileExtensionProperties || CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType)
            {
                // 配下にあるファイルの拡張プロパティが1ファイルだけの時か、または拡張プロパティコピー設定が「拡張プロパティをコピーする」に設定されている時
                updateExtensionProperties = CDtCopyMoveCommon.GetUpdateExtensionProperties(this.Cabinet, copyTargetItem.ExtendProperties, this.m_copyTargetFileExtensionProperties, this.m_nonCopyTargetDestCabinetFileExtensionProperties, CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
            }
            else
            {
                // 配下にあるファイルの拡張プロパティが複数個ある時かつ、拡張プロパティコピー設定が「拡張プロパティの値を引き継がない」の場合
                updateExtensionProperties = CDtCopyMoveCommon.GetUpdateDefaultValueExtensionProperties(this.Cabinet, null, null);
            }

            // アイテムプロパティが存在したらアイテムプロパティを取得
            if (this.m_editPropertyList != null)
            {
                // Edited properties from m_editPropertyList are converted against this.Cabinet. A
                // failed conversion becomes the result and stops the loop before any import.
                CDtResultData createItemPropertyListResult = CDtCabinetCommandUtility.CreateItemPropertyList(this.Cabinet, this.m_editPropertyList);
                if (createItemPropertyListResult.Result != DtResultType.Success)
                {
                    io_resultData.SetResultData(createItemPropertyListResult);
                    return DtResultLoopType.Break;
                }

                // The converted edit list is merged with the extension properties chosen above,
                // and the merged list is what gets imported.
                updateExtensionProperties = CDtCopyMoveCommon.MergeItemPropertyList(createItemPropertyListResult.DetailData as IList<CDtItemProperty>, updateExtensionProperties);
            }

            // コピー先にコピー
            CDtItem returnDestItem = this.importCategory(DtCategoryImporterMode.ExtensionMoveCopy, sourceFile.Location, io_destItem, updateExtensionProperties, true, null);
            // A null import result is recorded as Cancel and breaks the loop.
            if (returnDestItem == null)
            {
                io_resultData.Result = DtResultType.Cancel;
                return DtResultLoopType.Break;
            }

            // The caller receives the imported item through the ref parameter and uses it for the
            // view update and the selection list.
            io_destItem = returnDestItem;

            CDtDefines.Logger.LogComment(
                    15u,
                    "ExtensionCopy:{0} -> {1} at {2}",
                    sourceFile.Location,
                    io_destItem.Location,
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            return result;
        }

        /// <summary>上書き確認をしない上書き保存処理</summary>
        /// <param name="i_sourceItem">上書きを行うアイテム</param>
        /// <param name="i_glossary">識別文字列</param>
        /// <returns>上書き保存されたアイテム</returns>
        protected CDtItem extensionCopyMoveNoOverwrite(CDtItem i_sourceItem, string i_glossary)
        {
            // The finally block pairs the start and end logs even when the loop exits by an
            // exception other than a duplicate.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                if (i_sourceItem == null)
                {
                    // A null source is passed to ValidateArgument, and its return value replaces
                    // the argument.
                    i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
                }

                // The counter feeds the copy-name suffix. An empty glossary (move mode) starts at
                // 2, while a non-empty glossary (copy mode) starts at 1.
                uint copyCounter = 1;  // 処理開始前に上書きするため1を指定
                if (string.IsNullOrEmpty(i_glossary))
                {
                    copyCounter++;
                }

                bool isCopiedItemExist = false;
                // The first candidate name is derived from PasteFolderItem, the source, the
                // counter, the glossary and the customized file name of the source location.
                CDtItem destItem = CDtCopyMoveCommon.GetCopyNameDestItem(this.PasteFolderItem, i_sourceItem, copyCounter, i_glossary, this.getCustomizeFileName(i_sourceItem.Location));

                // The loop ends only when a move or copy call returns normally. Any duplicate
                // advances the counter and recomputes the name; other exceptions leave the method.
                do
                {
                    try
                    {
                        try
                        {
                            // 同名アイテムの存在確認
                            CDtItem checkItem = CDtCommonDataUtility.CreateItem(destItem.Location);
                            // Not-found means the name is free. A found item counts as a duplicate
                            // when the cabinet has FileDirectReference or CheckinManagement, or
                            // when its FileType equals the candidate's. Otherwise the move or copy
                            // is attempted with that name.
                            CDtItem designateItem = this.Cabinet.GetItem(null, null, checkItem);

                            if (this.Cabinet.FileDirectReference || this.Cabinet.CheckinManagement || designateItem.FileType.Equals(destItem.FileType))
                            {
                                throw CDtDuplicatedException.NewInstance("The item exists.", destItem.Location, null);
                            }
                        }
                        catch (CDtItemNotFoundException)
                        {
                            // 次の処理へ
                        }

                        // The glossary selects the operation: empty means ExtensionMove, and
                        // anything else means ExtensionCopy. In both cases the source cabinet
                        // performs the work.
                        if (string.IsNullOrEmpty(i_glossary))
                        {
                            // 移動指示
                            this.m_pasteSourceCabinet.ExtensionMove(i_sourceItem, destItem, false, this.LogicViewModel);
                        }
                        else
                        {
                            // コピー指示
                            this.m_pasteSourceCabinet.ExtensionCopy(i_sourceItem, destItem, false);
                        }

                        isCopiedItemExist = true;
                    }
                    catch (CDtDuplicatedException)
                    {
                        // A duplicate from the pre-check or from the cabinet call advances the
                        // counter. For example, in move mode counter 2 is taken, so 3 is tried
                        // next with a freshly built name.
                        copyCounter++;
                        destItem = CDtCopyMoveCommon.GetCopyNameDestItem(this.PasteFolderItem, i_sourceItem, copyCounter, i_glossary, this.getCustomizeFileName(i_sourceItem.Location));
                    }
                }
                while (!isCopiedItemExist);

                // Returns the last candidate, meaning the item actually written, so callers can
                // point their destination at it.
                return destItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>確認ウィンドウのオーナーウィンドウを取得</summary>
        /// <returns>確認ウィンドウのオーナーウィンドウ</returns>
        protected Window getConfirmOwnerWindow()
        {
            // 同期中のダイアログがあればそれをオーナーとする
            if (this.SyncProgressDialog != null)
            {
                // A synchronizing progress dialog takes precedence as the owner of confirmation
                // windows.
                return this.SyncProgressDialog;
            }

            // 進捗ダイアログが表示されていればそれをオーナーとする
            if (this.ProgressDialog != null)
            {
                return this.ProgressDialog;
            }

            // Falls back to the owner window when neither dialog is present.
            return this.OwnerWindowInfo.OwnerWindow;
        }
    }
}
