/*
 * Decides how a document-management file is opened or edited, brings it to local disk, and later
 * uploads it, checks it in or undoes its checkout. CheckOutCommon picks a DtCheckoutMode from the
 * cabinet's FileDirectReference and CheckinManagement flags and from the file's checkout state,
 * and checks the file out when needed. DownloadDocumentByStatus takes such a mode and returns a
 * file path. It downloads through downloadDocument and reuses copies recorded in the checkout
 * management file, which it finds with findBindFileItem. PreUploadFromCheckoutFolder runs ahead of
 * AutoCheckInUpload, and AutoCheckIn or AutoCheckInUndoCheckOut close the cycle. Message boxes
 * built here are shown through the UI agent's Invoke, and most caught exceptions become message
 * data in CDtResultData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;


using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.UI;

using Selnevel.elroVo.Common.Data;

using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// DMS 自動チェックインクラス
    /// NOTE:
    /// 自動チェックインクラスを実装するにあたり、Presentation層とのメソッドのやり取りを最小限に抑えるため、
    /// 内部メソッドからの直接のメソッド呼び出しはしない。
    /// </summary>
    public static class CDtAutoCheckInDMS
    {
        #region Delegate

        /// <summary>
        /// ファイル情報更新処理デリゲートクラス
        /// </summary>
        /// <param name="uiAgent">ブラウザUIエージェント</param>
        /// <param name="fileItem">更新ファイル情報</param>
        private delegate void FileItemUpdatePropertiesDelegate(CDtUIAgent uiAgent, CDtFileItem fileItem);

        #endregion Delegate

        #region Checkout

        /// <summary>
        /// チェックアウト
        /// </summary>
        /// <param name="i_ownerWindowInfo">ダイアログオーナーウィンドウ情報</param>
        /// <param name="i_agent">UIAgent</param>
        /// <param name="i_cabinet">キャビネット情報</param>
        /// <param name="i_fileItem">ファイル情報</param>
        /// <param name="i_isOpen">TRUE:参照, FALSE:参照以外</param>
        /// <param name="i_isEdit">TRUE:直接編集, FALSE:直接編集以外</param>
        /// <param name="i_isShowCheckOutDialog">チェックアウトダイアログ表示フラグ(TRUE:表示する、FALSE:表示しない)</param>
        /// <returns>CDtResultData</returns>
        /// <exception cref="Exception.CDtAccessDeniedException">アクセス権限がない場合</exception>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2233:OperationsShouldNotOverflow",
            MessageId = "i_fileItem",
            Justification = "<ArgumentNull exceptionはCommonライブラリのExceptionの実装メソッドを通って来ますので大丈夫です。>")]
        [CLSCompliant(false)]
        public static CDtResultData CheckOutCommon(
            CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtUIAgent i_agent,
            CDtCabinet i_cabinet, CDtFileItem i_fileItem, bool i_isOpen, bool i_isEdit, bool i_isShowCheckOutDialog)
        {
            // The result is created before the try so that the finally block can log result.Result
            // on every exit. Success is signalled by leaving Result at its constructed default;
            // only Failure is ever set explicitly. DetailData carries the chosen DtCheckoutMode,
            // starting at INIT, and a caller can pass it on as the i_checkoutMode of
            // DownloadDocumentByStatus.
            CDtResultData result = new CDtResultData();
            //結果を初期値に設定
            //NOTE:
            //RESULT_TYPE及びERROR_TYPEはReturnDataに入っているので、
            //ReturnDataにメッセージ及びErrorの詳細情報をセットする。
            result.DetailData = DtCheckoutMode.INIT;
            // Each argument goes to ValidateArgument only when it is null, and whatever that call
            // returns replaces the argument. These four checks run before the start entry is
            // logged and outside the try.
            if (null == i_ownerWindowInfo)
            {
                i_ownerWindowInfo = CDtBrowserUtility.ValidateArgument<CDtBrowserDialogOwnerWindowInfo>(i_ownerWindowInfo, "i_ownerWindowInfo");
            }
            if (null == i_agent)
            {
                i_agent = CDtBrowserUtility.ValidateArgument<CDtUIAgent>(i_agent, "i_agent");
            }
            if (null == i_fileItem)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtFileItem>(i_fileItem, "i_fileItem");
            }
            if (null == i_cabinet)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
            }

            try
            {
                // The location is logged behind a null guard, so the start entry does not depend
                // on what validation returned for i_fileItem.
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                   "File={0}", (i_fileItem != null) ? i_fileItem.Location : string.Empty);
                // DMS参照、直接編集判定
                if (i_isOpen || i_isEdit)
                {
                    //直接編集かどうか
                    if (i_cabinet == null)
                    {
                        // An open or edit against a null cabinet is answered as local direct edit,
                        // and no server call is made.
                        result.DetailData = DtCheckoutMode.LOCAL_DIRECTEDIT;
                        return result;
                    }
                    // The cabinet's two flags act as a table. FileDirectReference true with
                    // CheckinManagement false gives LOCAL_DIRECTEDIT, both false gives
                    // NETWORK_DIRECTEDIT, and both true gives LOCAL_CHECKINMANAGEMENT. Each of
                    // these returns at once with the default Result, so no server checkout takes
                    // place. Only FileDirectReference false with CheckinManagement true gets past
                    // these three tests and reaches the file's own checkout state below.
                    if (true == i_cabinet.FileDirectReference && false == i_cabinet.CheckinManagement)
                    {
                        result.DetailData = DtCheckoutMode.LOCAL_DIRECTEDIT;
                        return result;
                    }
                    if (false == i_cabinet.FileDirectReference && false == i_cabinet.CheckinManagement)
                    {
                        result.DetailData = DtCheckoutMode.NETWORK_DIRECTEDIT;
                        return result;
                    }
                    if (true == i_cabinet.FileDirectReference && true == i_cabinet.CheckinManagement)
                    {
                        result.DetailData = DtCheckoutMode.LOCAL_CHECKINMANAGEMENT;
                        return result;
                    }
                    // A file the current user has already checked out needs no new checkout. It is
                    // reported as NETWORK_CHECKINMANAGEMENT, the same mode a successful CheckOut
                    // yields further down.
                    if (i_fileItem.IsMyCheckoutFile)
                    {
                        result.DetailData = DtCheckoutMode.NETWORK_CHECKINMANAGEMENT;
                        return result;
                    }
                    // A non-empty CheckoutUser here means another user holds the file, because the
                    // current user's own checkout has already returned above. An edit then fails
                    // outright, while an open is offered in read-only form.
                    if (false == string.IsNullOrEmpty(i_fileItem.CheckoutUser))
                    {
                        if (i_isEdit)
                        {
                            // The message names the item by the cabinet's display name and adds
                            // the error code that GetProperty returns for the fixed key.
                            CDtMessageData messageData
                                = CDtMessageDataCommon.CreateBrowserMessageData(i_exception: null,
                                                                                i_key: CDtMessageId.MG_FLV_0018,
                                                                                args: new object[]
                                                                                {
                                    i_cabinet.GetDisplayItemName(i_fileItem.Location),
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("161")
                                                                                });
                            // The message box reply is ignored, because an edit of a file held by
                            // someone else always ends in Failure.
                            i_agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData });
                            result.Result = DtResultType.Failure;
                        }
                        else
                        {
                            // DetailData is set to READ_ONLY before the user is asked, so it stays
                            // READ_ONLY even when the answer turns Result into Failure.
                            result.DetailData = DtCheckoutMode.READ_ONLY;
                            CDtMessageData messageData
                                = CDtMessageDataCommon.CreateBrowserMessageData(i_exception: null,
                                                                                i_key: CDtMessageId.MG_FLV_0016,
                                                                                args: new object[] { });
                            CDtMessageBoxResultData resultData = i_agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData })
                                                                 as CDtMessageBoxResultData;
                            // Any reply other than an explicit Yes cancels the read-only open.
                            // This includes a null reply or one that is not a
                            // CDtMessageBoxResultData. With Yes, Result keeps its default and the
                            // mode stays READ_ONLY.
                            if (null == resultData || !resultData.MessageResult.Equals(DtMessageResult.Yes))
                            {
                                result.Result = DtResultType.Failure;
                            }
                        }
                        // This return covers both the edit case and the open case, so a file held
                        // by another user never reaches CheckOut.
                        return result;
                    }
                    //チェックアウトの確認画面を表示するかどうか
                    if (i_isShowCheckOutDialog)
                    {
                        // サーバ設定の取得
                        CDtUserSettings.LoadSystemSettingSettingFile();
                        // The system settings file is reloaded first, so that the current server
                        // setting is read. The confirmation is asked only when the caller
                        // requested a dialog and IsCheckOutDialog is false. In every other case
                        // control goes straight to CheckOut.
                        if (CDtUserSettings.SystemSettingXmlDocument.IsCheckOutDialog.Equals(false))
                        {
                            // Any dialog result other than Yes stops before the checkout with
                            // Failure, and DetailData stays at INIT.
                            if (!CDtCabinetUtility.ShowCabinetFileCheckOutConfirmMessageFromBackground(i_agent, i_ownerWindowInfo).Equals(DtBrowserDialogResult.Yes))
                            {
                                result.Result = DtResultType.Failure;
                                return result;
                            }
                        }
                    }
                }
                // Control reaches this block in two cases. One is a call that is neither an open
                // nor an edit. The other is an open or edit on a cabinet with CheckinManagement on
                // and FileDirectReference off, where nobody holds the file and any confirmation
                // was accepted. The catch clauses below follow one pattern: an edit shows an error
                // and fails, an open falls back to read-only, and any other call rethrows.
                try
                {
                    //チェックアウトする
                    i_cabinet.CheckOut(i_fileItem);
                    //NOTE チェックアウトに成功した場合は、
                    //チェックアウト管理キャビネットの処理を実行する
                    result.DetailData = DtCheckoutMode.NETWORK_CHECKINMANAGEMENT;
                    // After a successful CheckOut the mode is NETWORK_CHECKINMANAGEMENT.
                    // DownloadDocumentByStatus then looks for a local copy tracked in the checkout
                    // management file, or creates and registers one.
                    return result;
                }
                catch (CDtAccessDeniedException exception)
                {
                    // When checkout is denied during an edit, the item name and the exception's
                    // own return code are shown, and the call fails.
                    if (i_isEdit)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        CDtMessageData messageData
                            = CDtMessageDataCommon.CreateBrowserMessageData(i_exception: null,
                                                                            i_key: CDtMessageId.MG_FLV_0018,
                                                                            args: new object[]
                                                                            {
                                                                     i_cabinet.GetDisplayItemName(i_fileItem.Location),
                                                                     CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode)
                                                                            });
                        i_agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData });
                        result.Result = DtResultType.Failure;
                        return result;
                    }
                    else if (i_isOpen)
                    {
                        // For an open without edit, the denial is logged and the user is asked
                        // whether to continue read-only. DetailData becomes READ_ONLY before the
                        // question is asked.
                        CDtDefines.Logger.LogErrorException(exception);
                        result.DetailData = DtCheckoutMode.READ_ONLY;
                        CDtMessageData messageData
                            = CDtMessageDataCommon.CreateBrowserMessageData(i_exception: null,
                                                                            i_key: CDtMessageId.MG_FLV_0016,
                                                                            args: new object[] { });
                        CDtMessageBoxResultData resultData
                            = i_agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData })
                              as CDtMessageBoxResultData;
                        // Here only an explicit No or a missing reply causes a failure, and any
                        // other reply value keeps the default Result with READ_ONLY. The earlier
                        // read-only prompt for a file held by another user instead requires an
                        // explicit Yes.
                        if (null == resultData || resultData.MessageResult.Equals(DtMessageResult.No))
                        {
                            result.Result = DtResultType.Failure;
                        }
                        return result;
                    }
                    else
                    {
                        // A denied checkout that is neither an open nor an edit is not handled
                        // here. A bare throw passes it up with its original stack trace.
                        throw;
                    }
                }
                catch (CDtUnauthorizedAccessException exception)
                {
                    // Unauthorized access uses the same edit, open and rethrow split. The edit
                    // message key, however, is chosen per cabinet by CDtCabinetHelper, and only
                    // the return code is passed as an argument.
                    if (i_isEdit)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        CDtMessageData messageData
                            = CDtMessageDataCommon.CreateBrowserMessageData(
                                                                       i_exception: null,
                                                                       i_key: CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_cabinet),
                                                                       args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
                        i_agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData });
                        result.Result = DtResultType.Failure;
                        return result;
                    }
                    else if (i_isOpen)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        // READ_ONLY_AUTH marks a read-only fallback caused by an authorization
                        // failure, as opposed to another user's checkout. DownloadDocumentByStatus
                        // and downloadDocument treat READ_ONLY and READ_ONLY_AUTH alike.
                        result.DetailData = DtCheckoutMode.READ_ONLY_AUTH;
                        //読み取り専用で開くかを確認する
                        CDtMessageData
                                        messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtMessageId.MG_FLV_0015, new object[0]);
                        CDtMessageBoxResultData resultData = i_agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData }) as CDtMessageBoxResultData;
                        if (null == resultData || resultData.MessageResult.Equals(DtMessageResult.No))
                        {
                            result.Result = DtResultType.Failure;
                        }
                        return result;
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (CDtCredentialException exception)
                {
                    // Credential failures follow the unauthorized-access pattern, including
                    // READ_ONLY_AUTH and the MG_FLV_0015 prompt for an open. For an edit they use
                    // the fixed key MG_FLV_0183 rather than a per-cabinet choice.
                    if (i_isEdit)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        CDtMessageData messageData
                            = CDtMessageDataCommon.CreateBrowserMessageData(
                                                                       i_exception: null,
                                                                       i_key: CDtMessageId.MG_FLV_0183,
                                                                       args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
                        i_agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData });
                        result.Result = DtResultType.Failure;
                        return result;
                    }
                    else if (i_isOpen)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                        result.DetailData = DtCheckoutMode.READ_ONLY_AUTH;
                        //読み取り専用で開くかを確認する
                        CDtMessageData
                            messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtMessageId.MG_FLV_0015,
                                                        new object[0]);
                        CDtMessageBoxResultData resultData
                            = i_agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData })
                              as CDtMessageBoxResultData;
                        if (null == resultData || resultData.MessageResult.Equals(DtMessageResult.No))
                        {
                            result.Result = DtResultType.Failure;
                        }
                        return result;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            finally
            {
                // The end entry is written in finally, so it records the final Result whether the
                // method returns normally or rethrows from one of the handlers.
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                 "Result={0}", result.Result);
            }
        }
        #endregion
        #region DownLoad

        /// <summary>
        /// ドキュメントのダウンロード
        /// </summary>
        /// <param name="i_item">ドキュメント情報</param>
        /// <param name="i_rootNode">ルートキャビネット/補助マスター</param>
        /// <param name="i_cabinet">キャビネット/補助マスター</param>
        /// <param name="i_checkoutMode">チェックアウトモード</param>
        /// <param name="i_downloadPath">出力先フォルダパス</param>
        /// <returns>出力先ファイルパス</returns>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:DoNotPassLiteralsAsLocalizedParameters",
            MessageId = "Selnevel.elroVo.Browser.ViewModel.Logic.CDtAutoCheckInDMS.DownloadDocument(Selnevel.elroVo.Common.Data.CDtItem,Selnevel.elroVo.Browser.Common.IDtRootItemInfo,Selnevel.elroVo.Browser.Common.CDtCabinet,Selnevel.elroVo.Browser.Common.DtCheckoutMode,System.String)",
            Justification = "checkout folder is fixed string.")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2233:OperationsShouldNotOverflow",
            MessageId = "i_item",
            Justification = "<ArgumentNull exceptionはCommonライブラリのExceptionの実装メソッドを通って来ますので大丈夫です。>")]
        private static string downloadDocument(CDtItem i_item, IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet, DtCheckoutMode i_checkoutMode, string i_downloadPath)
        {
            // Returns the path where the document ended up. That is the input path unchanged when
            // nothing is downloaded, and otherwise the path returned by SetFileFromCache. It is
            // called only from DownloadDocumentByStatus, with a path from CreateUniquePath or from
            // a checkout management entry.
            string outputPath = i_downloadPath;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // Folders and other items that are not files get no download, and the path comes
                // back as it was given.
                CDtFileItem fileItem = i_item as CDtFileItem;
                if (null == fileItem)
                {
                    return outputPath;
                }
                // Example: with LOCAL_DIRECTEDIT the caller already uses the cabinet's direct
                // reference path, so this guard hands back the candidate path untouched and writes
                // nothing. Modes other than INIT and the two LOCAL modes go on to the name check,
                // folder creation and download.
                if (i_checkoutMode.Equals(DtCheckoutMode.INIT) ||
                    i_checkoutMode.Equals(DtCheckoutMode.LOCAL_DIRECTEDIT) ||
                    i_checkoutMode.Equals(DtCheckoutMode.LOCAL_CHECKINMANAGEMENT))
                {
                    return outputPath;
                }

                // パスチェック
                CDtBrowserCheckUtility.CheckItemName(outputPath);

                // 出力先フォルダが存在しない場合はフォルダを作って返す
                // チェックアウトフォルダがある場合は何かあったとき様に該当ファイルを削除するが
                // 今回は取り出しになるので消さなくても良い。
                if (CDtCheckoutFolderConstants.IsCheckoutFolderPath(outputPath))
                {
                    // チェックアウトフォルダのパスだったらチェックアウトフォルダを作成しておく
                    CDtCheckoutFolderConstants.CreateCheckoutFolder(outputPath);
                }
                else
                {
                    // ディレクトリが存在しない場合は作成
                    DirectoryInfo folder = Directory.GetParent(outputPath);

                    // Outside the checkout folder only the parent directory of the target file is
                    // created. Directory.CreateDirectory does nothing when that directory already
                    // exists, so repeated downloads to the same place do not fail at this step. A
                    // checkout folder path is prepared by CreateCheckoutFolder instead.
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", folder.FullName, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                    // フォルダを作成
                    Directory.CreateDirectory(folder.FullName);
                }

                // ドキュメントのダウンロード
                // ドキュメントの履歴はしない
                // 排他フォルダで上書きしても良いので強制上書き
                outputPath = i_cabinet.SetFileFromCache(fileItem, outputPath, true, DtExportFileNameType.DtExportOriginalDocument);

                // SetFileFromCache has already written the file with forced overwrite, and the
                // path it returned has replaced the candidate. Read-only copies return before
                // UpdateCheckoutMgnFile, so they are never recorded in the checkout management
                // file, and findBindFileItem can never find them later.
                if (i_checkoutMode.Equals(DtCheckoutMode.READ_ONLY) ||
                    i_checkoutMode.Equals(DtCheckoutMode.READ_ONLY_AUTH))
                {
                    return outputPath;
                }
                // チェックアウト管理フォルダ設定ファイル更新
                CDtAutoCheckInUtility.UpdateCheckoutMgnFile(i_rootNode, i_cabinet, fileItem, outputPath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
            // Modes that pass every earlier return, such as the two NETWORK modes, reach this
            // point only after their copy has been registered in the checkout management file.
            return outputPath;
        }

        /// <summary>
        /// ステータス毎のドキュメントをダウンロードする
        /// </summary>
        /// <param name="i_item">ドキュメント情報</param>
        /// <param name="i_rootNode">ルートキャビネット/補助マスター</param>
        /// <param name="i_cabinet">キャビネット/補助マスター</param>
        /// <param name="i_checkoutMode">チェックアウトモード</param>
        /// <param name="i_uiAgent">UI情報</param>
        /// <param name="i_ownerWindowInfo">ダイアログオーナーウィンドウ情報</param>
        /// <param name="i_isMakeReadOnlyCache">読み取り専用キャッシュ作成判定</param>
        /// <returns>出力結果</returns>
        [CLSCompliant(false)]
        public static DtDownloadData DownloadDocumentByStatus(CDtItem i_item, IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet,
                                    DtCheckoutMode i_checkoutMode, CDtUIAgent i_uiAgent, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, bool i_isMakeReadOnlyCache)
        {
            // Delegates to the full overload with i_isEdit false. An out-of-date local copy is
            // therefore announced with the open keys MG_FLV_0095 and MG_FLV_0118, not with
            // MG_PRV_0012 and MG_PRV_0011.
            return DownloadDocumentByStatus(
                       i_item,
                       i_rootNode,
                       i_cabinet,
                       i_checkoutMode,
                       i_uiAgent,
                       i_ownerWindowInfo,
                       i_isMakeReadOnlyCache,
                       false);
        }

        /// <summary>
        /// ステータス毎のドキュメントをダウンロードする
        /// </summary>
        /// <param name="i_item">ドキュメント情報</param>
        /// <param name="i_rootNode">ルートキャビネット/補助マスター</param>
        /// <param name="i_cabinet">キャビネット/補助マスター</param>
        /// <param name="i_checkoutMode">チェックアウトモード</param>
        /// <param name="i_uiAgent">UI情報</param>
        /// <param name="i_ownerWindowInfo">ダイアログオーナーウィンドウ情報</param>
        /// <param name="i_isMakeReadOnlyCache">読み取り専用キャッシュ作成判定</param>
        /// <param name="i_isEdit">直接編集の場合はTRUE</param>
        /// <returns>出力結果</returns>
        [CLSCompliant(false)]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "It is in proportion to the number of cases, and a class is not divided.")]
        public static DtDownloadData DownloadDocumentByStatus(
            CDtItem i_item,
            IDtRootItemInfo i_rootNode, 
            CDtCabinet i_cabinet,
            DtCheckoutMode i_checkoutMode, 
            CDtUIAgent i_uiAgent, 
            CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, 
            bool i_isMakeReadOnlyCache, 
            bool i_isEdit)
        {
            // The result starts with an empty path and IsExist true. The direct and read-only
            // branches return IsExist true. In the NETWORK branch it turns false when a new copy
            // is downloaded and stays true when an earlier copy in the checkout folder is reused.
            // Non-file items and modes that no branch handles come back false with an empty path.
            DtDownloadData downloadData = new DtDownloadData(string.Empty, true);

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName("DownloadDocumentByStatus"),
                    "File={0} CheckoutMode={1}",
                    i_item != null ? i_item.Location : string.Empty,
                    i_checkoutMode.ToString());
                // Unlike in CheckOutCommon, these null checks run inside the try after the start
                // entry is logged, so the finally block writes the end entry whatever validation
                // does.
                if (null == i_uiAgent)
                {
                    i_uiAgent = CDtBrowserUtility.ValidateArgument<CDtUIAgent>(i_uiAgent, "i_uiAgent");
                }
                if (null == i_cabinet)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
                }

                CDtFileItem fileItem = i_item as CDtFileItem;
                if (null == fileItem)
                {
                    downloadData.IsExist = false;
                    return downloadData;
                }

                // 直接編集が以下のアタリの場合は単純にキャッシュのファイルパスを返す
                if (i_checkoutMode.Equals(DtCheckoutMode.LOCAL_DIRECTEDIT) ||
                    i_checkoutMode.Equals(DtCheckoutMode.LOCAL_CHECKINMANAGEMENT))
                {
                    // ローカルのファイルパスを返す
                    if (i_cabinet != null)
                    {
                        // Direct modes need no copy: the file is opened where the cabinet's direct
                        // reference path points.
                        downloadData.IsExist = true;
                        downloadData.FilePath = i_cabinet.GetDirectReferencePath(fileItem);
                        return downloadData;
                    }
                    else
                    {
                        // Not Use.
                        // cabinet is Null.
                        downloadData.IsExist = true;
                        // When there is no cabinet, the item's own Location serves as the path.
                        downloadData.FilePath = i_item.Location;
                        return downloadData;
                    }
                }

                // Both read-only modes bypass the checkout management file. Whichever path they
                // return is not tracked for a later upload.
                if (i_checkoutMode.Equals(DtCheckoutMode.READ_ONLY) ||
                    i_checkoutMode.Equals(DtCheckoutMode.READ_ONLY_AUTH))
                {
                    string outputPath = null;
                    // With i_isMakeReadOnlyCache, the document is downloaded to a fresh unique
                    // path and then marked read-only. Without it, the path of the cabinet's own
                    // file cache is returned and no copy is made here.
                    if (i_isMakeReadOnlyCache)
                    {
                        // 参照用にアクセスしている事を示すために、キャッシュ管理機構に乗らない場所にコピーして
                        // 読み取り専用にして開く
                        outputPath = CDtAutoCheckInUtility.CreateUniquePath(fileItem, true);
                        // An empty unique path skips the download. FilePath is then set to that
                        // empty or null value, and IsExist stays true.
                        if (!string.IsNullOrEmpty(outputPath))
                        {
                            outputPath = downloadDocument(fileItem, i_rootNode, i_cabinet, i_checkoutMode, outputPath);
                            if (!string.IsNullOrEmpty(outputPath))
                            {
                                //読み取り専用にする
                                FileAttributes attribute = File.GetAttributes(outputPath);
                                // OR-ing keeps the attributes the file already has. For example, a
                                // file with Archive becomes Archive|ReadOnly rather than losing
                                // Archive.
                                File.SetAttributes(outputPath, attribute | FileAttributes.ReadOnly);
                            }
                        }
                    }
                    else
                    {
                        // The cache lookup goes through a wrapper built from the file and the
                        // cabinet. No unique path is created on this route.
                        CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, i_cabinet);
                        outputPath = i_cabinet.GetFileCache(fileItemWrapper, false);
                    }

                    downloadData.IsExist = true;
                    downloadData.FilePath = outputPath;
                    return downloadData;
                }

                // Both NETWORK modes keep a local copy tracked in the checkout management file.
                // findBindFileItem returns either the tracked entry whose file still exists or a
                // freshly constructed entry, and an empty Path is treated as no copy.
                if (i_checkoutMode.Equals(DtCheckoutMode.NETWORK_CHECKINMANAGEMENT) ||
                    i_checkoutMode.Equals(DtCheckoutMode.NETWORK_DIRECTEDIT))
                {
                    // チェックアウト管理ドキュメント取り出し
                    DtFileItemBind fileBind = findBindFileItem(fileItem);
                    string outputPath = fileBind.Path;
                    //既にチェックアウト済だった場合は、ファイル情報更新
                    downloadData.IsExist = true;
                    // The server's current item is read once and serves three purposes: refreshing
                    // the browser row, the timestamp comparison, and as the source item given to
                    // downloadDocument.
                    CDtItem checkOutItem = i_cabinet.GetItem(null, null, fileItem);
                    if (i_uiAgent != null)
                    {
                        // The refreshed item takes its location and basic properties from the
                        // server but keeps the caller's ExtendProperties. It is pushed into the
                        // matching browser row through FileItemUpdateProperties, which does
                        // nothing when the agent is null.
                        CDtFileItem refreshFileItem = CDtCommonDataUtility.CreateFileItem(checkOutItem.Location, checkOutItem.BasicProperties, fileItem.ExtendProperties);
                        FileItemUpdateProperties(i_uiAgent, refreshFileItem);
                    }

                    // チェックアウト管理フォルダに同名ファイル検索
                    if (string.IsNullOrEmpty(outputPath))
                    {
                        // ユニークファイルパス生成
                        outputPath = CDtAutoCheckInUtility.CreateUniquePath(fileItem, false);
                        // With no tracked copy, a new unique path is made and the document is
                        // downloaded and registered. CreateUniquePath gets false here and true in
                        // the read-only branch. IsExist ends up false even if no path could be
                        // created.
                        if (!string.IsNullOrEmpty(outputPath))
                        {
                            outputPath = downloadDocument(checkOutItem, i_rootNode, i_cabinet, i_checkoutMode, outputPath);
                        }
                        downloadData.IsExist = false;
                    }
                    else
                    {
                        // 上書き確認
                        // ドキュメントサーバ上のファイルの更新日時と、ローカルファイル登録
                        // 時の更新日時が一致するか比較する
                        if (!checkOutItem.LastModified.Equals(fileBind.ServerTime))
                        {
                            // OpenOfficeBrowserにはこの処理が無かった為、以下のメッセージだけにします。
                            // 参照が失敗した時に
                            // キャッシュを退避をするかの確認処理が入っているので
                            // 同じ判定を行います。
                            // NOTE この上書き確認は最新バージョンであることを確認するものではない
                            var result
                                = CDtMessageDataCommon.CreateBrowserMessageData(
                                                            i_exception: null,
                                                            i_key: i_isEdit ? CDtMessageId.MG_PRV_0012 : CDtMessageId.MG_FLV_0095,
                                                            args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("051") });
                            // This runs when the server's LastModified differs from the ServerTime
                            // stored with the local copy, so the user is asked first. An explicit
                            // No keeps the local file: the overwrite message is shown, and the
                            // local path is returned with IsExist true. Any other reply falls
                            // through to a fresh download over the same path. The message keys
                            // switch between the PRV and FLV ones according to i_isEdit.
                            if (((i_uiAgent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, result })) as CDtMessageBoxResultData).MessageResult.Equals(DtMessageResult.No))
                            {
                                var overWriteData
                                   = CDtMessageDataCommon.CreateBrowserMessageData(
                                                               i_exception: null,
                                                               i_key: i_isEdit ? CDtMessageId.MG_PRV_0011 : CDtMessageId.MG_FLV_0118,
                                                               args: new object[] { });
                                i_uiAgent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, overWriteData });
                                downloadData.FilePath = outputPath;
                                return downloadData;
                            }
                            
                            // 上書きするのでダウンロードするように処理変更。
                            outputPath = downloadDocument(checkOutItem, i_rootNode, i_cabinet, i_checkoutMode, outputPath);
                            // Re-downloading overwrites the local copy and, through
                            // downloadDocument, updates its management entry again. IsExist is
                            // therefore false, as it is for a first download.
                            downloadData.IsExist = false;
                        }
                        else
                        {
                            // 上書きする旨のメッセージを出力する。
                            // OpenOfficeBrowserにはこの処理が無かった為、以下のメッセージだけにします。
                            var overWriteData
                                = CDtMessageDataCommon.CreateBrowserMessageData(
                                                            i_exception: null,
                                                            i_key: i_isEdit ? CDtMessageId.MG_PRV_0011 : CDtMessageId.MG_FLV_0118,
                                                            args: new object[] { });
                            // When the timestamps match, the existing local copy is reused after
                            // the message is shown. IsExist stays true and nothing is downloaded.
                            i_uiAgent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, overWriteData });
                        }
                    }
                    downloadData.FilePath = outputPath;
                    return downloadData;
                }

                //それ以外
                downloadData.IsExist = false;
                // INIT, and any mode not tested above, comes back with an empty path and IsExist
                // false.
                return downloadData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName("DownloadDocumentByStatus"));
            }
        }

        /// <summary>
        /// File Item Update Properties
        /// </summary>
        /// <param name="i_uiAgent">UI Agent data.</param>
        /// <param name="i_fileItem">File Item data.</param>
        [CLSCompliant(false)]
        public static void FileItemUpdateProperties(CDtUIAgent i_uiAgent, CDtFileItem i_fileItem)
        {
            // Runs the private fileItemUpdateProperties through i_uiAgent.Invoke instead of
            // calling it directly, in line with the class rule against direct calls from internal
            // methods. With a null agent or item nothing is invoked.
            if ((null != i_uiAgent) && (null != i_fileItem))
            {
                FileItemUpdatePropertiesDelegate updateDelegate = new FileItemUpdatePropertiesDelegate(fileItemUpdateProperties);
                i_uiAgent.Invoke(updateDelegate, new object[] { i_uiAgent, i_fileItem });
            }
        }


        /// <summary>
        /// ファイル情報更新処理
        /// </summary>
        /// <param name="i_uiAgent">UI Agent data.</param>
        /// <param name="i_fileItem">File Item data.</param>
        private static void fileItemUpdateProperties(CDtUIAgent i_uiAgent, CDtFileItem i_fileItem)
        {
            // Every link from the agent down to FileListItems is checked, so a browser without a
            // loaded file list is left untouched.
            if (null != i_uiAgent
                && null != i_uiAgent.Browser
                && null != i_uiAgent.Browser.Status
                && null != i_uiAgent.Browser.Status.FileListItems
                && null != i_fileItem)
            {
                // Only the first CDtFileItemWrapper whose location matches, ignoring case, is
                // updated. Other view item types fall out at the as-cast. After
                // UpdateExtendProperties, a change notification with string.Empty is raised, and
                // the loop stops at that first match.
                foreach (IDtViewItemInfo item in i_uiAgent.Browser.Status.FileListItems)
                {
                    CDtFileItemWrapper existItem = item as CDtFileItemWrapper;
                    if (null != existItem && existItem.EqualsLocation(i_fileItem.Location, StringComparison.OrdinalIgnoreCase))
                    {
                        // 拡張プロパティ更新処理
                        existItem.UpdateExtendProperties(i_fileItem);
                        existItem.NotifyPropertyChanged(string.Empty);
                        break;
                    }
                }
            }

        }

        #endregion
        #region ACU

        /// <summary>
        /// アップロード処理を実施する前に
        /// AC,U固有のチェックアウト管理フォルダ特有の処理を行う
        /// </summary>
        /// <param name="i_ownerWindowInfo">ダイアログオーナーウィンドウ情報</param>
        /// <param name="i_logicViewModel">logic viewmodel</param>
        /// <param name="i_cabinet">アップロード対象キャビネット</param>
        /// <param name="i_fileItem">アップロード対象のファイ</param>
        /// <returns>副作用の処理を行ったらtrue それ以外はfalse</returns>
        [CLSCompliant(false)]
        public static CDtResultData PreUploadFromCheckoutFolder(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel, CDtCabinet i_cabinet, CDtFileItem i_fileItem)
        {
            // Runs before an upload from the checkout folder. Result stays at its default when
            // nothing blocks the upload. Failure means the user cancelled, and Error carries
            // ErrorMessageData for the caller. DetailData is set to true only when a
            // reference-only file was confirmed for a cabinet that is neither checkin-managed nor
            // direct-reference.
            CDtResultData returnValue = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // These checks run inside the try, after the start entry is logged, so the finally
                // block records the end for any outcome.
                if (null == i_logicViewModel)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                if (null == i_cabinet)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
                }
                if (null == i_fileItem)
                {
                    i_fileItem = CDtBrowserUtility.ValidateArgument<CDtFileItem>(i_fileItem, "i_fileItem");
                }
                // 参照専用ファイルか
                if (CDtAutoCheckInUtility.IsUpdateServerTime(i_fileItem))
                {
                    // 参照専用ファイルの場合は参照強結から取ってきたファイルなので
                    // サーバの最新ファイルを取得する
                    CDtMessageData messageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(
                                                    i_exception: null,
                                                    i_key: CDtMessageId.MG_FLV_0096,
                                                    args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("061") });
                    // IsUpdateServerTime marks a file fetched as reference-only, and the user must
                    // confirm before going on. An explicit No, or a reply that is missing or not a
                    // CDtMessageBoxResultData, cancels with Failure.
                    CDtMessageBoxResultData resultData
                        = i_logicViewModel.Agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData })
                          as CDtMessageBoxResultData;
                    if (null == resultData || resultData.MessageResult.Equals(DtMessageResult.No))
                    {
                        // キャンセル
                        returnValue.Result = DtResultType.Failure;
                        return returnValue;
                    }
                    // チェックアウト管理キャビネット以外であればチェックアウトを行う
                    // チェックアウト管理キャビネットであれば通常のアップロードだけ行う
                    // チェックアウト管理キャビネットで宣言した副作用アップロードと
                    // チェックアウト管理キャビの副作用アップロード途中で失敗した場合を区別する
                    // ためにCheckoutがおこなわれたかどうかの関数固有のCheckInUploadデータを返す
                    if (!(i_cabinet.CheckinManagement)
                        && !(i_cabinet.FileDirectReference))
                    {
                        // Example: a cabinet with CheckinManagement false and FileDirectReference
                        // false sets DetailData to true. If either flag is on, DetailData is left
                        // unset even though the confirmation was given.
                        returnValue.DetailData = true;
                    }
                }
                // A checkin-managed cabinet whose file the current user has not checked out blocks
                // the upload unless the file can be checked out now. An empty CheckoutUser means
                // nobody holds the file, so a checkout is offered. Otherwise another user holds
                // it, and the result is Error.
                if (i_cabinet.CheckinManagement && !i_fileItem.IsMyCheckoutFile)
                {
                    if (string.IsNullOrEmpty(i_fileItem.CheckoutUser))
                    {
                        //nullや空文字のときは読み取り専用か
                        CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtMessageId.MG_COF_0003, new object[] { });
                        CDtMessageBoxResultData resultData
                            = i_logicViewModel.Agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), new object[] { i_ownerWindowInfo, messageData })
                              as CDtMessageBoxResultData;
                        // Only an explicit Yes leads to a checkout. Any other reply, including a
                        // null one, falls to the Failure assignment after this block.
                        if (
                            (resultData != null) && 
                            (resultData.MessageResult.Equals(DtMessageResult.Yes))
                            )
                        {
                            // チェックアウトを行う
                            try
                            {
                                // A successful checkout returns with Result at its default,
                                // leaving the upload free to proceed.
                                i_cabinet.CheckOut(i_fileItem);
                                return returnValue;
                            }
                            catch (CDtItemLockedException exception)
                            {
                                // For a locked item the message key is chosen per cabinet by
                                // CDtCabinetHelper, and the error code comes from a fixed key
                                // rather than from the exception.
                                CDtDefines.Logger.LogErrorException(exception);
                                returnValue.Result = DtResultType.Error;
                                returnValue.ErrorType = DtResultErrorType.Error;
                                returnValue.ErrorMessageData
                                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                           i_exception: exception,
                                                           i_key:  CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(i_cabinet),
                                                           args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("151") });
                                return returnValue;
                            }
                            catch (CDtDBLockedException exception)
                            {
                                CDtDefines.Logger.LogErrorException(exception);
                                returnValue.Result = DtResultType.Error;
                                returnValue.ErrorType = DtResultErrorType.Error;
                                returnValue.ErrorMessageData
                                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                           i_exception: exception,
                                                           i_key: CDtMessageId.MG_FLV_0185,
                                                           args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
                                return returnValue;
                            }
                            catch (CDtDMSException exception)
                            {
                                // Any other DMS exception during this checkout is logged, and the
                                // method returns without setting Result or ErrorMessageData.
                                CDtDefines.Logger.LogErrorException(exception);
                                return returnValue;
                            }
                        }

                        returnValue.Result = DtResultType.Failure;
                        return returnValue;
                    }

                    // Another user holds the file. Unlike the branches above, this one does not
                    // return early: control leaves the if and returns returnValue after the
                    // finally block has logged it.
                    returnValue.Result = DtResultType.Error;
                    returnValue.ErrorType = DtResultErrorType.Error;
                    //他ユーザへのアップロードは出来ません。
                    returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_COF_0004", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("101") });
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Result={0}", returnValue.Result);
            }
            return returnValue;
        }

        /// <summary>
        /// チェックアウトフォルダからのアップロード
        /// </summary>
        /// <param name="i_cabinet">ルートキャビネット情報</param>
        /// <param name="i_destPath">指定されたパス</param>
        /// <param name="io_fileItem">指定されたファイル情報/入口:ファイル情報実体,出口:ファイル情報</param>
        /// <param name="i_isNewItem">新規アップロードフラグ(true:新規ドキュメント,false:更新クライアントファイル)</param>
        /// <param name="i_logicViewModel">Logic ViewModel</param>
        /// <returns>失敗メッセージ情報,副作用検索結果</returns>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "<チェックアウトフォルダからのアップロードなので複雑さ問題なし。>")]
        [CLSCompliant(false)]
        public static CDtResultData AutoCheckInUpload(CDtAbstractRootItemInfo i_cabinet, string i_destPath, ref CDtItem io_fileItem, bool i_isNewItem, CDtLogicViewModel i_logicViewModel)
        {
            // Passes a null owner window, which the category importer below receives as its
            // i_ownerWindowInfo.
            return AutoCheckInUpload(i_cabinet, i_destPath, ref io_fileItem, i_isNewItem, i_logicViewModel, null);
        }

        /// <summary>
        /// チェックアウトフォルダからのアップロード
        /// </summary>
        /// <param name="i_cabinet">ルートキャビネット情報</param>
        /// <param name="i_destPath">指定されたパス</param>
        /// <param name="io_fileItem">指定されたファイル情報/入口:ファイル情報実体,出口:ファイル情報</param>
        /// <param name="i_isNewItem">新規アップロードフラグ(true:新規ドキュメント,false:更新クライアントファイル)</param>
        /// <param name="i_logicViewModel">Logic ViewModel</param>
        /// <param name="i_ownerWindowInfo">ダイアログオーナーウィンドウ情報</param>
        /// <returns>失敗メッセージ情報,副作用検索結果</returns>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "<チェックアウトフォルダからのアップロードなので複雑さ問題なし。>")]
        [CLSCompliant(false)]
        public static CDtResultData AutoCheckInUpload(CDtAbstractRootItemInfo i_cabinet, string i_destPath, ref CDtItem io_fileItem, bool i_isNewItem, CDtLogicViewModel i_logicViewModel, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {

            // Handled failures are reported through returnValue rather than as exceptions. Only
            // CDtFileConflictException, and any exception not caught below, leaves the method.
            CDtResultData returnValue = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                   "UploadPath={0} SourceFile={1}",
                                                   io_fileItem != null ? io_fileItem.Location : string.Empty, i_destPath);
                #region 入力ValueのぬるぽAssert

                // キャビネット
                if (null == i_cabinet)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
                }
                // ビューモデル
                if (null == i_logicViewModel)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                if (null == io_fileItem)
                {
                    io_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(io_fileItem, "io_fileItem");
                }

                #endregion

                //NOTE:
                /*
                 * カテゴリライブラリかの判定
                 */
                // カテゴリライブラリの場合はカテゴリライブラリ用のカテゴリ取込処理でアップロードさせる
                if (i_cabinet.IsThereforeLibrary)
                {
                    // A category library uploads through CDtCategoryImporter, using the dispatcher
                    // of the view model's owner window. The item the importer returns replaces
                    // io_fileItem, so the caller receives the class and attribute side effects
                    // mentioned below.
                    CDtCategoryImporter categoryImporter = new CDtCategoryImporter(i_cabinet as CDtCategory, i_logicViewModel.Agent.OwnerWindow.Dispatcher, i_ownerWindowInfo);
                    CDtItem resultItem = null;
                    if (i_isNewItem)
                    {
                        // A new item is imported as a category import item built from the folder
                        // part of its location, in DtCategoryImporterMode.Import. An update
                        // uploads io_fileItem itself in Upload mode.
                        string folderPath = CDtBrowserPathUtility.GetFolderPath(io_fileItem.Location, false);
                        resultItem = categoryImporter.Upload(DtCategoryImporterMode.Import, i_destPath, CDtCommonDataUtility.CreateCategoryImportFileItem(folderPath), null, true, null);
                    }
                    else
                    {
                        resultItem = categoryImporter.Upload(DtCategoryImporterMode.Upload, i_destPath, io_fileItem, null, true, null);
                    }
                    // A null item from the importer is reported as Failure without a message, and
                    // io_fileItem is left as it was.
                    if (null == resultItem)
                    {
                        returnValue.Result = DtResultType.Failure;
                        return returnValue;
                    }
                    // NOTE
                    // カテゴリにアップロードの場合
                    // クラス、属性などの副作用も受け取る必要があるので置き換える
                    io_fileItem = resultItem;
                }
                else
                {
                    // For a normal cabinet the two calls differ only in their third argument:
                    // false for a new document and true for an update of an existing client file.
                    // io_fileItem is not replaced on this route.
                    if (i_isNewItem)
                    {
                        i_cabinet.Upload(i_destPath, io_fileItem, false, false, null, true, i_logicViewModel, false, null);
                    }
                    else
                    {
                        i_cabinet.Upload(i_destPath, io_fileItem, true, false, null, true, i_logicViewModel, false, null);
                    }
                }
            }
            catch (CDtDuplicatedAndRenamedException exception)
            {
                // A duplicate that the server renamed still counts as an upload, and Result is
                // left untouched. io_fileItem is rebuilt as a FILE item at the renamed location,
                // and the caller gets it back through ref.
                CDtDefines.Logger.LogErrorException(exception);
                io_fileItem = CDtCommonDataUtility.CreateItem(exception.RenamedItemLocation, DtItemType.FILE);
            }
            catch (IOException exception)
            {
                // Local I/O failures are reported with MG_FLV_0045 and an error code looked up
                // from a fixed key, not from the exception. ErrorType is left at its default here.
                CDtDefines.Logger.LogErrorException(exception);
                returnValue.Result = DtResultType.Error;
                //ファイルの取り出しに失敗しました。
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0045,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("111") });
            }
            catch (CDtAccessDeniedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                // Among access-denied failures, a locked item gets its own key MG_FLV_0232 and
                // ErrorType Error. Other denials use MG_FLV_0019 and leave ErrorType at its
                // default.
                if (exception is CDtItemLockedException)
                {
                    returnValue.ErrorType = DtResultErrorType.Error;
                    returnValue.ErrorMessageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(
                                                       i_exception: exception,
                                                       i_key: CDtMessageId.MG_FLV_0232,
                                                       args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
                }
                else
                {
                    returnValue.ErrorMessageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(
                                                       i_exception: exception,
                                                       i_key: CDtMessageId.MG_FLV_0019,
                                                       args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
                }
            }
            catch (CDtDMSArgumentException exception)
            {
                // An argument error from the DMS shares the MG_FLV_0019 key with a plain access
                // denial, using the exception's own return code.
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0019,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtDiskFullException exception)
            {
                // A full disk is reported with MG_FLV_0166 and ErrorType Error, so it is marked
                // like the locked-item case above.
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0166,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtDBLockedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0185,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtFileConflictException exception)
            {
                // A file conflict is logged and rethrown unchanged, so it reaches the caller as an
                // exception rather than in returnValue.
                CDtDefines.Logger.LogErrorException(exception);

                throw;
            }
            catch (CDtInvalidTitleException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                // An invalid title already carries prepared message data, and that data is used as
                // it is.
                returnValue.ErrorMessageData = exception.DisplayMessageData;
            }
            catch (CDtItemNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                // An item the server cannot find is reported with MG_COF_0009 and ErrorType Error.
                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_COF_0009,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CIwException ex)
            {
                // Any CIwException not matched by an earlier clause gets a message built by
                // SetScenarioCommonErrorMessage from the exception, the result and the cabinet.
                CDtDefines.Logger.LogErrorException(ex);

                returnValue.Result = DtResultType.Error;
                //詳細メッセージを作成して格納
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, returnValue, i_cabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                 "Result={0}", returnValue.Result);
            }
            return returnValue;
        }
        #endregion
        #region CheckIn

        /// <summary>
        /// 自動チェックインを行う
        /// </summary>
        /// <param name="i_cabinet">ルートキャビネット情報</param>
        /// <param name="i_fileItem">チェックインファイル情報</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>処理結果とエラーメメッセージ情報</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "入力値の問題で処理中に失敗することがある。この値はチェックインで使われ、エラーをユーザに提供するために使われるが、想定外のExceptionの場合の仮対処")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2233:OperationsShouldNotOverflow",
            MessageId = "i_fileItem",
            Justification = "<ArgumentNull exceptionはCommonライブラリのExceptionの実装メソッドを通って来ますので大丈夫です。>")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "<自動チェックインのExceptionハンドル処理なので複雑さ問題なし。>")]
        [CLSCompliant(false)]
        public static CDtResultData AutoCheckIn(CDtAbstractRootItemInfo i_cabinet, CDtItem i_fileItem, string i_checkinComment)
        {
            #region 入力ValueのぬるぽAssert

            // キャビネット
            if (null == i_cabinet)
            {
                // Validation runs before the try and before the start entry is logged. The
                // check-in always requests DtVersionType.MAJOR_UP with the caller's comment.
                // Result starts as Success, and every catch clause below changes it to Error.
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            // フィル情報
            if (null == i_fileItem)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_fileItem, "i_fileItem");
            }

            #endregion

            CDtResultData returnValue = new CDtResultData();
            // 初期値をセット
            returnValue.Result = DtResultType.Success;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                   "File={0}", i_fileItem != null ? i_fileItem.Location : string.Empty);
                // C# rejects a catch clause whose type derives from one caught earlier, so each
                // clause below sees only what the earlier ones let through.
                // CDtInvalidVersionCommentException, placed after CDtDMSException, is therefore
                // not a CDtDMSException. CIwException then takes whatever is left.
                i_cabinet.CheckIn(i_fileItem, DtVersionType.MAJOR_UP, i_checkinComment);
            }
            catch (CDtDMSPropertyException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0012,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtAccessDeniedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                // An access denial names the item by the cabinet's display name, as well as giving
                // the exception's return code.
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0018,
                                                   args: new object[] { i_cabinet.GetDisplayItemName(i_fileItem.Location), CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtDMSArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0042,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtInvalidItemNameException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData = exception.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                // Example: if VersionCommentMaxLength is 0, the broken limit was not the
                // comment's. MG_FLV_0094 is skipped, and MG_FLV_0049 reports the folder and file
                // name limits instead. A positive value such as 256 is reported as the comment
                // limit. Both messages use the hexadecimal error code.
                if (exception.VersionCommentMaxLength > 0)
                {
                    returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0094,
                                                   args: new object[] { exception.VersionCommentMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode) });
                }
                else
                {
                    returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0049,
                                                   args: new object[] { exception.FolderNameMaxLength, exception.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode) });
                }
            }
            catch (CDtAddressMaxLengthOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                // An overlong address reports AddressMaxLength together with the hexadecimal error
                // code, and ErrorType is set to Error.
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0046,
                                                   args: new object[] { exception.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode) });
            }
            catch (CDtDBLockedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0185,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtResourceThresholdException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0230,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtDMSException exception)
            {
                // A DMS exception not matched by the more specific clauses above falls back to the
                // generic key MG_FLV_0019.
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0019,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtInvalidVersionCommentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                //コメントに指定可能な文字以外が含まれています。
                returnValue.ErrorMessageData = exception.DisplayMessageData;
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0019,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                 "Result={0}", returnValue.Result);
            }

            return returnValue;
        }

        #endregion
        #region UndoCheckOut

        /// <summary>
        /// 自動チェックインチェックオブジェクにたいする
        /// チェックアウトを取り消す
        /// </summary>
        /// <param name="i_cabinet">ルートキャビネット情報</param>
        /// <param name="i_fileItem">ファイル情報</param>
        /// <returns>失敗メッセージ</returns>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2233:OperationsShouldNotOverflow",
            MessageId = "i_fileItem",
            Justification = "<ArgumentNull exceptionはCommonライブラリのExceptionの実装メソッドを通って来ますので大丈夫です。>")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "<チェックアウト取り消しのExceptionハンドル処理なので複雑さ問題なし。>")]
        [CLSCompliant(false)]
        public static CDtResultData AutoCheckInUndoCheckOut(CDtAbstractRootItemInfo i_cabinet, CDtItem i_fileItem)
        {
            #region 入力ValueのぬるぽAssert

            // キャビネット
            if (null == i_cabinet)
            {
                // Follows the same shape as AutoCheckIn: validation before the try, Result
                // starting at Success, and exceptions from UndoCheckOut turned into message data.
                // Two cases differ. An item that no longer exists yields Failure with no message,
                // and CDtDMSArgumentException is only logged, which leaves Success.
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtAbstractRootItemInfo>(i_cabinet, "i_cabinet");
            }
            // フィル情報
            if (null == i_fileItem)
            {
                i_fileItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_fileItem, "i_fileItem");
            }
            #endregion
             
            CDtResultData returnValue = new CDtResultData();
            // 初期値をセット
            returnValue.Result = DtResultType.Success;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                   "File={0}", i_fileItem != null ? i_fileItem.Location : string.Empty);
                i_cabinet.UndoCheckOut(i_fileItem);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0043,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtAccessDeniedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0018,
                                                   args: new object[] { i_cabinet.GetDisplayItemName(i_fileItem.Location), CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtUnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                // The unauthorized-access key is chosen per cabinet by CDtCabinetHelper, as in
                // CheckOutCommon.
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_cabinet),
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtCredentialException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                // Credential failures and invalid licences share the key MG_FLV_0010 here, and
                // both leave ErrorType at its default.
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0010,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtDMSNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0040,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtItemNotFoundException exception)
            {
                // An item that is already gone ends quietly, with Failure and no ErrorMessageData,
                // so callers can tell this case apart from Error.
                CDtDefines.Logger.LogErrorException(exception);

                // メッセージ出さずに処理終了
                returnValue.Result = DtResultType.Failure;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0011,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtInvalidLicenseException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0010,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CDtInvalidItemNameException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                //パス、ドキュメント名に指定可能な文字以外が含まれています。
                returnValue.ErrorMessageData = exception.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                // Unlike AutoCheckIn, a text length failure here always reports the folder and
                // file name limits, without looking at VersionCommentMaxLength.
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0049,
                                                   args: new object[] { exception.FolderNameMaxLength, exception.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode) });
            }
            catch (CDtAddressMaxLengthOverException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                returnValue.Result = DtResultType.Error;
                returnValue.ErrorType = DtResultErrorType.Error;
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0046,
                                                   args: new object[] { exception.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exception.HexadecimalErrorCode) });
            }
            //現行仕様通り、ユーザへの例外処理は不要
            catch (CDtDMSArgumentException exception)
            {
                // The exception is only logged, so Result stays Success and no message is set.
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (CDtResourceThresholdException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                
                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0230,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            catch (CIwException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                
                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData
                    = CDtMessageDataCommon.CreateBrowserMessageData(
                                                   i_exception: exception,
                                                   i_key: CDtMessageId.MG_FLV_0019,
                                                   args: new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exception._ReturnCode) });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                 "Result={0}", returnValue.Result);
            }

            return returnValue;
        }
        #endregion

        /// <summary>
        /// チェックアウト管理テーブルから存在するダウンロードしたファイルを検体する
        /// </summary>
        /// <param name="i_fileItem">見つけたいファイルのDMSファイル情報</param>
        /// <returns>ダウンロードしたファイル情報</returns>
        private static DtFileItemBind findBindFileItem(CDtFileItem i_fileItem)
        {
            // Reads the whole checkout management list on every call and returns the first entry
            // whose location matches and whose local file still exists. An entry whose file was
            // deleted is skipped, so a later entry for the same location can still match. With no
            // match the freshly constructed entry is returned, and DownloadDocumentByStatus
            // downloads anew when its Path is empty.
            DtFileItemBind fileBind = new DtFileItemBind();

            IList<DtFileItemBind> fileBindList = CDtAutoCheckInUtility.ReadCheckoutMgnFile();
            foreach (DtFileItemBind item in fileBindList)
            {
                string checkItemLocation = i_fileItem.Location;
                //チェックアウト管理ドキュメントが存在するかどうか
                if (item.EqualsLocation(checkItemLocation) && File.Exists(item.Path))
                {
                    // The break keeps the first match, and the rest of the list is not searched.
                    fileBind = item;
                    break;
                }
            }

            return fileBind;
        }
    }
}
