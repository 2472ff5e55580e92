/*
 * Handles the working folder's error files, timed-out items and failed jobs, and carries results
 * and message-box requests between background workers and the UI thread. CheckErrorFiles scans the
 * working folder for error files. It shows a message and deletes the files that are not to be
 * sent, and returns the paths of the rest. SendWorkingFolderErrorFiles takes that kind of path
 * list together with failed jobs. It moves the jobs out, writes and sends their error files, and
 * then passes every remaining path to SendWorkingFolderErrorFileToUniFlowHF. CheckTimeOut asks
 * about each timed-out item and deletes the confirmed ones from disk and from the caller's list.
 * Every message request goes through the worker's LogicViewModel.Agent with the static
 * showMessageBoxDelegate, which each public method of CDtWorkingFolderCommon assigns before the
 * private helpers use it.
 */
using System;
using System.Collections.Generic;

using System.IO;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Library.UI;

using Selnevel.iW.Common.Library.Log;



namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// GetProtocolHandlerメソッドの結果データ
    /// </summary>
    public class CDtGetProtocolHandlerResultData
    {
        /// <summary>結果データ</summary>
        public CDtResultData ResultData { get; set; }

        /// <summary>プロトコルハンドラー</summary>
        [System.CLSCompliant(false)]
        public IDtProtocolHandler ProtocolHandler { get; set; }

        /// <summary>キャビネットの機能情報</summary>
        [System.CLSCompliant(false)]
        public CDtCabinetCapability CabinetCapability { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtGetProtocolHandlerResultData()
        {
            // なにもしない
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_resultData">結果データ</param>
        /// <param name="i_protocolHandler">プロトコルハンドラー</param>
        /// <param name="i_cabinetCapability">キャビネットの機能情報</param>
        [System.CLSCompliant(false)]
        public CDtGetProtocolHandlerResultData(CDtResultData i_resultData, IDtProtocolHandler i_protocolHandler, CDtCabinetCapability i_cabinetCapability)
        {
            // Stores the three values as given, with no null checks; the parameterless constructor
            // instead leaves all three properties null until they are set.
            ResultData = i_resultData;
            ProtocolHandler = i_protocolHandler;
            CabinetCapability = i_cabinetCapability;
        }
    }

    /// <summary>
    /// UIスレッドへのメッセージボックス表示依頼要のクラス
    /// </summary>
    public class CDtFolderMonitorExecutorMessageBoxData
    {
        /// <summary>
        /// UIスレッドに関連付けられているビューモデル
        /// </summary>
        public CDtLogicViewModel LogicViewModel
        {
            // The setter is private, so only the two-argument constructor sets this value; the
            // parameterless constructor leaves it null, which makes Show fall back to the default
            // result.
            get;
            private set;
        }

        /// <summary>
        /// オーナーウインドウ
        /// </summary>
        public CDtBrowserDialogOwnerWindowInfo OwnerWindowInfo
        {
            // Also set only by the constructor; a null value here makes Show fall back in the same
            // way as a null LogicViewModel.
            get;
            private set;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtFolderMonitorExecutorMessageBoxData()
        {
            // なにもしない
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_logicViewModel">UIスレッドに関連付けられているビューモデル</param>
        /// <param name="i_ownerWindowInfo">オーナーウインドウ</param>
        public CDtFolderMonitorExecutorMessageBoxData(CDtLogicViewModel i_logicViewModel, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            LogicViewModel = i_logicViewModel;
            OwnerWindowInfo = i_ownerWindowInfo;
        }

        /// <summary>
        /// UIスレッドにメッセージボックス表示を依頼して表示します。
        /// </summary>
        /// <param name="i_messageData">メッセージ情報</param>
        /// <param name="i_defaultMessageResult">UIスレッド側で依頼内容の正しさをチェックし、問題があった場合に返すメッセージボタン結果</param>
        /// <returns>メッセージ結果情報</returns>
        public CDtMessageBoxResultData Show(CDtMessageData i_messageData, DtMessageResult i_defaultMessageResult)
        {
            // メッセージボックスを表示して結果を返します。
            CDtMessageBoxResultData messageBoxResultData = null;
            // Both references are needed: the view model supplies the Agent that runs the call,
            // and the owner info is the first argument the delegate receives.
            if (LogicViewModel != null && OwnerWindowInfo != null)
            {
                // The static s_showMessageBoxDelegate is created once and shared by all instances;
                // the object Invoke returns is cast directly, so it must be a
                // CDtMessageBoxResultData or null, and any other type throws InvalidCastException.
                messageBoxResultData = (CDtMessageBoxResultData)LogicViewModel.Agent.Invoke((Delegate)s_showMessageBoxDelegate,
                    new object[] { OwnerWindowInfo, i_messageData });
            }
            else
            {
                // Without a view model or owner the message is never shown; the caller gets
                // i_defaultMessageResult back, with false as the second constructor argument.
                messageBoxResultData = new CDtMessageBoxResultData(i_defaultMessageResult, false);
            }
            return messageBoxResultData;
        }

        /// <summary>メッセージメッセージボックスを表示する</summary>
        private static ShowMessageBoxOwnerWindowInfoDelegate s_showMessageBoxDelegate
            = new ShowMessageBoxOwnerWindowInfoDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
    }

    /// <summary>
    /// 抽出テキスト情報更新データ
    /// </summary>
    class CDtUpdateExtractTextData
    {
        #region インスタンス変数 -------------------------------------------------------------
        /// <summary>
        /// Defaults to false; only the IsClassifyCase property reads or changes it.
        /// </summary>
        private bool m_isClassifyCase = false;
        /// <summary>
        /// Created once per instance and never replaced, so every caller of PropertyList shares and
        /// modifies this same list.
        /// </summary>
        private List<string> m_basePropertyList = new List<string>();
        #endregion インスタンス変数 ----------------------------------------------------------

        #region プロパティ -------------------------------------------------------------

        /// <summary>
        /// プロパティ リストを取得する
        /// </summary>
        public List<String> PropertyList
        {
            get
            {
                // Returns the live list, not a copy; adding or removing entries through this
                // property changes the instance's own state.
                return m_basePropertyList;
            }
        }

        /// <summary>
        /// 分類処理か
        /// </summary>
        public bool IsClassifyCase
        {
            get
            {
                return m_isClassifyCase;
            }
            set
            {
                m_isClassifyCase = value;
            }
        }

        #endregion プロパティ ----------------------------------------------------------
    }

    /// <summary>
    /// ワーキングフォルダ共通クラス
    /// </summary>
    public static class CDtWorkingFolderCommon
    {
        #region フィールド -------------------------------
        /// <summary>メッセージボックス表示デリゲート</summary>
        private static ShowMessageBoxDelegate showMessageBoxDelegate;
        #endregion フィールド ---------------------------
        #region メソッド
        /// <summary>
        /// エラーファイルが存在するか否かを確認し、エラーファイルが存在する場合
        /// エラー情報を取得して変換し、ファイルを削除です。
        /// </summary>
        /// <param name="i_worker">BackgroundWorkerクラスのインスタンス。</param>
        /// <returns>UniflowHFへ送信するエラーファイルのパス一覧</returns>
        public static IList<string> CheckErrorFiles(CDtCabinetBusinessWorkerBase i_worker)
        {
            // Holds only the paths kept for sending; files that are shown and deleted never enter
            // it, so an empty result can still mean that files were processed.
            System.Collections.Generic.IList<string> sendErrorFileList = new System.Collections.Generic.List<string>();

            // Rebinds the shared static delegate on every call; deleteWorkingFolderItem and
            // getDeleteMetaDataList use whatever delegate is current, so a public method has to
            // set it before they run.
            showMessageBoxDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
            try
            {
                // The end entry is written in the finally block, so start and end are both logged
                // even after an exception or an early return on cancellation.
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderCommon." + CIwLogger.GetMethodName(),
                    null);

                // A null worker is passed to ValidateArgument, and that call's return value
                // replaces the argument; a non-null worker skips the call.
                if (i_worker == null)
                {
                    i_worker = CDtBrowserUtility.ValidateArgument<CDtCabinetBusinessWorkerBase>(i_worker,
                        "i_worker");
                }

                var path = CDtWorkingFolderConstants.GetWorkingFolderPath();
                // A null or empty setting stops the scan with DirectoryNotFoundException before
                // any file is touched; the finally block still logs the end.
                if (string.IsNullOrEmpty(path))
                {
                    throw new DirectoryNotFoundException("workingFolderPath is null or empty.");
                }
                
                // GetFiles lists only the files directly in the folder, not those in subfolders,
                // and returns their full paths.
                string[] fileEnumerator = System.IO.Directory.GetFiles(
                    path + System.IO.Path.DirectorySeparatorChar);

                foreach (string fileFullPath in fileEnumerator)
                {
                    // Checked before every file, so a cancel returns the paths gathered so far
                    // without reading the remaining files.
                    if (i_worker.CancellationPending)
                    {
                        //何もせずにリターン
                        return sendErrorFileList;
                    }
                    // The extension test is a case-insensitive suffix match on the full path;
                    // every other file in the folder is ignored and left in place.
                    if (fileFullPath.EndsWith(CDtWorkingFolderConstants.ERROR_FILE_EXTENSION,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        // エラーファイル読み込み
                        CDtErrorInfoList errorInfoList = CDtWorkingFolderErrorManager.ReadWorkingFolderErrorFile(fileFullPath);
                        // When ReadWorkingFolderErrorFile returns null, the file is neither
                        // deleted nor added to the list, so it stays in the folder.
                        if (errorInfoList != null)
                        {
                            // A second cancellation check after the read, so a cancel that arrives
                            // while the file is read returns before any message is shown or any
                            // file is deleted.
                            if (i_worker.CancellationPending)
                            {
                                //何もせずにリターン
                                return sendErrorFileList;
                            }

                            // Only the first entry decides how the file is handled; the collection
                            // must hold at least one entry, or the index throws.
                            CDtErrorInfo errorInfo = errorInfoList.ErrorInfoCollection[0];

                            // 帳票作成時はUniFLOWのエラー通知しない
                            if (DtTransferType.prinregt.ToString().Equals(errorInfo.ErrorType)
                                || !CDtMainWindowUserSettings.IsEnableUniFlow())
                            {
                                // This branch runs when ErrorType equals the name of
                                // DtTransferType.prinregt (an ordinal, case-sensitive comparison)
                                // or when IsEnableUniFlow is false; the mapped message is shown
                                // and the file is deleted rather than sent.
                                CDtMessageData newMessageData = CDtWorkingFolderErrorManager.GetMessageData(errorInfo.Code);
                                // A code with no message data shows nothing, but the file is still
                                // deleted below.
                                if (newMessageData != null)
                                {
                                    // UIスレッドにメッセージ情報を渡し、メッセージ表示を依頼する
                                    i_worker.LogicViewModel.Agent.Invoke(
                                        showMessageBoxDelegate,
                                        new object[] { i_worker.OwnerWindowInfo.OwnerWindow, newMessageData });
                                }

                                //エラーファイルを削除する。
                                try
                                {
                                    CDtDefines.Logger.LogComment(15, "DeleteFile:{0} at {1}", fileFullPath, "CDtWorkingFolderCommon." + CIwLogger.GetMethodName());
                                    // A failed delete is only logged and the loop moves on, so the
                                    // file remains in the folder and a later scan will read it
                                    // again.
                                    System.IO.File.Delete(fileFullPath);
                                }
                                catch (Exception ex)
                                {
                                    CDtDefines.Logger.LogErrorException(ex);
                                }
                            }
                            else
                            {
                                // Only these eight codes, compared as exact strings, raise a
                                // message in this branch; the list holds each 0x000000xx code
                                // together with its 0x110000xx counterpart. Every other code skips
                                // the message, but its file is still added to the send list.
                                if ("0x00000001".Equals(errorInfo.Code)
                                    || "0x11000001".Equals(errorInfo.Code)
                                    || "0x00000002".Equals(errorInfo.Code)
                                    || "0x11000002".Equals(errorInfo.Code)
                                    || "0x00000008".Equals(errorInfo.Code)
                                    || "0x11000008".Equals(errorInfo.Code)
                                    || "0x00000020".Equals(errorInfo.Code)
                                    || "0x11000020".Equals(errorInfo.Code))
                                {
                                    // Same message lookup as in the other branch, but here the
                                    // file is kept for sending instead of deleted.
                                    CDtMessageData newMessageData
                                        = CDtWorkingFolderErrorManager.GetMessageData(errorInfo.Code);

                                    if (newMessageData != null)
                                    {
                                        // UIスレッドにメッセージ情報を渡し、メッセージ表示を依頼する
                                        i_worker.LogicViewModel.Agent.Invoke(
                                            showMessageBoxDelegate,
                                            new object[] { i_worker.OwnerWindowInfo.OwnerWindow,
                                        newMessageData });
                                    }
                                }

                                //UniFLOWHFへ送信するエラーファイルのパスを一覧に追加する
                                sendErrorFileList.Add(fileFullPath);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderCommon." + CIwLogger.GetMethodName(),
                    null);
            }
            // Reached only after the loop completes; the paths appear in the order GetFiles
            // returned them.
            return sendErrorFileList;
        }

        /// <summary>
        /// ワーキングフォルダエラーファイル処理を行います。
        /// </summary>
        /// <param name="i_worker">BackgroundWorkerクラスのインスタンス。</param>
        /// <param name="i_errorDataList">UniflowHFへ送信するエラー情報</param>
        /// <param name="o_sendErrorFileList">UniflowHFへ送信するエラーファイルのパス</param>
        /// <returns>結果データ</returns>
        public static CDtResultData SendWorkingFolderErrorFiles(
            CDtCabinetBusinessWorkerBase i_worker,
            IList<CDtWorkingFolderErrorData> i_errorDataList,
            IList<string> o_sendErrorFileList)
        {
            // Starts as Success; getDeleteMetaDataList may overwrite it through the ref parameter,
            // and only Cancel or Error stops this method early.
            CDtResultData resultData = new CDtResultData();
            resultData.Result = DtResultType.Success;

            // メッセージ表示デリゲートの作成
            showMessageBoxDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderCommon." + CIwLogger.GetMethodName(),
                    null);

                // Each null argument is passed to ValidateArgument and replaced by its return
                // value; the three checks run in parameter order.
                if (i_worker == null)
                {
                    i_worker = CDtBrowserUtility.ValidateArgument<CDtCabinetBusinessWorkerBase>(i_worker,
                        "i_worker");
                }
                if (i_errorDataList == null)
                {
                    i_errorDataList = CDtBrowserUtility.ValidateArgument<IList<CDtWorkingFolderErrorData>>(i_errorDataList,
                        "i_errorDataList");
                }
                if (o_sendErrorFileList == null)
                {
                    o_sendErrorFileList = CDtBrowserUtility.ValidateArgument<IList<string>>(o_sendErrorFileList,
                        "o_sendErrorFileList");
                }

                // Must run before the send loop below: it handles each failed job and removes from
                // o_sendErrorFileList every error file path it writes successfully, so the loop
                // does not handle those paths a second time.
                Dictionary<string, string> deleteMetaDataList = getDeleteMetaDataList(i_worker, i_errorDataList, o_sendErrorFileList, ref resultData);

                // キャンセル要求があった場合またはエラーが発生した場合は終了します。
                if (DtResultType.Cancel.Equals(resultData.Result) || DtResultType.Error.Equals(resultData.Result))
                {
                    // On Cancel or Error the monitor window is not updated and no path in
                    // o_sendErrorFileList is sent, even for jobs handled before the stop.
                    return resultData;
                }

                // 削除したドキュメントの情報をモニタウィンドウに反映
                if (deleteMetaDataList != null && deleteMetaDataList.Count > 0 && i_worker.LogicViewModel != null)
                {
                    // The keys are metadata paths with empty values, and they are reported to the
                    // monitor window as deleted; without a LogicViewModel this update is skipped.
                    CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(i_worker.LogicViewModel, deleteMetaDataList, DtNewArrivalUpdateDataTypes.Deleted);
                }

                // UniflowHFへエラードキュメントを送信する
                foreach (string errorFilePath in o_sendErrorFileList)
                {
                    // Each remaining path is sent separately; a failed send shows a message but
                    // leaves resultData unchanged, so one failure does not stop the other sends.
                    CDtResultData newMessageData
                        = CDtWorkingFolderErrorManager.SendWorkingFolderErrorFileToUniFlowHF(errorFilePath);

                    // UniflowHFへの送信結果でエラーが発生した場合はメッセージを表示する
                    if (DtResultType.Error.Equals(newMessageData.Result)
                        && !String.IsNullOrEmpty(newMessageData.ErrorMessage))
                    {
                        // UIスレッドにメッセージ情報を渡し、メッセージ表示を依頼する
                        i_worker.LogicViewModel.Agent.Invoke(
                            showMessageBoxDelegate,
                            new object[] { i_worker.OwnerWindowInfo.OwnerWindow,
                                        newMessageData.ErrorMessageData });
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderCommon." + CIwLogger.GetMethodName(),
                    null);
            }
            return resultData;
        }

        /// <summary>
        /// タイムアウト判定 エラー判定
        /// </summary>
        /// <param name="i_worker">BackgroundWorkerクラスのインスタンス。</param>
        /// <param name="i_list">ワーキングフォルダ文章情報一覧</param>
        public static void CheckTimeOut(
            CDtCabinetBusinessWorkerBase i_worker,
            IList<CDtWorkingFolderItem> i_list)
        {
            // メッセージ表示デリゲートの作成
            showMessageBoxDelegate = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderCommon." + CIwLogger.GetMethodName(),
                    null);

                if (i_worker == null)
                {
                    i_worker = CDtBrowserUtility.ValidateArgument<CDtCabinetBusinessWorkerBase>(i_worker,
                        "i_worker");
                }
                if (i_list == null)
                {
                    i_list = CDtBrowserUtility.ValidateArgument<IList<CDtWorkingFolderItem>>(i_list,
                        "i_list");
                }

                // Deleted items are collected here and removed from i_list only after the loop,
                // because removing from a list while foreach enumerates it throws
                // InvalidOperationException.
                IList<CDtWorkingFolderItem> deletedDocumentItemList = new List<CDtWorkingFolderItem>();
                // Maps each deleted item's metadata path to its leaf name for the monitor window;
                // Add throws ArgumentException if two items share a metadata path.
                Dictionary<string, string> deletedDictionary = new Dictionary<string, string>();

                foreach (CDtWorkingFolderItem item in i_list)
                {
                    // On cancel the method returns at once: items already deleted from disk remain
                    // in i_list and are not reported to the monitor window.
                    if (i_worker.CancellationPending)
                    {
                        //何もせずにリターン
                        return;
                    }

                    // 帳票作成時はUniFLOWのタイムアウトは行わない
                    if (!DtTransferType.prinregt.Equals(item.TransferType)
                        && CDtMainWindowUserSettings.IsEnableUniFlow()
                        && CDtWorkingFolderErrorManager.IsMetaDataTimeOut(item.TimeOutDate))
                    {
                        // Only items whose transfer type is not prinregt, with IsEnableUniFlow
                        // true and a TimeOutDate that IsMetaDataTimeOut accepts, reach this
                        // prompt; the item's leaf name fills the MG_MDS_0004 message.
                        CDtMessageData newMessageData
                            = CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_MDS_0004", new object[] { item.FileLeafName });

                        // The cast result's MessageResult is read without a null check, so Invoke
                        // has to return a result object here.
                        CDtMessageBoxResultData messageResult
                            = (CDtMessageBoxResultData)i_worker.LogicViewModel.Agent.Invoke(
                                showMessageBoxDelegate,
                                new object[] { i_worker.OwnerWindowInfo.OwnerWindow, newMessageData });

                        // Only an OK answer deletes; any other answer keeps the item both on disk
                        // and in i_list.
                        if (DtMessageResult.OK.Equals(messageResult.MessageResult))
                        {
                            deletedDocumentItemList.Add(item);
                            deletedDictionary.Add(item.MetaDataFilePath, item.FileLeafName);
                            // deleteWorkingFolderItem catches its own exceptions and shows a
                            // message, so the item counts as deleted here even if removing a file
                            // failed.
                            deleteWorkingFolderItem(
                                i_worker,
                                item);
                        }
                    }
                }

                // 削除したものはリストから除く
                foreach (CDtWorkingFolderItem dItem in deletedDocumentItemList)
                {
                    // i_list belongs to the caller, so the caller sees these items removed once
                    // the method returns.
                    i_list.Remove(dItem);
                }

                // モニタウィンドウに送信タイムアウトを通知
                if (deletedDictionary != null && deletedDictionary.Count > 0)
                {
                    // Reports the metadata-path-to-leaf-name map to the monitor window as deleted
                    // entries.
                    CDtMonitorTargetUpdate.UpdateMonitorWindowForWorkingFolder(i_worker.LogicViewModel, deletedDictionary, DtNewArrivalUpdateDataTypes.Deleted);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderCommon." + CIwLogger.GetMethodName(),
                    null);
            }
        }

        /// <summary>
        /// エラーファイル格納Folderの作成
        /// </summary>
        /// <param name="i_documentID">DocumentID</param>
        private static string createErrorFilesFolderPath(Guid i_documentID)
        {
            // Only builds a folder path string under LOCAL_USER_ERRORFILES_FOLDER_PATH, always
            // ending with a directory separator; nothing is created on disk.
            string errorFormattedPath;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtWorkingFolderCommon." + CIwLogger.GetMethodName(),
                    null);

                // 直接渡されたドキュメントはGuid.Emptyが渡される
                if (Guid.Empty.Equals(i_documentID))
                {
                    // An empty GUID makes the folder name come from the current time: two digits
                    // each for month, day, hour, minute and second, then seven fraction digits, 17
                    // characters in all, formatted with the current thread's culture.
                    errorFormattedPath
                        = CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH
                        + DateTime.Now.ToString("MMddHHmmssfffffff", System.Threading.Thread.CurrentThread.CurrentCulture)
                        + System.IO.Path.DirectorySeparatorChar;
                }
                else
                {
                    // Otherwise the folder is named after the GUID's default string form, which is
                    // 36 characters long: 32 lower-case hex digits in five groups separated by
                    // hyphens.
                    errorFormattedPath
                        = CDtWorkingFolderConstants.LOCAL_USER_ERRORFILES_FOLDER_PATH
                        + i_documentID.ToString()
                        + System.IO.Path.DirectorySeparatorChar;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtWorkingFolderCommon." + CIwLogger.GetMethodName(),
                    null);
            }
            // The parts are joined by plain concatenation, so the folder name sits inside
            // LOCAL_USER_ERRORFILES_FOLDER_PATH only if that constant ends with a separator.
            return errorFormattedPath;
        }

        /// <summary>
        /// UniflowHFへ送信するメタデータのリストを取得する
        /// </summary>
        /// <param name="i_worker">ワーカー</param>
        /// <param name="i_errorDataList">エラーリスト</param>
        /// <param name="o_sendErrorFileList">UniflowHFへ送信するエラーファイル名称の一覧</param>
        /// <param name="o_resultData">結果データ</param>
        /// <returns></returns>
        private static Dictionary<string, string> getDeleteMetaDataList(CDtCabinetBusinessWorkerBase i_worker, IList<CDtWorkingFolderErrorData> i_errorDataList, IList<string> o_sendErrorFileList, ref CDtResultData o_resultData)
        {
            // Keys are the metadata paths of every job reached before a stop, and the values are
            // empty; the dictionary is returned on cancel or error too, so the caller gets the
            // partial set.
            Dictionary<string, string> sendMetaDataList = new Dictionary<string, string>();

            foreach (CDtWorkingFolderErrorData errorData in i_errorDataList)
            {
                // Sets Cancel in the caller's result before returning; SendWorkingFolderErrorFiles
                // checks for it and skips its remaining steps.
                if (i_worker.CancellationPending)
                {
                    o_resultData.Result = DtResultType.Cancel;

                    //何もせずにリターン
                    return sendMetaDataList;
                }

                // The key is added before the job is processed, so a job whose later steps fail is
                // still included; a repeated MetaDataPath throws ArgumentException.
                sendMetaDataList.Add(errorData.MetaDataPath, string.Empty);

                // DocumentID must be text the Guid constructor accepts, or a FormatException is
                // thrown; the parsed GUID chooses how createErrorFilesFolderPath names the folder.
                string tempDirecotryPath = createErrorFilesFolderPath(new Guid(errorData.ErrorInfoList.DocumentID));

                // 帳票作成時はUniFLOWのエラー通知しない
                if (DtTransferType.prinregt.Equals(errorData.TransferType)
                    || !CDtMainWindowUserSettings.IsEnableUniFlow())
                {
                    // In this branch (prinregt transfer type, or IsEnableUniFlow false) no error
                    // file is written or sent: the message for the first error code is shown, then
                    // the job's paths go to MoveWorkingFolderJobs with the temporary folder path.
                    // o_resultData is not assigned in this branch.
                    CDtMessageData newMessageData
                        = CDtWorkingFolderErrorManager.GetMessageData(errorData.ErrorInfoList.ErrorInfoCollection[0].Code);

                    if (newMessageData != null)
                    {
                        // UIスレッドにメッセージ情報を渡し、メッセージ表示を依頼する
                        i_worker.LogicViewModel.Agent.Invoke(
                            showMessageBoxDelegate,
                            new object[] { i_worker.OwnerWindowInfo.OwnerWindow,
                                            newMessageData });
                    }

                    // ワーキングフォルダのエラーファイルを処理する
                    CDtResultData resultData =
                        CDtWorkingFolderErrorManager.MoveWorkingFolderJobs(
                        tempDirecotryPath,
                        errorData.MetaDataPath,
                        errorData.DocumentPath,
                        errorData.DocumentRelativePath
                        );

                    //エラーの発生したファイルの移動に失敗した場合は
                    //メッセージを表示するが、中断しない。
                    if (DtResultType.Error.Equals(resultData.Result)
                        && !string.IsNullOrEmpty(resultData.ErrorMessage))
                    {
                        // UIスレッドにメッセージ情報を渡し、メッセージ表示を依頼する
                        i_worker.LogicViewModel.Agent.Invoke(
                            showMessageBoxDelegate,
                            new object[] { i_worker.OwnerWindowInfo.OwnerWindow,
                                            resultData.ErrorMessageData });
                    }
                }
                else
                {
                    // エラーコードが入力ファイル読み込みに失敗した場合はメッセージを表示する
                    // 判定に使用するエラーコードはUniflowへの連携で使用しているコード(FileInputFailed等)
                    CDtErrorInfo errorInfo = errorData.ErrorInfoList.ErrorInfoCollection[0];
                    // Only these four codes, compared as exact strings, show a message here;
                    // unlike CheckErrorFiles, the 0x110000xx codes are not in this list. Every
                    // code still goes on to write its error file below.
                    if ("0x00000001".Equals(errorInfo.Code)
                    || "0x00000002".Equals(errorInfo.Code)
                    || "0x00000008".Equals(errorInfo.Code)
                    || "0x00000020".Equals(errorInfo.Code))
                    {
                        CDtMessageData newMessageData
                            = CDtWorkingFolderErrorManager.GetMessageData(errorInfo.Code);

                        if (newMessageData != null)
                        {
                            // UIスレッドにメッセージ情報を渡し、メッセージ表示を依頼する
                            i_worker.LogicViewModel.Agent.Invoke(
                                showMessageBoxDelegate,
                                new object[] { i_worker.OwnerWindowInfo.OwnerWindow,
                                    newMessageData });
                        }
                    }

                    // エラーファイルのパスを作成する
                    string errorFilePath
                        = CDtWorkingFolderErrorManager.CreateErrorFilePath(
                            errorData.MetaDataPath);

                    //エラーファイルへ出力を行う
                    o_resultData = CDtWorkingFolderErrorManager.CreateWorkingFolderErrorFile(
                            errorData,
                            errorFilePath);

                    //エラーファイルへ出力失敗した場合は中断する
                    if (DtResultType.Error.Equals(o_resultData.Result))
                    {
                        // A failed write stops the whole loop and leaves o_resultData as Error;
                        // later jobs are not processed, and their metadata paths are missing from
                        // the returned dictionary.
                        return sendMetaDataList;
                    }

                    //2重送信防止のため送信対象の一覧から除外する
                    if (DtResultType.Success.Equals(o_resultData.Result)
                        && o_sendErrorFileList.Contains(errorFilePath))
                    {
                        // The path from CreateErrorFilePath is compared with the entries of
                        // o_sendErrorFileList as an exact string; only an identical entry is
                        // removed.
                        o_sendErrorFileList.Remove(errorFilePath);
                    }

                    // ワーキングフォルダのエラーファイルを処理する
                    CDtResultData moveResultData =
                        CDtWorkingFolderErrorManager.MoveWorkingFolderJobs(
                        tempDirecotryPath,
                        errorData.MetaDataPath,
                        errorData.DocumentPath,
                        errorData.DocumentRelativePath
                        );

                    //移動に成功した場合はUniFLOWHFへエラーファイルを送信する
                    if (DtResultType.Success.Equals(moveResultData.Result))
                    {
                        // The file is sent only after a successful move; a move result that is
                        // neither Success nor Error sends nothing and shows no message.
                        CDtResultData newMessageData
                             = CDtWorkingFolderErrorManager.SendWorkingFolderErrorFileToUniFlowHF(errorFilePath);

                        // UniflowHFへの送信結果でエラーが発生した場合はメッセージを表示する
                        if (DtResultType.Error.Equals(newMessageData.Result)
                            && !String.IsNullOrEmpty(newMessageData.ErrorMessage))
                        {
                            // UIスレッドにメッセージ情報を渡し、メッセージ表示を依頼する
                            i_worker.LogicViewModel.Agent.Invoke(
                                showMessageBoxDelegate,
                                new object[] { i_worker.OwnerWindowInfo.OwnerWindow,
                                            newMessageData.ErrorMessageData });
                        }

                    }
                    // 移動に失敗した場合はメッセージを表示する
                    else if (DtResultType.Error.Equals(moveResultData.Result)
                    && !String.IsNullOrEmpty(moveResultData.ErrorMessage))
                    {
                        // UIスレッドにメッセージ情報を渡し、メッセージ表示を依頼する
                        i_worker.LogicViewModel.Agent.Invoke(
                            showMessageBoxDelegate,
                            new object[] { i_worker.OwnerWindowInfo.OwnerWindow,
                                moveResultData.ErrorMessageData });
                    }
                }
            }
            // After all jobs, o_resultData holds the result of the last error file write, or the
            // caller's value if no job reached that step.
            return sendMetaDataList;
        }

        /// <summary>
        /// ワーキングフォルダのItemを削除します。
        /// </summary>
        /// <param name="i_worker">ワーカー。</param>
        /// <param name="workingFolderItem">ワーキングフォルダ情報アイテム。</param>
        private static void deleteWorkingFolderItem(
            CDtCabinetBusinessWorkerBase i_worker,
            CDtWorkingFolderItem workingFolderItem)
        {
            // Any exception below, including the DirectoryNotFoundException thrown here, ends the
            // deletion at that point; it is logged and shown as an MG_BRW_0001 message, and
            // nothing is rethrown to CheckTimeOut.
            try
            {
                // 削除対象キューファイルが存在している場合は削除を行う
                // 削除対象のキューが存在しない場合は正常終了とする(UALでキューを削除済み)
                if (File.Exists(workingFolderItem.DocumentFilePath))
                {
                    CDtDefines.Logger.LogComment(15, "DeleteFile:{0} at {1}", workingFolderItem.DocumentFilePath, "CDtWorkingFolderCommon." + CIwLogger.GetMethodName());

                    // The working folder setting is checked only when the document file exists; a
                    // missing setting aborts before either file is deleted, so the metadata file
                    // also stays.
                    var path = CDtWorkingFolderConstants.GetWorkingFolderPath();
                    if (string.IsNullOrEmpty(path))
                    {
                        throw new DirectoryNotFoundException("WorkingFolderPath is null or empty.");
                    }

                    System.IO.File.Delete(workingFolderItem.DocumentFilePath);
                    // The log records the value GetHashCodePath returns for the path, not the path
                    // itself.
                    CDtDefines.Logger.LogCommand(false, "DeleteItem", "Method[{0}] Item[{1}]",
                        "CDtWorkingFolderCommon." + CIwLogger.GetMethodName(), CDtBrowserPathUtility.GetHashCodePath(workingFolderItem.DocumentFilePath));

                    // ドキュメント格納ディレクトリがワーキングフォルダ以下のドキュメント格納ディレクトリである場合は
                    // 直下のディレクトリは保持する
                    string directoryPath = Path.GetDirectoryName(workingFolderItem.DocumentFilePath);
                    // Walks upward from the document's folder and deletes each directory until
                    // IsWorkingFolderPath with true accepts the path, so directories that check
                    // accepts are kept.
                    while (!CDtWorkingFolderConstants.IsWorkingFolderPath(directoryPath, true))
                    {
                        try
                        {
                            // Directory.Delete without the recursive flag removes only empty
                            // directories; a folder that still holds entries throws IOException,
                            // which ends the walk at the first non-empty level.
                            System.IO.Directory.Delete(directoryPath);
                            CDtDefines.Logger.LogCommand(false, "DeleteItem", "Method[{0}] Item[{1}]",
                                "CDtWorkingFolderCommon." + CIwLogger.GetMethodName(), CDtBrowserPathUtility.GetHashCodePath(directoryPath));
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            break;
                        }
                        // Moves one level up before the next IsWorkingFolderPath check.
                        directoryPath = Path.GetDirectoryName(directoryPath);
                    }
                }

                // メタデータが存在している場合は削除を行う
                if (File.Exists(workingFolderItem.MetaDataFilePath))
                {
                    // UniflowHFへの連携が完了していたとしても
                    // メタデータが基準となっているためメタデータは必ず削除を行う
                    CDtDefines.Logger.LogComment(15, "DeleteFile:{0} at {1}", workingFolderItem.MetaDataFilePath, "CDtWorkingFolderCommon." + CIwLogger.GetMethodName());
                    // Runs whether or not the document file existed, so the metadata file is
                    // removed even when the document is already gone.
                    File.Delete(workingFolderItem.MetaDataFilePath);
                    CDtDefines.Logger.LogCommand(false, "DeleteItem", "Method[{0}] Item[{1}]",
                        "CDtWorkingFolderCommon." + CIwLogger.GetMethodName(), CDtBrowserPathUtility.GetHashCodePath(workingFolderItem.MetaDataFilePath));
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // The message text is filled with the value CDtBrowserErrorCodeManager returns for
                // property "005".
                CDtMessageData newMessageData
                    = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_BRW_0001", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("005") });

                // UIスレッドにメッセージ情報を渡し、メッセージ表示を依頼する
                i_worker.LogicViewModel.Agent.Invoke(
                    showMessageBoxDelegate,
                    new object[] { i_worker.OwnerWindowInfo.OwnerWindow,
                                        newMessageData });
            }
            return;
        }
        #endregion メソッド
    }
}
