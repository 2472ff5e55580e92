/*
 * Pastes one clipboard file into the destination cabinet and then checks it in or out, keeping
 * per-paste state in fields shared across items. CopyFileToDestCabinet holds a mutex keyed on the
 * source location while it stores the file, either through importCategory for a library cabinet or
 * through Upload. It then maps duplicate, lock, argument and disk-full errors to a loop result and
 * result data, calls DoCheckIn when the cabinet manages check-in, and decides whether a moved
 * source may be deleted. The check-in comment, the "all yes" comment choice and the
 * property-warning flag carry from one item to the next. checkMultipleFileFolders walks the pasted
 * items recursively to count files and folders, and canCopyExtensionProperties stores the
 * property-match flags that importCategory later reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// アプリ内外貼り付けコマンドです。
    /// </summary>
    public partial class CDtFileOuterPasteCommand : CDtFileCopyPasteCommandBase, IDtBrowserBackgroundWorker
    {
        #region メソッド
        /// <summary>
        /// 同一クリップボードデータにより、対象にファイルを追加します。
        /// 第二引数の対象アイテムは新規に作成する場合があり、処理後に除した新アイテムが返却される事があります。
		/// 第四引数の更新対象アイテムは貼り付け元キャビネットのアイテムで、プロパティ変更や移動時に除されるアイテムと認識されます。
        /// </summary>
        /// <param name="i_copyItemDataFilePath">アップロードするファイルのパス(アップロードPath)</param>
        /// <param name="io_destItem">アイテム(Desination)</param>
        /// <param name="i_downLoadFileFullPath">ダウンロードしたファイルのフルパス</param>
        /// <param name="i_updatedSourceItem">更新対象のアイテム</param>
        /// <param name="i_updateFileItemProperties">属性設定する拡張プロパティ</param>
        /// <param name="i_isFolderOverwriteConfirm">フォルダ上書き判定を行うかどうか※重複ダイアログ経由の場合は行わない</param>
        /// <param name="io_resultData">返却値</param>
        /// <param name="o_uploadCompleted">アップロード処理が完了したかどうか</param>
        /// <param name="o_sourceItemDeletable">貼り付け元を削除できるかどうか</param>
        /// <returns>DtResultLoopType</returns>
        protected DtResultLoopType CopyFileToDestCabinet(
            string i_copyItemDataFilePath,
            ref CDtItem io_destItem,
            string i_downLoadFileFullPath,
            CDtItem i_updatedSourceItem,
            IList<CDtItemProperty> i_updateFileItemProperties,
            bool i_isFolderOverwriteConfirm,
            CDtResultData io_resultData,
            ref bool o_uploadCompleted,
            ref bool o_sourceItemDeletable)
        {
            // The outer try only rethrows, so any exception the inner catches do not handle leaves
            // with its stack trace intact. That includes errors from DoCheckIn and from the
            // preview cache copy.
            try
            {
                // ValidateArgument is reached only when the argument is null, so its handling of a
                // null value decides what happens to a missing source item.
                if (i_updatedSourceItem == null)
                {
                    i_updatedSourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_updatedSourceItem, "i_updatedSourceItem");
                }
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                // True means the item is treated as already checked out, so the check-in step
                // below is skipped. In Move mode it also decides whether the source may be
                // deleted. uploadDuplicated can change it by ref.
                bool checkoutCondition = false;
                // Created outside the inner try so that the finally block disposes it even when
                // InitializeMutex or WaitOne throws.
                CDtMutexWrapper destMutex = new CDtMutexWrapper();
                try
                {
                    // By default the lock key is the source item's location, so pastes of the same
                    // source wait for each other while storing.
                    string mutexTargetPath = i_updatedSourceItem.Location;
                    // コピー元がライブラリならカテゴリフォルダへのパスをミューテクスとする（ただしキャビネットからのコピー時のみ）  
                    if (m_pasteSourceCabinet != null && m_pasteSourceCabinet.IsThereforeLibrary)
                    {                        
                        // カテゴリフォルダへのパスを取得
                        mutexTargetPath = CDtCategoryFileCacheUtility.GetFolderPath(m_pasteSourceCabinet, i_updatedSourceItem);
                    }
                    // ミューテクスハンドラの生成
                    destMutex.InitializeMutex(mutexTargetPath);
                    // ミューテックスを獲得する。
                    destMutex.WaitOne();

                    // 貼り付け先がライブラリならばインポート
                    if ( base.Cabinet.IsThereforeLibrary )
                    {
                        // Annotation extraction is on and no annotation text is given. Because the
                        // cabinet is a library here, importCategory goes on to the category
                        // importer's Upload or ExtensionCopy instead of returning null early.
                        CDtItem destItem = this.importCategory(DtCategoryImporterMode.OuterMoveCopy, i_downLoadFileFullPath, io_destItem, i_updateFileItemProperties, true, null);
                        // チェックアウト(ImportNewでチェックアウトしている場合はtrue)
                        if ( destItem == null )
                        {
                            // A null import result means nothing was stored. The item ends with
                            // Break, and o_uploadCompleted and o_sourceItemDeletable stay
                            // unset.
                            return DtResultLoopType.Break;
                        }
                        else
                        {
                            // The importer leaves the stored item in a state that needs no
                            // separate check-in. The returned item replaces the caller's
                            // destination item through the ref parameter.
                            checkoutCondition = true;
                            io_destItem = destItem;
                        }
                    }
                    else
                    {
                        // アップロード
                        base.Cabinet.Upload(
                                    i_downLoadFileFullPath,
                                    io_destItem,
                                    false,
                                    false,
                                    i_updateFileItemProperties,
                                    true,
                                    base.LogicViewModel,
                                    false,
                                    null);

                        // チェックアウトしないキャビネットの場合
                        if (!base.Cabinet.RequireCheckout)
                        {
                            // The item is read again after upload to learn its checkout state. If
                            // it is not checked out by the current user, no check-in is needed.
                            // Cabinets that require checkout skip this block, so checkoutCondition
                            // stays false and check-in follows when the cabinet manages it.
                            if (!(base.Cabinet.GetItem(null, null, io_destItem) as CDtFileItem).IsMyCheckoutFile)
                            {
                                checkoutCondition = true;
                            }
                            else
                            {
                                // チェックアウト済の場合、checkoutCondition以外に拡張プロパティの例外チェックフラグを
                                // チェックアウトするかの条件として使用する
                                if (m_displayPropertyException)
                                {
                                    // m_displayPropertyException is set by DoCheckIn after the
                                    // first property error. From then on, files still in the
                                    // user's checkout are not checked in again for the rest of the
                                    // paste.
                                    checkoutCondition = true;
                                }
                            }
                        }
                    }
                }
                catch (CDtAccessDeniedException accessDeniedException)
                {
                    // The access-denied exception is logged and Result is set to Warning before
                    // the locked and non-locked cases are told apart.
                    CDtDefines.Logger.LogErrorException(accessDeniedException);
                    io_resultData.Result = DtResultType.Warning;
                    // A locked item is marked Error. Any other access denial is only a Warning,
                    // with ErrorType left unchanged. Both return Break.
                    if (accessDeniedException is CDtItemLockedException)
                    {
                        io_resultData.ErrorType = DtResultErrorType.Error;
                        // The message id comes from the cabinet helper for the destination
                        // cabinet, and the error code text is looked up from the exception's
                        // return code.
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(accessDeniedException, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(base.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(accessDeniedException._ReturnCode));
                        return DtResultLoopType.Break;
                    }
                    else
                    {
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(accessDeniedException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(accessDeniedException._ReturnCode));
                        return DtResultLoopType.Break;
                    }
                }
                catch (CDtArgumentException aex)
                {
                    // An argument error from storing is reported as an Error-level warning with
                    // message MG_FLV_0055, and processing of this item stops.
                    CDtDefines.Logger.LogErrorException(aex);
                    io_resultData.Result = DtResultType.Warning;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(aex, "MG_FLV_0055", CDtBrowserErrorCodeManager.Instance.GetProperty(aex._ReturnCode));
                    return DtResultLoopType.Break;
                }
                catch (CDtDuplicatedAndRenamedException daex)
                {
                    // 重複時の自動変更の際、リネームされているのでここで上書きをしない
                    CDtDefines.Logger.LogErrorException(daex);
                    // The renamed item replaces the destination item, and execution continues past
                    // the finally block as a success. checkoutCondition is still false, so the
                    // renamed file can still be checked in below.
                    io_destItem = CDtCommonDataUtility.CreateItem(daex.RenamedItemLocation, DtItemType.FILE);
                }
                catch (CDtDuplicatedException dex)
                {
                    CDtDefines.Logger.LogErrorException(dex);

                    // A duplicate of a different file type is not resolved. The method returns
                    // Skip without setting a result or either out flag.
                    if (!IsSameFileType(io_destItem, ProgressDialog))
                    {
                        return DtResultLoopType.Skip;
                    }

                    // uploadDuplicated gets io_destItem and checkoutCondition by ref and may
                    // replace both. Any result other than Proceed ends this item with that result.
                    DtResultLoopType uploadDuplicatedLoopType = uploadDuplicated(ref io_destItem, i_updatedSourceItem, i_downLoadFileFullPath, i_updateFileItemProperties,
                                                                                    i_isFolderOverwriteConfirm, io_resultData, ref checkoutCondition);
                    if (DtResultLoopType.Proceed != uploadDuplicatedLoopType)
                    {
                        return uploadDuplicatedLoopType;
                    }
                }
                catch (CDtDiskFullException dtex)
                {
                    // A full disk stops this item with an Error-level warning and message
                    // MG_FLV_0166.
                    CDtDefines.Logger.LogErrorException(dtex);
                    io_resultData.Result = DtResultType.Warning;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dtex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(dtex._ReturnCode));
                    return DtResultLoopType.Break;
                }
                finally
                {
                    // The mutex is released here on every path, including returns from the catch
                    // blocks. The check-in and logging that follow run without it.
                    destMutex.Dispose();
                }

                // This is reached only after the upload or import succeeded, or after a duplicate
                // was renamed or resolved with Proceed.
                o_uploadCompleted = true;

                // Starts as Proceed so the method returns Proceed when no check-in is attempted.
                DtResultLoopType checkInLoopType = DtResultLoopType.Proceed;

                // チェックイン実行
                // 既にチェックイン済みもしくは自動変更された場合はチェックインは行わない
                if (base.Cabinet.CheckinManagement && !checkoutCondition)
                {
                    // DoCheckIn may ask the user to confirm and may return Skip or Break. Those
                    // results flow out through checkInLoopType after the cache step below.
                    checkInLoopType = DoCheckIn(io_destItem, i_copyItemDataFilePath, io_resultData);

                    // チェックイン処理が正常ならチェックアウト状態と認識する
                    // 拡張プロパティエラーが発生する場合とファイルコピーのみで処理終了した場合もチェックアウト状態とする
                    if (DtResultLoopType.Proceed.Equals(checkInLoopType))
                    {
                        // This also applies when DoCheckIn returns Proceed after a path that
                        // skipped the actual check-in call.
                        checkoutCondition = true;
                    }
                }
                else
                {
                    // Cabinets without check-in management, and items already treated as checked
                    // out, both count as checked out here.
                    checkoutCondition = true;
                }
                // The preview cache is copied only when exactly one file was pasted. This happens
                // before the check-in result is tested, so it runs even when check-in did not
                // return Proceed.
                if (m_outerPasteItems != null && m_outerPasteItems.Count == 1 &&
                    DtFileType.File.Equals(m_outerPasteItems[0].FileType) &&
                    base.Cabinet.IsPreviewWithCache(i_downLoadFileFullPath))
                {
                    // The stored item is read back from the destination cabinet so the cache
                    // management file is copied onto the item as it now exists there.
                    CDtItem item = base.Cabinet.GetItem(null, null, io_destItem);
                    base.Cabinet.CopyUpdateCacheMngFile(i_downLoadFileFullPath, item);
                }
                // Skip and Break from check-in return without logging and without touching
                // o_sourceItemDeletable.
                if (DtResultLoopType.Proceed.Equals(checkInLoopType))
                {
                    string operationName = "Copy";
                    // The clipboard mode picks the logged operation name. Only Move can mark the
                    // source as deletable.
                    if (DragDropEffects.Move.Equals(ClipboardData.ClipboardMode))
                    {
                        operationName = "Move";
                        // Every path that reaches here with Proceed has already set
                        // checkoutCondition to true, in the block above.
                        if (checkoutCondition)
                        {
                            o_sourceItemDeletable = true;
                        }
                    }
                    if (io_destItem == null)
                    {
                        // As at the start of the method, ValidateArgument runs only for a null
                        // destination item.
                        io_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(io_destItem, "io_destItem");
                    }
                    string destinationPath = io_destItem.Location;
                    // Logs a line such as "FileOuterPaste:Move <upload path> -> <destination
                    // location> at CDtFileOuterPasteCommand.CopyFileToDestCabinet", where the name
                    // comes from the runtime type.
                    CDtDefines.Logger.LogComment(15u,
                        "FileOuterPaste:{0} {1} -> {2} at {3}",
                        operationName,
                        i_copyItemDataFilePath,
                        destinationPath,
                        this.GetType().Name + "." + CIwLogger.GetMethodName("CopyFileToDestCabinet"));
                }
                // Returns the check-in result, which is Proceed when no check-in was attempted.
                return checkInLoopType;
            }
            catch 
            {
                // A bare throw rethrows the current exception without resetting its stack trace.
                throw;
            }
        }
        /// <summary>
        /// ディレクトリアイテムを検索する。
        /// </summary>
        /// <param name="i_rootAddress">アドレス</param>
        /// <returns>ルートLocationが指定するキャビネットのViewModel</returns>
        protected CDtTreeItemViewModel SearchRootDirectoryItem(string i_rootAddress)
        {
            try 
            {
                // Start and end logging use the runtime type name, so subclasses log under their
                // own name.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SearchRootDirectoryItem"));
                CDtTreeItemViewModel rootDirectoryItem = null;
                // A null or empty address skips the lookup, leaving rootDirectoryItem null so the
                // exception below is thrown.
                if (!string.IsNullOrEmpty(i_rootAddress))
                {
                    rootDirectoryItem = base.LogicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(i_rootAddress);
                }

                // An empty address and an address with no matching root node both end in
                // CDtViewItemNotFoundException. The caller never receives null.
                if (rootDirectoryItem == null)
                {
                    // アイテムが見つからない場合は例外
                    throw new CDtViewItemNotFoundException("アイテムが存在しません。",
                                    CDtBrowserModuleIDManager.Instance.GetProperty(this.GetType().Namespace),
                                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("013", 2));
                }
                return rootDirectoryItem;
            }
            finally
            {
                // The end log runs in finally, so it is written even when the not-found exception
                // is thrown.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SearchRootDirectoryItem"));
            }
        }

        /// <summary>
        /// ファイルをチェックアウトします。
        /// 既に実行できない場合は異常があっても成功扱いとしています。
        /// </summary>
        /// <param name="i_destItem">チェックアウト対象アイテム</param>
        /// <returns>チェックアウト結果</returns>
        protected CDtResultData DoCheckOut(CDtItem i_destItem)
        {
            // When CheckOut succeeds, this result data is returned exactly as constructed.
            // Exceptions other than the two caught below reach the caller.
            CDtResultData resultData = new CDtResultData();
            try
            {
                // チェックアウト
                base.Cabinet.CheckOut(i_destItem);
            }
            catch (CDtDMSArgumentException dex)
            {
                CDtDefines.Logger.LogErrorException(dex);
                // After a DMS argument error, the item is read again with the cabinet's extension
                // properties to see whether it is already checked out.
                CDtFileItem fileItem = base.Cabinet.GetItem(base.Cabinet.ExtensionProperties, null, i_destItem) as CDtFileItem;
                // If the current user already holds the checkout, the error is logged only and the
                // default result counts as success.
                if (!fileItem.IsMyCheckoutFile)
                {
                    // Otherwise a warning is returned with message MG_FLV_0018, formatted with the
                    // item's display name in the destination cabinet.
                    resultData.Result = DtResultType.Warning;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            dex,
                            "MG_FLV_0018",
                            base.Cabinet.GetDisplayItemName(fileItem.Location),
                            CDtBrowserErrorCodeManager.Instance.GetProperty(dex._ReturnCode));
                }
            }
            catch (CDtItemLockedException iex)
            {
                // A locked item always yields an Error-level warning, whatever its checkout state.
                CDtDefines.Logger.LogErrorException(iex);
                resultData.Result = DtResultType.Warning;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(iex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(base.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(iex._ReturnCode));
            }
            return resultData;
        }

        /// <summary>
        /// ファイルをチェックアウトします。
        /// </summary>
        /// <param name="i_targetItem">チェックアウト対象アイテム</param>
        /// <returns>チェックアウト結果</returns>
        protected CDtResultData DoCheckOutSource(CDtItem i_targetItem)
        {
            // Works like DoCheckOut but against the paste source cabinet. Its argument-error
            // message, MG_FLV_0020, carries no item name.
            CDtResultData resultData = new CDtResultData();
            try
            {
                // チェックアウト
                m_pasteSourceCabinet.CheckOut(i_targetItem);
            }
            catch (CDtDMSArgumentException dex)
            {
                CDtDefines.Logger.LogErrorException(dex);
                CDtFileItem fileItem = m_pasteSourceCabinet.GetItem(m_pasteSourceCabinet.ExtensionProperties,
                                                              null, i_targetItem) as CDtFileItem;
                // As in DoCheckOut, the argument error is ignored when the source item is already
                // in the current user's checkout.
                if (!fileItem.IsMyCheckoutFile)
                {
                    resultData.Result = DtResultType.Warning;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dex, "MG_FLV_0020",
                          CDtBrowserErrorCodeManager.Instance.GetProperty(dex._ReturnCode));
                }
            }
            catch (CDtItemLockedException iex)
            {
                // A lock on the source item is reported with the message id chosen for the source
                // cabinet.
                CDtDefines.Logger.LogErrorException(iex);
                resultData.Result = DtResultType.Warning;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(iex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(m_pasteSourceCabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(iex._ReturnCode));
            }
            return resultData;
        }

        /// <summary>
        /// ファイルのチェックインを行います。
        /// </summary>
        /// <param name="i_destItem">チェックイン対象アイテム</param>
        /// <param name="i_copyItemDataFilePath">チェックインするファイルのパス(アップロードPath)</param>
        /// <param name="io_resultData">コマンド実行結果</param>
        /// <returns>LoopType(Proceed,Skip,Break)</returns>
        protected DtResultLoopType DoCheckIn(CDtItem i_destItem, string i_copyItemDataFilePath, CDtResultData io_resultData)
        {
            // ValidateArgument runs only when the result data is null.
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }
            // Confirmation is asked only for cabinets that require checkout and only when the
            // import type is not Scan. All other cases go straight to CheckIn.
            if (base.Cabinet.RequireCheckout)
            {
                if (!DtImportType.Scan.Equals(this.ImportType))
                {
                    // スキャンではない場合はチェックインを確認する
                    DtResultLoopType confirmResult = confirmFileCheckIn(i_destItem);
                    // Break from the confirmation marks the item as cancelled. Skip is passed
                    // back with io_resultData unchanged.
                    if (!DtResultLoopType.Proceed.Equals(confirmResult))
                    {
                        // This return happens before the try block, so the settings reload and
                        // comment reset in the finally below do not run for a declined
                        // confirmation.
                        if (DtResultLoopType.Break.Equals(confirmResult))
                        {
                            io_resultData.Result = DtResultType.Cancel;
                        }
                        return confirmResult;
                    }
                }
            }
            try
            {
                // チェックイン
                base.Cabinet.CheckIn(i_destItem, DtVersionType.MINOR_UP, m_checkInComment);
            }
            catch (CDtDMSPropertyException pex)
            {
                CDtDefines.Logger.LogErrorException(pex);

                // For SaveFileDialog imports, a property error stops the item with an Error-level
                // warning and message MG_FLV_0012, with no dialog.
                if (DtImportType.SaveFileDialog.Equals(this.ImportType))
                {
                    io_resultData.Result = DtResultType.Warning;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(pex, "MG_FLV_0012", CDtBrowserErrorCodeManager.Instance.GetProperty(pex._ReturnCode));
                    return DtResultLoopType.Break;
                }
                else
                {
                    if (!m_displayPropertyException)
                    {
                        // Only the first property error shows the warning; later ones return Skip
                        // without it. CopyFileToDestCabinet also reads this flag to skip checking
                        // in files still in my checkout.
                        m_displayPropertyException = true;

                        // The warning dialog is shown through the agent's Invoke with the
                        // exception's return code and the confirmation owner window.
                        PropertyExceptionWarningDelegate logic = new PropertyExceptionWarningDelegate(CDtMessageDataCommon.PropertyExceptionWarning);
                        base.LogicViewModel.Agent.Invoke(logic,
                                                         pex._ReturnCode,
                                                         this.getConfirmOwnerWindow(), 
                                                         pex);
                    }
                    // Returns Skip rather than Break, with io_resultData left as it was.
                    return DtResultLoopType.Skip;
                }
            }
            catch (CDtAccessDeniedException cex)
            {
                // Access denied during check-in reports MG_FLV_0018 with the upload file's name.
                // For example, an upload path ending in "\report.pdf" gives "report.pdf".
                CDtDefines.Logger.LogErrorException(cex);
                io_resultData.Result = DtResultType.Warning;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(cex,
                    "MG_FLV_0018", Path.GetFileName(i_copyItemDataFilePath),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(cex._ReturnCode));
                return DtResultLoopType.Break;
            }
            catch (CDtDMSArgumentException dex)
            {
                // A DMS argument error sets Result to Warning without setting ErrorType, then
                // stops the item.
                CDtDefines.Logger.LogErrorException(dex);
                io_resultData.Result = DtResultType.Warning;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dex, "MG_FLV_0042", CDtBrowserErrorCodeManager.Instance.GetProperty(dex._ReturnCode));
                return DtResultLoopType.Break;
            }
            finally
            {
                // System settings are reloaded after every check-in attempt, whether it succeeded
                // or failed, before the comment check reads them.
                CDtUserSettings.LoadSystemSettingSettingFile();
                // Unless the user chose to reuse the comment for all files, or the cabinet can
                // show the comment dialog, the comment is cleared so the next item does not
                // inherit it.
                if (m_fileCommentAllFlag.Equals(false) && !base.Cabinet.CanShowCheckinCommentDialog)
                {
                    m_checkInComment = string.Empty;
                }
            }
            // Reached only when CheckIn did not throw, or threw an exception that propagates
            // without being caught here.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// ライブラリアドインカテゴリフォルダへのインポートを行う
        /// </summary>
        /// <param name="i_importMode">インポートモード</param>
        /// <param name="i_sourceFilePath">DMSに保存するファイルのパス（ファイルパス or フォルダパス）</param>
        /// <param name="i_destFileItem">保存先ファイル</param>
        /// <param name="i_properties">設定する拡張プロパティ</param>
        /// <param name="i_extractAnnotation">PDFのアノテーションを登録するか？（フォルダ以外で使用）</param>
        /// <param name="i_annotationText">登録されるアノテーションの文字列（フォルダ以外で使用）</param>
        /// <returns>復帰値は保管されているファイル情報（ファイル無しor不真→null）</returns>
        protected CDtItem importCategory(
            DtCategoryImporterMode i_importMode, 
            string i_sourceFilePath, 
            CDtItem i_destFileItem, 
            IList<CDtItemProperty> i_properties, 
            bool i_extractAnnotation, 
            string i_annotationText)
        {
            try
            {
                // Non-library cabinets return null. CopyFileToDestCabinet calls this only for
                // library cabinets and treats null as Break.
                if ( base.Cabinet == null || !base.Cabinet.IsThereforeLibrary )
                {
                    return null;
                }

                // カテゴリインポータクラスの作成
                if (this.CategoryImporter == null)
                {
                    // The importer is created on first use and reused for later items. It gets the
                    // owner window's dispatcher and the confirmation owner window for its dialogs.
                    this.CategoryImporter = CDtCabinetCommandUtility.CreateCategoryImporter((base.Cabinet as CDtCategory), base.LogicViewModel.Agent.OwnerWindow.Dispatcher, new CDtBrowserDialogOwnerWindowInfo(this.getConfirmOwnerWindow()));
                }
                // The shared comment state is pushed into the importer before each import and read
                // back in the finally block, so a comment or an "all yes" choice made in the
                // importer's dialog carries to the next file.
                this.CategoryImporter.CheckInComment = m_checkInComment;
                this.CategoryImporter.IsSelectedAllYesFileCommentDialog = m_fileCommentAllFlag;
                this.CategoryImporter.IsMultipleFile = this.IsFilePlural;
                CDtItem destItem = null;

                // ダイアログ表示判定
                bool isShowInputIndexDialog = false;
                // Folder actions use the dialog setting stored before copying. OuterMoveCopy and
                // ExtensionMoveCopy use the system setting, and any other mode shows no index
                // dialog.
                if (this.IsActionFolder)
                {
                    // コピー前に設定したドラッグ移動先のキャビネット設定値
                    isShowInputIndexDialog = m_isShowInpuDialog;
                }
                else if ((i_importMode == DtCategoryImporterMode.OuterMoveCopy) ||
                         (i_importMode == DtCategoryImporterMode.ExtensionMoveCopy))
                {
                    isShowInputIndexDialog = CDtUserSettings.SystemSettingXmlDocument.IsShowIndexDialogMoveCopy;
                }

                // 拡張プロパティコピーの有無
                bool isTargetExtensionProperties = (m_isSameFileExtensionProperties || CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                
                // Update以外はアップロード
                if (i_importMode.Equals(DtCategoryImporterMode.ExtensionMoveCopy))
                {
                    // Only ExtensionMoveCopy uses ExtensionCopy. Every other mode, including
                    // OuterMoveCopy from CopyFileToDestCabinet, goes through the importer's
                    // Upload.
                    destItem = this.CategoryImporter.ExtensionCopy(i_importMode, i_sourceFilePath, i_destFileItem, i_properties, i_extractAnnotation, i_annotationText, isShowInputIndexDialog, isTargetExtensionProperties);
                }
                else
                {
                    destItem = this.CategoryImporter.Upload(i_importMode, i_sourceFilePath, i_destFileItem, i_properties, i_extractAnnotation, i_annotationText, isShowInputIndexDialog, isTargetExtensionProperties);
                }
                return destItem;
            }
            finally
            {
                // The importer's comment state is copied back even when the import throws, so
                // choices made before the failure are kept.
                if (this.CategoryImporter != null)
                {
                    m_checkInComment = this.CategoryImporter.CheckInComment;
                    m_fileCommentAllFlag = this.CategoryImporter.IsSelectedAllYesFileCommentDialog;
                }
                // Same reset rule as in DoCheckIn. Here the cleared comment is also written back
                // into the importer so its next use starts empty.
                CDtUserSettings.LoadSystemSettingSettingFile();
                if (m_fileCommentAllFlag.Equals(false) && !base.Cabinet.CanShowCheckinCommentDialog)
                {
                    m_checkInComment = string.Empty;
                    if (this.CategoryImporter != null)
                    {
                        this.CategoryImporter.CheckInComment = m_checkInComment;
                    }
                }
            }
        }

        /// <summary>
        /// 単一ファイルか複数ファイルかを調べます。
        /// ファイル2個以上もしくはフォルダ1個以上を検出で複数ファイル判定とします。
        /// </summary>
        /// <param name="i_outerPasteItems">貼り付け先アイテム一覧</param>
        /// <param name="i_hierarchical">階層</param>
        /// <param name="io_fileCount">ファイル数を加算していく変数</param>
        /// <param name="io_folderCount">フォルダ数を加算していく変数</param>
        /// <param name="io_resultData">処理結果データ</param>
        /// <returns>貼り付け対象アイテム</returns>
        private CDtListItemData checkMultipleFileFolders(List<CDtCopyItemData> i_outerPasteItems, int i_hierarchical, ref int io_fileCount, ref int io_folderCount, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("checkMultipleFileFolders"));

                // One level of the pasted tree. Each folder's subtree is added as nested folder
                // data, so the result mirrors the folder structure.
                CDtListItemData items = new CDtListItemData();
                foreach (CDtCopyItemData copyItemData in i_outerPasteItems)
                {
                    // 移動の場合はリスト登録を行わない
                    // 移動の場合はtargetsの数やビジーファイル判定をもって判断する。
                    if (DragDropEffects.Copy.Equals(ClipboardData.ClipboardMode))
                    {
                        // Paths are listed only in Copy mode. In Move mode the returned data holds
                        // no file paths, only nested folder entries.
                        items.AddItem(copyItemData.FilePath);
                    }
                    // ファイル判定
                    if (DtFileType.File.Equals(copyItemData.FileType))
                    {
                        // The file count stops at 2 because two files are enough to mark the paste
                        // as multiple. For example, five files across any depth leave io_fileCount
                        // at 2.
                        if (io_fileCount < 2)
                        {
                            io_fileCount++;
                        }
                    }
                    // フォルダ判定
                    else if (DtFileType.Folder.Equals(copyItemData.FileType))
                    {
                        // Only top-level folders are counted. For example, one pasted folder with
                        // three subfolders gives io_folderCount 1, while its files still add to
                        // the file count.
                        if (i_hierarchical == 0)
                        {
                            io_folderCount++;
                        }
                        // 下層のフォルダをチェック
                        List<CDtCopyItemData> folderItems = getFileFolderList(m_pasteSourceCabinet, copyItemData.FilePath, io_resultData);
                        // Cancellation is checked after each folder is listed. Breaking out
                        // returns the items gathered so far, and the parent levels go on with
                        // their own loops.
                        if (this.Worker.CancellationPending)
                        {
                            break;
                        }
                        // The depth grows by one with each recursion, which keeps nested folders
                        // out of the folder count.
                        items.AddFolderData(checkMultipleFileFolders(folderItems, i_hierarchical + 1, ref io_fileCount, ref io_folderCount, io_resultData));
                    }
                }
                return items;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("checkMultipleFileFolders"));
            }
        }

        /// <summary>
        /// 拡張プロパティをコピーする項目があるかどうか判定処理
        /// （拡張プロパティコピーの可否判定処理）
        /// </summary>
        /// <returns>結果</returns>
        private bool canCopyExtensionProperties()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("canCopyExtensionProperties"));
                // Sources that can edit properties are compared with CheckSameExtensionProperties,
                // and others with CheckConvertLibSameExtensionProperties. Both paths set the file
                // flag and the folder flag.
                if (m_pasteSourceCabinet.CanEditProperty)
                {
                    // ファイルの拡張プロパティ比較
                    m_isSameFileExtensionProperties = CDtCopyMoveCheckCommon.CheckSameExtensionProperties(DtPropertyOwner.FILE,
                                                                                                      m_pasteSourceCabinet.ExtensionProperties,
                                                                                                      base.Cabinet.ExtensionProperties,
                                                                                                      m_copyTargetFileExtensionProperties,
                                                                                                      m_nonCopyTargetDestCabinetFileExtensionProperties,
                                                                                                      CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                    // フォルダの拡張プロパティ比較
                    m_isSameFolderExtensionProperties = CDtCopyMoveCheckCommon.CheckSameExtensionProperties(DtPropertyOwner.FOLDER,
                                                                                                      m_pasteSourceCabinet.ExtensionProperties,
                                                                                                      base.Cabinet.ExtensionProperties,
                                                                                                      m_copyTargetFolderExtensionProperties,
                                                                                                      m_nonCopyTargetDestCabinetFolderExtensionProperties,
                                                                                                      CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                }
                else
                {
                    // ファイルの拡張プロパティ比較
                    m_isSameFileExtensionProperties = CDtCopyMoveCheckCommon.CheckConvertLibSameExtensionProperties(DtPropertyOwner.FILE,
                                                                                                      m_pasteSourceCabinet.ExtensionProperties,
                                                                                                      base.Cabinet.ExtensionProperties,
                                                                                                      m_copyTargetFileExtensionProperties,
                                                                                                      m_nonCopyTargetDestCabinetFileExtensionProperties,
                                                                                                      CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                    // フォルダの拡張プロパティ比較
                    m_isSameFolderExtensionProperties = CDtCopyMoveCheckCommon.CheckConvertLibSameExtensionProperties(DtPropertyOwner.FOLDER,
                                                                                                      m_pasteSourceCabinet.ExtensionProperties,
                                                                                                      base.Cabinet.ExtensionProperties,
                                                                                                      m_copyTargetFolderExtensionProperties,
                                                                                                      m_nonCopyTargetDestCabinetFolderExtensionProperties,
                                                                                                      CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
                }

                // Both flags stay in fields for later imports. The return value is true only when
                // both the file and the folder property sets match.
                return m_isSameFileExtensionProperties && m_isSameFolderExtensionProperties;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("canCopyExtensionProperties"));
            }
        }
        #endregion
    }
}
