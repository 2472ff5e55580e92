/*
 * Holds shared constants, the logger and the FaxLibrary folder path, and runs the importer.
 * CDtImporterMain starts a background STA thread that initialises CDtImporterManager, starts a
 * 90-second timer and runs a dispatcher loop. Start captures the caller's dispatcher so history
 * events raised on the worker are relayed back to the caller's thread. The timer callback marshals
 * UpdateWaitList onto the worker's dispatcher. The overload taking a settings file reads filter
 * settings, loads their plug-ins and connects only to the listed libraries; the other overload
 * uses the first registered library. Stop, which closing the main window also triggers, removes
 * the subscriptions, shuts the manager down and aborts the thread.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// FAX送信履歴構築サブシステムの定数を定義するクラスです。
    /// </summary>
    internal static class CDtImporterConstants
    {
        #region "定数"
        /// <summary>
        /// JHRタグバージョン情報
        /// </summary>
        public const int JH_VERSION = 0x00020000;
        /// <summary>
        /// JHRタグ現行バージョン情報
        /// </summary>
        public const int JH_CURRENT_VERSION = JH_VERSION;

        /// <summary>
        /// 汎用パラメータのvalueタグ種別（USB1.0 CF00以下は、ファイルストリーム固定）
        /// </summary>
        public const int DATAFORMAT_STREAM_PROPERTYSET = 0x0001;

        /// <summary>
        /// 汎用パラメータのvalueタグ種別（USB1.0 CF01以上で、物理ファイル無し）
        /// </summary>
        public const int DATAFORMAT_PROPERTYSET_ONLY = 0x0002;

        /// <summary>
        /// 成功
        /// </summary>
        public const long ERROR_SUCCESS = 0x00;

        /// <summary>
        /// パラメータエラー
        /// </summary>
        public const long ERROR_INVALID_PARAMETER = 0x00000057;

        /// <summary>
        /// バッファが不足しています
        /// </summary>
        public const long ERROR_NOT_ENOUGH_MEMORY = 0x00000008;

        /// <summary>
        /// バッファが小さすぎます。
        /// </summary>
        public const long ERROR_INSUFFICIENT_BUFFER = 0x0000007a;

        /// <summary>
        /// ディレクトリが見つかりません
        /// </summary>
        public const long ERROR_PATH_NOT_FOUND = 0x00000003;

        /// <summary>
        /// ファイルが見つかりません
        /// </summary>
        public const long ERROR_FILE_NOT_FOUND = 0x00000002;

        /// <summary>
        /// データが無効です
        /// </summary>
        public const long ERROR_INVALID_DATA = 0x0000000d;

        /// <summary>
        /// 履歴データの例外エラー定義配列の先頭のエラーIDです
        /// </summary>
        public const long ERROR_HISTORY_DATA_BASE = 0x000186A0;

        /// <summary>
        /// JHRヘッダーの初期化処理中にバージョンデータを適正に読み込めませんでした。
        /// </summary>
        public const long ERROR_UNKNOWN_VERSION = 0x00018706;

        /// <summary>
        /// IStorage層でエラー発生しました
        /// </summary>
        public const long ERROR_STORAGE_INVALID = 0x00018AED;

        /// <summary>
        /// ファイルが見つかりません（IStorage）
        /// </summary>
        public const long ERROR_STORAGE_FILENOTFOUND = 0x00018AEE;

        /// <summary>
        /// FJHファイル名（拡張子付き）
        /// </summary>
        public const string JH_FJHFILE_NAME = "JobHistoryInfo.FJH";

        /// <summary>
        /// JHRファイルの拡張子
        /// </summary>
        public const string JH_JHRFILE_SUFFIX = ".JHR";

        /// <summary>
        /// 送信イメージファイルの拡張子
        /// </summary>
        public const string JH_IMGFILE_SUFFIX = ".TIFF";

        /// <summary>
        ///  最大パスサイズ
        /// </summary>
        public const int MAX_PATH = 260;

        #endregion

        #region "フィールド"
        /// <summary>
        /// Assigned in the static constructor; every method of CDtImporterMain and CDtFilterSetting
        /// logs through it.
        /// </summary>
        private static CIwLogger s_logger;
        #endregion

        #region "プロパティ"
        /// <summary>
        /// ログ出力オブジェクトを取得する
        /// </summary>
        public static CIwLogger Logger
        {
            get { return s_logger; }
        }
        #endregion

        /// <summary>
        /// フォルダ名 [FaxLibrary]
        /// </summary>
        public const string FOLDER_NAME_FAX_LIBRARY = "FaxLibrary";
        /// <summary>
        /// フォルダ名 [Import]
        /// </summary>
        public const string FOLDER_NAME_IMPORT = "Import";
        /// <summary>
        /// フォルダ名 [Upload]
        /// </summary>
        public const string FOLDER_NAME_UPLOAD = "Upload";
        /// <summary>
        /// フォルダ名 [History]
        /// </summary>
        public const string FOLDER_NAME_HISTORY = "History";
        /// <summary>
        /// フォルダ名 [Error]
        /// </summary>
        public const string FOLDER_NAME_ERROR = "Error";

        /// <summary>
        /// \FaxLibraryのパス
        /// </summary>
        public static readonly string FaxLibraryFolderPath;

        /// <summary>
        /// 静的初期化処理を行います。
        /// </summary>
        static CDtImporterConstants()
        {
            // The static constructor runs before the first access to Logger or
            // FaxLibraryFolderPath, so neither is null when read.
            s_logger = CIwLogManager.GetLogger("JMI");
            string basePath = CIwAppEnvironment.GetLocalAppDataPath("Browser", LocaleType.Neutral);
            char sep = Path.DirectorySeparatorChar;
            // The path is the app-data base path for "Browser", then the platform separator, then
            // "FaxLibrary". For example, a base of C:\Base gives C:\Base\FaxLibrary on Windows.
            FaxLibraryFolderPath = basePath + sep + CDtImporterConstants.FOLDER_NAME_FAX_LIBRARY;
        }
    }

    /// <summary>
    /// FAX送信履歴構築のメインクラスです。処理開始と処理終了を行います。
    /// </summary>
    public class CDtImporterMain
    {
        /// <summary>
        /// Instance handed out by GetInstance. Stop clears it, so the next GetInstance call builds
        /// a fresh object with no subscribers.
        /// </summary>
        private static CDtImporterMain s_importer;
        /// <summary>
        /// Non-null while the importer is running. Both Start overloads do nothing further while it
        /// is set.
        /// </summary>
        private Thread m_mainThread;
        private System.Windows.Window m_browserWindow;
        private EventHandler m_browserCloseEventHandler;
        /// <summary>
        /// Dispatcher of the thread that called Start; relayed history events are posted to it.
        /// </summary>
        private System.Windows.Threading.Dispatcher m_ownerDispatcher;
        private EventHandler<CDtHistoryEventArgs> m_historyEventHandler;
        /// <summary>
        /// Dispatcher of the worker thread, captured inside main. Timer callbacks do nothing until
        /// it is set.
        /// </summary>
        private System.Windows.Threading.Dispatcher m_threadDispatcher;
        /// <summary>
        /// Created in main once initialisation succeeds, and stopped and disposed in Stop.
        /// </summary>
        private Timer m_timer;

        /// <summary>
        /// TIMER_INTERVAL 90,000msec
        /// </summary>
        private const int TIMER_INTERVAL = 90 * 1000;

        /// <summary>
        /// WsDatabaseに履歴情報を書き込む際のスレッドセーフイベントです。
        /// </summary>
        public event EventHandler<CDtHistoryEventArgs> HistoryEvent;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public CDtImporterMain()
        {
        }

        /// <summary>
        /// Returns the one and only instance.
        /// </summary>
        /// <returns></returns>
        public static CDtImporterMain GetInstance()
        {
            // The instance is created lazily on first request.
            if (s_importer == null)
            {
                s_importer = new CDtImporterMain();
            }
            return s_importer;
        }

        #region Public Method
        /// <summary>
        /// FAX送信履歴構築のメインロジックを処理するスレッドを起動します。
        /// </summary>
        /// <param name="i_mainWindow">IWSBrowserのメインウインドウ</param>
        [CLSCompliant(false)]
        public void Start(System.Windows.Window i_mainWindow)
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A second call while the worker exists only writes a log message.
                if (m_mainThread == null)
                {
                    // FAX送信履歴バッチ起動
                    CDtImporterConstants.Logger.LogError("-- Start Importer. --");
                    // Captured before the worker starts, so historyEventHandler can later post
                    // back to this thread.
                    m_ownerDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

                    // The relay is attached only if HistoryEvent already has a subscriber.
                    // Handlers added after Start therefore receive nothing from the manager.
                    if (HistoryEvent != null)
                    {
                        m_historyEventHandler = new EventHandler<CDtHistoryEventArgs>(this.historyEventHandler);
                        CDtImporterManager.Instance.HistoryEvent += m_historyEventHandler;
                    }

                    // A null list selects only the first registered library.
                    IDictionary<string, IDtConnectionManager> connectionManager = prepareConnectionManager(null);
                    // With no usable library, no thread is started and m_mainThread stays null, so
                    // a later Start call tries again.
                    if ((connectionManager != null) && (connectionManager.Count > 0))
                    {
                        if (i_mainWindow != null)// NULLはUnitTest用 
                        {
                            m_browserWindow = i_mainWindow;
                            // Closing the window calls Stop through mainWindowClosedHandler.
                            m_browserCloseEventHandler = new EventHandler(this.mainWindowClosedHandler);
                            m_browserWindow.Closed += m_browserCloseEventHandler;
                        }

                        // Start blocks until main has read its arguments and set this handle. The
                        // handle is disposed only after that, and main does not touch it again.
                        using (EventWaitHandle evWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset))
                        {
                            m_mainThread = new Thread(main);
                            // The thread runs a WPF dispatcher loop, and WPF requires STA threads
                            // for such work.
                            m_mainThread.SetApartmentState(ApartmentState.STA);
                            // As a background thread it does not keep the process alive once the
                            // foreground threads end.
                            m_mainThread.IsBackground = true;
                            // Array layout is window, connection managers, then wait handle. main
                            // reads these exact positions.
                            m_mainThread.Start(new object[] { i_mainWindow, connectionManager, evWaitHandle });
                            evWaitHandle.WaitOne();
                        }
                    }
                }
                else
                {
                    CDtImporterConstants.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "already importer run.");
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FAX送信履歴構築のメインロジックを処理するスレッドを起動します。
        /// </summary>
        /// <param name="i_mainWindow">IWSBrowserのメインウインドウ</param>
        /// <param name="i_filterSettingFilePath">プラグイン設定xmlファイルパス</param>
        [CLSCompliant(false)]
        public void Start(System.Windows.Window i_mainWindow, string i_filterSettingFilePath)
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_mainThread == null)
                {
                    // FAX送信履歴バッチ起動
                    CDtImporterConstants.Logger.LogError("-- Start Importer. --");
                    m_ownerDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                    if (HistoryEvent != null)
                    {
                        m_historyEventHandler = new EventHandler<CDtHistoryEventArgs>(this.historyEventHandler);
                        CDtImporterManager.Instance.HistoryEvent += m_historyEventHandler;
                    }

                    // フィルタープラグイン設定ファイルからパラメータ取得
                    IList<CDtFilterSetting> filterSettingList = CDtFilterSetting.ReadSettingFile(i_filterSettingFilePath);
                    // A missing or empty settings list starts nothing.
                    if ((filterSettingList != null) && (filterSettingList.Count > 0))
                    {
                        List<string> libraryPathList = new List<string>();
                        foreach (CDtFilterSetting filterSetting in filterSettingList)
                        {
                            // Plug-ins are loaded on the calling thread before the worker exists,
                            // so a failing DLL load ends Start with that exception.
                            filterSetting.LoadPlugIn();
                            // Builds the distinct library paths ignoring case. For example,
                            // "C:\Lib\A" and "c:\lib\a" are kept once, in the spelling seen first.
                            if (libraryPathList.Exists(s =>
                            {
                                if (string.Compare(s, filterSetting.LibraryPath, StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    return false;
                                }
                                return true;
                            }) == false)
                            {// not exists
                                libraryPathList.Add(filterSetting.LibraryPath);
                            }
                        }

                        // Only listed paths that match a registered library receive a connection
                        // manager.
                        IDictionary<string, IDtConnectionManager> connectionManager = prepareConnectionManager(libraryPathList);
                        if ((connectionManager != null) && (connectionManager.Count > 0))
                        {
                            if (i_mainWindow != null)// NULLはUnitTest用 
                            {
                                m_browserWindow = i_mainWindow;
                                m_browserCloseEventHandler = new EventHandler(this.mainWindowClosedHandler);
                                m_browserWindow.Closed += m_browserCloseEventHandler;
                            }

                            using (EventWaitHandle evWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset))
                            {
                                m_mainThread = new Thread(main);
                                m_mainThread.SetApartmentState(ApartmentState.STA);
                                m_mainThread.IsBackground = true;
                                // The fourth element carries the settings, and main tells the two
                                // overloads apart by the array length.
                                m_mainThread.Start(new object[] { i_mainWindow, connectionManager, evWaitHandle, filterSettingList });
                                evWaitHandle.WaitOne();
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FAX送信履歴構築のメインロジックを処理するスレッドを終了します。
        /// </summary>
        public void Stop()
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtImporterConstants.Logger.LogError("-- End Importer. --");
                if (m_timer != null)
                {
                    // The timer is stopped before disposal so no further callbacks are scheduled.
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                    m_timer.Dispose();
                    m_timer = null;
                }
                // The relay is removed only if Start attached it.
                if (m_historyEventHandler != null)
                {
                    CDtImporterManager.Instance.HistoryEvent -= m_historyEventHandler;
                    m_historyEventHandler = null;
                }
                // The manager is shut down while the worker thread still exists, before the abort
                // below.
                CDtImporterManager.Instance.Shutdown();

                // Detaching keeps a later close of the window from calling Stop again.
                if ((m_browserCloseEventHandler != null) && (m_browserWindow != null))
                {
                    m_browserWindow.Closed -= m_browserCloseEventHandler;
                }
                if (m_mainThread != null)
                {
                    // Thread.Abort raises ThreadAbortException in main, which main catches and
                    // logs.
                    m_mainThread.Abort();
                    m_mainThread = null;
                }

                // Clearing the singleton means this object is no longer handed out, and
                // subscribers on it are not carried over.
                s_importer = null;
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  エラーイメージログファイルが存在する場合はログを出力
        /// </summary>
        public static string CheckErrorImageLogNotification()
        {
            // Returns null when no notification file exists. When the file exists but has no
            // entries, the text "null" is returned. Otherwise the result is the entries'
            // submission times joined by commas.
            string msg = null;
            if (File.Exists(CDtFaxSendHistoryErrorImageLog.ErrorImageLogNotificationFilePath))
            {
                try
                {
                    // The result of Read is cast with as. A list of any other type becomes null
                    // and is treated as having no entries.
                    List<CDtErrorImageLog> logList = CDtFaxSendHistoryErrorImageLog.Read(@"ErrorImageLogNotification.xml") as List<CDtErrorImageLog>;
                    if (logList != null && logList.Count > 0)
                    {
                        foreach (CDtErrorImageLog log in logList)
                        {
                            // Each time is converted to local time and formatted in the current
                            // culture. The first has no separator and each later one is prefixed
                            // with ", ", so two entries give "t1, t2".
                            msg += (string.IsNullOrEmpty(msg) ? log.JobSubmittedTime.ToLocalTime().ToString(CultureInfo.CurrentCulture) : ", " + log.JobSubmittedTime.ToLocalTime().ToString(CultureInfo.CurrentCulture));
                        }
                    }

                    if (string.IsNullOrEmpty(msg))
                    {
                        msg = "null";
                    }

                    // Deletion is tried up to 31 times, on numRetries 0 to 30, with a 100 ms sleep
                    // after each of the first 30 failures. That is about 3 seconds of waiting
                    // before giving up.
                    for (int numRetries = 0; ; numRetries++)
                    {
                        try
                        {
                            // ErrorImageLogNotification.xmlファイルを削除
                            if (File.Exists(CDtFaxSendHistoryErrorImageLog.ErrorImageLogNotificationFilePath))
                            {
                                File.Delete(CDtFaxSendHistoryErrorImageLog.ErrorImageLogNotificationFilePath);
                            }

                            // backup ErrorImageLogNotification.xmlファイルを削除
                            string errorImgBackupPath = CDtFaxSendHistoryErrorImageLog.ErrorImageLogNotificationFilePath.Replace(Path.GetFileNameWithoutExtension(CDtFaxSendHistoryErrorImageLog.ErrorImageLogNotificationFilePath), Path.GetFileNameWithoutExtension(CDtFaxSendHistoryErrorImageLog.ErrorImageLogNotificationFilePath) + "_bak");
                            if (File.Exists(errorImgBackupPath))
                            {
                                File.Delete(errorImgBackupPath);
                            }

                            // Both files are now gone or were absent, so the loop ends.
                            break;
                        }
                        catch (Exception ex)
                        {
                            // At numRetries 30 the failure is logged and the loop stops, leaving
                            // the files in place. msg is still returned.
                            if (numRetries < 30)
                            {
                                System.Threading.Thread.Sleep(100);
                                CDtImporterConstants.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Sleep retry-count={0} : method={1} : ex={2} : message={3}", numRetries + 1, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                            }
                            else
                            {
                                CDtImporterConstants.Logger.LogError("cannot delete ErrorImageLogNotification.xml.");
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Read failures are logged and not rethrown. msg keeps whatever was built so
                    // far, which may be null.
                    CDtImporterConstants.Logger.LogErrorException(ex);
                }
            }
            return msg;
        }

        /// <summary>
        ///  エラーデバイスログファイルが存在する場合はログを出力
        /// </summary>
        public static string CheckErrorDeviceLogNotification()
        {
            // Returns null when no notification file exists; otherwise it returns a fixed message
            // without reading the file.
            string msg = null;

            if (File.Exists(CDtFaxSendHistoryErrorDeviceLog.ErrorDeviceLogNotificationFilePath))
            {
                try
                {
                    // Set before deleting, so the message is returned even if deletion finally
                    // fails.
                    msg = "device log error";

                    // Uses the same retry scheme as the image log: up to 31 attempts with 100 ms
                    // sleeps between them.
                    for (int numRetries = 0; ; numRetries++)
                    {
                        try
                        {
                            // ErrorDeviceLogNotification.xmlファイルを削除
                            if (File.Exists(CDtFaxSendHistoryErrorDeviceLog.ErrorDeviceLogNotificationFilePath))
                            {
                                File.Delete(CDtFaxSendHistoryErrorDeviceLog.ErrorDeviceLogNotificationFilePath);
                            }

                            // backup ErrorDeviceLogNotification.xmlファイルを削除
                            string errorDeviceBackupPath = CDtFaxSendHistoryErrorDeviceLog.ErrorDeviceLogNotificationFilePath.Replace(Path.GetFileNameWithoutExtension(CDtFaxSendHistoryErrorDeviceLog.ErrorDeviceLogNotificationFilePath), Path.GetFileNameWithoutExtension(CDtFaxSendHistoryErrorDeviceLog.ErrorDeviceLogNotificationFilePath) + "_bak");
                            if (File.Exists(errorDeviceBackupPath))
                            {
                                File.Delete(errorDeviceBackupPath);
                            }

                            break;
                        }
                        catch (Exception ex)
                        {
                            if (numRetries < 30)
                            {
                                System.Threading.Thread.Sleep(100);
                                CDtImporterConstants.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Sleep retry-count={0} : method={1} : ex={2} : message={3}", numRetries + 1, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                            }
                            else
                            {
                                CDtImporterConstants.Logger.LogError("cannot delete ErrorDeviceLogNotification.xml.");
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CDtImporterConstants.Logger.LogErrorException(ex);
                }
            }
            return msg;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// メインスレッドこのイベントハンドラで処理する関数です。
        /// </summary>
        /// <param name="i_arg">メインウインドウと同期用イベントハンドルを格納した配列</param>
        private void main(object i_arg)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The array is built by Start, and its first three positions are fixed.
                object[] args = i_arg as object[];
                System.Windows.Window mainWindow = args[0] as System.Windows.Window;
                IDictionary<string, IDtConnectionManager> connMgr = args[1] as IDictionary<string, IDtConnectionManager>;
                (args[2] as EventWaitHandle).Set(); // Start内のWaitOne()解除

                IList<CDtFilterSetting> filterSettingList = null;
                // The first Start overload passes three elements and the second passes four, so
                // the settings list stays null for the first.
                if (args.Length > 3)
                {
                    filterSettingList = args[3] as IList<CDtFilterSetting>;
                }

                // Start has already returned by this point, so exceptions from Initialize are only
                // logged by the catch below and never reach Start's caller.
                CDtImporterManager.Instance.Initialize(CDtImporterConstants.FaxLibraryFolderPath, mainWindow, connMgr, filterSettingList);
                // Captured on the worker thread before the timer exists, so timer callbacks find
                // it set.
                m_threadDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                m_timer = new Timer(new TimerCallback(this.timerCallback));
                // The first tick comes after 90,000 ms and repeats every 90,000 ms after that.
                m_timer.Change(TIMER_INTERVAL, TIMER_INTERVAL);

                // Blocks here until the loop is shut down or Stop aborts the thread.
                System.Windows.Threading.Dispatcher.Run(); // Message Loopに入る
            }
            catch (ThreadAbortException)
            {
                // The abort raised by Stop lands here; it is logged as a comment, not as an error.
                CDtImporterConstants.Logger.LogComment(1u, "Importer main thread abort.");
            }
            catch (Exception ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ImporterManagerのスレッドから通知されたイベントを中継し、登録されたイベントを呼び出します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント情報</param>
        private void historyEventHandler(object sender, CDtHistoryEventArgs e)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e=[{0}]", e.ToString());

            // Runs on the manager's thread. BeginInvoke queues the call onto the Start caller's
            // dispatcher and returns without waiting for the handlers.
            if (HistoryEvent != null)
            {
                System.Action work = () =>
                {
                    HistoryEvent.Invoke(this, e);
                };
                this.m_ownerDispatcher.BeginInvoke(work);
            }
            CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// タイマ呼び出しで処理する関数です。
        /// </summary>
        /// <param name="i_obj">未使用</param>
        private void timerCallback(object i_obj)
        {
            // Runs on a thread-pool thread. Invoke blocks that thread until UpdateWaitList has
            // finished on the worker's dispatcher, so the update runs on the worker thread.
            if (m_threadDispatcher != null)
            {
                System.Action work = () =>
                {
                    CDtImporterManager.Instance.UpdateWaitList();
                };
                m_threadDispatcher.Invoke(work);
            }
        }

        /// <summary>
        /// 指定したFaxLibrary用のConnectionManagerを生成します。
        /// </summary>
        /// <param name="i_libraryPathList">FaxLibrary[ExportToComputer]のルートフォルダパス[\FaxLibrary\FolderNameA]</param>
        /// <returns>ライブラリコネクションマネージャリスト Key=LibraryPath</returns>
        private static IDictionary<string, IDtConnectionManager> prepareConnectionManager(IList<string> i_libraryPathList)
        {
            // An empty dictionary, not null, is returned when no library matches.
            IDictionary<string, IDtConnectionManager> connectionManager = new Dictionary<string, IDtConnectionManager>();
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                IList<CDtLibraryData> knownList = CDtFaxLibraryManager.GetFaxInstance().GetLibraryList();
                if ((i_libraryPathList == null) || (i_libraryPathList.Count == 0))
                {// 指定が無い場合は、登録済みライブラリの先頭を対象とする
                    CDtLibraryData foundData = null;
                    // The loop only takes the first element of the registered list.
                    foreach (CDtLibraryData data in knownList)
                    {
                        foundData = data;
                        break;
                    }
                    if (foundData != null)
                    {
                        IDtProtocolHandler myHandler = CDtFaxLibraryManager.GetFaxInstance().CreateProtocolHandler(foundData);
                        IDtConnectionManager connMgr = CDtFaxLibraryManager.GetFaxInstance().CreateConnectionManager(foundData, myHandler);
                        connectionManager.Add(foundData.LibraryRootPath, connMgr);
                    }
                    else
                    {
                        CDtImporterConstants.Logger.LogComment(1u, "FaxLibrary doesn't exists.");
                    }
                }
                else
                {// 指定のライブラリのみ対象とする
                    foreach (string path in i_libraryPathList)
                    {
                        CDtLibraryData foundData = null;
                        foreach (CDtLibraryData data in knownList)
                        {
                            // Paths match ignoring case. A listed path with no registered library
                            // is skipped without logging.
                            if (path.Equals(data.LibraryRootPath, StringComparison.OrdinalIgnoreCase) == true)
                            {
                                foundData = data;
                                break;
                            }
                        }
                        if (foundData != null)
                        {
                            IDtProtocolHandler myHandler = CDtFaxLibraryManager.GetFaxInstance().CreateProtocolHandler(foundData);
                            IDtConnectionManager connMgr = CDtFaxLibraryManager.GetFaxInstance().CreateConnectionManager(foundData, myHandler);
                            // The key is the registered spelling of the root path. Start removed
                            // case-insensitive duplicates, so the same key is not added twice from
                            // its list.
                            connectionManager.Add(foundData.LibraryRootPath, connMgr);
                        }

                    }
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return connectionManager;
        }
        /// <summary>
        /// IWSBrowserメインウインドウがクローズされたタイミングで呼ばれるイベントハンドラです。
        /// 自身で実行しているメインスレッドとメッセージループを終了します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void mainWindowClosedHandler(object sender, EventArgs e)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Runs on the window's thread and performs the full Stop, including the thread
                // abort.
                Stop();
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }

    /// <summary>
    /// システム時刻情報を表す構造体です。
    /// </summary>
    internal struct SYSTEMTIME
    {
        /// <summary>
        /// The current year.
        /// </summary>
        public ushort year;
        /// <summary>
        /// The current month; January is 1.
        /// </summary>
        public ushort month;
        /// <summary>
        /// The current day of the week.
        /// </summary>
        public ushort weekday;
        /// <summary>
        /// The current day of the month.
        /// </summary>
        public ushort day;
        /// <summary>
        /// The current hour.
        /// </summary>
        public ushort hour;
        /// <summary>
        /// The current minute.
        /// </summary>
        public ushort minute;
        /// <summary>
        /// The current second.
        /// </summary>
        public ushort second;
        /// <summary>
        /// The current millisecond.
        /// </summary>
        public ushort millisecond;

        /// <summary>
        /// このオブジェクトを表す文字列表現を取得します。
        /// </summary>
        /// <returns>このオブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // Fields are zero-padded to fixed widths, and weekday is not printed. For example,
            // hour 9, minute 5, second 7 and millisecond 42 print as 09:05:07.042.
            return string.Format(CultureInfo.InvariantCulture, "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}", year, month, day, hour, minute, second, millisecond);
        }

    }

    /// <summary>
    /// 画像サイズ情報構造体です。
    /// </summary>
    internal struct SIZE
    {
        /// <summary>
        /// 水平方向の表示画素数
        /// </summary>
        public int cx;
        /// <summary>
        /// 垂直方向の表示画素数
        /// </summary>
        public int cy;

        /// <summary>
        /// この構造体のインスタンスを初期化します。
        /// </summary>
        /// <param name="x">水平方向の表示画素数</param>
        /// <param name="y">垂直方向の表示画素数</param>
        public SIZE(int x, int y)
        {
            cx = x;
            cy = y;
        }

        /// <summary>
        /// この構造体を表す文字列表現を取得します。
        /// </summary>
        /// <returns>区切り文字[,]で連結された2つの数値文字列</returns>
        public override string ToString()
        {
            // Uses the invariant culture with no spaces, so cx 640 and cy 480 give "640,480".
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", cx, cy);
        }
    }
}
