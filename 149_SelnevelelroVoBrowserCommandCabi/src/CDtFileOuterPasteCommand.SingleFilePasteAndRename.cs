/*
 * Pastes one file from another cabinet into this one, and renames one file inside a cabinet, as
 * single-item steps of a paste command that runs on a background worker. The outer paste checks
 * the new name, locks the items, gets a readable path for the source (direct path or local cache),
 * converts iwe files to pdf, builds the extension metadata and then hands the copy to
 * CopyFileToDestCabinet. The rename path checks the name, may check out the source, renames
 * through the name property, and on a name clash either overwrites by moving or picks a numbered
 * free name. Each step writes its outcome into the shared result DTO and returns Proceed, Skip or
 * Break, which tells the caller's loop whether to go on. Fields such as the "all yes" flags, the
 * path lists and the all-succeeded flag carry state from one file to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 貼り付けコマンドの実装クラス
    /// </summary>
    public partial class CDtFileOuterPasteCommand : CDtFileCopyPasteCommandBase ,IDtBrowserBackgroundWorker
    {
        #region 単一ファイル貼り付け

        /// <summary>
        /// 外部キャビネット貼り付けの単一ファイル貼り付け処理
        /// </summary>
        /// <param name="i_copyItemData">コピー内容の各アイテムのデータ</param>
        /// <param name="i_hierarchical">下位階層数を示す値</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">フォルダ上書き確認ダイアログの「はい」ボタン押下状態</param>
        /// <param name="i_lockManager">ロックマネージャー</param>
        /// <param name="io_resultData">処理結果格納DTO</param>
        /// <param name="o_sourceItemDeletable">元ディレクトリ削除可否</param>
        /// <param name="i_destItem">貼り付け先のアイテム</param>
        /// <param name="io_checkoutFlg">ダイアログYESの場合のみチェックアウトを行うか否か</param>
        /// <returns>処理結果(DtResultLoopType)</returns>
        private DtResultLoopType outerPasteSingleFile(
            CDtCopyItemData i_copyItemData,
            int i_hierarchical,
            bool i_folderOverwriteConfirmDialogYesFlag,
            ref CIwLockManagerImpl i_lockManager,
            CDtResultData io_resultData,
            ref bool o_sourceItemDeletable,
            CDtItem i_destItem,
            ref bool io_checkoutFlg)
        {
            // isCopySuccess is set only by CopyFileToDestCabinet through ref. The finally block
            // reads it to choose between refreshing the view and clearing the all-succeeded flag,
            // so every early return or exception counts as a failed file.
            bool isCopySuccess = false;
            // Holds the source path as it was before any pdf conversion, so the finally block can
            // tell from its extension whether a converted temporary file exists.
            string iweTempFile = string.Empty;
            string cacheFileName = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "OuterPasteFileName = {0} ", i_copyItemData.FilePath);
                // When either cabinet is a library, the progress text shows the source display
                // name; otherwise it shows the destination file name, or the source file name
                // when there is no destination item.
                if (m_pasteSourceCabinet.IsThereforeLibrary || this.Cabinet.IsThereforeLibrary)
                {
                    this.Worker.ReportProgress(0, m_pasteSourceCabinet.GetDisplayItemName(i_copyItemData.FilePath));
                }
                else
                {
                    this.Worker.ReportProgress(0, Path.GetFileName(i_destItem != null ? i_destItem.Location : i_copyItemData.FilePath));
                }

                // A bare file item built from the clipboard path. It serves as the lock target and
                // as the key for fetching the full source item below.
                CDtFileItem pasteFileItem = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);

                //リネーム
                if (IsFileNameChange)
                {
                    // When renaming is on, a null destination means no new name was given. This is
                    // reported as Cancel and ends the loop.
                    if (i_destItem == null)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    //入力文字チェック
                    var checkResult = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(i_destItem.Location));
                    // A failed name check is copied into the result and stops the paste before any
                    // lock is taken.
                    if (DtResultType.Error.Equals(checkResult.Result))
                    {
                        io_resultData.SetResultData(checkResult);
                        return DtResultLoopType.Break;
                    }
                    //センドとFax送信定義ファイルは操作を禁止
                    var checkEquals = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(i_destItem.Location, i_destItem.FileType);
                    if (DtResultType.Error.Equals(checkEquals.Result))
                    {
                        io_resultData.SetResultData(checkEquals);
                        return DtResultLoopType.Break;
                    }
                }

                //アイテムにロックを設定
                io_resultData.SetResultData(lockItem(ref i_lockManager, i_copyItemData, pasteFileItem, i_destItem, ref io_checkoutFlg));
                // The lock result overwrites io_resultData, and anything other than Success stops
                // here. io_checkoutFlg goes by ref, so whatever lockItem sets there is visible to
                // the caller for later items.
                if (!DtResultType.Success.Equals(io_resultData.Result))
                {
                    return DtResultLoopType.Break;
                }

                if (IsActionFolder)
                {
                    //プレビューキャンセル
                    if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode))
                    {
                        // For a move from a folder, the preview of the source is cancelled on the
                        // UI side through the agent before the file is read.
                        LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(CancelPreview), i_copyItemData.FilePath);
                    }
                }

                // Fetches the full source item with its extension properties. Its ExtendProperties
                // feed the metadata step further down.
                CDtItem copyItem = m_pasteSourceCabinet.GetItem(m_pasteSourceCabinet.ExtensionProperties, null, pasteFileItem);


                // A direct-reference cabinet hands back a path to the file itself. Other cabinets
                // hand back a local cache copy, and an access denial there becomes an Error result
                // with a cabinet-specific message.
                if (m_pasteSourceCabinet.FileDirectReference)
                {
                    CDtDefines.Logger.LogComment(15,"IDtProtocolHandler:GetDirectReferencePath {0} at {1}", pasteFileItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName());
                    cacheFileName = m_pasteSourceCabinet.GetDirectReferencePath(pasteFileItem);
                }
                else
                {
                    try
                    {
                        cacheFileName = m_pasteSourceCabinet.GetFileCache(CDtFileItemWrapper.CreateInstance(copyItem as CDtFileItem, m_pasteSourceCabinet), true);
                    }
                    catch (CDtUnauthorizedAccessException ex)
                    {
                        //システムエラーメッセージ表示
                        CDtDefines.Logger.LogErrorException(ex);
                        io_resultData.Result = DtResultType.Error;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(m_pasteSourceCabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                        return DtResultLoopType.Break;
                    }
                }
                // Before any conversion, both variables name the same file.
                iweTempFile = cacheFileName;

                // 拡張子がiweの場合pdfに変換処理

                if (CDtBrowserCheckUtility.IsIwe(cacheFileName))
                {
                    // Converts the iwe file to pdf. On Error or Cancel, the conversion result
                    // becomes the command result. On success, DetailData holds the pdf path, which
                    // is the file uploaded from here on, while iweTempFile keeps the original
                    // path.
                    var result = CDtIwePdfManager.Instance.Convert(cacheFileName);
                    if (DtResultType.Error.Equals(result.Result) || DtResultType.Cancel.Equals(result.Result))
                    {
                        io_resultData.SetResultData(result);
                        return DtResultLoopType.Break;
                    }

                    iweTempFile = cacheFileName;
                    cacheFileName = result.DetailData as string;

                    //受付のみのファイルの場合の場合、変換したファイルはpdfファイルが生成されるので、
                    //保存先のファイルもpdfファイル名で保存する
                    if (!this.Cabinet.IsThereforeLibrary)
                    {
                        // Swaps the destination extension for .pdf by cutting at the last dot,
                        // e.g. "Box/report.iwe" becomes "Box/report.pdf".
                        int index = i_destItem.Location.LastIndexOf('.');
                        var pdfLocation = i_destItem.Location.Substring(0, index) + ".pdf";
                        i_destItem.Location = pdfLocation;
                    }
                }

                //貼り付け先キャビネットが資料庫の場合
                if (m_pasteSourceCabinet.IsThereforeLibrary)
                {
                    // When the source cabinet is a library, the destination is rebuilt by
                    // GetDestItem from the file name of the local copy at this hierarchy level.
                    // Only its Location is taken over.
                    string pasteFileName = Path.GetFileName(cacheFileName);
                    CDtItem tmpItem = GetDestItem(pasteFileName, i_hierarchical, DtItemType.FILE);
                    i_destItem.Location = tmpItem.Location;
                }

                //貼り付け用の拡張メタデータ情報取得
                IList<CDtItemProperty> destCabinetItemProperties = null;
                //1.コピー元、貼り付け先それぞれ同じ拡張子のとき
                //2.同一キャビネット内などメタ情報を引き継がない仕様のとき
                if (m_isSameFileExtensionProperties || CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType)
                {
                    // Source properties are carried over when the extension property sets match or
                    // the copy-type setting is on. Otherwise a library destination gets its
                    // default values, and any other destination keeps a null list.
                    destCabinetItemProperties = CDtCopyMoveCommon.GetUpdateExtensionProperties(this.Cabinet, copyItem.ExtendProperties, m_copyTargetFileExtensionProperties, m_nonCopyTargetDestCabinetFileExtensionProperties, CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                }
                else if (this.Cabinet.IsThereforeLibrary)
                {
                    destCabinetItemProperties = CDtCopyMoveCommon.GetUpdateDefaultValueExtensionProperties(this.Cabinet, null, null);
                }
                // Properties edited in the paste dialog are turned into a list for this cabinet
                // and merged with the list built above. A failure while building it stops the
                // paste.
                if (m_editPropertyList != null)
                {
                    //貼り付け時に修正したメタ情報リストを作成
                    CDtResultData resultData = CDtCabinetCommandUtility.CreateItemPropertyList(this.Cabinet, m_editPropertyList);
                    if (resultData.Result != DtResultType.Success)
                    {
                        io_resultData.SetResultData(resultData);
                        return DtResultLoopType.Break;
                    }
                    destCabinetItemProperties = CDtCopyMoveCommon.MergeItemPropertyList(resultData.DetailData as IList<CDtItemProperty>, destCabinetItemProperties);
                }

                // Does the copy. It may replace i_destItem through ref, sets isCopySuccess and
                // decides whether the source may be deleted. The final destination location is
                // recorded whatever loop result comes back.
                DtResultLoopType commandResultType = CopyFileToDestCabinet(i_copyItemData.FilePath, ref i_destItem, cacheFileName, copyItem, destCabinetItemProperties, i_folderOverwriteConfirmDialogYesFlag, io_resultData, ref isCopySuccess, ref o_sourceItemDeletable);
                m_outerMovedSourceItemsPathList.Add(i_destItem.Location);
                return commandResultType;
            }
            finally
            {


                // Runs on every exit, including the early returns and exceptions above.
                if (isCopySuccess)
                {

                    //下位階層数が０のとき、貼り付け先キャビネットに単一ファイルの情報取得し、アイテム一覧に追加
                    if (i_hierarchical == 0)
                    {
                        // Only files at hierarchy level 0 are added to the item list here. The
                        // view-update result replaces io_resultData only when the paste itself
                        // ended in Success, so an earlier error is not hidden.
                        CDtResultData resultData = UpdateViewItemInfoList(i_destItem, this.ThumbnailsRequest, i_copyItemData);
                        if (DtResultType.Success.Equals(io_resultData.Result))
                        {
                            io_resultData.SetResultData(resultData);
                        }
                    }

                    // After an iwe conversion, cacheFileName holds the generated pdf, and that
                    // temporary file is removed.
                    if (CDtBrowserCheckUtility.IsIwe(iweTempFile))
                    {
                        CDtIwePdfManager.DeleteTempFile(cacheFileName);
                    }
                }
                else
                {
                    //1ファイルでも失敗したら、移動できているのかの判断できないのでフラグを落す。
                    m_outerPasteAllFileFolderSucceed = false;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "OuterPasteFileName = {0} ", i_copyItemData.FilePath);
            }
        }

        /// <summary>
        /// 単一ファイルをキャビネット内で名前変更する処理
        /// </summary>
        /// <param name="i_copyItemData">コピー内容の各アイテムのデータ</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">フォルダ上書き確認ダイアログの「はい」ボタン押下状態</param>
        /// <param name="io_resultData">処理結果格納DTO</param>
        /// <param name="i_destItem">貼り付け先のアイテム</param>
        /// <returns>処理結果(DtResultLoopType)</returns>
        private DtResultLoopType renameSingleFileToCabinet(
            CDtCopyItemData i_copyItemData,
            bool i_folderOverwriteConfirmDialogYesFlag,
            CDtResultData io_resultData,
            CDtItem i_destItem)
        {
            // The outer try exists only so the end-of-function log entry is written on every exit.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "RenameFileName = {0} ", i_copyItemData.FilePath);

                this.Worker.ReportProgress(0, Path.GetFileName(i_destItem != null ? i_destItem.Location : i_copyItemData.FilePath));

                // updateSourceFolderItem is a bare item from the clipboard path. pasteFileItem is
                // the full item from this cabinet, with thumbnails, and is the item that gets
                // renamed.
                CDtItem updateSourceFolderItem = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);
                CDtItem pasteFileItem = Cabinet.GetItem(Cabinet.ExtensionProperties, ThumbnailsRequest, updateSourceFolderItem);

                // The same new-name checks as in the outer paste; a null destination counts as
                // Cancel.
                if (IsFileNameChange)
                {
                    if (i_destItem == null)
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }

                    //入力文字チェック
                    var checkResult = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(Path.GetFileName(i_destItem.Location));
                    if (DtResultType.Error.Equals(checkResult.Result))
                    {
                        io_resultData.SetResultData(checkResult);
                        return DtResultLoopType.Break;
                    }
                    //センドとFax送信定義ファイルは操作を禁止
                    var checkEquals = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(i_destItem.Location, i_destItem.FileType);
                    if (DtResultType.Error.Equals(checkEquals.Result))
                    {
                        io_resultData.SetResultData(checkEquals);
                        return DtResultLoopType.Break;
                    }
                }

                //同名チェック
                if (i_copyItemData.FilePath.Equals(i_destItem.Location))
                {
                    // A destination equal to the source path means the name did not change. This
                    // is reported as an Information-type error with a fixed message, and the loop
                    // stops.
                    io_resultData.Result = DtResultType.Error;
                    io_resultData.ErrorType = DtResultErrorType.Information;
                    var errCode = CDtBrowserErrorCodeManager.Instance.GetProperty("061");
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0383", errCode);
                    return DtResultLoopType.Break;
                }

                //貼り付け元キャビネットがチェックイン管理の場合 かつ チェックインされていないなら、チェックインを行う
                bool doCheckin = false;
                // A checkout is needed only when the source cabinet is not direct-reference,
                // manages check-in and the item is a file. A file already checked out by anyone,
                // the current user included, is left alone, and doCheckin stays false.
                if (m_pasteSourceCabinet != null && !m_pasteSourceCabinet.FileDirectReference && m_pasteSourceCabinet.CheckinManagement)
                {
                    if (DtFileType.File.Equals(i_copyItemData.FileType))
                    {
                        var pasteSourceFileItem = m_pasteSourceCabinet.GetItem(null, null, updateSourceFolderItem) as CDtFileItem;
                        //自分のファイルorチェックアウトされていないなら
                        if (string.IsNullOrEmpty(pasteSourceFileItem.CheckoutUser) && !pasteSourceFileItem.IsMyCheckoutFile)
                        {
                            CDtUserSettings.LoadSystemSettingSettingFile();
                            // The settings are reloaded, and the confirm dialog is shown only when
                            // IsCheckOutDialog is false. Answering No stops the loop without
                            // setting any result.
                            if (CDtUserSettings.SystemSettingXmlDocument.IsCheckOutDialog.Equals(false))
                            {
                                if (CDtCabinetUtility.ShowCabinetFileCheckOutConfirmMessageFromBackground(LogicViewModel.Agent).Equals(DtBrowserDialogResult.No))
                                {
                                    return DtResultLoopType.Break;
                                }
                            }
                            // A failed checkout stops here. On success, doCheckin records that
                            // this command made the checkout, so a failed rename below undoes it.
                            // The item is then fetched again and the views are refreshed with the
                            // checked-out state.
                            io_resultData.SetResultData(DoCheckOutSource(pasteSourceFileItem));
                            if (!DtResultType.Success.Equals(io_resultData.Result))
                            {
                                return DtResultLoopType.Break;
                            }
                            doCheckin = true;
                            //チェックアウト後の情報で再取得
                            pasteFileItem = m_pasteSourceCabinet.GetItem(m_pasteSourceCabinet.ExtensionProperties, ThumbnailsRequest, pasteSourceFileItem);
                            //チェックアウトされた情報でビュー情報更新
                            UpdateCheckoutViewItemInfoList(pasteSourceFileItem, pasteFileItem);
                            //箱の情報を作り直す
                            LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();
                        }
                    }
                }

                //プレビューキャンセル
                LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(CancelPreview), i_copyItemData.FilePath);

                // Starts as Break, so an exception thrown by renameSingleFile is treated as a
                // failure in the finally below, which undoes this command's checkout, before the
                // exception propagates.
                DtResultLoopType commandResultType = DtResultLoopType.Break;
                bool isOverride = false;
                try
                {
                    commandResultType = renameSingleFile(i_copyItemData, pasteFileItem, i_folderOverwriteConfirmDialogYesFlag, ref i_destItem, io_resultData, ref isOverride);
                }
                finally
                {
                    // On Proceed, a check-in is done whenever the source cabinet manages check-in,
                    // whether or not this command checked the file out. On Skip or Break, only a
                    // checkout made here is undone.
                    if (DtResultLoopType.Proceed.Equals(commandResultType))
                    {
                        //リネーム成功している場合は、チェックインを行う
                        if (m_pasteSourceCabinet.CheckinManagement)
                        {
                            //チェックインを行う
                            DoCheckIn(i_destItem, i_copyItemData.FilePath, io_resultData);
                        }

                        // isOverride is set by renameSingleFile when the source was moved over an
                        // existing item. The view is refreshed for the destination; on success,
                        // the cache for the old source path is dropped, the source is removed from
                        // the moved-item collections under the clipboard root, and its location is
                        // listed as moved.
                        if (isOverride)
                        {
                            //上書きの場合
                            CDtResultData resultData = UpdateRenameOverrideViewItemInfoList(i_destItem, this.ThumbnailsRequest, i_copyItemData);
                            io_resultData.SetResultData(resultData);
                            if (DtResultType.Success.Equals(io_resultData.Result))
                            {
                                //上書きされたファイルのキャッシュを削除
                                CDtFileItem resultFileItem = CDtCommonDataUtility.CreateFileItem(i_copyItemData.FilePath);
                                var wrapperFile = CDtFileItemWrapper.CreateInstance(resultFileItem, Cabinet);
                                ((CDtAbstractRootItemInfo)Cabinet).RemoveFileCache(wrapperFile);

                                CDtTreeItemViewModel treeItem = SearchRootDirectoryItem(ClipboardData.RootNodePath);
                                this.RemoveMoveItemSourceViewItemInfoList(resultFileItem, treeItem, ref m_movedSourceItemList, ref m_moveItemSourceDirectoryItemCollection);
                                m_movedSourceItemsPathList.Add(pasteFileItem.Location);
                            }

                        }
                        else
                        {
                            //上書きでない場合
                            CDtResultData detail = UpdateRenameViewItemInfoList(pasteFileItem, i_destItem);
                            // For a plain rename, both the new and the old locations go into
                            // m_renameItemsPathList, but only when the view update succeeded.
                            io_resultData.SetResultData(detail);
                            if (DtResultType.Success.Equals(io_resultData.Result))
                            {
                                m_renameItemsPathList.Add(i_destItem.Location);
                                m_renameItemsPathList.Add(updateSourceFolderItem.Location);
                            }
                        }
                    }
                    else
                    {
                        //貼り付け失敗時はチェックアウトを戻す
                        if (doCheckin)
                        {
                            ((CDtAbstractRootItemInfo)m_pasteSourceCabinet).UndoCheckOut(pasteFileItem);
                        }

                        // A skipped item is added to PasteCopiedItemList.
                        if (DtResultLoopType.Skip.Equals(commandResultType))
                        {
                            this.PasteCopiedItemList.Add(pasteFileItem);
                        }
                    }

                }

                return commandResultType;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "renameFileName = {0} ", i_copyItemData.FilePath);
            }
        }

        /// <summary>
        /// ファイルのメタ情報作成
        /// </summary>
        /// <param name="i_destItem">ファイルのデスティネーションキー</param>
        /// <returns>メタ情報</returns>
        private IList<CDtItemProperty> createNamePropertyList(CDtItem i_destItem)
        {
            // Single throws unless the cabinet has exactly one basic property with this item name.
            // The clone is made without its value, and the name is set without the extension, e.g.
            // "Box/report.txt" gives "report".
            var customProperty = Cabinet.BasicProperties.Single(x => x.Item == "Selnevel.elroVo.Name").CloneExceptValue();
            customProperty.Value = Path.GetFileNameWithoutExtension(i_destItem.Location);
            // GetFileNameWithoutExtension treats a trailing dot as an empty extension, so "Box/a."
            // gives "a"; the dot is added back to keep the name "a.".
            if (i_destItem.Location.EndsWith(".", StringComparison.OrdinalIgnoreCase))
            {
                customProperty.Value = customProperty.Value + ".";
            }
            return new List<CDtItemProperty>() { customProperty };
        }

        /// <summary>
        /// 単一ファイルをキャビネット内でリネーム
        /// </summary>
        /// <param name="i_copyItemData">貼り付けアイテムデータ</param>
        /// <param name="i_updateSourceItem">リネーム対象アイテム</param>
        /// <param name="i_folderOverwriteConfirmDialogYesFlag">フォルダ上書き確認ダイアログの「はい」ボタン押下状態</param>
        /// <param name="io_destItem">貼りつけ先のアイテム</param>
        /// <param name="io_resultData">処理結果格納用DTO</param>
        /// <param name="io_isOverride">上書きフラグ</param>
        /// <returns>処理結果(DtResultType)</returns>
        private DtResultLoopType renameSingleFile(CDtCopyItemData i_copyItemData, CDtItem i_updateSourceItem, bool i_folderOverwriteConfirmDialogYesFlag, ref CDtItem io_destItem, CDtResultData io_resultData, ref bool io_isOverride)
        {
            // The rename is an update of the name property on the source item. The extension is
            // not part of the value.
            IList<CDtItemProperty> nameItemProperties = createNamePropertyList(io_destItem);

            // A CDtDuplicatedException means the new name is taken. Without it, the rename has
            // already succeeded and Proceed is returned.
            try
            {
                ((CDtAbstractRootItemInfo)m_pasteSourceCabinet).UpdateItemProperties(i_updateSourceItem, nameItemProperties, LogicViewModel);
            }
            catch (CDtDuplicatedException)
            {
                CDtDefines.Logger.LogComment(15,"CDtDuplicatedException at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                // A same-name item of another file type is skipped with Skip. Overwriting is
                // offered only between items of the same type.
                if (!IsSameFileType(io_destItem, ProgressDialog))
                {
                    return DtResultLoopType.Skip;
                }
                // Asks whether to overwrite. A result other than Proceed is returned unchanged to
                // the caller.
                DtResultLoopType commandResultType = FileOverwriteConfirm(i_updateSourceItem, io_destItem, true, i_folderOverwriteConfirmDialogYesFlag, m_pasteSourceCabinet);
                if (!commandResultType.Equals(DtResultLoopType.Proceed))
                {
                    // Only Break is turned into a cancel result. Skip is passed back with the
                    // result data unchanged.
                    if (DtResultLoopType.Break.Equals(commandResultType))
                    {
                        io_resultData.Result = DtResultType.Cancel;
                    }
                    return commandResultType;
                }

                // When keeping both files was chosen, the source gets a numbered free name, and
                // io_destItem is replaced with that name. Otherwise the preview of the existing
                // item is cancelled, the source is moved over it with its extension properties,
                // and io_isOverride tells the caller the overwrite path was taken.
                if (IsCheckedFileOverwriteDialog)
                {
                    io_destItem = renameNoOverwrite(i_updateSourceItem);
                }
                else
                {
                    LogicViewModel.Agent.Invoke(new CancelPreviewIsSameItemDelegate(CancelPreview), io_destItem.Location);
                    IList<CDtItemProperty> fileProperties = CDtCabinetCommandUtility.GetExtendProperties(LogicViewModel, m_pasteSourceCabinet, i_copyItemData);
                    ((CDtAbstractRootItemInfo)m_pasteSourceCabinet).InnerMove(i_updateSourceItem, io_destItem, true, LogicViewModel, fileProperties);
                    io_isOverride = true;
                }
            }
            CDtDefines.Logger.LogComment(15,"RenameFile:{0} -> {1} at {2}", i_updateSourceItem.Location, io_destItem.Location, this.GetType().Name + "." + CIwLogger.GetMethodName());
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// 名前変更(上書き無し)
        /// </summary>
        /// <param name="i_updateSourceItem">名前変更対象</param>
        /// <returns>名前変更先のフルキー</returns>
        private CDtItem renameNoOverwrite(CDtItem i_updateSourceItem)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // A null argument goes through ValidateArgument, whose return value replaces it.
                if (i_updateSourceItem == null)
                {
                    i_updateSourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_updateSourceItem, "i_updateSourceItem");
                }

                // 2以上の数字で処理を継続していく。
                uint generationNumber = 2;
                // Ends the retry loop once a name update goes through.
                bool isRenaming = false;
                // The first candidate uses generation number 2 and is built from the paste folder,
                // the source item and the name from getCustomizeFileName.
                CDtItem renameDestItem = CDtCopyMoveCommon.GetCopyNameDestItem(
                    PasteFolderItem,
                    i_updateSourceItem,
                    generationNumber,
                    string.Empty,
                    getCustomizeFileName(i_updateSourceItem.Location));

                // 追加した文字列の部分だけいじって処理が終る可能性が高いので
                // リネーム前に拡張子だけ先に移動するのはやめた。
                do
                {
                    try
                    {
                        try
                        {
                            // Looks up the candidate location. If nothing is found, the name is
                            // free. If something is found, the name counts as taken in a
                            // direct-reference or check-in-managed cabinet regardless of type, and
                            // otherwise only when the found item has the same file type.
                            CDtItem checkitem = CDtCommonDataUtility.CreateItem(renameDestItem.Location);
                            var checknameitem = Cabinet.GetItem(null, null, checkitem);
                            //ディレクトリ直接参照モード、チェックイン管理、または同じ種類のアイテムが同名で存在するとき
                            if (Cabinet.FileDirectReference || Cabinet.CheckinManagement || checknameitem.FileType.Equals(renameDestItem.FileType))
                            {
                                //同じアイテムがある場合例外をスローする。
                                throw CDtDuplicatedException.NewInstance("The item exists.", renameDestItem.Location, null);
                            }
                        }
                        catch (CDtItemNotFoundException )
                        {
                            //item取得処理に異常終了した場合ここに制御は来る
                        }

                        // The rename itself can still throw a duplicate error. Both the probe and
                        // the rename failing lead to the catch below.
                        var customProperty = createNamePropertyList(renameDestItem);

                        //リネーム
                        ((CDtAbstractRootItemInfo)Cabinet).UpdateItemProperties(i_updateSourceItem, customProperty, LogicViewModel);

                        isRenaming = true;
                    }
                    catch (CDtDuplicatedException)
                    {
                        // 連番文字列を変えてリネーム再チャレンジ。
                        generationNumber++;
                        // Each clash raises the number by one (2, 3, 4, …) and rebuilds the
                        // candidate, retrying until an update succeeds.
                        renameDestItem = CDtCopyMoveCommon.GetCopyNameDestItem(
                            PasteFolderItem,
                            i_updateSourceItem,
                            generationNumber,
                            string.Empty,
                            getCustomizeFileName(i_updateSourceItem.Location));
                    }
                }
                while (!isRenaming);

                // Returns the candidate that was actually applied; the caller adopts it as the new
                // destination.
                return renameDestItem;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ファイルチェックイン確認ダイアログ表示
        /// </summary>
        /// <param name="i_fileItem">チェックイン確認ダイアログに表示するファイル情報</param>
        /// <returns>チェックイン確認ダイアログ表示結果</returns>
        private DtResultLoopType confirmFileCheckIn(CDtItem i_fileItem)
        {
            // Returns Proceed, Skip or Break for one file. m_checkInDialogAllYesFlag and
            // m_fileCommentAllFlag persist across files, so an "all" answer suppresses later
            // dialogs, and m_checkInComment keeps the comment entered.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // No confirmation is asked for renames, after an all-yes answer, or when
                // IsCheckInDialog is true.
                if (!m_checkInDialogAllYesFlag && !IsRename)
                {
                    //システム設定ファイル読込
                    CDtUserSettings.LoadSystemSettingSettingFile();
                    //システム設定ファイルにて確認ダイアログを表示しない設定がなされている場合は表示しない。
                    if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog.Equals(false))
                    {
                        CheckInConfirmDialogDelegate checkInDelegate = new CheckInConfirmDialogDelegate(CDtCabinetCommandUtility.CheckInConfirmDialog);
                        // The dialog runs through the agent with an owner window.
                        object tempResult = LogicViewModel.Agent.Invoke(checkInDelegate, i_fileItem, IsFilePlural, getConfirmOwnerWindow(), false);
                        // YES and OK_ALL proceed, and OK_ALL also suppresses the dialog for the
                        // remaining files. NO skips only this file with Skip; any other answer
                        // stops the whole loop with Break.
                        if (tempResult.Equals(DtBrowserDialogResult.Yes) || tempResult.Equals(DtBrowserDialogResult.AllYes))
                        {
                            if (tempResult.Equals(DtBrowserDialogResult.AllYes))
                            {
                                m_checkInDialogAllYesFlag = true;
                            }
                        }
                        else
                        {
                            if (tempResult.Equals(DtBrowserDialogResult.No))
                            {
                                return DtResultLoopType.Skip;
                            }

                            return DtResultLoopType.Break;
                        }
                    }
                }

                CDtUserSettings.LoadSystemSettingSettingFile();
                // The comment dialog appears when the cabinet allows it and no apply-to-all answer
                // has been given. resultParam[0] is the answer and resultParam[1] the comment
                // text.
                if (Cabinet.CanShowCheckinCommentDialog && !m_fileCommentAllFlag)
                {
                    CheckInDialogDelegate checkInDialogDelegate = new CheckInDialogDelegate(CDtCabinetCommandUtility.CheckInDialog);
                    bool isFileName = CDtLogicViewModelUtility.IsVisbleFileName(Cabinet);
                    List<object> resultParam = LogicViewModel.Agent.Invoke(checkInDialogDelegate, i_fileItem, IsFilePlural, getConfirmOwnerWindow(), Cabinet.CheckinCommentManagement, isFileName, Cabinet.RestrictData) as List<object>;
                    object result = resultParam[0];
                    // Cancel stops the loop. AllApply stores the comment and suppresses later
                    // comment dialogs. OK stores the comment for this file. Any other answer keeps
                    // the previous comment and proceeds.
                    if (result.Equals(DtBrowserDialogResult.Cancel))
                    {
                        //ここで処理終了
                        return DtResultLoopType.Break;
                    }
                    else if (result.Equals(DtBrowserDialogResult.AllApply))
                    {
                        m_fileCommentAllFlag = true;
                        m_checkInComment = resultParam[1] as string;
                    }
                    else if (result.Equals(DtBrowserDialogResult.OK))
                    {
                        m_checkInComment = resultParam[1] as string;
                    }
                }
                return DtResultLoopType.Proceed;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion 単一ファイル貼り付け
    }
}
