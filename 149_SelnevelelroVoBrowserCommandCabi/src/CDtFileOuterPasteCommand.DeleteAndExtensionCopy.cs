/*
 * Handles the cross-cabinet side of an outer paste: deleting a source item after a move, finding
 * the root item for an address, listing a folder's contents page by page as copy data, and copying
 * or moving single files and folders through the source cabinet's extension functions. Most
 * methods work from the shared field m_pasteSourceCabinet and the command's own Cabinet.
 * checkCanUseExtensionFunction and checkCanUseInnerMove report only through the fields
 * m_canUseExtensionFunction and m_canInnerMove. The single-item copy and move methods share one
 * pattern: try without overwrite, and on a duplicate check the file type and ask the overwrite
 * dialog. They then rename the target or repeat the call with overwrite set, and report the
 * outcome as a DtResultLoopType while writing Abort into the shared result when the user breaks
 * off.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Outer貼り付け用クラス。
    /// </summary>
    public partial class CDtFileOuterPasteCommand : CDtFileCopyPasteCommandBase, IDtBrowserBackgroundWorker
    {
        #region "CDtFileOuterPasteCommand method for Move"

        /// <summary>
        /// アイテムを削除します。
        /// </summary>
        /// <param name="i_deleteItem">削除アイテム。</param>
        /// <param name="i_isLockCheck">ロックをチェックするかどうか。true:チェックする false:チェックしない</param>
        /// <returns>取得結果。</returns>
        private CDtResultData deleteItem(CDtItem i_deleteItem, bool i_isLockCheck)
        {
            // Every failure path below fills this same object; when nothing is thrown it is
            // returned just as constructed.
            var result = new CDtResultData();
            // キャビネットイベントチェック
            try
            {
                // CanRemoveItem records its verdict in result and signals a refusal by throwing,
                // so returning here keeps Delete from running and hands back what CanRemoveItem
                // wrote.
                CDtCabinetCheckCommon.CanRemoveItem(m_pasteSourceCabinet, i_deleteItem, result);
            }
            catch (CDtCabinetBusinessWorkerException)
            {
                return result;
            }

            // 移動元アイテムの除去
            try
            {
                // A newly constructed CancellationToken can never be canceled, so this delete
                // cannot be interrupted through the token; i_isLockCheck is passed through
                // unchanged.
                m_pasteSourceCabinet.Delete(i_deleteItem, true, DtRecycleBinOperation.None, LogicViewModel, i_isLockCheck, null, new System.Threading.CancellationToken());
            }
            catch (CDtDMSNotFoundException ex)
            {
                // Each handler logs the exception, marks Failure and builds a message whose error
                // text comes from mapping the exception's _ReturnCode through
                // CDtBrowserErrorCodeManager.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                // Only the not-found, locked, operation-denied and resource-threshold handlers set
                // ErrorType to Error; the others leave ErrorType as the new result had it.
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                // The message ID is picked by a helper from m_pasteSourceCabinet rather than
                // fixed, so the same failure can be reported differently per source cabinet.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(m_pasteSourceCabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemMaxCountOverException ex  )
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0222", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0133", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtRemoveUnauthorizedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(m_pasteSourceCabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtAccessDeniedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtOperationDeniedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0254", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch( CDtResourceThresholdException ex )
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDiskFullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtOperationTimeoutException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0132_OR_MG_THR_0021(m_pasteSourceCabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (UnauthorizedAccessException ex)
            {
                // System.UnauthorizedAccessException carries no _ReturnCode, so a fixed code
                // string is looked up instead; it shares message ID MG_FLV_0010 with
                // CDtRemoveUnauthorizedException.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("151"));
            }

            return result;
        }

        #endregion

        #region Methods

        #region Methods for outerPaste

        /// <summary>
        /// 引数のアドレスをもとに、該当するDMSのルートアイテムを返却します。
        /// </summary>
        /// <param name="i_address">ルートアイテムを調査する対象となるアドレス</param>
        /// <returns>DMSの情報を管理するアイテム</returns>
        private IDtRootItemInfo getRootItemInfoInstance(string i_address)
        {
            try
            {
                // The try/finally pairs this start entry with the end entry even when the
                // exception below is thrown.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                IDtRootItemInfo rootItem = null;
                // A null node here leaves rootItem null and ends in the exception below.
                var targetRoot = this.LogicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_address);
                if (targetRoot != null)
                {
                    // The as cast gives null when the node's ViewItem is not an IDtRootItemInfo,
                    // which is handled the same way as a missing node.
                    rootItem = targetRoot.RootNode.ViewItem as IDtRootItemInfo;
                }

                // 移動先がない場合
                if (rootItem == null)
                {
                    // Callers get an exception rather than null, so they never need a null check
                    // on the returned root item.
                    throw new CDtViewItemNotFoundException(
                        "アイテムが存在しません。"
                        , CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace)
                        , CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("013", 2));
                }

                return rootItem;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region Method for innerCopy

        /// <summary>
        /// 取得したアイテムリストを、拡張処理やキャビネットからキャビネットのフィルタ条件にあうように、CDtCopyItemDataに変換し返却します。
        /// コピーする前提データクラスです。
        /// </summary>
        /// <param name="i_cabinet">取得対象のキャビネット</param>
        /// <param name="i_address">取得先を指し示すアドレス</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>Copy前提データのリスト</returns>
        private List<CDtCopyItemData> getFileFolderList(CDtCabinet i_cabinet, string i_address, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Items from every page are appended to this one list, in the order the cabinet
                // returns them.
                var fileFolderList = new List<CDtCopyItemData>();
                // The address is wrapped as a folder item, which GetItemList uses as the listing
                // target.
                var item = CDtCommonDataUtility.CreateItem(i_address, DtItemType.FOLDER);
                // Page size comes from the cabinet being read, not from this command.
                var MaxCount = i_cabinet.ItemListMaxCount;
                // A null key requests the first page; GetItemList rewrites it through ref, and a
                // null key after a call ends the loop. Example: three pages give keys non-null,
                // non-null, null, so three calls.
                string continueKey = null;

                do
                {
                    // A fresh collection is passed each round; its contents after the call are not
                    // used here.
                    IList<CDtItem> tmpList = new Collection<CDtItem>();
                    var itemList = i_cabinet.GetItemList(item, null, null, MaxCount, ref continueKey, ref tmpList);

                    // キャンセルされた場合はループを抜ける
                    if ( Worker.CancellationPending )
                    {
                        // Cancellation is checked after a page is fetched but before it is
                        // converted, so that page is dropped and the partial list is returned; the
                        // caller must check cancellation itself to tell it from a full listing.
                        break;
                    }

                    // A CDtCabinetBusinessWorkerException from the conversion is not caught here,
                    // so it leaves the loop and reaches the caller with io_resultData already
                    // marked Failure.
                    convertToCopyItemData(itemList, fileFolderList, io_resultData);
                } while (continueKey != null);

                return fileFolderList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 取得したアイテムをコピー前提データに変換します。
        /// </summary>
        /// <param name="i_itemList">ユースケースからの要求アイテム</param>
        /// <param name="io_fileFolderList">ユースケースに返却する対象のリスト</param>
        /// <param name="io_resultData">処理結果</param>
        private static void convertToCopyItemData(IList<CDtItem> i_itemList, List<CDtCopyItemData> io_fileFolderList, CDtResultData io_resultData)
        {
            try
            {
                // The method is static, so the class name is written literally where other methods
                // use GetType().
                CDtDefines.Logger.LogFunctionStart("CDtFileOuterPasteCommand." + CIwLogger.GetMethodName(), null);

                // Only FILE and FOLDER items become copy data; items of any other type are skipped
                // without a message.
                foreach (var item in i_itemList)
                {
                    // 取得アイテムがファイルだった場合
                    if (DtItemType.FILE.Equals(item.FileType))
                    {
                        io_fileFolderList.Add(new CDtCopyItemData(item.Location, DtFileType.File));
                    }
                    else if (DtItemType.FOLDER.Equals(item.FileType))
                    {
                        // A folder location ending in a separator stops the whole conversion;
                        // items already appended stay in io_fileFolderList.
                        if (CDtBrowserPathUtility.EndsWithSeparator(item.Location))
                        {// 区切り文字で終了するフォルダがあるとエラー
                            io_resultData.Result = DtResultType.Failure;
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0041", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                            // The result is filled before the throw, because the exception carries
                            // no message of its own and the caller reads the error from
                            // io_resultData.
                            throw new CDtCabinetBusinessWorkerException();
                        }
                        io_fileFolderList.Add(new CDtCopyItemData(item.Location, DtFileType.Folder));
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFileOuterPasteCommand." + CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region Methods for extensionCopy

        /// <summary>
        /// 拡張コピー可能かどうかを判定します。
        /// </summary>
        /// <returns>処理結果</returns>
        private CDtResultData checkCanUseExtensionFunction()
        {
            // On success the result is returned as constructed; the actual answer is kept only in
            // m_canUseExtensionFunction.
            var result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The source cabinet is asked about the command's own Cabinet; when this throws,
                // the field keeps whatever value it had before.
                this.m_canUseExtensionFunction = m_pasteSourceCabinet.CanUseExtensionFunction(this.Cabinet);
            }
            catch (CDtCredentialException ex)
            {
                // Only credential failures are turned into a result; other exceptions leave the
                // method after the finally block logs the end.
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0258", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// 内部MOVE可能かどうかをチェックする
        /// </summary>
        private void checkCanUseInnerMove()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Outside Move mode m_canInnerMove is not touched and keeps its previous value, so
                // callers read that field rather than a return value.
                if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode))
                {
                    // The source cabinet decides whether an outer move into the command's Cabinet
                    // may be replaced by an inner move.
                    this.m_canInnerMove = m_pasteSourceCabinet.CanReplaceOuterMoveWithInnerMove( this.Cabinet );
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定したアドレスの配下全てのアイテムをキャビネットにコピーします。
        /// </summary>
        /// <param name="i_copyItemData">コピー対象（ファイルフォルダ）のアドレス及びタイプを保持するクラス</param>
        /// <param name="i_isFolderOverwriteConfirm">フォルダ上書き確認ダイアログ</param>
        /// <param name="io_destItem">コピー先パス</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>処理結果</returns>
        private DtResultLoopType extensionCopySingleFileToCabinet(CDtCopyItemData i_copyItemData, bool i_isFolderOverwriteConfirm, ref CDtItem io_destItem, CDtResultData io_resultData)
        {
            DtResultLoopType retVal = DtResultLoopType.Proceed;
            // The source item is built from the copy data's path and reused for the first try, the
            // rename and the overwrite.
            CDtFileItem sourceItem = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);

            try
            {
                // The first attempt passes false for the overwrite argument; a name clash comes
                // back as CDtDuplicatedException, and any other exception leaves the method.
                this.m_pasteSourceCabinet.ExtensionCopy(sourceItem, io_destItem, false);
            }
            catch (CDtDuplicatedException)
            {
                CDtDefines.Logger.LogComment(15u, "CDtDuplicatedException at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                // 上書確認
                if (!IsSameFileType(io_destItem, ProgressDialog))
                {
                    return DtResultLoopType.Skip;
                }

                // i_isFolderOverwriteConfirm is only passed through to the dialog helper, which
                // gets the source cabinet for its check.
                DtResultLoopType dupFileCheckResult = FileOverwriteConfirm(sourceItem, io_destItem, true, i_isFolderOverwriteConfirm, m_pasteSourceCabinet);
                // Break marks the whole result Abort; other non-Proceed answers return without
                // changing io_resultData.
                if (!dupFileCheckResult.Equals(DtResultLoopType.Proceed))
                {
                    if (DtResultLoopType.Break.Equals(dupFileCheckResult))
                    {
                        io_resultData.Result = DtResultType.Abort;
                    }

                    return dupFileCheckResult;
                }


                // 「ファイルの上書きを確認するダイアログ」でチェックを入れない場合
                if (IsCheckedFileOverwriteDialog)
                {
                    //同名ファイルが存在した場合リネームして別名でコピー
                    io_destItem = extensionCopyMoveNoOverwrite(sourceItem, LogicViewModel.Agent.FindResource("GL_FLV_0013_0002") as string);
                }
                else
                {
                    // CancelPreview runs through the Agent with the destination location before
                    // the overwriting copy starts.
                    var invoker = new CancelPreviewIsSameItemDelegate(CancelPreview);
                    LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, invoker, io_destItem.Location);
                    // 「ファイルの上書きを確認するダイアログ」でチェックを入れた場合
                    this.m_pasteSourceCabinet.ExtensionCopy(sourceItem, io_destItem, true);
                }
            }

            CDtDefines.Logger.LogComment(15u, "ExtensionCopy:{0} -> {1} at {2}", sourceItem.Location, io_destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName());

            // retVal is never changed, so reaching here always returns Proceed.
            return retVal;
        }

        /// <summary>
        /// 拡張コピーするフォルダを処理します。
        /// </summary>
        /// <param name="i_copyItemData">コピー対象（ファイルフォルダ）のアドレス及びタイプを保持するクラス</param>
        /// <param name="io_isFolderOverwriteConfirm">フォルダ上書き確認ダイアログ</param>
        /// <param name="io_resultData">コピー結果。</param>
        /// <param name="io_destItem">コピー先パス</param>
        /// <returns>処理結果</returns>
        private DtResultLoopType extensionCopySingleFolder(CDtCopyItemData i_copyItemData, ref bool io_isFolderOverwriteConfirm, CDtResultData io_resultData, ref CDtItem io_destItem)
        {
            DtResultLoopType retVal = DtResultLoopType.Proceed;
            // Folders follow the same duplicate flow as files, but with the folder dialog and
            // folder flags.
            CDtFolderItem sourceItem = CDtCommonDataUtility.CreateFolderItem(i_copyItemData.FilePath);

            try
            {
                // As with files, a clash surfaces as CDtDuplicatedException, and other exceptions
                // leave the method.
                this.m_pasteSourceCabinet.ExtensionCopy(sourceItem, io_destItem, false);
            }
            catch (CDtDuplicatedException)
            {
                CDtDefines.Logger.LogComment(15u, "CDtDuplicatedException at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                // 上書確認
                if (!IsSameFileType(io_destItem, ProgressDialog))
                {
                    // A type mismatch skips the folder without changing io_resultData.
                    return DtResultLoopType.Skip;
                }

                // フォルダ上書き確認ダイアログ
                DtResultLoopType result = FolderOverwriteConfirm(io_destItem, ref io_isFolderOverwriteConfirm);

                // Break also marks the shared result Abort, while other non-Proceed answers return
                // unchanged, the same rule as for files.
                if (!result.Equals(DtResultLoopType.Proceed))
                {
                    if (DtResultLoopType.Break.Equals(result))
                    {
                        io_resultData.Result = DtResultType.Abort;
                    }

                    return result;
                }
                // 「フォルダの上書きを確認するダイアログ」でチェックが入らない場合
                if (IsCheckedFolderOverwriteConfirmDialog)
                {
                    //同名フォルダが存在した場合リネームして別名でコピー
                    io_destItem = extensionCopyMoveNoOverwrite(sourceItem, LogicViewModel.Agent.FindResource("GL_FLV_0013_0002") as string);
                }
                else
                {
                    var invoker = new CancelPreviewIsSameItemDelegate(CancelPreview);
                    LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, invoker, io_destItem.Location);
                    // The overwrite call comes only after CancelPreview has been invoked for the
                    // destination location.
                    this.m_pasteSourceCabinet.ExtensionCopy(sourceItem, io_destItem, true);
                }
            }

            CDtDefines.Logger.LogComment(15u, "ExtensionCopy:{0} -> {1} at {2}", sourceItem.Location, io_destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName());

            // Every path that reaches this point returns Proceed; Skip and Break only come from
            // the early returns.
            return retVal;
        }

        /// <summary>
        /// 拡張Moveを行う。
        /// </summary>
        /// <param name="i_copyItemData">コピー対象（ファイルフォルダ）のアドレス及びタイプを保持するクラス</param>
        /// <param name="i_isFolderOverwriteConfirm">フォルダ上書き確認ダイアログ。</param>
        /// <param name="io_destItem">貼り付け先</param>
        /// <param name="i_sameReposFlg">同リポジトリかどうか</param>
        /// <param name="io_resultData">処理結果</param>
        /// <returns>処理結果</returns>
        private DtResultLoopType extensionMoveSingleFileToCabinet(CDtCopyItemData i_copyItemData, bool i_isFolderOverwriteConfirm, ref CDtItem io_destItem, bool i_sameReposFlg, CDtResultData io_resultData)
        {
            DtResultLoopType retVal = DtResultLoopType.Proceed;

            // Progress is reported with the destination's name taken before any rename. Example:
            // Path.GetFileName(@"\\share\docs\report.txt") gives "report.txt".
            Worker.ReportProgress(0, Path.GetFileName(io_destItem.Location));
            CDtFileItem sourceItem = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);

            // The flag decides whether the move runs as InnerMove on the command's Cabinet or as
            // ExtensionMove on the source cabinet.
            if (i_sameReposFlg)
            {
                // InnerMoveの拡張プロパティ取得
                var properties = CDtCabinetCommandUtility.GetExtendProperties(this.LogicViewModel, this.Cabinet, i_copyItemData);

                try
                {
                    // The first InnerMove passes false for overwrite, so a clash is reported
                    // through one of the two exceptions below.
                    this.Cabinet.InnerMove(sourceItem, io_destItem, false, this.LogicViewModel, properties);
                }
                catch (CDtDuplicatedAndRenamedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // When the cabinet has already renamed the item, the destination just becomes
                    // a FILE item at the new location, with no dialog shown.
                    io_destItem = CDtCommonDataUtility.CreateItem(ex.RenamedItemLocation, DtItemType.FILE);
                }
                catch (CDtDuplicatedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // 上書確認
                    if (!IsSameFileType(io_destItem, ProgressDialog))
                    {
                        return DtResultLoopType.Skip;
                    }

                    DtResultLoopType dupFileCheckResult = FileOverwriteConfirm(sourceItem, io_destItem, true, i_isFolderOverwriteConfirm, m_pasteSourceCabinet);
                    // On the first inner move the flag records that the duplicate dialog was
                    // shown, whatever the user answered, even Break or Skip.
                    if (this.m_firstInnerMoveFlg)
                    {
                        this.m_duplicatedDialogSelectedFlg = true;
                    }

                    if (!dupFileCheckResult.Equals(DtResultLoopType.Proceed))
                    {
                        if (DtResultLoopType.Break.Equals(dupFileCheckResult))
                        {
                            io_resultData.Result = DtResultType.Abort;
                        }

                        return dupFileCheckResult;
                    }

                    // 「ファイルの上書きを確認するダイアログ」でチェックを入れない場合
                    if (IsCheckedFileOverwriteDialog)
                    {
                        //同名ファイルが存在した場合リネームして別名でコピー
                        io_destItem = innerCopyMoveNoOverwrite(sourceItem, string.Empty, properties);
                    }
                    else
                    {
                        // This Invoke call gives no dispatcher priority, unlike the extension
                        // paths that pass DispatcherPriority.Normal.
                        this.LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(CancelPreview), io_destItem.Location);
                        // 「ファイルの上書きを確認するダイアログ」でチェックを入れた場合
                        this.Cabinet.InnerMove(sourceItem, io_destItem, true, this.LogicViewModel, properties);
                    }
                }
            }
            else
            {
                try
                {
                    // ExtensionMove also gets the LogicViewModel, unlike ExtensionCopy, and
                    // clashes again surface as CDtDuplicatedException.
                    this.m_pasteSourceCabinet.ExtensionMove(sourceItem, io_destItem, false, this.LogicViewModel);
                }
                catch (CDtDuplicatedException)
                {
                    CDtDefines.Logger.LogComment(15u, "CDtDuplicatedException at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());

                    // 上書確認
                    if (!IsSameFileType(io_destItem, ProgressDialog))
                    {
                        // A type mismatch skips the file and leaves io_resultData unchanged.
                        return DtResultLoopType.Skip;
                    }

                    DtResultLoopType dupFileCheckResult = FileOverwriteConfirm(sourceItem, io_destItem, true, i_isFolderOverwriteConfirm, m_pasteSourceCabinet);

                    if (!dupFileCheckResult.Equals(DtResultLoopType.Proceed))
                    {
                        if (DtResultLoopType.Break.Equals(dupFileCheckResult))
                        {
                            io_resultData.Result = DtResultType.Abort;
                        }

                        // Break has already marked the shared result Abort; Skip and other answers
                        // return as they are.
                        return dupFileCheckResult;
                    }

                    // 「ファイルの上書きを確認するダイアログ」でチェックを入れない場合
                    if (IsCheckedFileOverwriteDialog)
                    {
                        //同名ファイルが存在した場合リネームして別名でコピー
                        io_destItem = extensionCopyMoveNoOverwrite(sourceItem, string.Empty);
                    }
                    else
                    {
                        var invoker = new CancelPreviewIsSameItemDelegate(CancelPreview);
                        LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, invoker, io_destItem.Location);
                        // 「ファイルの上書きを確認するダイアログ」でチェックを入れた場合
                        this.m_pasteSourceCabinet.ExtensionMove(sourceItem, io_destItem, true, this.LogicViewModel);
                    }
                }
            }

            // io_destItem here may be the renamed target from the cabinet or from the rename
            // helper, so the log shows the actual destination.
            CDtDefines.Logger.LogComment(15u, "ExtensionMove:{0} -> {1} at {2}", sourceItem.Location, io_destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName());

            // Reaching this line always returns Proceed, since retVal is never changed.
            return retVal;
        }

        #endregion
    }
}
