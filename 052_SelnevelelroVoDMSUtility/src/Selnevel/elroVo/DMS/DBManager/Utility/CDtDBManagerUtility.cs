/*
 * Static front end through which other components get work done by the separate DBManager process:
 * creating, deleting and converting libraries, starting notification providers, and changing the
 * thumbnail cache and pooling interval settings. Execute launches the process, but only from the
 * browser process, and sets a shared started flag. Each request first calls CheckExecuted, which
 * tries a start if the flag is still false. It then makes sure the single shared requester exists,
 * builds a message keyed by a hash of the library path and sends it. Request failures are logged
 * and swallowed. The same class reads and writes the DetailConfig.xml settings under one file
 * lock.
 */
using System;
using System.Linq;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Utility.DBManager.ProcessHelper;
using System.IO;
using System.Diagnostics;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using System.Globalization;
using System.Xml;
using System.Reflection;
using System.Security.Permissions;
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    using Exception = System.Exception;
    /// <summary>
    /// ドキュメント情報管理アプリケーションユーティリティ
    /// </summary>
    public static class CDtDBManagerUtility
    {
        #region Fields
        /// <summary>ロガー</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");

        /// <summary>起動ヘルパー</summary>
        private static CDtHelper<CDtMessage> s_helper = new CDtHelper<CDtMessage>();

        /// <summary>ロック用オブジェクト</summary>
        private static object s_lock = new object();

        /// <summary>削除済みフラグ</summary>
        private static bool s_isDisposed = false;

        /// <summary>パス</summary>
        private const string EXE_PATH = "elroVo.DMS.DBManager.exe";

        /// <summary>ブラウザ実行プロセス名</summary>
        private const string BROWSER_PROCESS_NAME = "elroVo.Browser.MainBrowser";

        /// <summary>クライアント</summary>
        private static CDtRequester<CDtMessage> s_requester = null;

        /// <summary>設定XMLファイルパス</summary>
        private static string s_detailConfigXmlPath = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath(@"Plugin\SMB", LocaleType.Neutral), "DetailConfig.xml");

        /// <summary> 1ファイル規定数対象の設定XMLファイルを操作をする排他オブジェクト。</summary>
        private static object s_fileLockObj = new object();

        /// <summary>
        /// DBManagerを起動するかどうかを判断する、ロック用のオブジェクト。
        /// </summary>
        private static object s_executeLockObj = new object();

        /// <summary>
        /// DBManagerプロセスの起動に成功しているか否か。
        /// </summary>
        private static bool s_isExecute = false;
        #endregion Fields

        #region パブリックメソッド

        #region IsNotifiedDBManager
        /// <summary>
        /// DBManager通知の対象かどうかを判断
        /// </summary>
        /// <param name="protoclolHandlerAssemblyFile">プロトコルハンドラアセンブリファイル</param>
        /// <returns>判定結果</returns>
        public static bool IsNotifiedDBManager(string protoclolHandlerAssemblyFile)
        {
            // The comparison is exact and case-sensitive. Only the SMB and Convert handler files
            // return true; any other name, null included, returns false.
            if ("elroVo.DMS.ProtocolHandlerSMB.dll" == protoclolHandlerAssemblyFile
                || "elroVo.DMS.ProtocolHandlerConvert.dll" == protoclolHandlerAssemblyFile)//E-SMB変換ファイル
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// DBManager通知の対象かどうかを判断
        /// </summary>
        /// <param name="protoclolHandlerAssemblyFile">プロトコルハンドラアセンブリファイル</param>
        /// <param name="i_libraryMode">ライブラリモード</param>
        /// <returns>判定結果</returns>
        public static bool IsNotifiedDBManager(string protoclolHandlerAssemblyFile, int i_libraryMode)
        {
            // Unlike the one-argument overload, the SMB handler counts only when IsUsedDBMode
            // accepts the mode. Convert always counts, and null or an unknown name falls to
            // default and returns false.
            switch(protoclolHandlerAssemblyFile)
            {
                case "elroVo.DMS.ProtocolHandlerSMB.dll":
                    if(CDtCommonFunctions.IsUsedDBMode(i_libraryMode))
                    {
                        return true;
                    }
                    break;
                case "elroVo.DMS.ProtocolHandlerConvert.dll"://E-SMB変換ファイル
                    return true;
                default:
                    break;
            }
            return false;
        }
        #endregion IsNotifiedDBManager
       
        #region GetLibType
        /// <summary>
        /// ライブラリタイプを取得
        /// </summary>
        /// <param name="protoclolHandlerAssemblyFile">プロトコルハンドラアセンブリファイル</param>
        /// <returns>取得結果</returns>
        public static string GetLibType(string protoclolHandlerAssemblyFile)
        {
            // The Fax handler has a type here even though neither IsNotifiedDBManager overload
            // treats it as notified. A null or unknown file name gives null.
            switch (protoclolHandlerAssemblyFile)
            {
                case "elroVo.DMS.ProtocolHandlerSMB.dll":
                    return "SMB";
                case "elroVo.DMS.ProtocolHandlerFax.dll":
                    return "Fax";
                case "elroVo.DMS.ProtocolHandlerConvert.dll"://E-SMB変換ファイル
                    return "CONVERT";
                default:
                    return null;
            }
        }
        #endregion GetLibType

        #region CreateLibrary

        /// <summary>
        /// ライブラリを作成
        /// </summary>
        /// <param name="libPath">ライブラリパス</param>
        /// <param name="libType">ライブラリタイプ</param>
        /// <param name="libraryMode">ライブラリモード</param>
        public static void CreateLibrary(string libPath, string libType, int libraryMode)
        {
            //DBManagerを起動
            Execute();

            //DBManagerを経由して読み込みを行う
            request(libPath, libType, libraryMode, DtMessageType.CreateLibrary);
        }

        #endregion CreateLibrary

        #region ChangeLibrary

        /// <summary>
        /// ライブラリを移動
        /// </summary>
        /// <param name="libPath">ライブラリパス</param>
        /// <param name="newLibPath">新しいライブラリパス</param>
        /// <param name="libType">ライブラリタイプ</param>
        /// <param name="libraryMode">ライブラリモード</param>
        public static void ChangeLibrary(string libPath, string newLibPath, string libType, int libraryMode)
        {
            //DBManagerを起動
            Execute();

            // One variable is reused for two messages. The steps run in order: first delete the
            // old library, then create the new one.
            CDtMessage<CDtItem> message;

            // This method does not go through request, so it skips CheckExecuted and has no
            // try/catch. An exception from creating the requester or from Request reaches the
            // caller.
            CreateRequester();

            //DBManagerを経由して、ライブラリを削除する。
            message = CreateDBManagerMessage(libPath, string.Empty
                                           , libraryMode, DtMessageType.DeleteLibrary);
            // The delete is keyed by the hash of the old path and is sent with an empty type,
            // because only the path is needed to find the library.
            s_requester.Request(message);

            //DBManagerを経由して、指定したライブラリを生成する。
            message = CreateDBManagerMessage(newLibPath, libType
                                           , libraryMode, DtMessageType.CreateLibrary);
            // The create is keyed by the hash of the new path and carries the caller's type and
            // mode.
            s_requester.Request(message);

        }
        #endregion ChangeLibrary

        #region DeleteLibrary
        /// <summary>
        /// ライブラリを削除
        /// </summary>
        /// <param name="libPath">ライブラリパス</param>
        public static void DeleteLibrary(string libPath)
        {
            //DBManagerを経由して、ライブラリを削除する。
            request(libPath, string.Empty, 0, DtMessageType.DeleteLibrary);
        }
        #endregion DeleteLibrary

        #region ConvertLibrary
        /// <summary>
        /// ライブラリ変換
        /// </summary>
        /// <param name="libKey">ライブラリキー</param>
        /// <param name="libraryMode">ライブラリモード</param>
        public static void ConvertLibrary(string libKey, int libraryMode)
        {
            //DBManagerを起動
            Execute();

            //DBManagerを経由して、ライブラリを変換する。
            request(libKey, string.Empty, libraryMode, DtMessageType.ChangeLibrary);
        }
        #endregion ConvertLibrary

        #region StartNotificationProviders
        /// <summary>
        /// 通知プロバイダ起動
        /// </summary>
        /// <param name="libPath">ライブラリパス</param>
        public static void StartNotificationProviders(string libPath)
        {
            //DBManagerを経由して、通知プロバイダを起動する。
            request(libPath, string.Empty, 0, DtMessageType.StartNotificationProviders);
        }

        /// <summary>
        /// クロール許可設定に基づいて、通知プロバイダ起動
        /// </summary>
        /// <param name="libPath">ライブラリパス</param>
        public static void StartNotificationProvidersByCrawlTargetSetting(string libPath)
        {
            //DBManagerを経由して、通知プロバイダを起動する。
            request(libPath, string.Empty, 0, DtMessageType.StartNotificationProvidersByCrawlTargetSetting);
        }

        #endregion StartNotificationProviders

        #region ChangeThumbnailCacheValidation
        /// <summary>
        /// サムネイルキャッシュの有効無効を切り替える
        /// </summary>
        public static void ChangeThumbnailCacheValidation(bool valid)
        {
            // The settings messages pass an empty path, so their key is the hash that
            // GetCabinetsHashCode gives for an empty string.
            request(string.Empty, valid, DtMessageType.ChangeThumbnailCacheValidation);
        }

        #endregion ChangeThumbnailCacheValidation

        #region ChangePoolingInterval

        /// <summary>
        /// データベース運用間隔を変更させる
        /// </summary>
        /// <param name="interval">データベース運用間隔(ミリ秒)。</param>
        public static void ChangePoolingInterval(int interval)
        {
            // Same flow as the thumbnail switch, except that the interval travels in the message's
            // PoolingInterval field.
            request(string.Empty, interval, DtMessageType.ChangePoolingInterval);
        }
        #endregion ChangePoolingInterval

        #region private
        #region request
        /// <summary>
        /// DBManagerを経由してメッセージを送信する
        /// </summary>
        /// <param name="libPath">ライブラリパス</param>
        /// <param name="libType">ライブラリタイプ</param>
        /// <param name="libraryMode">ライブラリモード</param>
        /// <param name="msgType">メッセージタイプ</param>
        private static void request(string libPath, string libType, int libraryMode, DtMessageType msgType)
        {
            // Every step here is inside one try. A failure in the start check, in creating the
            // requester or in sending is caught and only logged, so callers of the public methods
            // cannot tell that a request was lost.
            try
            {
                //DBManagerの起動チェック
                CheckExecuted();

                //送受信用のオブジェクトを作成し、パイプサーバに接続する
                CreateRequester();

                // 送信用メッセージ作成
                CDtMessage<CDtItem> message = CreateDBManagerMessage(libPath, libType, libraryMode, msgType);

                // DBManagerに処理依頼
                s_requester.Request(message);
            }
            //DBManagerへの通知失敗の場合は無視
            catch
            {
                // Only the path goes into the log, not the message type, so for the settings
                // messages this line shows an empty value.
                s_logger.LogError("DBManager Request Error: {0}", libPath);
            }
        }

        #region request 引数がbool値
        /// <summary>
        /// Same three steps as the main overload: start check, shared requester, send. The message
        /// is built by the bool overload, which sets IsThumbnailValid after the base fields are
        /// filled in.
        /// </summary>
        private static void request(string libPath, bool valid, DtMessageType msgType)
        {
            try
            {
                //DBManagerの起動チェック
                CheckExecuted();

                //送受信用のオブジェクトを作成し、パイプサーバに接続する
                CreateRequester();

                // 送信用メッセージ作成
                CDtMessage<CDtItem> message = CreateDBManagerMessage(libPath, valid, msgType);

                // DBManagerに処理依頼
                s_requester.Request(message);
            }
            //DBManagerへの通知失敗の場合は無視
            catch
            {
                // As in the other overloads, the failure is logged and not rethrown.
                s_logger.LogError("DBManager Request Error: {0}", libPath);
            }
        }
        #endregion request 引数がbool値

        #region request 引数がint値
        /// <summary>
        /// DBManagerを経由してメッセージを送信する
        /// </summary>
        /// <param name="libPath">ライブラリパス</param>
        /// <param name="poolingInterval">データベース運用間隔(ミリ秒)</param>
        /// <param name="msgType">メッセージタイプ</param>
        private static void request(string libPath, int poolingInterval, DtMessageType msgType)
        {
            // Same sequence as the other overloads. The interval is copied into the message's
            // PoolingInterval field.
            try
            {
                //DBManagerの起動チェック
                CheckExecuted();

                //送受信用のオブジェクトを作成し、パイプサーバに接続する
                CreateRequester();

                // 送信用メッセージ作成
                CDtMessage<CDtItem> message = CreateDBManagerMessage(libPath, poolingInterval, msgType);

                // DBManagerに処理依頼
                s_requester.Request(message);
            }
            //DBManagerへの通知失敗の場合は無視
            catch
            {
                // Failure is logged and swallowed, so the new interval may never reach DBManager.
                s_logger.LogError("DBManager Request Error: {0}", libPath);
            }
        }
        #endregion request 引数がint値

        #region CreateRequester
        /// <summary>
        /// ライブラリ送受信クライアントを作成
        /// </summary>
        private static void CreateRequester()
        {
            // Double-checked locking. The outer test avoids taking the lock on every call after
            // the first. The inner test stops two threads that both saw null from each creating a
            // requester.
            if (s_requester == null)
            {
                lock (s_lock)
                {
                    if (s_requester == null)
                    {
                        // The requester is created once and kept for the life of the process.
                        // Nothing in this class clears it, not even a DBManager restart.
                        s_requester = s_helper.CreateRequester();
                    }
                }
            }
        }
        #endregion CreateRequester
        #endregion request
        #endregion private
        #endregion パブリックメソッド

        #region  チェック

        #region DBManagerを起動
        #region Execute
        /// <summary>
        /// DBManagerを起動
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        public static void Execute()
        {
            // Logging start and end brackets the whole method, including the early return inside
            // the lock, because the end is logged in finally.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
            // Any exception raised while starting is caught below and only logged, so Execute
            // never throws to its callers.
            try
            {
                //--------------------------------
                // 複数のスレッドが排他で起動するようにする。
                //--------------------------------
                if (!s_isExecute)
                {
                    // Threads that saw the flag false wait here. The first one starts the process,
                    // and the rest see the flag set at the recheck and return.
                    lock (s_executeLockObj)
                    {
                        //--------------
                        // ロック完了後、起動している場合
                        if (s_isExecute)
                        {
                            // A return here still runs the finally block, so the end of the
                            // function is logged.
                            return;
                        }

                        if (s_isDisposed)
                        {
                            throw new ObjectDisposedException(MethodBase.GetCurrentMethod().Name);
                        }

                        //呼出元がBrowserプロセスでない場合は起動させない
                        if (Process.GetCurrentProcess().ProcessName.IndexOf(BROWSER_PROCESS_NAME, StringComparison.OrdinalIgnoreCase) > -1)
                        {
                            //送受信用のオブジェクトを作成し、パイプサーバに接続する
                            CreateRequester();
                            // The exited callback is passed so process exit is reported. The flag
                            // is set only after ProcessStart returns without throwing; if it
                            // throws, the catch logs it and the flag stays false, so the next
                            // request tries again. In a non-browser process this block is skipped,
                            // the flag stays false, and every request repeats the start attempt.
                            s_helper.ProcessStart(EXE_PATH, exited);

                            //起動したことを記録
                            s_isExecute = true;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Errors are logged, not rethrown, so a failed start looks the same to the caller
                // as a successful one.
                s_logger.LogErrorException(err);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Since nothing happens on exit, the started flag stays true after DBManager ends. Getting
        /// it running again relies on RecoveryExecute.
        /// </summary>
        private static void exited(object sender, EventArgs e)
        {
            //DBManagerプロセスが終了しても特にフォローはしない
        }
        #endregion Execute
        #region RecoveryExecute
        /// <summary>
        /// 必要時のみDBManagerを起動
        /// </summary>
        public static void RecoveryExecute()
        {
            // Meant for the case where DBManager was started before. When it was never started,
            // the early return below skips both the restart and the end-of-function log.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
            //起動したことがない場合はここで終わり
            if (!s_isExecute)
            {
                // A process that never started DBManager gets no restart from here; CheckExecuted
                // handles the never-started case.
                return;
            }

            // The restart path clears the flag and calls Execute, so it is still limited to the
            // browser process.
            recoveryExecute();
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 不正な状態の場合、DBManagerを再起動
        /// </summary>
        private static void recoveryExecute()
        {
            // While the helper reports the session is ending, no restart happens and the started
            // flag keeps its value.
            if (s_helper.IsSessionEnding() == true)
            {
                s_logger.LogComment(2u, "Does not restart the DBManager.");
                return;
            }

            //DBManagerを再起動
            s_logger.LogComment(2u, "Restart the DBManager.");

            //DBManager起動スレッドの終了を待つ
            s_helper.JoinProcessStarting();

            //--------------------
            // DBManager起動スレッドが1度起動完了しろスレッド終了した後、このメソッドが呼ばれた場合、
            // s_isExecuteの値によらず、ここで無条件で起動する。(既存の仕様)
            //--------------------
            s_isExecute = false; 
            // The flag is cleared outside the Execute lock, then Execute runs its full start
            // sequence again. Without the reset, Execute would return at its first check because
            // the flag is still true.
            Execute();
        }
        #endregion RecoveryExecute


        #region CheckExecuted
        /// <summary>
        /// DBManager起動されていなければ起動
        /// </summary>
        public static void CheckExecuted()
        {
            // When the flag is true this does nothing, not even logging. This keeps every request
            // cheap once DBManager is up.
            if (!s_isExecute)
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                try
                {
                    // The comment is written every time a request finds the flag false, including
                    // in processes that are never allowed to start DBManager.
                    s_logger.LogComment(2u, "Initial Startup Error.");
                    //起動を試みる
                    recoveryExecute();
                }
                catch (Exception err)
                {
                    // recoveryExecute is called directly here and not through RecoveryExecute, so
                    // a start is tried even if one has never succeeded.
                    s_logger.LogErrorException(err);
                }
                finally
                {
                    s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
                }
            }
        }
        #endregion CheckExecuted

        #region CreateDBManagerMessage
        /// <summary>
        /// メッセージ作成を作成
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_libraryType">ライブラリタイプ</param>
        /// <param name="i_libraryMode">ライブラリモード</param>
        /// <param name="i_messageType">ライブラリメッセージ</param>
        /// <returns>メッセージ</returns>
        public static CDtMessage<CDtItem> CreateDBManagerMessage(
                                                      string i_libraryPath
                                                    , string i_libraryType
                                                    , int i_libraryMode
                                                    , DtMessageType i_messageType)
        {
            // The item defaults to a new CDtItem(""). The five-argument overload then builds the
            // key by hashing the path with GetCabinetsHashCode.
            return CreateDBManagerMessage(i_libraryPath
                                        , i_libraryType
                                        , i_libraryMode
                                        , i_messageType
                                        , new CDtItem(""));

        }

        /// <summary>
        /// メッセージ作成を作成
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_libraryType">ライブラリタイプ</param>
        /// <param name="i_libraryMode">ライブラリモード</param>
        /// <param name="i_messageType">ライブラリメッセージ</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>メッセージ</returns>
        public static CDtMessage<CDtItem> CreateDBManagerMessage(
                                                      string i_libraryPath
                                                    , string i_libraryType
                                                    , int i_libraryMode
                                                    , DtMessageType i_messageType
                                                    , CDtItem i_item)
        {
            //ライブラリパスからキーを作成し送信する
            return CreateDBManagerMessage(CDtCommonFunctions.GetCabinetsHashCode(i_libraryPath)
                                       , i_libraryPath
                                       , i_libraryType
                                       , i_libraryMode
                                       , i_messageType
                                       , i_item);
        }

        /// <summary>
        /// メッセージ作成を作成
        /// </summary>
        /// <param name="i_libraryKey">ライブラリキー</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_libraryType">ライブラリタイプ</param>
        /// <param name="i_libraryMode">ライブラリモード</param>
        /// <param name="i_messageType">ライブラリメッセージ</param>
        /// <returns>メッセージ</returns>
        public static CDtMessage<CDtItem> CreateDBManagerMessage(
                                                      string i_libraryKey
                                                    , string i_libraryPath
                                                    , string i_libraryType
                                                    , int i_libraryMode
                                                    , DtMessageType i_messageType)
        {
            // This overload uses the key exactly as given and does not hash the path, so the key
            // and the path can come from different sources.
            return CreateDBManagerMessage(i_libraryKey
                                        , i_libraryPath
                                        , i_libraryType
                                        , i_libraryMode
                                        , i_messageType
                                        , new CDtItem(""));
        }

        #region request 引数がbool値
        /// <summary>
        /// メッセージ作成を作成
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_isThumbnailCacheValid">サムネイルキャッシュの有効無効を切り替え</param> 
        /// <param name="i_messageType">ライブラリメッセージ</param>
        /// <returns>メッセージ</returns>
        public static CDtMessage<CDtItem> CreateDBManagerMessage(
                                                      string i_libraryPath
                                                    , bool i_isThumbnailCacheValid
                                                    , DtMessageType i_messageType)
        {
            // The base fields get an empty type and mode 0. The flag is set after the message is
            // built, because the shared constructor overload has no parameter for it.
            CDtMessage<CDtItem> message = CreateDBManagerMessage(i_libraryPath
                                                                         , string.Empty
                                                                         , 0
                                                                         , i_messageType
                                                                         , new CDtItem(""));
            message.IsThumbnailValid = i_isThumbnailCacheValid;
            return message;
        }
        #endregion request 引数がbool値

        #region request 引数がint値
        /// <summary>
        /// メッセージ作成を作成
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_interval">データベース運用間隔(ミリ秒)</param>
        /// <param name="i_messageType">ライブラリメッセージ</param>
        /// <returns>メッセージ</returns>
        public static CDtMessage<CDtItem> CreateDBManagerMessage(
                                                      string i_libraryPath
                                                    , int i_interval
                                                    , DtMessageType i_messageType)
        {
            // Same pattern as the bool overload: base message first, then the interval.
            CDtMessage<CDtItem> message = CreateDBManagerMessage(i_libraryPath
                                                                         , string.Empty
                                                                         , 0
                                                                         , i_messageType
                                                                         , new CDtItem(""));
            message.PoolingInterval = i_interval;
            return message;
        }
        #endregion request 引数がint値

        /// <summary>
        /// メッセージ作成を作成
        /// </summary>
        /// <param name="i_libraryKey">ライブラリキー</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_libraryType">ライブラリタイプ</param>
        /// <param name="i_libraryMode">ライブラリモード</param>
        /// <param name="i_messageType">ライブラリメッセージ</param>
        /// <param name="i_item">アイテム情報</param>
        /// <returns>メッセージ</returns>
        public static CDtMessage<CDtItem> CreateDBManagerMessage(
                                                      string i_libraryKey
                                                    , string i_libraryPath
                                                    , string i_libraryType
                                                    , int i_libraryMode
                                                    , DtMessageType i_messageType
                                                    , CDtItem i_item)
        {
            // Every other CreateDBManagerMessage overload ends here. The values are copied into
            // the message without checks, so a null key, path or item is sent as null.
            return new CDtMessage<CDtItem>
            {
                LibraryKey = i_libraryKey,
                LibraryType = i_libraryType,
                LibraryPath = i_libraryPath,
                LibraryMode = i_libraryMode,
                MessageType = i_messageType,
                ItemInfo = i_item
            };
        }
        #endregion CreateDBManagerMessage
        #endregion DBManagerを起動

        #region 詳細設定メニュー関連に関する

        #region GetDetailData
        /// <summary>
        /// 詳細設定メニューのデータ取得。
        /// </summary>
        /// <returns>
        /// 詳細設定メニューのデータ
        /// </returns>
        public static CDtDetailData GetDetailData()
        {
            // The end is logged in the outer finally, so the returned data is logged even on the
            // early return for a missing file.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, string.Empty);
            // The result starts with CDtDetailData's defaults. Any element that is missing, fails
            // to parse or is out of range keeps its default, and the object is returned even after
            // an error.
            CDtDetailData resultData = new CDtDetailData();
            try
            {
                // A missing file gives the defaults straight away, without taking the file lock.
                if (!File.Exists(s_detailConfigXmlPath))
                {
                    return resultData;
                }

                // SetDetailData takes the same lock, so within this process a read never overlaps
                // a write of the file.
                lock (s_fileLockObj)
                {
                    MemoryStream ms = null;
                    XmlTextReader xtr = null;
                    try
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // The file is loaded into an XmlDocument and then saved to a memory
                        // stream. The reader below parses that in-memory copy, not the file.
                        CIwFile.Load(ref xmlDoc, s_detailConfigXmlPath, false);
                        ms = new MemoryStream();
                        xmlDoc.Save(ms);

                        // Save leaves the stream position at the end. Without rewinding, the
                        // reader would start at the end and find no elements.
                        ms.Seek(0, SeekOrigin.Begin);

                        xtr = new XmlTextReader(ms);
                        // With no resolver the reader does not fetch external resources such as
                        // DTDs that the document refers to.
                        xtr.XmlResolver = null;
                        // Every element in the document is checked, whatever its parent. Names
                        // match without regard to case, and if a name appears twice, the last
                        // valid value wins.
                        while (xtr.Read())
                        {
                            if (xtr.NodeType == XmlNodeType.Element)
                            {
                                if (xtr.LocalName.Equals("IsThumbCacheValid",StringComparison.OrdinalIgnoreCase))
                                {
                                    string IsThumbCacheValid = xtr.ReadString();

                                    if (!string.IsNullOrEmpty(IsThumbCacheValid))
                                    {
                                        bool value;
                                        // bool.TryParse accepts "True" or "false" in any case.
                                        // This matches the bool.ToString text that SetDetailData
                                        // writes.
                                        if (bool.TryParse(IsThumbCacheValid, out value))
                                        {
                                            resultData.IsThumbCacheValid = value;
                                        }
                                    }
                                }
                                else if (xtr.LocalName.Equals("PoolingInterval",StringComparison.OrdinalIgnoreCase))
                                {
                                    string PoolingInterval = xtr.ReadString();

                                    if (!string.IsNullOrEmpty(PoolingInterval))
                                    {
                                        int value = 0;
                                        // The invariant culture matches how SetDetailData writes
                                        // the value. For example, "1000" gives 1000, while "1,000"
                                        // fails and the default is kept.
                                        if (int.TryParse(PoolingInterval
                                                         , NumberStyles.Integer
                                                         , CultureInfo.InvariantCulture
                                                         , out value))
                                        {
                                            resultData.PoolingInterval = value;
                                        }
                                    }
                                }
                                else if(xtr.LocalName.Equals("RecyclerDeleteSize", StringComparison.OrdinalIgnoreCase))
                                {
                                    string RecyclerDeleteSize = xtr.ReadString();

                                    if (!string.IsNullOrEmpty(RecyclerDeleteSize))
                                    {
                                        int value = 0;
                                        // A negative value such as "-5" parses but is dropped by
                                        // the range check, so the default stays.
                                        if (int.TryParse(RecyclerDeleteSize
                                                        , NumberStyles.Integer
                                                        , CultureInfo.InvariantCulture
                                                        , out value) 
                                            && (value >= 0) && (value <= int.MaxValue))
                                        {

                                            resultData.RecyclerDeleteSize = value;

                                        }
                                    }
                                }
                                else if (xtr.LocalName.Equals("RecycleBinUsed", StringComparison.OrdinalIgnoreCase))
                                {
                                    string RecycleBinUsed = xtr.ReadString();

                                    if (!string.IsNullOrEmpty(RecycleBinUsed))
                                    {
                                        int value = 0;
                                        if (int.TryParse(RecycleBinUsed
                                                        , NumberStyles.Integer
                                                        , CultureInfo.InvariantCulture
                                                        , out value))
                                        {
                                            // Only 1 and 2 are stored; for example, "0" or "3"
                                            // leaves the default in place.
                                            if ((value == 1)
                                                || (value == 2))
                                            {
                                                resultData.RecycleBinUsed = value;
                                            }
                                        }
                                    }
                                }                                
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        // Malformed XML ends the scan here. Values read before the error stay in
                        // the result, and the rest keep their defaults.
                        s_logger.LogErrorException(err);
                    }
                    finally
                    {
                        if (xtr != null)
                        {
                            xtr.Close();
                            ms = null;  //XmlTextReaderでMemoryStreamがDisposeされるため
                        }

                        // This runs only when the reader was never created, for example when Load
                        // or Save threw, so the stream is still open and must be disposed here.
                        if (ms != null)
                        {
                            ms.Dispose();
                        }
                    }
                }
                // The result goes back inside the outer try, so the outer finally logs it.
                return resultData;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name
                                             , "resultData=[{0}]", resultData.ToString());
            }
        }
        #endregion GetDetailData

        #region SetDetailData
        /// <summary>
        /// 詳細設定メニュー内容更新。
        /// </summary>
        /// <param name="i_detailData">
        /// 詳細設定メニュー内容
        /// </param>
        public static void SetDetailData(CDtDetailData i_detailData)
        {
            // The end is logged in the outer finally, so it is logged on the null return as well.
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            try
            {
                lock (s_fileLockObj)
                {
                    // The null check is inside the lock. A null argument only writes a log line
                    // and never touches the file.
                    if (i_detailData == null)
                    {
                        s_logger.LogComment(2u, "i_detailData=null");
                        return;
                    }
                    s_logger.LogComment(2u, "i_detailData=[{0}]", i_detailData.ToString());

                    // For a new file, the folder is created first so the save does not fail on a
                    // missing directory. DirectoryInfo.Create also creates any missing parent
                    // folders.
                    if (!File.Exists(s_detailConfigXmlPath))
                    {
                        DirectoryInfo info = new FileInfo(s_detailConfigXmlPath).Directory;
                        if (!info.Exists)
                        {
                            info.Create();
                        }
                    }

                    MemoryStream ms = null;
                    XmlTextWriter xtw = null;
                    try
                    {
                        ms = new MemoryStream();
                        // The document is built in memory. The file on disk is written only once
                        // the XML is complete.
                        xtw = new XmlTextWriter(ms, Encoding.UTF8);

                        xtw.Formatting = Formatting.Indented;
                        // Writes an XML declaration with standalone="yes" before the DetailConfigs
                        // root.
                        xtw.WriteStartDocument(true);
                        xtw.WriteStartElement("DetailConfigs");

                        //サムネイルキャッシュ有効、無効
                        xtw.WriteStartElement("IsThumbCacheValid");
                        // bool.ToString writes "True" or "False", which GetDetailData reads back
                        // with bool.TryParse.
                        xtw.WriteString(i_detailData.IsThumbCacheValid.ToString());
                        xtw.WriteEndElement();

                        //データベース運用間隔(ミリ秒)
                        xtw.WriteStartElement("PoolingInterval");
                        // Written with the invariant culture so GetDetailData's invariant parsing
                        // reads back the same number.
                        xtw.WriteString(i_detailData.PoolingInterval.ToString(CultureInfo.InvariantCulture));
                        xtw.WriteEndElement();

                        //リサイクルビン消去閾値(バイト)
                        xtw.WriteStartElement("RecyclerDeleteSize");
                        // The value is written without a range check. A negative size is saved but
                        // ignored on the next read.
                        xtw.WriteString(i_detailData.RecyclerDeleteSize.ToString(CultureInfo.InvariantCulture));
                        xtw.WriteEndElement();

                        //リサイクルビン保存
                        xtw.WriteStartElement("RecycleBinUsed");
                        // Any value is written. On the next read only 1 or 2 is taken; anything
                        // else falls back to the default.
                        xtw.WriteString(i_detailData.RecycleBinUsed.ToString(CultureInfo.InvariantCulture));
                        xtw.WriteEndElement();

                        xtw.WriteEndElement();
                        xtw.WriteEndDocument();
                        // Flushing before ToArray makes sure all buffered text is in the stream.
                        xtw.Flush();

                        // The whole document is passed as bytes in one call. If an exception
                        // occurs earlier while building it, the file is left as it was.
                        CDtCommonFunctions.SaveXmlFile(ms.ToArray(), s_detailConfigXmlPath);
                    }
                    catch (Exception err)
                    {
                        // Errors are logged and not rethrown, so the caller cannot tell whether
                        // the settings were saved.
                        s_logger.LogErrorException(err);
                    }
                    finally
                    {
                        if (xtw != null)
                        {
                            // Closing the writer also closes the stream, which is why the stream
                            // is not disposed again below.
                            xtw.Close();

                            ms = null;  //XmlTextWriterでMemoryStreamがDisposeされるため
                        }

                        if (ms != null)
                        {
                            // This runs only when the writer was never created, so the stream
                            // still needs disposing.
                            ms.Dispose();
                        }
                    }
                }
            }
            finally
            {
                // Logged in the outer finally, so the end is logged on every exit path.
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion SetDetailData
        #endregion 詳細設定メニュー関連に関する
        #endregion  チェック
    }
}
