/*
 * Checks whether a file is held by another user's lock file before it is opened, creates a lock
 * file at a move destination, and loads lock retry settings from XML. CheckLockFile calls
 * checkLockFile, which probes a lock only for cabinets set to direct file reference or for
 * working-folder files, and by default only for the extensions in DO_LOCK_EXTENSION_LIST.
 * checkLockFile hands its lock manager back by ref, so when a CIwItemLockedException escapes,
 * CheckLockFile can read the holder's user and machine from that manager and build the failure
 * message. s_waitTime and s_retryCount are shared static state that stay -1, as WaitTime and
 * RetryCount report, until readRetrySettingXml first runs.
 */
using System;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using System.Threading;
using System.Collections.Concurrent;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    #region " Main Class "
    /// <summary>
    /// ファイルのロックに関する共通機能
    /// </summary>
    public static class CDtLockFileCommon
    {
        #region Fields
        /// <summary>Wait Time Default Value</summary>
        private const int FILE_LOCK_DEFAULT_WAIT_TIME = 1000; // (ミリ秒)
        /// <summary>Wait Time 最小値</summary>
        private const int FILE_LOCK_MIN_WAIT_TIME = 0;
        /// <summary>Wait Time 最大値</summary>
        private const int FILE_LOCK_MAX_WAIT_TIME = 1000; // (ミリ秒)

        /// <summary>Retry Count Default Value</summary>
        private const int FILE_LOCK_DEFAULT_RETRY_COUNT = 10; // 規定10回
        /// <summary>Retry Count 最小値</summary>
        private const int FILE_LOCK_MIN_RETRY_COUNT = 0;
        /// <summary>Retry Count 最大値</summary>
        private const int FILE_LOCK_MAX_RETRY_COUNT = 10;

        /// <summary>RetrySetting XMLNode String use Retry</summary>
        private const string RETRY_SETTING_XMLNODE_RETRYSETTING = "RetrySetting";
        /// <summary>RetrySetting XMLNode String use RetryCount</summary>
        private const string RETRY_SETTING_XMLNODE_RETRYCOUNT = "RetryCount";
        /// <summary>RetrySetting XMLNode String use WaitTime</summary>
        private const string RETRY_SETTING_XMLNODE_WAITTIME = "WaitTime";

        /// <summary>ロックファイルを生成する拡張子のリストを格納</summary>
        private static IList<string> DO_LOCK_EXTENSION_LIST = new List<string>() { ".pdf", ".iwb" };

        /// <summary>LockWaitTime of Setting value</summary>
        private static int s_waitTime = -1;
        /// <summary>LockRetryCount of Setting value</summary>
        private static int s_retryCount = -1;
        #endregion

        #region Properties
        /// <summary>
        /// LockWaitTime Property
        /// </summary>
        public static int WaitTime
        {
            // Returns -1 until readRetrySettingXml has run. After that it is between 0 and 1000
            // milliseconds, since out-of-range or missing values fall back to 1000.
            get { return s_waitTime; }
        }

        /// <summary>
        /// LockRetryCount Property
        /// </summary>
        public static int RetryCount
        {
            // Returns -1 until readRetrySettingXml has run, then a count from 0 to 10. The read
            // loop in CheckLockFile uses the fixed FILE_LOCK_DEFAULT_RETRY_COUNT rather than this
            // value.
            get { return s_retryCount; }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Lockファイルをチェック
        /// </summary>
        /// <param name="i_cabinet">Libraryインスタンス</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>CDtResultData type instance</returns>
        public static CDtResultData CheckLockFile(CDtCabinet i_cabinet, string i_filePath)
        {
            // Passes false for the all-file flag, so only extensions in the lock list are probed.
            return CheckLockFile(i_cabinet, i_filePath, false);
        }

        /// <summary>
        /// Lockファイルをチェック
        /// </summary>
        /// <param name="i_cabinet">Libraryインスタンス</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_allFileCheckFlg">全ファイルチェックフラグ</param>
        /// <returns>CDtResultData type instance</returns>
        public static CDtResultData CheckLockFile(CDtCabinet i_cabinet, string i_filePath, bool i_allFileCheckFlg)
        {
            // Returned as constructed unless an error path fills it in. A file that needs no lock
            // check, or whose lock or file is not found, therefore comes back with the default
            // result.
            CDtResultData function_result = new CDtResultData();

            // Filled through ref by checkLockFile before it probes the lock. It stays null when
            // the file is skipped or fails before a manager exists, and the locked-exception
            // handler uses that to choose between two messages.
            CIwLockManagerImpl lockManager = null;
            bool isWorkingFolder = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtLockFileCommon." + CIwLogger.GetMethodName("CheckLockFile"));

                // 引数のチェック
                if (i_cabinet == null)
                {
                    // Reached only for a null cabinet. Its result replaces the argument, so the
                    // later steps see whatever ValidateArgument returns.
                    i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_cabinet, "i_cabinet");
                }

                // ファイルの存在チェック
                CDtCabinetCheckCommon.CheckFileOpenable(i_filePath, i_cabinet);

                //----------
                // Clip連携作業用Working Folder内のファイルかどうか
                //----------
                if (null == i_cabinet && !string.IsNullOrEmpty(i_filePath))
                {
                    // Evaluated only when the cabinet is still null after validation and a path
                    // was given. So only a cabinet-less call can be classed as a working-folder
                    // file, which later suppresses the holder-name message.
                    isWorkingFolder = CDtWorkingFolderConstants.IsWorkingFolderPath(i_filePath, false);
                }

                // Lockファイルのチェック
                if (!checkLockFile(i_cabinet, i_filePath, i_allFileCheckFlg, isWorkingFolder, ref lockManager))
                {
                    // checkLockFile returns false only for an extension outside the lock list when
                    // the all-file flag is off. The default result goes back, the same as at the
                    // normal end of the method.
                    return function_result;
                }
            }
            catch (CIwItemLockedException ex)
            {
                // ログ出力
                CDtDefines.Logger.LogErrorException(ex);

                // A non-null manager means checkLockFile got as far as creating it, so the lock
                // file can be read to find its holder.
                if (lockManager != null)
                {
                    // ロック解除出来ない（誰かが編集中）
                    if ((DtLockType.LockFile == ex.LockType) && !isWorkingFolder)
                    {
                        // ロック中のユーザ名、マシン名を取得
                        string userName = string.Empty;
                        // Empty values stay in place if no read succeeds, and then flow into the
                        // MG_FLV_0249 message unchanged.
                        string machineName = string.Empty;
                        CDtMessageData moveLockMessageData = null;
                        // Reads the lock info up to 10 times and stops once a holder name or a
                        // move message is found. Each failed read waits 100 ms, so ten failures
                        // add about one second.
                        for (int lockInfoCircle = 0; lockInfoCircle < FILE_LOCK_DEFAULT_RETRY_COUNT; lockInfoCircle++)
                        {
                            try
                            {
                                // DetailData is overwritten on each successful read, so the result
                                // keeps the last lock info obtained even when no name was found.
                                CIwLockInfoData iwLockInfoData = lockManager.ReadLockInfo();
                                function_result.DetailData = iwLockInfoData;
                                // A non-null move message takes priority: the names are not read,
                                // and this message replaces MG_FLV_0249 below.
                                moveLockMessageData = CDtBrowserUtility.GetMoveLockMessage(iwLockInfoData, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                                if (moveLockMessageData == null)
                                {
                                    userName = GetUserName(iwLockInfoData);
                                    machineName = GetMachineName(iwLockInfoData);
                                }
                                // If the loop runs out with an empty name and no move message,
                                // MG_FLV_0249 is built with empty user and machine strings.
                                if ((!string.IsNullOrEmpty(userName)) || (moveLockMessageData != null))
                                {
                                    break;
                                }
                            }
                            catch (CIwItemNotFoundException)
                            {
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "CIwItemNotFoundException at {0}", "CDtLockFileCommon." + CIwLogger.GetMethodName("CheckLockFile"));
                                // The lock info vanished while being read. The result is returned
                                // without an error, although it may already carry DetailData from
                                // an earlier attempt.
                                return function_result;
                            }
                            catch (UnauthorizedAccessException)
                            {
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "UnauthorizedAccessException at {0}", "CDtLockFileCommon." + CIwLogger.GetMethodName("CheckLockFile"));
                                // Rethrown from inside a catch clause, so none of the outer
                                // handlers of this try see it. It leaves CheckLockFile after the
                                // finally block logs the end.
                                throw;
                            }
                            catch (Exception)
                            {
                                // ロック解除ファイルが生成されてファイルが未作成の可能性
                                Thread.Sleep(100);
                                // Any other read failure is logged, and the loop tries again after
                                // the 100 ms pause.
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Exception at {0}", "CDtLockFileCommon." + CIwLogger.GetMethodName("CheckLockFile"));
                            }
                        }

                        // エラー設定
                        function_result.Result = DtResultType.Failure;
                        function_result.ErrorType = DtResultErrorType.Error;
                        // 読み取りのみ可能な作業フォルダファイルはFALLBACKとして移動メッセージだけ表示
                        if (moveLockMessageData != null)
                        {
                            function_result.ErrorMessageData = moveLockMessageData;
                        }
                        else
                        {
                            // Arguments go in the order user name, error-code property, machine
                            // name, matching the placeholders of MG_FLV_0249.
                            function_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0249,
                                            userName, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode), machineName);
                        }
                    }
                    else
                    {
                        // エラー設定
                        function_result.Result = DtResultType.Failure;
                        // Conflicts of other lock types, and any conflict on a working-folder
                        // file, get MG_FLV_0099 without holder details.
                        function_result.ErrorType = DtResultErrorType.Error;
                        function_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0099,
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }
                }
                else
                {
                    // エラー設定
                    function_result.Result = DtResultType.Failure;
                    // No manager was created, so there is nothing to read holder details from, and
                    // the generic lock message is used.
                    function_result.ErrorType = DtResultErrorType.Error;
                    function_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0099,
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (CIwItemNotFoundException)
            {
                // ここは成功扱いで処理続行
            }
            catch (UnauthorizedAccessException)
            {
                // エラーは握りつぶして続行(Sample_signal.pdf)
            }
            catch (Exception ex)
            {
                // ログ出力
                CDtDefines.Logger.LogErrorException(ex);

                // Failures from CheckFileOpenable, from building FileInfo on an invalid path, or
                // from the lock manager other than the cases above all end here as a failure
                // result.
                function_result.Result = DtResultType.Failure;
                function_result.ErrorType = DtResultErrorType.Error;
                // Any other exception becomes Error, using error code property "081".
                function_result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0019,
                        CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
            }
            finally
            {
                // Runs on every exit, including the early returns and the rethrown
                // UnauthorizedAccessException.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtLockFileCommon." + CIwLogger.GetMethodName("CheckLockFile"));
            }

            return function_result;
        }

        /// <summary>
        /// ロックファイルを生成
        /// </summary>
        /// <param name="i_cabinet">(in)CDtCabinet</param>
        /// <param name="i_lockManager">(in)CIwLockManagerImpl</param>
        /// <param name="i_destItem">(in)CDtItem</param>
        /// <param name="i_sourceFilePath">(in)移動元ファイルパス</param>
        [CLSCompliant(false)]
        public static void CreateLockFile(CDtCabinet i_cabinet, CIwLockManagerImpl i_lockManager, CDtItem i_destItem, string i_sourceFilePath)
        {
            // i_lockManagerにnullが引数として渡されることを考慮し、例外はスローしない
            if (i_cabinet == null || i_lockManager == null || i_destItem == null || String.IsNullOrEmpty(i_sourceFilePath))
            {
                // Any missing input skips locking silently, and the caller carries on without a
                // lock file.
                return;
            }

            // None is the update mode, used unless the cabinet shares its location. The same mode
            // is reused in the CanLock fallback check below.
            DtLockMode dtLockType = DtLockMode.None;

            try
            {
                //====================
                //移動先へのLockを取得する
                //====================
                //Cabinet単位でゲストアカウントモード && 保存先に「参照」ができるだけの権限しかない場合はLockタイプを
                //「参照用」へ変更する（SMBモード時は、「参照」正確には、「書き込み」の事まで含まれるため）
                if (true == i_cabinet.AcceptLocationSharing)
                {
                    dtLockType = DtLockMode.AllowRead;
                }
                // The lock is taken on the destination location. The source path is used only to
                // find the folder whose ACL is checked if this fails.
                i_lockManager.Lock(dtLockType, i_destItem.Location);
            }
            catch (CIwInvalidOperationException)
            {
                // The lock file could not be created. If locking is otherwise allowed and
                // EnableACL reports false for the source folder, the move goes ahead with no lock
                // file. Every other case falls through to the throw below.
                if (i_lockManager.CanLock(dtLockType))
                {
                    // GetDirectoryName removes the file name from the local form of the source
                    // path and gives null for a root path, which skips the fallback.
                    string dir = System.IO.Path.GetDirectoryName(CDtBrowserPathUtility.GetLocalUriString(i_sourceFilePath));
                    if (!string.IsNullOrEmpty(dir))
                    {
                        if (!CDtDirectoryAccessRights.EnableACL(dir))
                        {
                            //----------
                            // ReadOnlyなフォルダの為、ロックファイルなしで
                            // 処理を行う
                            //----------

                            // 1フォルダ内に1024ファイルの時に、移動元、移動先のdir作成が
                            // 成功するケースが有り、想定処理を行わないため、fat32の場合 で
                            // A-Boxアイテムが1024個以上の時のみロックファイルなしで移動処理を行う
                            // 下記のソース転用で FAT32 だったら1024以上とっています。
                            CDtFileSystemData dataFileSysName = CDtCommonFunctions.GetFileSystemName(i_cabinet.Address);

                            // Both branches end the same way; only the logged reason differs,
                            // depending on whether the file system is FAT32 and the folder's A-Box
                            // item count is over the limit.
                            if (((string.Equals(CDtCommonFunctions.FILESYSTEM_NAME_FAT32, dataFileSysName.FileSystemName, StringComparison.OrdinalIgnoreCase)))
                              && (CDtCommonFunctions.IsAboxItemMaxCountOver(dir)))
                            {
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "A-Box Library + Folder has 1000 Items. Move without creating lock file.");
                            }
                            else
                            {
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "ReadOnly Folder. Move without creating lock file.");
                            }

                            // The manager is disposed before returning, so no lock is held for
                            // this move.
                            i_lockManager.Dispose();
                            i_lockManager = null;
                            return;
                        }
                    }
                }

                // Always raised as a LockFile lock conflict, even when AllowRead mode was the one
                // tried.
                throw new CIwItemLockedException("Can't create Lock File.", DtLockType.LockFile, "MCB", 11);
            }
            catch (CIwDiskfullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Disk-full errors are logged and re-raised as CDtDiskFullException with the same
                // message text.
                throw CDtDiskFullException.NewInstance(ex.Message);
            }
            catch (UnauthorizedAccessException)
            {
                // 参照モードだとAccessDeniedになることがあるので、もう一度更新モードでチェック
                try
                {
                    // Retries in update mode. A second CIwInvalidOperationException disposes the
                    // manager and lets the move continue without a lock, while any other exception
                    // from this call reaches the caller.
                    i_lockManager.Lock(DtLockMode.None, i_destItem.Location);
                }
                catch (CIwInvalidOperationException)
                {
                    i_lockManager.Dispose();// ロックファイルを作成できなかったのでdispose
                    i_lockManager = null;// null設定
                }
            }
        }


        /// <summary>
        /// ロックリストが格納されているかを返す
        /// </summary>
        /// <param name="i_extension">(in)拡張子</param>
        /// <returns>true(格納済み)/false(未格納)</returns>
        public static bool IsContainsLockList(string i_extension)
        {
            // 拡張子は小文字に変換
            if (!string.IsNullOrEmpty(i_extension))
            {
                // Example: ".PDF" becomes ".pdf" and matches. A null or empty value passes through
                // unchanged and never matches, because the list holds only ".pdf" and ".iwb".
                i_extension = i_extension.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            }

            return DO_LOCK_EXTENSION_LIST.Contains(i_extension);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Webブラウザのプレビューをキャンセル
        /// </summary>
        /// <param name="i_logicViewModel">(in)CDtLogicViewModel クラス インスタンス</param>
        internal static void cancelWebBrowserPreview(CDtLogicViewModel i_logicViewModel)
        {
            // Does nothing unless the view model, its agent and the agent's browser all exist.
            if (i_logicViewModel != null && i_logicViewModel.Agent != null && i_logicViewModel.Agent.Browser != null) // === UT-Req-CSV_HTML-122 ===
            {
                CancelWebBrowserPreviewDelegate preview = new CancelWebBrowserPreviewDelegate(i_logicViewModel.Agent.PreviewHelper.CancelWebBrowser);
                // The cancel method runs through Agent.Invoke with an empty argument array rather
                // than being called directly.
                i_logicViewModel.Agent.Invoke(preview, new object[] { });
            }
        }

        /// <summary>
        /// Lockファイルをロックして良いかどうかチェック
        /// </summary>
        /// <param name="i_cabinet">Libraryインスタンス</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_allFileCheckFlg">全ファイルチェックフラグ</param>
        /// <param name="i_isWorkingFolder">Clip連携作業用Working Folder内のファイルであるかを判定した値</param>
        /// <param name="o_lockManager">CIwLockManagerImpl</param>
        /// <returns>true(Lockファイルをロックして良い)/false(Lockファイルをロックしない)</returns>
        private static bool checkLockFile(CDtCabinet i_cabinet, string i_filePath, bool i_allFileCheckFlg, bool i_isWorkingFolder, ref CIwLockManagerImpl o_lockManager)
        {
            // Library設定：ファイルをダブルクリックしたら直接編集だった
            // or WorkingFolder配下だった
            if (((i_cabinet != null) && (i_cabinet.FileDirectReference)) | i_isWorkingFolder)
            {
                // Lockファイルチェック対象か
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(i_filePath);
                // Extension includes the dot and keeps its case, so Report.PDF gives ".PDF", which
                // IsContainsLockList lowercases. An invalid path makes the FileInfo constructor
                // throw, and CheckLockFile's general handler catches it.
                string fileExt = fileInfo.Extension;

                ////////////////////////
                // i_allFileCheckFlg true ライブラリ以外への保存・移動／場所を開く（待ち受け・Command）
                // lock_extensionに設定されていない拡張子であればパス
                ////////////////////////
                if (!i_allFileCheckFlg)
                {
                    // With the all-file flag set, every extension is probed; otherwise only .pdf
                    // and .iwb reach the lock check.
                    if (!IsContainsLockList(fileExt))
                    {
                        // The manager is never created on this path, so o_lockManager stays as the
                        // caller passed it.
                        return false;
                    }
                }

                // Assigned through ref before any CanLock call, so if a probe throws,
                // CheckLockFile already holds the manager and can read the lock info.
                o_lockManager = GetLockManagerImpl(i_filePath);

                // WorkingFolder内のファイルかどうか
                if (i_isWorkingFolder)
                {
                    // WorkingFolder内なら、更新モードでロックファイルのチェック
                    o_lockManager.CanLock(DtLockMode.None);
                }
                // PublicMode
                else if (true == i_cabinet.AcceptLocationSharing)
                {
                    // PublicModeは、デフォルト取得モードロックファイルのチェック
                    o_lockManager.CanLock();
                }
                else
                {
                    // 上記以外は、場所を共有しないので、更新モードでロックファイルのチェック
                    o_lockManager.CanLock(DtLockMode.None);
                }
            }

            // Also reached when the cabinet does not reference files directly and the file is not
            // in the working folder, so those files pass with no probe. The CanLock return values
            // above are discarded, so only an exception changes the outcome.
            return true;
        }

        /// <summary>
        /// XmlファイルからRetryCountを設定する
        /// </summary>
        /// <param name="i_rootNode">RootNode</param>
        // ===== UT-Req-CSV_HTML-160 ---------->
        private static void setRetryCount(System.Xml.XmlElement i_rootNode)
        // UT-Req-CSV_HTML-160 <----------- =====
        {
            // Every child is examined. A setting that appears twice is applied twice, so the later
            // node wins.
            foreach (XmlNode retrySettingNode in i_rootNode.ChildNodes)
            {
                // Errors are handled per node. When int.Parse throws, the assignment never
                // happens, so the field keeps the default already set and the remaining nodes are
                // still read.
                try
                {
                    if ((retrySettingNode.Name == null) || (retrySettingNode.Name.Length <= 0))
                    {
                        continue;
                    }

                    // ReryCount のNodeだったら
                    if (retrySettingNode.Name.Equals(RETRY_SETTING_XMLNODE_RETRYCOUNT))
                    {
                        // The value comes from the node's last child, normally its text. An
                        // element child has a null Value, which int.Parse rejects with the
                        // ArgumentNullException caught below.
                        if (retrySettingNode.LastChild == null)
                        {
                            continue;
                        }
                        // Nodeの値
                        s_retryCount = int.Parse(retrySettingNode.LastChild.Value, System.Globalization.CultureInfo.InvariantCulture);

                        // 値が範囲外の場合はデフォルト値を設定する
                        if (s_retryCount < FILE_LOCK_MIN_RETRY_COUNT || s_retryCount > FILE_LOCK_MAX_RETRY_COUNT)
                        {
                            // Allowed range is 0 to 10: 25 or -3 becomes 10, while 5 stays 5.
                            s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;
                        }
                    }
                    // WaitTime のNodeだったら
                    else if (retrySettingNode.Name.Equals(RETRY_SETTING_XMLNODE_WAITTIME))
                    {
                        if (retrySettingNode.LastChild == null)
                        {
                            continue;
                        }
                        s_waitTime = int.Parse(retrySettingNode.LastChild.Value, System.Globalization.CultureInfo.InvariantCulture);

                        // 値が範囲外の場合はデフォルト値を設定する
                        if (s_waitTime < FILE_LOCK_MIN_WAIT_TIME || s_waitTime > FILE_LOCK_MAX_WAIT_TIME)
                        {
                            // Allowed range is 0 to 1000 ms: 1500 becomes 1000, while 0 stays 0.
                            s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                        }
                    }
                }
                catch (ArgumentNullException)
                {
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
        }

        /// <summary>
        /// Xmlファイルから読み取りリトライ回数や読み取りリトライ間隔を設定する
        /// </summary>
        internal static void readRetrySettingXml()
        {
            try
            {
                // Runs its body only once. After the first call neither field is -1 any more, so
                // later calls return at once.
                if (-1 != s_waitTime || -1 != s_retryCount)
                {
                    return;
                }

                // 読み取りリトライ間隔の初期化
                s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                // 読み取りリトライ回数の初期化
                s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;

                // Xmlファイルフルパス
                string retrySettingFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + CDtBrowserConstants.SEPARATOR + "ItemLockedRetrySetting.xml";

                // Xmlファイル読み込み
                XmlDocument retrySettingDocument = new XmlDocument();
                CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
                bool loadXmlFile = xmlAccess.LoadXmlFile(ref retrySettingDocument, retrySettingFilePath);
                // When LoadXmlFile reports true, the defaults just set are kept and the document
                // is not parsed. Parsing continues only when it reports false.
                if (loadXmlFile == true)
                {
                    s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                    s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;
                    return;
                }

                // XML内RootNode取得
                System.Xml.XmlElement rootNode = retrySettingDocument.DocumentElement;
                // The root must be named RetrySetting, compared case-sensitively, and must have
                // children; otherwise the defaults set above remain.
                if ((null == rootNode) || (false == rootNode.Name.Equals(RETRY_SETTING_XMLNODE_RETRYSETTING)) || (false == rootNode.HasChildNodes))
                {
                    return;
                }

                // RetryCount, WaitTime設定
                setRetryCount(rootNode);
            }
            catch (XmlException ex)
            {
                // Each handler logs and restores both defaults, discarding any value setRetryCount
                // had already applied before the failure.
                CDtDefines.Logger.LogErrorException(ex);
                s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;
            }
            catch (System.Security.SecurityException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;
            }
            // ===== UT-Req-CSV_HTML-160 ---------->
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                s_waitTime = FILE_LOCK_DEFAULT_WAIT_TIME;
                s_retryCount = FILE_LOCK_DEFAULT_RETRY_COUNT;
            }
            // UT-Req-CSV_HTML-160 <----------- =====
        }
        #endregion

		// 202404_SC3104 実験コード削除 Add start
        public static CIwLockManagerImpl GetLockManagerImpl( string i_filePath )
        {
            // Creates a new manager on each call; nothing is cached here.
            return new CIwLockManagerImpl( i_filePath );
        }
        // 202404_SC3104 実験コード削除 Add end

        /// <summary>
        /// ロック情報よりユーザー名を取得します
        /// </summary>
        /// <param name="i_lockInfoData">ロック情報</param>
        /// <returns>ロック情報のユーザー名</returns>
        public static string GetUserName( CIwLockInfoData i_lockInfoData )
        {
            string result = string.Empty;
            if ( i_lockInfoData != null )
            {
                // Empty is returned only for null lock info. A null User passes through, and
                // CheckLockFile's IsNullOrEmpty test treats it like an empty name.
                result = i_lockInfoData.User;
            }
            return result;
        }
        /// <summary>
        /// ロック情報よりマシン名を取得します
        /// </summary>
        /// <param name="i_lockInfoData">ロック情報</param>
        /// <returns>ロック情報のマシン名</returns>
        public static string GetMachineName( CIwLockInfoData i_lockInfoData )
        {
            string result = string.Empty;
            if ( i_lockInfoData != null )
            {
                // Same rule as GetUserName: the result is empty only when the lock info is null.
                result = i_lockInfoData.Machine;
            }
            return result;
        }
    }
    #endregion
}
