/*
 * Drives automatic check-in of files that were checked out to local folders, deciding per file
 * whether to check it in, re-upload it while keeping it checked out, undo the checkout, or only
 * drop its local record. AutoCheckinInBrowser walks every entry returned by ReadCheckoutMgnFile,
 * while AutoCheckinInCommonDialog handles one path; both hand a DtFileItemBind to
 * autoCheckInCommon. That method gets a dialog result, makes sure a connected cabinet and the
 * server item are at hand, then dispatches to AutoCheckinAction or AutoUploadAction. Dialogs,
 * previews and connection run through the view model's Agent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtAutoCheckInMain
    /// </summary>
    public static class CDtAutoCheckInMain
    {
        #region 変数
        /// <summary>
        /// Holds the comment returned by the check-in comment dialog until AutoCheckIn receives it.
        /// Because it is static, every call of this class shares it. The library branches and the
        /// regular check-in branch set it back to empty after their check-in step.
        /// </summary>
        private static string s_checkInComment = string.Empty;
        #endregion ← 変数

        #region メソッド
        #region 自動チェックイン処理メソッド(ブラウザ)
        /// <summary>
        /// ブラウザ 自動チェックイン処理
        /// </summary>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="i_rootItemList">自動チェックインを行うキャビネット・ライブラリ一覧</param>
        [CLSCompliant(false)]
        public static CDtResultData AutoCheckinInBrowser(CDtLogicViewModel i_logicViewModel, Collection<IDtRootItemInfo> i_rootItemList)
        {
            // Starts as a fresh result and is returned unchanged when auto check-in is off or no
            // entry gets processed. Each processed entry overwrites it. After the loop it holds
            // the outcome of the last entry that reached autoCheckInCommon, or the Cancel or Error
            // of a failed cabinet fetch.
            var resultData = new CDtResultData();
            // Set once any entry reaches the NoAutoCheckInPdfList check. The finally block reads
            // it to decide whether to clear that list, and it does so on early returns too.
            bool isNoAutoCheckInPdfListChecked = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoCheckinInBrowser)), null, null);

                // A null argument is handed to CDtBrowserUtility.ValidateArgument, and whatever
                // that call returns replaces the parameter; a non-null argument is used unchanged.
                // The same pattern guards each public entry point in this class.
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                if (i_rootItemList == null)
                {
                    i_rootItemList = CDtBrowserUtility.ValidateArgument<Collection<IDtRootItemInfo>>(i_rootItemList, "i_rootItemList");
                }

                // Never changed in this method. It sits in autoCheckInCommon's i_isBrowser
                // position, so browser passes take the copy-dialog display and the preview
                // cancel-and-restore steps in AutoCheckinAction.
                bool hasPermission = true;

                // With the system setting off, nothing is read or shown. The finally block still
                // logs, and the list flag is still false, so NoAutoCheckInPdfList is left
                // untouched.
                if (!CDtUserSettings.SystemSettingXmlDocument.IsAutoCheckIn)
                {
                    return resultData;
                }

                // count is the 1-based position of the current entry and is compared with
                // checkOuts.Count to tell the last entry from the others. owner wraps the agent's
                // owner window and is the dialog owner handed to autoCheckInCommon.
                var checkOuts = CDtAutoCheckInUtility.ReadCheckoutMgnFile();
                var owner = new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow);
                int count = 0;

                foreach (DtFileItemBind fileItemBind in checkOuts)
                {
                    ++count;

                    IDtRootItemInfo rootItem = null;
                    CDtCabinet cabinet = null;
                    // isSkipped true means skip this entry. It is cleared only when a root matches, and
                    // set again if the file is monitored or listed in NoAutoCheckInPdfList.
                    bool isSkipped = true;
                    // One result per entry. It receives the status of the cabinet fetch in both
                    // the cabinet-id search and the library search, and only a Cancel or Error in
                    // it is acted on.
                    var result = new CDtResultData();
                    foreach (IDtRootItemInfo root in i_rootItemList)
                    {
                        // CabinetId is matched against each root address, ignoring case and in
                        // list order, so with duplicate addresses the first acceptable root is
                        // used.
                        if (fileItemBind.CabinetId.Equals(root.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            rootItem = root;
                            cabinet = rootItem as CDtCabinet;
                            // A root that is not itself a CDtCabinet but is connected has its
                            // cabinet fetched. Cancel or Error from that fetch ends the whole pass
                            // and later entries are not processed. A null cabinet without error
                            // keeps searching the other roots. rootItem stays set to this root, so
                            // the library fallback below is not tried, and unless another root
                            // matches, isSkipped stays true and the entry is skipped. A root that is
                            // not connected is accepted with cabinet null, and autoCheckInCommon
                            // fetches the cabinet later.
                            if (cabinet == null && rootItem.IsConnected && i_logicViewModel != null)
                            {
                                cabinet = CDtCabinetGetListCommon.GetCabinetData(root.Address, fileItemBind.Location, i_logicViewModel, result);
                                if (result.Result == DtResultType.Cancel || result.Result == DtResultType.Error)
                                {
                                    resultData = result;
                                    return resultData;
                                }
                                else if (cabinet == null)
                                {
                                    //ここでのキャビネットの取得失敗の場合院コードを退避しているためここでは何もしない
                                    continue;
                                }
                            }
                            // Reached when the root is a CDtCabinet, is not connected, or its
                            // cabinet fetch returned a cabinet. The break keeps the first such
                            // root.
                            isSkipped = false;
                            break;
                        }
                    }
                    // Fallback when no root address equals the CabinetId. The entry's Location is
                    // resolved to a library, and a root whose address equals that library's root
                    // path is accepted instead. For example, a CabinetId naming no listed root,
                    // with a Location inside a library rooted at a listed address, still finds
                    // that root here.
                    if (rootItem == null)
                    {
                        CDtLibraryData library = null;
                        try
                        {
                            // A missing library or a resolve timeout is logged and leaves library
                            // null, so the entry is skipped. Any other exception leaves the whole
                            // method through its finally block.
                            library = CDtLibraryManager.GetInstance().GetLibrary(fileItemBind.Location);
                        }
                        catch (CDtLibraryNotFoundException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            library = null;
                        }
                        catch (CDtLibraryResolveTimeoutException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            library = null;
                        }

                        if (library != null)
                        {
                            foreach (IDtRootItemInfo root in i_rootItemList)
                            {
                                if (library.LibraryRootPath.Equals(root.Address, StringComparison.OrdinalIgnoreCase))
                                {
                                    rootItem = root;
                                    cabinet = rootItem as CDtCabinet;
                                    // Same cabinet rules as the cabinet-id search. A Cancel or
                                    // Error from the fetch ends the pass and returns that result.
                                    // A null cabinet without error moves on to the next root while
                                    // rootItem stays set.
                                    if (cabinet == null && rootItem.IsConnected)
                                    {
                                        cabinet = CDtCabinetGetListCommon.GetCabinetData(root.Address, fileItemBind.Location, i_logicViewModel, result);
                                        if (result.Result == DtResultType.Cancel || result.Result == DtResultType.Error)
                                        {
                                            resultData = result;
                                            return resultData;
                                        }
                                        else if (cabinet == null)
                                        {
                                            //ここでのキャビネットの取得失敗の場合院コードを退避しているためここでは何もしない
                                            continue;
                                        }
                                    }
                                    isSkipped = false;
                                    break;
                                }
                            }
                        }
                    }
                    // isSkipped is false only right after rootItem was assigned, so this block
                    // always works with a matched root.
                    if (isSkipped == false)
                    {
                        if (rootItem != null)
                        {
                            // An entry whose location equals the file of any process monitor on
                            // the matched root is skipped in this pass. A null monitor list skips
                            // this check.
                            if (rootItem.ProcessMonitorList != null)
                            {
                                foreach (CDtProcessMonitor monitor in rootItem.ProcessMonitorList)
                                {
                                    if (fileItemBind.EqualsLocation(monitor.FileItem.Location))
                                    {
                                        isSkipped = true;
                                        break;
                                    }
                                }
                            }

                            // The view model's list of paths excluded from auto check-in is
                            // consulted only when the entry passed the monitor check. A location
                            // match skips the entry.
                            if (isSkipped == false && i_logicViewModel != null && i_logicViewModel.NoAutoCheckInPdfList != null)
                            {
                                foreach (string pdfFilePath in i_logicViewModel.NoAutoCheckInPdfList)
                                {
                                    if (fileItemBind.EqualsLocation(pdfFilePath))
                                    {
                                        isSkipped = true;
                                        break;
                                    }
                                }
                                // The list is cleared at the end of the pass once any entry has
                                // reached this check, matched or not. Entries skipped earlier, by
                                // no root match or a monitored process, do not cause it.
                                isNoAutoCheckInPdfListChecked = true;
                            }
                        }

                        if (isSkipped == false)
                        {
                            // The argument order maps hasPermission to i_isBrowser, true to
                            // i_isCheckLockFile, false to i_isProcessMonitorMode and false to
                            // i_isForceCheckOutCancel. With process-monitor mode off, each entry
                            // that passes autoCheckInCommon's root and file checks gets the auto
                            // check-in dialog, and the process type here is always NewItem.
                            resultData = autoCheckInCommon(owner, rootItem, cabinet, fileItemBind, hasPermission, DtProcessType.NewItem, true, false, i_logicViewModel, false);

                            // Only errors of entries before the last are shown here, because the
                            // loop goes on and overwrites resultData; the last entry's result is
                            // returned to the caller instead. With three entries, an Error on the
                            // second appears in a message box at count 2, while an Error on the
                            // third is returned. A Cancel never stops the loop.
                            if (count < checkOuts.Count)
                            {
                                if (resultData.Result == DtResultType.Error)
                                {
                                    // The message box runs through Agent.Invoke with the agent's
                                    // owner window and the error's message data.
                                    i_logicViewModel.Agent.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), i_logicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData);
                                }
                            }                            
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns for a failed cabinet fetch. The
                // list is cleared with SetNoAutoCheckInPdfList(null) whether or not any path in it
                // matched.
                if (isNoAutoCheckInPdfListChecked)
                {
                    i_logicViewModel.SetNoAutoCheckInPdfList(null);
                }
                CDtDefines.Logger.LogFunctionEnd("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoCheckinInBrowser)), "Result={0}", resultData.Result);
            }
            return resultData;
        }
        #endregion ← 自動チェックイン処理メソッド(ブラウザ)

        #region 自動チェックイン処理メソッド(共通ダイアログ)
        /// <summary>
        /// 共通ダイアログ 自動チェックイン処理
        /// </summary>
        /// <param name="i_ownerWindowInfo">オーナー情報</param>
        /// <param name="i_rootNode">ルートノード</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_targetFilePath">自動チェックイン対象のファイルパス</param>
        /// <param name="i_processType">処理モード</param>
        /// <param name="i_isProcessMonitorMode">プロセス監視からの起動かどうか</param>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="i_isModified">プロパティに変更が行われたかどうか</param>
        /// <param name="i_libraryFileData">ローカル上のファイルのメタ情報</param>
        /// <returns>処理結果のデータ</returns>
        [CLSCompliant(false)]
        public static CDtResultData AutoCheckinInCommonDialog(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet, string i_targetFilePath, DtProcessType i_processType, bool i_isProcessMonitorMode, CDtLogicViewModel i_logicViewModel, bool i_isModified, CDtLibraryFileData i_libraryFileData)
        {
            // Finds the checkout entry for one path and runs autoCheckInCommon on it. It picks the
            // forced undo-checkout variant when the local file looks unchanged since checkout. It
            // returns None for direct-reference cabinets and a warning when the found entry has no
            // cabinet id.
            var resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoCheckinInCommonDialog)), "File={0}", i_targetFilePath);

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                if (i_cabinet == null)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
                }
                if (i_libraryFileData == null)
                {
                    i_libraryFileData = CDtBrowserUtility.ValidateArgument<CDtLibraryFileData>(i_libraryFileData, "i_libraryFileData");
                }

                // Success is only a starting value. The direct-reference and missing-entry cases
                // overwrite it, and the remaining path replaces it with autoCheckInCommon's
                // result.
                resultData.Result = DtResultType.Success;

                // With FileDirectReference set, the call ends with None before the checkout list
                // is read.
                if (i_cabinet.FileDirectReference)
                {
                    resultData.Result = DtResultType.None;
                    return resultData;
                }

                // The first entry whose location equals the target path is used. If none matches,
                // bind stays the newly constructed instance. Either way, the CabinetId test below
                // ends the call when the id is null or empty.
                Collection<DtFileItemBind> checkOuts = CDtAutoCheckInUtility.ReadCheckoutMgnFile();
                DtFileItemBind bind = new DtFileItemBind();
                foreach (DtFileItemBind fileItemBind in checkOuts)
                {
                    if (fileItemBind.EqualsLocation(i_targetFilePath))
                    {
                        bind = fileItemBind;
                        break;
                    }
                }

                // A missing cabinet id becomes an Error of Warning type with message MG_FLV_0019
                // and the error code registered under "081".
                if (string.IsNullOrEmpty(bind.CabinetId))
                {
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorType = DtResultErrorType.Warning;
                    var messageId = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
                    resultData.ErrorMessageData = messageId;

                    return resultData;
                }
                DateTime? dt = null;
                // dt holds the local file's last write time only when the file at the entry's Path
                // exists. Any exception while reading it is logged and leaves dt null, which rules
                // out the unchanged-file shortcut below.
                try
                {
                    if (File.Exists(bind.Path))
                    {
                        FileInfo fi = new FileInfo(bind.Path);
                        dt = fi.LastWriteTime;
                    }
                }
                catch (Exception ex)
                {
                    dt = null;
                    CDtDefines.Logger.LogError("AutoCheckinInCommonDialog:checkinFileDateTime set faild.");
                    CDtDefines.Logger.LogErrorException(ex);
                }
                CDtDefines.Logger.LogComment(15u, "AutoCheckinInCommonDialog:i_isModified={0} isExistCheckOutFolder={1} checkinFileDateTime={2} modifiedTime={3}", i_isModified, i_libraryFileData.IsExistCheckoutFolder, dt, i_libraryFileData.ModifiedTime);

                //処理モード "情報の編集した場合" ＆ "変更がない" ＆ "チェックアウト先のキャビネットでチェックインが可能の場合"（10.11.46〜）
                if (!i_isModified && !i_libraryFileData.IsExistCheckoutFolder && i_cabinet.CabinetCapability.CheckinManagement && i_cabinet.CabinetCapability.UndoCheckoutManagement && dt != null)
                {
                    // The shortcut needs all of these: no edited properties, no checkout folder, a
                    // cabinet that manages both check-in and undo-checkout, and a stored
                    // ModifiedTime equal to the file's last write time. With equal times,
                    // i_isForceCheckOutCancel is true. In process-monitor mode with
                    // IsCheckInDialog set, autoCheckInCommon then picks CancelCheckOut for a
                    // non-direct-edit entry instead of a check-in.
                    if (i_libraryFileData.ModifiedTime != null)
                    {
                        if (i_libraryFileData.ModifiedTime.Equals(dt))
                        {
                            // Both calls pass false for i_isBrowser and i_isCheckLockFile. They
                            // differ only in the last argument, which forces the undo-checkout
                            // result.
                            resultData = autoCheckInCommon(i_ownerWindowInfo, i_rootNode, i_cabinet, bind, false, i_processType, false, i_isProcessMonitorMode, i_logicViewModel, true);
                            return resultData;
                        }
                    }
                }
                // Reached when any shortcut condition fails, including a null ModifiedTime or a
                // differing write time, so the normal result choice applies.
                resultData = autoCheckInCommon(i_ownerWindowInfo, i_rootNode, i_cabinet, bind, false, i_processType, false, i_isProcessMonitorMode, i_logicViewModel, false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoCheckinInCommonDialog)), "Result={0}", resultData.Result);
            }
            return resultData;
        }
        #endregion ← 自動チェックイン処理メソッド(共通ダイアログ)

        #region 自動チェックイン実行処理メソッド
        /// <summary>
        /// 自動チェックイン実行処理
        /// </summary>
        /// <param name="i_ownerWindowInfo">オーナー情報</param>
        /// <param name="i_rootNode">ルートノード</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_filePath">自動チェックイン対象のファイルパス</param>
        /// <param name="i_fileItem">自動チェックイン対象のアイテム</param>
        /// <param name="i_isNewItem">新規かどうか</param>
        /// <param name="i_isBrowser">ブラウザからの処理かどうか</param>
        /// <param name="i_processType">処理モード</param>
        /// <param name="i_result">自動チェックインダイアログで選択された結果</param>
        /// <param name="i_isCheckLockFile">ロックファイル確認の有無</param>
        /// <param name="i_isProcessMonitorMode">プロセス監視機能からの処理かどうか</param>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="o_newFileItem">チェックイン後のアイテム（ここに格納されるのは主にチェックイン対象がドキュメント台帳の場合の番号違いによって番号が変更されたもの）</param>
        /// <returns>処理結果のデータ</returns>
        [CLSCompliant(false)]
        public static CDtResultData AutoCheckinAction(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet, string i_filePath,
            CDtItem i_fileItem, bool i_isNewItem, bool i_isBrowser,
            DtProcessType i_processType, DtBrowserDialogResult i_result, bool i_isCheckLockFile, bool i_isProcessMonitorMode, CDtLogicViewModel i_logicViewModel, out CDtItem o_newFileItem)
        {
            // Carries out one choice from the auto check-in dialog for one item: check in, unlock
            // and check in, undo the checkout, or cancel. Any other choice, or an item that is not
            // a CDtFileItem, returns Success without doing anything.
            var resultData = new CDtResultData();
            // Presetting the out value keeps it assigned on every return. For library cabinets the
            // finally block replaces it with i_fileItem, which the ref upload calls can swap for a
            // renumbered item.
            o_newFileItem = i_fileItem;
            try
            {
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                if (i_cabinet == null)
                {
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
                }

                CDtDefines.Logger.LogFunctionStart("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoCheckinAction)), "DialogResult={0} CheckInPath={1} SourceFile={2}",
                     i_result.ToString(), (i_fileItem == null) ? string.Empty : i_fileItem.Location, i_filePath);

                resultData.Result = DtResultType.Success;

                var owner = i_ownerWindowInfo;
                var fileItem = i_fileItem as CDtFileItem;
                if (fileItem == null)
                {
                    return resultData;
                }
                // The copy dialog shows this location. Library cabinets show the local i_filePath
                // instead of the server location.
                var fileItemLocation = i_fileItem.Location;

                if (i_cabinet.IsThereforeLibrary)
                {
                    fileItemLocation = i_filePath;
                }

                // Stays None unless a browser call cancels a preview. The finally blocks restore a
                // preview only for MainWindow or SearchWindow, so None or any other window is not
                // reopened.
                DtPreviewWindow sourcePreviewWindow = DtPreviewWindow.None;

                //チェックインする
                if (i_result.Equals(DtBrowserDialogResult.AutoCheckInDialogCheckIn))
                {
                    // The copy dialog is created on every check-in through Agent.Invoke but shown
                    // only for browser calls. BeginInvoke shows it without waiting, and the
                    // finally block closes it in every case.
                    Window copyDialog = (Window)i_logicViewModel.Agent.Invoke(i_logicViewModel.CreateCopyDialogDelegate, i_ownerWindowInfo, fileItemLocation);
                    try
                    {
                        if (i_isBrowser)
                        {
                            // The item's preview is cancelled before any upload, and the window it
                            // was in is kept for restoring. Later dialogs then use the copy dialog
                            // as their owner.
                            sourcePreviewWindow = requestCancelPreview(i_fileItem, i_logicViewModel);
                            i_logicViewModel.Agent.BeginInvoke(i_logicViewModel.ShowCopyDialogHandleDelegate, copyDialog);
                            owner = new CDtBrowserDialogOwnerWindowInfo(copyDialog);
                        }
                        //新規か判定
                        if (!i_isNewItem)
                        {
                            //チェックインディレクトリ内に未登録（ただし、ネスト検索チェックインには非対応のため、チェックアウトディレクトリ直下が対象）
                            //のファイルが存在する場合はアップロードして登録を行う
                            resultData = CDtAutoCheckInDMS.PreUploadFromCheckoutFolder(owner, i_logicViewModel, i_cabinet, fileItem);
                            // A Cancel or Error from the pre-upload ends the action here. The
                            // finally block still restores the preview and closes the copy dialog.
                            if (resultData.Result == DtResultType.Cancel || resultData.Result == DtResultType.Error)
                            {
                                return resultData;
                            }
                        }

                        //ドキュメント台帳の場合、チェックインを行う前にアップロードを行う
                        if (i_cabinet.IsThereforeLibrary)
                        {
                            // The library variant passes the owner and takes i_fileItem by ref, so
                            // after a successful upload the code below works with the item the
                            // upload returned.
                            resultData = CDtAutoCheckInDMS.AutoCheckInUpload(i_cabinet, i_filePath, ref i_fileItem, i_isNewItem, i_logicViewModel, owner);

                            // Any result but Success skips the bookkeeping. Otherwise resultData
                            // is overwritten in turn by UpdateCheckoutMgnFile and
                            // RemoveFileItemBind, so the removal result is what the caller sees.
                            if (resultData.Result.Equals(DtResultType.Success))
                            {
                                var targetItem = i_cabinet.GetItem(null, null, i_fileItem);
                                resultData = CDtAutoCheckInUtility.UpdateCheckoutMgnFile(i_rootNode, i_cabinet, targetItem, i_filePath);

                                // The entry is looked up before RemoveFileItemBind runs, and its
                                // Path is the folder passed to CopyUpdateCacheMngFile. The item is
                                // fetched again after UpdateCheckoutMgnFile so the copy uses the
                                // cabinet's current data.
                                DtFileItemBind checkoutFolderItem = CDtAutoCheckInUtility.FindFileItemBind(i_fileItem.Location);

                                targetItem = i_cabinet.GetItem(null, null, i_fileItem);
                                i_cabinet.CopyUpdateCacheMngFile(checkoutFolderItem.Path, targetItem);

                                resultData = CDtAutoCheckInUtility.RemoveFileItemBind(i_fileItem.Location, i_filePath, i_processType, i_isCheckLockFile, i_isProcessMonitorMode);

                                // Properties in the view are refreshed only when the caller gave
                                // owner window info. The refreshed item combines the cabinet's
                                // basic properties with the extended properties of i_fileItem.
                                if (i_ownerWindowInfo != null)
                                {
                                    var checkIn = CDtCommonDataUtility.CreateFileItem(targetItem.Location, targetItem.BasicProperties, i_fileItem.ExtendProperties);
                                    CDtAutoCheckInDMS.FileItemUpdateProperties(i_logicViewModel.Agent, checkIn);
                                }
                                CDtDefines.Logger.LogComment(15u, "AutoCheckIn:{0} at {1}", i_fileItem.Location, "CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoCheckinAction)));
                            }
                            // The library branch never shows the comment dialog. The comment is
                            // cleared here whether or not the upload succeeded.
                            s_checkInComment = string.Empty;
                        }
                        else
                        {
                            resultData = CDtAutoCheckInDMS.AutoCheckInUpload(i_cabinet, i_filePath, ref i_fileItem, i_isNewItem, i_logicViewModel);
                            //アップロードでエラーの場合はここはスルー
                            if (!resultData.Result.Equals(DtResultType.Error))
                            {
                                //新規の場合はチェックアウト
                                if (i_isNewItem)
                                {
                                    // A new item is checked out after its upload only when the
                                    // cabinet does not require checkout. A locked item gives an
                                    // Error with the code under "131", and a locked database gives
                                    // a Warning MG_FLV_0185 with the exception's return code. Any
                                    // other CDtDMSException is only logged, so check-in continues.
                                    if (!i_cabinet.RequireCheckout)
                                    {
                                        try
                                        {
                                            i_cabinet.CheckOut(i_fileItem);
                                        }
                                        catch (CDtItemLockedException ex)
                                        {
                                            CDtDefines.Logger.LogErrorException(ex);
                                            resultData.Result = DtResultType.Error;
                                            resultData.ErrorType = DtResultErrorType.Error;
                                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(i_cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty("131"));//0099
                                            return resultData;
                                        }
                                        catch (CDtDBLockedException ex)
                                        {
                                            CDtDefines.Logger.LogErrorException(ex);
                                            resultData.Result = DtResultType.Error;
                                            resultData.ErrorType = DtResultErrorType.Warning;
                                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                                            return resultData;
                                        }
                                        catch (CDtDMSException ex)
                                        {
                                            CDtDefines.Logger.LogErrorException(ex);
                                        }
                                    }
                                }
                                // UpdateCheckoutMgnFile runs before the comment dialog, so the
                                // stored entry reflects the uploaded item even if the dialog is
                                // then cancelled.
                                var targetItem = i_cabinet.GetItem(null, null, i_fileItem);

                                resultData = CDtAutoCheckInUtility.UpdateCheckoutMgnFile(i_rootNode, i_cabinet, targetItem, i_filePath);

                                //CheckoutMgn.xmlにはコメントを設定しない。
                                //CheckoutMgn.xmlを補正処理(FixCheckoutMgn)で「DtBrowserInfo.xml」をもとにしてコメントを補完するようになったため。
                                CDtUserSettings.LoadSystemSettingSettingFile();

                                // The dialog returns an IList<object> whose first element is the
                                // DtBrowserDialogResult and whose second is the comment. Any
                                // answer other than OK returns Cancel before AutoCheckIn and
                                // leaves the checkout entry in place; the copy dialog still closes
                                // in the finally block.
                                if (i_cabinet.CanShowCheckinCommentDialog)
                                {
                                    bool isVisbleFileName = CDtLogicViewModelUtility.IsVisbleFileName(i_cabinet);

                                    IList<object> checkInResult = i_logicViewModel.Agent.Invoke(i_logicViewModel.ShowFileCheckInDialogDelegate, owner, i_fileItem.Location, false,
                                         i_cabinet.CheckinCommentManagement, isVisbleFileName, i_cabinet.RestrictData) as IList<object>;
                                    DtBrowserDialogResult dialogResult = (DtBrowserDialogResult)checkInResult[0];
                                    s_checkInComment = checkInResult[1] as string;

                                    if (!dialogResult.Equals(DtBrowserDialogResult.OK))
                                    {
                                        resultData.Result = DtResultType.Cancel;
                                        return resultData;
                                    }

                                }
                                // The check-in uses whatever s_checkInComment holds at this point.
                                // A non-Error result goes on to the same cache copy, entry removal
                                // and property refresh as the library branch.
                                resultData = CDtAutoCheckInDMS.AutoCheckIn(i_cabinet, i_fileItem, s_checkInComment);
                                if (!resultData.Result.Equals(DtResultType.Error))
                                {
                                    DtFileItemBind checkoutFolderItem = CDtAutoCheckInUtility.FindFileItemBind(i_fileItem.Location);

                                    targetItem = i_cabinet.GetItem(null, null, i_fileItem);
                                    i_cabinet.CopyUpdateCacheMngFile(checkoutFolderItem.Path, targetItem);

                                    resultData = CDtAutoCheckInUtility.RemoveFileItemBind(i_fileItem.Location, i_filePath, i_processType, i_isCheckLockFile, i_isProcessMonitorMode);

                                    if (i_ownerWindowInfo != null)
                                    {
                                        var checkIn = CDtCommonDataUtility.CreateFileItem(targetItem.Location, targetItem.BasicProperties, i_fileItem.ExtendProperties);
                                        CDtAutoCheckInDMS.FileItemUpdateProperties(i_logicViewModel.Agent, checkIn);
                                    }
                                    CDtDefines.Logger.LogComment(15u, "AutoCheckIn:{0} at {1}", i_fileItem.Location, "CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoCheckinAction)));
                                }
                                // Cleared after the check-in attempt, whether it failed or not. An
                                // upload error skips both the check-in and this reset.
                                s_checkInComment = string.Empty;
                            }
                        }
                    }
                    finally
                    {
                        // The preview is restored before the copy dialog closes, and both run even
                        // when the action returned early or threw.
                        if (DtPreviewWindow.MainWindow.Equals(sourcePreviewWindow) || DtPreviewWindow.SearchWindow.Equals(sourcePreviewWindow))
                        {
                            requestPreview(i_logicViewModel, sourcePreviewWindow);
                        }

                        i_logicViewModel.Agent.Invoke(i_logicViewModel.CloseCopyDialogHandleDelegate, copyDialog);
                    }
                }
                //「アンロック＆チェックインする」を選択
                else if (i_result == DtBrowserDialogResult.AutoCheckInDialogUnlockCheckin)
                {
                    // Same dialog, preview and pre-upload steps as the check-in branch, but the
                    // item ends up uploaded and still checked out. There is no comment dialog, no
                    // AutoCheckIn call and no RemoveFileItemBind. The checkout entry is updated
                    // last, so its result is returned.
                    Window copyDialog = (Window)i_logicViewModel.Agent.Invoke(i_logicViewModel.CreateCopyDialogDelegate, i_ownerWindowInfo, fileItemLocation);
                    try
                    {
                        if (i_isBrowser)
                        {
                            sourcePreviewWindow = requestCancelPreview(i_fileItem, i_logicViewModel);

                            i_logicViewModel.Agent.BeginInvoke(i_logicViewModel.ShowCopyDialogHandleDelegate, copyDialog);
                            owner = new CDtBrowserDialogOwnerWindowInfo(copyDialog);
                        }
                        //新規か判定
                        if (!i_isNewItem)
                        {
                            //チェックインディレクトリ内に未登録（ただし、ネスト検索チェックインには非対応のため、チェックアウトディレクトリ直下が対象）
                            //のファイルが存在する場合はアップロードして登録を行う
                            resultData = CDtAutoCheckInDMS.PreUploadFromCheckoutFolder(owner, i_logicViewModel, i_cabinet, fileItem);
                            if (resultData.Result == DtResultType.Cancel || resultData.Result == DtResultType.Error)
                            {
                                return resultData;
                            }
                        }


                        if (i_cabinet.IsThereforeLibrary)
                        {
                            resultData = CDtAutoCheckInDMS.AutoCheckInUpload(i_cabinet, i_filePath, ref i_fileItem, i_isNewItem, i_logicViewModel, owner);

                            if (resultData.Result.Equals(DtResultType.Success))
                            {
                                try
                                {
                                    // After a successful library upload the item is checked out
                                    // again. Lock errors map as in the check-in branch but with
                                    // the code under "151", and any other CDtDMSException is
                                    // logged and ignored.
                                    i_cabinet.CheckOut(i_fileItem);
                                }
                                catch (CDtItemLockedException ex)
                                {
                                    CDtDefines.Logger.LogErrorException(ex);
                                    resultData.Result = DtResultType.Error;
                                    resultData.ErrorType = DtResultErrorType.Error;
                                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(i_cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty("151"));
                                    return resultData;
                                }
                                catch (CDtDBLockedException ex)
                                {
                                    CDtDefines.Logger.LogErrorException(ex);
                                    resultData.Result = DtResultType.Error;
                                    resultData.ErrorType = DtResultErrorType.Warning;
                                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                                    return resultData;
                                }
                                catch (CDtDMSException ex)
                                {
                                    CDtDefines.Logger.LogErrorException(ex);
                                }
                                var targetItem = i_cabinet.GetItem(null, null, i_fileItem);

                                // The entry is looked up by the refetched item's location rather
                                // than by i_fileItem's, and it stays in the checkout list.
                                DtFileItemBind checkoutFolderItem = CDtAutoCheckInUtility.FindFileItemBind(targetItem.Location);

                                i_cabinet.CopyUpdateCacheMngFile(checkoutFolderItem.Path, targetItem);

                                if (i_ownerWindowInfo != null)
                                {
                                    var checkIn = CDtCommonDataUtility.CreateFileItem(targetItem.Location, targetItem.BasicProperties, i_fileItem.ExtendProperties);
                                    CDtAutoCheckInDMS.FileItemUpdateProperties(i_logicViewModel.Agent, checkIn);
                                }

                                resultData = CDtAutoCheckInUtility.UpdateCheckoutMgnFile(i_rootNode, i_cabinet, targetItem, i_filePath);
                            }

                            // Cleared only in the library variant of this branch; the regular
                            // variant neither reads nor writes the comment.
                            s_checkInComment = string.Empty;
                        }
                        else
                        {
                            // The regular variant uploads without an owner. For a new item on a
                            // cabinet without RequireCheckout it then checks the item out, and an
                            // ItemLocked error there uses the code under "141".
                            resultData = CDtAutoCheckInDMS.AutoCheckInUpload(i_cabinet, i_filePath, ref i_fileItem, i_isNewItem, i_logicViewModel);
                            //アップロードでエラーの場合はここはスルー
                            if (!resultData.Result.Equals(DtResultType.Error))
                            {
                                //新規の場合はチェックアウト
                                if (i_isNewItem)
                                {
                                    if (!i_cabinet.RequireCheckout)
                                    {
                                        try
                                        {
                                            i_cabinet.CheckOut(i_fileItem);
                                        }
                                        catch (CDtItemLockedException ex)
                                        {
                                            CDtDefines.Logger.LogErrorException(ex);
                                            resultData.Result = DtResultType.Error;
                                            resultData.ErrorType = DtResultErrorType.Error;
                                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(i_cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty("141"));//0099
                                            return resultData;
                                        }
                                        catch (CDtDBLockedException ex)
                                        {
                                            CDtDefines.Logger.LogErrorException(ex);
                                            resultData.Result = DtResultType.Error;
                                            resultData.ErrorType = DtResultErrorType.Warning;
                                            resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                                            return resultData;
                                        }
                                        catch (CDtDMSException ex)
                                        {
                                            CDtDefines.Logger.LogErrorException(ex);
                                        }
                                    }
                                }

                                var targetItem = i_cabinet.GetItem(null, null, i_fileItem);
                                DtFileItemBind checkoutFolderItem = CDtAutoCheckInUtility.FindFileItemBind(targetItem.Location);

                                i_cabinet.CopyUpdateCacheMngFile(checkoutFolderItem.Path, targetItem);

                                if (i_ownerWindowInfo != null)
                                {
                                    var checkIn = CDtCommonDataUtility.CreateFileItem(targetItem.Location, targetItem.BasicProperties, i_fileItem.ExtendProperties);
                                    CDtAutoCheckInDMS.FileItemUpdateProperties(i_logicViewModel.Agent, checkIn);
                                }

                                resultData = CDtAutoCheckInUtility.UpdateCheckoutMgnFile(i_rootNode, i_cabinet, targetItem, i_filePath);
                            }
                        }
                    }
                    finally
                    {
                        if (DtPreviewWindow.MainWindow.Equals(sourcePreviewWindow) || DtPreviewWindow.SearchWindow.Equals(sourcePreviewWindow))
                        {
                            requestPreview(i_logicViewModel, sourcePreviewWindow);
                        }
                        i_logicViewModel.Agent.Invoke(i_logicViewModel.CloseCopyDialogHandleDelegate, copyDialog);
                    }
                }
                else if (i_result == DtBrowserDialogResult.CancelCheckOut)
                {
                    // Undo-checkout path. No copy dialog is created, but a browser call still
                    // cancels and later restores the preview.
                    try
                    {
                        if (i_isBrowser)
                        {
                            sourcePreviewWindow = requestCancelPreview(i_fileItem, i_logicViewModel);
                        }

                        bool isInvalidException = false;
                        // A Cancel from the undo is remembered because the steps that follow
                        // replace resultData.
                        resultData = CDtAutoCheckInDMS.AutoCheckInUndoCheckOut(i_cabinet, i_fileItem);
                        if (resultData.Result.Equals(DtResultType.Cancel))
                        {
                            isInvalidException = true;
                        }

                        if (!resultData.Result.Equals(DtResultType.Error))
                        {

                            // Unless the undo failed, the checkout entry is removed, and with
                            // owner info the view's properties are refreshed from the cabinet.
                            resultData = CDtAutoCheckInUtility.RemoveFileItemBind(i_fileItem.Location, i_filePath, i_processType, i_isCheckLockFile, i_isProcessMonitorMode);

                            if (i_ownerWindowInfo != null)
                            {
                                var targetItem = i_cabinet.GetItem(null, null, i_fileItem);
                                var checkIn = CDtCommonDataUtility.CreateFileItem(targetItem.Location, targetItem.BasicProperties, i_fileItem.ExtendProperties);
                                CDtAutoCheckInDMS.FileItemUpdateProperties(i_logicViewModel.Agent, checkIn);
                            }

                            // After a successful removal, items whose original location passes
                            // IsPdf or IsIwb also have their file cache removed.
                            if (resultData.Result.Equals(DtResultType.Success))
                            {
                                if (CDtBrowserCheckUtility.IsPdf(fileItem.Location) || CDtBrowserCheckUtility.IsIwb(fileItem.Location))
                                {
                                    var itemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, i_cabinet);
                                    i_cabinet.RemoveFileCache(itemWrapper);
                                }
                            }

                        }
                        // Example: the undo returns Cancel and RemoveFileItemBind returns Success,
                        // so the result is turned back into Cancel. An Error from the removal is
                        // kept as Error.
                        if (isInvalidException)
                        {
                            if (!resultData.Result.Equals(DtResultType.Error))
                            {
                                //無効例外発生時はキャンセルにする
                                resultData.Result = DtResultType.Cancel;
                            }
                        }
                    }
                    finally
                    {
                        if (DtPreviewWindow.MainWindow.Equals(sourcePreviewWindow) || DtPreviewWindow.SearchWindow.Equals(sourcePreviewWindow))
                        {
                            requestPreview(i_logicViewModel, sourcePreviewWindow);
                        }
                    }
                }
                else if (i_result == DtBrowserDialogResult.Cancel)
                {
                    resultData.Result = DtResultType.Cancel;
                }
            }
            finally
            {
                // i_cabinet is null-checked because this block runs on every exit of the method.
                if (i_cabinet != null && i_cabinet.IsThereforeLibrary)
                {
                    o_newFileItem = i_fileItem;
                }
                CDtDefines.Logger.LogFunctionEnd("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoCheckinAction)), "Result={0}", resultData.Result);
            }
            return resultData;
        }
        #endregion ← 自動チェックイン実行処理メソッド

        #region アップロード実行処理メソッド
        /// <summary>
        /// アップロード実行処理
        /// </summary>
        /// <param name="i_ownerWindowInfo">オーナー情報</param>
        /// <param name="i_logicViewModel">ブラウザViewModel・Callback</param>
        /// <param name="i_cabinet">処理対象のキャビネット</param>
        /// <param name="i_filePath">処理対象のファイルパス</param>
        /// <param name="io_fileItem">処理対象のファイルアイテム</param>
        /// <param name="i_isNewItem">新規ファイルかどうか</param>
        /// <param name="i_isBrowser">ブラウザからの処理かどうか</param>
        /// <param name="i_processType">処理モード</param>
        /// <param name="i_result">自動チェックインダイアログで選択された結果</param>
        /// <returns>処理結果のデータ</returns>
        [CLSCompliant(false)]
        public static CDtResultData AutoUploadAction(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel, CDtCabinet i_cabinet, string i_filePath,
             ref CDtFileItem io_fileItem, bool i_isNewItem, bool i_isBrowser,
             DtProcessType i_processType, DtBrowserDialogResult i_result)
        {
            // Handles the two upload-dialog choices: upload and end the checkout, or only end it.
            // A Cancel choice returns Cancel and any other returns Success. When a successful
            // upload moves the item to another location, io_fileItem is replaced so the caller
            // sees the new one.
            var resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoUploadAction)), "DialogResult={0} CheckInPath={1} SourceFile={2}",
                     i_result.ToString(), (io_fileItem == null) ? string.Empty : io_fileItem.Location, i_filePath);

                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                resultData.Result = DtResultType.Success;

                var owner = i_ownerWindowInfo;

                // serverModified is the modified time of the item as the caller passed it. It is
                // compared below with the time stored in the checkout entry.
                DateTime serverModified = DateTime.MinValue;

                var fileItem = io_fileItem as CDtFileItem;
                if (fileItem == null || io_fileItem == null)
                {
                    return resultData;
                }
                serverModified = io_fileItem.Modified;

                //「チェックイン(アップロード)する」を選択
                if (i_result == DtBrowserDialogResult.AutoCheckInDialogCheckInAndUnCheckOut)
                {
                    // Unlike AutoCheckinAction, no preview is cancelled. The copy dialog is shown
                    // only for browser calls and is always closed in the finally block.
                    Window copyDialog = (Window)i_logicViewModel.Agent.Invoke(i_logicViewModel.CreateCopyDialogDelegate, i_ownerWindowInfo, io_fileItem.Location);
                    try
                    {
                        if (i_isBrowser)
                        {
                            i_logicViewModel.Agent.BeginInvoke(i_logicViewModel.ShowCopyDialogHandleDelegate, copyDialog);
                            owner = new CDtBrowserDialogOwnerWindowInfo(copyDialog);
                        }
                        //新規か判定
                        if (!i_isNewItem)
                        {
                            //チェックインディレクトリ内に未登録（ただし、ネスト検索チェックインには非対応のため、チェックアウトディレクトリ直下が対象）
                            //のファイルが存在する場合はアップロードして登録を行う
                            resultData = CDtAutoCheckInDMS.PreUploadFromCheckoutFolder(owner, i_logicViewModel, i_cabinet, fileItem);
                            if (resultData.Result == DtResultType.Cancel || resultData.Result == DtResultType.Error)
                            {
                                return resultData;
                            }
                        }
                        if (io_fileItem == null)
                        {
                            CDtDefines.Logger.LogError("io_fileItem is null");
                            return resultData;
                        }

                        // A new item for the same location is built for the upload, so whether its
                        // Modified is set decides the time the cabinet receives.
                        CDtItem targetItem = CDtCommonDataUtility.CreateItem(io_fileItem.Location, DtItemType.FILE);

                        DtFileItemBind fileItemBind = CDtAutoCheckInUtility.FindFileItemBind(io_fileItem.Location);
                        //CheckinMgnのデータとサーバーの最終更新日時が同じの場合のみ最終更新日時を設定するので
                        //それ以外はNULL日付を設定し、キャビネット側で最新状況から更新するようにしてもらう
                        //v10.10.53〜処理モード情報の編集
                        //コピーダイアログの情報及び更新がCheckinMgnとサーバーが同じかの条件を戻して
                        //複数ファイルが更新されてしまうようになっていたので条件一致で戻るようにした。
                        //v10.10.69 QA768
                        if (resultData.DetailData != null)
                        {
                            if ((bool)resultData.DetailData)
                            {
                                targetItem.Modified = DateTime.MinValue;
                                CDtDefines.Logger.LogComment(15u, "ExecuteCheckoutFolder:Modified:{0} at {1}", targetItem.Modified, "CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoUploadAction)));
                                resultData.DetailData = null;
                            }
                        }
                        else if (!string.IsNullOrEmpty(fileItemBind.CabinetId) && serverModified.Equals(fileItemBind.ServerTime))
                        {
                            targetItem.Modified = serverModified;
                        }

                        // The location before upload is kept because AutoCheckInUpload takes
                        // targetItem by ref and may return it at another location.
                        string location = targetItem.Location;

                        resultData = CDtAutoCheckInDMS.AutoCheckInUpload(i_cabinet, i_filePath, ref targetItem, i_isNewItem, i_logicViewModel);
                        // A non-Error upload removes the checkout entry with the overload that has
                        // no lock-file or monitor flags. A location change, compared ignoring
                        // case, is passed back through io_fileItem.
                        if (!resultData.Result.Equals(DtResultType.Error))
                        {
                            if (io_fileItem != null)
                            {
                                resultData = CDtAutoCheckInUtility.RemoveFileItemBind(io_fileItem.Location, i_filePath, i_processType);
                            }
                            if (!location.Equals(targetItem.Location, StringComparison.OrdinalIgnoreCase))
                            {
                                io_fileItem = CDtCommonDataUtility.CreateFileItem(targetItem.Location);
                            }
                        }
                    }
                    catch (CDtFileConflictException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);

                        CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0096", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));

                        var result = (CDtMessageBoxResultData)i_logicViewModel.Agent.Invoke(new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), owner, messageData);

                        if (result.MessageResult.Equals(DtMessageResult.No))
                        {
                            resultData.Result = DtResultType.Cancel;
                            return resultData;
                        }
                        else
                        {
                            if (io_fileItem != null)
                            {
                                var targetItem = CDtCommonDataUtility.CreateItem(io_fileItem.Location, DtItemType.FILE);
                                resultData = CDtAutoCheckInDMS.AutoCheckInUpload(i_cabinet, i_filePath, ref targetItem, i_isNewItem, i_logicViewModel);
                            }
                        }

                        if (resultData.Result.Equals(DtResultType.Error))
                        {
                            return resultData;
                        }
                    }
                    finally
                    {
                        i_logicViewModel.Agent.Invoke(i_logicViewModel.CloseCopyDialogHandleDelegate, copyDialog);
                    }
                }
                //「チェックインせず処理終了する」を選択
                else if (i_result == DtBrowserDialogResult.AutoCheckInDialogUnCheckOut)
                {
                    // Ending the checkout only drops the entry without any upload, and the result
                    // is then forced to Cancel whatever the removal returned.
                    resultData = CDtAutoCheckInUtility.RemoveFileItemBind(io_fileItem.Location, i_filePath, i_processType);
                    resultData.Result = DtResultType.Cancel;
                }
                else if (i_result == DtBrowserDialogResult.Cancel)
                {
                    resultData.Result = DtResultType.Cancel;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(AutoUploadAction)), "Result={0}", resultData.Result);
            }
            return resultData;
        }
        #endregion ← アップロード実行処理メソッド

        #region 自動チェックイン時のチェックアウト状態変更ダイアログ表示メソッド
        /// <summary>
        /// 自動チェックイン時のチェックアウト状態処理確認ダイアログの表示
        /// </summary>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="i_ownerWindowInfo">オーナー情報</param>
        /// <param name="i_fileName">表示用ファイル名</param>
        /// <param name="i_autoCheckInDialogType">自動チェックインダイアログタイプ</param>
        /// <param name="i_undoCheckoutManagement">チェックアウト解除管理の有無</param>
        /// <returns>ダイアログで選択された結果</returns>
        public static DtBrowserDialogResult ShowAutoCheckInDialog(CDtLogicViewModel i_logicViewModel, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, string i_fileName, DtAutoCheckInDialogType i_autoCheckInDialogType, bool i_undoCheckoutManagement)
        {
            // Shows the auto check-in dialog through the agent and returns the chosen
            // DtBrowserDialogResult. A None dialog type returns Cancel without showing anything.
            // The value the dialog delegate returns is cast, so it must be a
            // DtBrowserDialogResult.
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            if (i_autoCheckInDialogType.Equals(DtAutoCheckInDialogType.None))
            {
                return DtBrowserDialogResult.Cancel;
            }
            CDtDefines.Logger.LogComment(15u, "ShowAutoCheckInDialog:i_fileName={0} i_autoCheckInDialogType={1} i_undoCheckoutManagement={2} at {3}",
                i_fileName, i_autoCheckInDialogType.ToString(), i_undoCheckoutManagement, "CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(ShowAutoCheckInDialog)));

            return (DtBrowserDialogResult)i_logicViewModel.Agent.Invoke(i_logicViewModel.ShowAutoCheckInDialogDelegate, i_ownerWindowInfo, i_fileName, i_autoCheckInDialogType, i_undoCheckoutManagement);
        }
        #endregion ← 自動チェックイン時のチェックアウト状態変更ダイアログ表示メソッド

        #region 自動チェックイン処理メソッド
        /// <summary>
        /// 自動チェックイン 共通処理
        /// </summary>
        /// <param name="i_ownerWindowInfo">オーナー情報</param>
        /// <param name="i_rootNode">ルートノード</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_itemBind">チェックイン対象のチェックインファイル情報</param>
        /// <param name="i_isBrowser">ブラウザからの処理かどうか</param>
        /// <param name="i_processType">処理モード</param>
        /// <param name="i_isProcessMonitorMode">プロセス監視機能からの処理かどうか</param>
        /// <param name="i_isCheckLockFile">ロックファイル確認の有無</param>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="i_isForceCheckOutCancel">チェックアウト解除確認ダイアログは必ず表示する(デフォルトはfalse)</param>
        /// <returns>処理結果のデータ</returns>
        private static CDtResultData autoCheckInCommon(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, IDtRootItemInfo i_rootNode, CDtCabinet i_cabinet, DtFileItemBind i_itemBind, bool i_isBrowser,
            DtProcessType i_processType, bool i_isCheckLockFile, bool i_isProcessMonitorMode, CDtLogicViewModel i_logicViewModel, bool i_isForceCheckOutCancel)
        {
            // Runs the shared decision for one checkout entry. Nothing happens without a root node
            // or a local file. Otherwise the dialog result is chosen, the cabinet and server item
            // are prepared, and the choice goes to AutoCheckinAction or AutoUploadAction. Early
            // returns give the default result, whose Result is never set here.
            var resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(autoCheckInCommon)), "ItemBind={0}", i_itemBind.Path);
                bool isNewItem = false;
                CDtItem item = null;
                CDtFileItem fileItem = null;

                if (i_rootNode == null)
                {
                    return resultData;
                }

                //チェックファイルのローカルにファイルの実体有無
                if (!File.Exists(i_itemBind.Path))
                {
                    return resultData;
                }

                // Direct network editing offers the unlock variant of the dialog, and every other
                // entry gets the check-in or undo-checkout variant. iTransferType is therefore
                // never None when the dialog is shown.
                var iTransferType = DtAutoCheckInDialogType.None;
                if (i_itemBind.NetworkDirectEdit)
                {
                    iTransferType = DtAutoCheckInDialogType.UnlockUndoCheckOutCheckIn;
                }
                else
                {
                    iTransferType = DtAutoCheckInDialogType.CheckInUndoCheckOut;
                }

                string fileName = Path.GetFileName(i_itemBind.Path);

                //Modal対応で外側の中途でクリアするとダメ
                DtBrowserDialogResult dialogResult = DtBrowserDialogResult.None;

                // The settings are reloaded first, so the IsCheckInDialog value read next comes
                // from the latest load.
                CDtUserSettings.LoadSystemSettingSettingFile();

                // The dialog is shown unless process-monitor mode is on and IsCheckInDialog is
                // set. In that case no dialog appears: the force flag with a non-direct-edit entry
                // gives CancelCheckOut, and anything else gives AutoCheckInDialogCheckIn. A
                // direct-edit entry with the force flag, for example, still gets
                // AutoCheckInDialogCheckIn.
                if ((i_isProcessMonitorMode && !CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog) || !i_isProcessMonitorMode)
                {
                    dialogResult = ShowAutoCheckInDialog(i_logicViewModel, i_ownerWindowInfo, fileName, iTransferType, i_itemBind.UndoCheckoutManagement);
                }
                else
                {
                    if (i_isForceCheckOutCancel && iTransferType.Equals(DtAutoCheckInDialogType.CheckInUndoCheckOut))
                    {
                        dialogResult = DtBrowserDialogResult.CancelCheckOut;
                    }
                    else
                    {
                        dialogResult = DtBrowserDialogResult.AutoCheckInDialogCheckIn;
                    }
                }

                // Only these five results go on. Cancel returns Cancel, and any other result
                // returns the default result untouched.
                if (dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogCheckIn) || dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogUnlockCheckin) || dialogResult.Equals(DtBrowserDialogResult.CancelCheckOut)
                    || dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogCheckInAndUnCheckOut) || dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogUnCheckOut))
                {
                    // A missing cabinet is fetched for the root's address and the entry's
                    // Location. Cancel or Error is returned as is, and a null cabinet without
                    // error becomes a Warning MG_FLV_0188 with the code under "031". Without a
                    // view model, the default result is returned. A cabinet fetched here skips the
                    // connection check below.
                    if (i_cabinet == null)
                    {
                        if (i_logicViewModel != null)
                        {
                            var getCabinetResult = new CDtResultData();
                            i_cabinet = CDtCabinetGetListCommon.GetCabinetData(i_rootNode.Address, i_itemBind.Location, i_logicViewModel, getCabinetResult);
                            if (getCabinetResult.Result == DtResultType.Cancel || getCabinetResult.Result == DtResultType.Error)
                            {
                                resultData = getCabinetResult;
                                return resultData;
                            }
                            else if (i_cabinet == null)
                            {
                                //ここに来てcabinetがNULLの場合はAPI失敗なので設定を補正する
                                resultData.Result = DtResultType.Error;
                                resultData.ErrorType = DtResultErrorType.Warning;
                                //タイムアウトエラーコード
                                var messageId = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0188", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                                resultData.ErrorMessageData = messageId;
                                return resultData;
                            }
                        }
                        else
                        {
                            return resultData;
                        }
                    }
                    else if (!i_cabinet.IsConnected && !dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogUnCheckOut))
                    {
                        // A disconnected cabinet is connected through Agent.Invoke, except for the
                        // un-checkout choice, which needs no server item. Any non-Success connect
                        // result is copied field by field and returned.
                        var connectHandler = new connectDelegate(connect);

                        var connectResult = (CDtResultData)i_logicViewModel.Agent.Invoke(connectHandler, i_cabinet, i_ownerWindowInfo, i_logicViewModel);

                        if (!connectResult.Result.Equals(DtResultType.Success))
                        {
                            resultData.Result = connectResult.Result;
                            resultData.ErrorMessageData = connectResult.ErrorMessageData;
                            resultData.ErrorType = connectResult.ErrorType;
                            resultData.DetailData = connectResult.DetailData;
                            return resultData;
                        }
                    }

                    try
                    {
                        // fileItem starts as an item built from the entry's Location, which is all
                        // the un-checkout choice uses. Other choices fetch the server item, and
                        // anything that is not a file ends with error MG_FLV_0051, its display
                        // name and the code under "091".
                        fileItem = CDtCommonDataUtility.CreateFileItem(i_itemBind.Location);
                        if (!dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogUnCheckOut))
                        {
                            item = i_cabinet.GetItem(null, null, fileItem);

                            if (!item.FileType.Equals(DtItemType.FILE))
                            {
                                resultData.Result = DtResultType.Error;
                                resultData.ErrorType = DtResultErrorType.Error;
                                var target = i_cabinet.GetDisplayItemName(item.Location);
                                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0051", target, CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                                return resultData;
                            }
                            fileItem = item as CDtFileItem;
                        }
                    }
                    catch (CDtItemNotFoundException ex)
                    {
                        // An item missing on the server marks the entry as new, and fileItem stays
                        // the one built from the location. AutoCheckinAction or AutoUploadAction
                        // then receives isNewItem true.
                        CDtDefines.Logger.LogErrorException(ex);
                        isNewItem = true;
                    }
                    catch (CIwException ex)
                    {
                        // Any other CIwException drops the checkout entry and returns the
                        // removal's result without running an action.
                        CDtDefines.Logger.LogErrorException(ex);
                        resultData = CDtAutoCheckInUtility.RemoveFileItemBind(i_itemBind.Location, i_itemBind.Path, i_processType);
                        return resultData;
                    }

                    if (dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogCheckIn) || dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogUnlockCheckin) || dialogResult.Equals(DtBrowserDialogResult.CancelCheckOut))
                    {
                        CDtItem newFileItem = null;
                        // The out item is only compared with fileItem and logged when their
                        // locations differ; nothing else uses it.
                        resultData = AutoCheckinAction(i_ownerWindowInfo, i_rootNode, i_cabinet, i_itemBind.Path, fileItem, isNewItem,
                            i_isBrowser, i_processType, dialogResult, i_isCheckLockFile, i_isProcessMonitorMode, i_logicViewModel, out newFileItem);

                        if (fileItem != null && fileItem.Location != null && newFileItem != null && newFileItem.Location != null)
                        {
                            if (!fileItem.Location.Equals(newFileItem.Location))
                            {
                                CDtDefines.Logger.LogComment(15u, "fileItem.Location={0} newFileItem.Location={1} at {2}",
                                    fileItem.Location, newFileItem.Location, "CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(autoCheckInCommon)));
                            }
                        }
                    }
                    else if (dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogCheckInAndUnCheckOut) || dialogResult.Equals(DtBrowserDialogResult.AutoCheckInDialogUnCheckOut))
                    {
                        // fileItem is passed by ref, but a replaced item is not read after this
                        // call.
                        resultData = AutoUploadAction(i_ownerWindowInfo, i_logicViewModel, i_cabinet, i_itemBind.Path, ref fileItem, isNewItem, i_isBrowser, i_processType, dialogResult);
                    }
                }
                else
                {
                    if (dialogResult.Equals(DtBrowserDialogResult.Cancel))
                    {
                        resultData.Result = DtResultType.Cancel;
                    }
                    return resultData;
                }
                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(autoCheckInCommon)), "Result={0}", resultData.Result);
            }
        }
        #endregion ← 自動チェックイン処理メソッド

        #region 接続処理メソッド
        /// <summary>
        /// 接続処理メソッド
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_ownerWindowInfo">オーナー情報</param>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <returns>接続処理の結果</returns>
        private static CDtResultData connect(CDtCabinet i_cabinet, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel)
        {
            // Runs through connectDelegate and Agent.Invoke and returns the cabinet's own
            // connection result unchanged.
            return i_cabinet.Connect(i_ownerWindowInfo, i_logicViewModel);
        }
        #endregion ← 接続処理メソッド

        #region プレビューキャンセル要求処理
        /// <summary>
        /// プレビューキャンセル要求処理
        /// </summary>
        /// <param name="i_fileItem">セットされているプレビューのファイルアイテム</param>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <returns>キャンセル前にいたプレビュー状態</returns>
        private static DtPreviewWindow requestCancelPreview(CDtItem i_fileItem, CDtLogicViewModel i_logicViewModel)
        {
            // Without a view model the preview is left alone and None is returned, so the later
            // restore step is skipped.
            DtPreviewWindow previewWindow = DtPreviewWindow.None;

            if (i_logicViewModel != null)
            {
                var cancelPreviewHandler = new cancelPreviewDelegate(cancelPreview);
                previewWindow = (DtPreviewWindow)i_logicViewModel.Agent.Invoke(cancelPreviewHandler, i_logicViewModel, i_fileItem);
            }
            return previewWindow;
        }
        #endregion ← プレビューキャンセル要求処理

        #region プレビューキャンセル処理
        /// <summary>
        /// プレビューキャンセル処理
        /// </summary>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="i_fileItem">セットされているプレビューのファイルアイテム</param>
        /// <returns>キャンセル前にいたプレビュー状態</returns>
        private static DtPreviewWindow cancelPreview(CDtLogicViewModel i_logicViewModel, CDtItem i_fileItem)
        {
            DtPreviewWindow previewWindow = DtPreviewWindow.None;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(cancelPreview)), null, null);

                // The current preview window for the item's location is used first. If it reports
                // None, the status manager's record of the window before the preview is tried. The
                // preview is then cancelled with SettingCompletleEdit, and the window type is
                // returned for restoring.
                previewWindow = i_logicViewModel.Agent.PreviewHelper.GetPreviewWindowType(i_fileItem.Location);
                if (DtPreviewWindow.None.Equals(previewWindow))
                {
                    previewWindow = i_logicViewModel.Agent.PreviewHelper.StatusManager.GetBeforePreviewWindowType(i_fileItem.Location);
                }

                CDtPreviewCommon.CancelPreview(i_logicViewModel, i_logicViewModel.Agent, DtPreviewCancelType.SettingCompletleEdit, previewWindow);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(cancelPreview)), null, null);
            }
            return previewWindow;
        }
        #endregion ← プレビューキャンセル処理

        #region プレビュー復帰要求処理
        /// <summary>
        /// プレビュー復帰要求処理
        /// </summary>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="i_previewWindow">復帰対象のプレビュー</param>
        private static void requestPreview(CDtLogicViewModel i_logicViewModel, DtPreviewWindow i_previewWindow)
        {
            if (i_logicViewModel != null)
            {
                // Runs setPreview through the agent; nothing happens without a view model.
                var setPreviewHandler = new setPreviewDelegate(setPreview);
                i_logicViewModel.Agent.Invoke(setPreviewHandler, i_logicViewModel, i_previewWindow);
            }
        }
        #endregion ← プレビュー復帰要求処理

        #region プレビュー復帰処理
        /// <summary>
        /// プレビュー復帰処理
        /// </summary>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="i_previewWindow">復帰対象のプレビュー</param>
        private static void setPreview(CDtLogicViewModel i_logicViewModel, DtPreviewWindow i_previewWindow)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(setPreview)), null, null);

                // The preview is pushed again for the saved window with a one-element index list
                // holding 0. If no push delegate is set, nothing is restored.
                if (i_logicViewModel.PushPreviewDownloadCommandDelegate != null)
                {
                    i_logicViewModel.PushPreviewDownloadCommandDelegate(i_logicViewModel, null, i_previewWindow, new List<int> { 0 });
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtAutoCheckInMain." + CIwLogger.GetMethodName(nameof(setPreview)), null, null);
            }
        }
        #endregion ← プレビュー復帰処理

        #region デリゲート
        /// <summary>
        /// プレビュー停止要求デリゲート
        /// </summary>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="i_fileItem">セットされているプレビューのファイルアイテム</param>
        /// <returns>キャンセル前にいたプレビュー状態</returns>
        private delegate DtPreviewWindow cancelPreviewDelegate(CDtLogicViewModel i_logicViewModel, CDtItem i_fileItem);

        /// <summary>
        /// 接続処理要求デリゲート
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_ownerWindowInfo">オーナー情報</param>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <returns>接続処理の結果</returns>
        private delegate CDtResultData connectDelegate(CDtCabinet i_cabinet, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLogicViewModel i_logicViewModel);

        /// <summary>
        /// プレビュー復帰要求デリゲート
        /// </summary>
        /// <param name="i_logicViewModel">ブラウザView・Callback</param>
        /// <param name="i_previewWindow">復帰対象のプレビュー</param>
        private delegate void setPreviewDelegate(CDtLogicViewModel i_logicViewModel, DtPreviewWindow i_previewWindow);
        #endregion ← デリゲート
        #endregion ← メソッド
    }
}
