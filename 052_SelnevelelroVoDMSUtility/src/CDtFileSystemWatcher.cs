/*
 * Wraps a FileSystemWatcher on the path returned by ConvertFromCabinetIdToLocalPath and hands its
 * notifications to subscribers in batches. Changed, Created, Deleted and Renamed events are
 * converted with ConvertFromLocalPathToCabinetId and cached in a CDtFileSystemManager; the first
 * event while no timer runs arms a one-shot timer whose callback, EventFilter, takes the filtered
 * cache, raises ChangedHandler for each event and rearms itself while events remain. A buffer
 * overflow reported through Error instead raises one All event for the watched directory at once.
 * Callers construct, call Start, and later Stop or Dispose.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;


namespace Selnevel.elroVo.DMS.Utility
{

    /// <summary>
    /// ディレクトリ監視クラス
    /// </summary>
    public class CDtFileSystemWatcher : IDisposable
    {
        #region Logger
        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.FSE");
        #endregion

        #region アトリビュート

        /// <summary>
        /// 監視ディレクトリ
        /// </summary>
        private FileSystemWatcher m_watcher;

        /// <summary>
        /// パスキャビネットID
        /// </summary>
        private string m_path;

        /// <summary>
        /// 監視する変更フィルタ
        /// </summary>
        private NotifyFilters m_notifiFilters;

        /// <summary>
        /// 監視用スレッド
        /// </summary>
        private System.Threading.Thread m_thread;

        /// <summary>
        /// タイマ
        /// </summary>
        private System.Threading.Timer m_timer;

        /// <summary>
        /// Guards creating and stopping m_timer together with m_isRunningTimer, since timer
        /// callbacks and watcher events arrive on thread-pool threads while Start and Stop run on
        /// the caller's thread.
        /// </summary>
        private object m_timerLockObj = new object();

        /// <summary>
        /// タイマ実行フラグ
        /// </summary>
        private bool m_isRunningTimer;

        /// <summary>
        /// ファイルシステム管理クラス
        /// </summary>
        private CDtFileSystemManager m_fileSystemManager;

        /// <summary>
        /// イベント抑制パラメータ
        /// </summary>
        private CDtFileSystemEventSettingData m_settingData;

        /// <summary>
        /// 監視の内部バッファサイズ
        /// </summary>
        private const int INNER_BUFFER_SIZE = 16384;

        /// <summary>
        /// ハンドラー
        /// </summary>
        private EventHandler<CDtFileSystemEventArgs> m_ChangedHandler;
        #endregion


        #region プロパティ
        /// <summary>
        /// 監視ディレクトリの取得
        /// </summary>
        public string Path { get { return m_path; } }

        /// <summary>
        /// イベントを発生させるかどうかの設定取得
        /// </summary>
        public bool EnableRaisingEvents
        {
            [SecurityPermission(SecurityAction.Demand)]
            get
            {
                // Reads straight from the wrapped watcher, which every constructor creates through
                // the parameterless one.
                return m_watcher.EnableRaisingEvents;
            }
            [SecurityPermission(SecurityAction.Demand)]
            set
            {
                try
                {
                    // Enabling checks the path set in setupWatcher; the four exception kinds below
                    // are only logged, so a caller cannot tell from this setter that watching did
                    // not start, while other kinds propagate.
                    m_watcher.EnableRaisingEvents = value;
                }
                catch (ObjectDisposedException ex)
                {
                    s_logger.LogError("EnableRasingEvents set failed");
                    s_logger.LogErrorException(ex);
                }
                catch (PlatformNotSupportedException ex)
                {
                    s_logger.LogError("EnableRasingEvents set failed");
                    s_logger.LogErrorException(ex);
                }
                catch (FileNotFoundException ex)
                {
                    s_logger.LogError("EnableRasingEvents set failed");
                    s_logger.LogErrorException(ex);
                }
                catch (ArgumentException ex)
                {
                    s_logger.LogError("EnableRasingEvents set failed");
                    s_logger.LogErrorException(ex);
                }
            }
        }
        #endregion

        #region イベント
        /// <summary>
        /// ファイルシステムに対して変更が通知された時に発生するイベントデリゲート
        /// </summary>
        public event EventHandler<CDtFileSystemEventArgs> ChangedHandler;
        #endregion

        #region メソッド

        #region 初期化/解放

        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        public CDtFileSystemWatcher()
        {
            //監視の初期設定
            m_watcher = new FileSystemWatcher();
            // FileName and LastWrite are always watched; setupWatcher ORs the caller's filters
            // onto these instead of replacing them.
            m_watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
            // Stays false unless the constructor taking i_includeSubdirectories turns it on.
            m_watcher.IncludeSubdirectories = false;

            // 16384 bytes, twice the watcher's default of 8192, lowering the chance of
            // InternalBufferOverflowException, which OnError turns into a single full-change
            // notice.
            m_watcher.InternalBufferSize = INNER_BUFFER_SIZE;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_filePath">キャビネットIDパス</param>
        /// <param name="i_notifyFilter">変更フィルタ</param>
        /// <param name="i_eventHandler">Write監視イベントハンドラ</param>
        /// <param name="i_eventSettingData">イベント抑制パラメータ</param>
        public CDtFileSystemWatcher(
            string i_filePath,
            NotifyFilters i_notifyFilter,
            EventHandler<CDtFileSystemEventArgs> i_eventHandler,
            CDtFileSystemEventSettingData i_eventSettingData)
            : this()
        {
            s_logger.LogComment(2, "i_notifyFilter={0}", i_notifyFilter);

            //パス設定
            m_path = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_filePath);

            //Adds the FileChangedEventArgs method to the FileSystemChanged event
            if (i_eventHandler != null)
            {
                // The delegate is kept separately so Stop can remove exactly this subscription and
                // setupWatcher can add it back for a later Start.
                m_ChangedHandler = i_eventHandler;
                ChangedHandler += m_ChangedHandler;
            }
            else
            {
                // A null handler is only logged; watching still works, but EventFilter and OnError
                // raise nothing unless someone else subscribes to ChangedHandler.
                s_logger.LogError("i_eventHandler is null");
            }

            //変更イベント設定
            m_notifiFilters = i_notifyFilter;

            // 抑制パラメータ設定
            if (i_eventSettingData != null)
            {
                m_settingData = i_eventSettingData;
            }
            else
            {
                // With no settings passed, defaults are used, so m_settingData is never null when
                // the timer and OnError read it.
                m_settingData = new CDtFileSystemEventSettingData();
            }

            // ファイルシステム管理クラスインスタンス生成
            m_fileSystemManager = new CDtFileSystemManager(m_notifiFilters, m_settingData, m_path);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_filePath">キャビネットIDパス</param>
        /// <param name="i_notifyFilter">変更フィルタ</param>
        /// <param name="i_eventHandler">Write監視イベントハンドラ</param>
        /// <param name="i_eventSettingData">イベント抑制パラメータ</param>
        /// <param name="i_includeSubdirectories">サブディレクトリを含めるかどうか</param>
        [SecurityPermission(SecurityAction.Demand)]
        public CDtFileSystemWatcher(
            string i_filePath,
            NotifyFilters i_notifyFilter,
            EventHandler<CDtFileSystemEventArgs> i_eventHandler,
            CDtFileSystemEventSettingData i_eventSettingData,
            bool i_includeSubdirectories)
            : this(
                i_filePath,
                i_notifyFilter,
                i_eventHandler,
                i_eventSettingData)
        {
            // Runs after the whole constructor chain, overriding the false set by the
            // parameterless constructor.
            m_watcher.IncludeSubdirectories = i_includeSubdirectories;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_filePath">キャビネットIDパス</param>
        /// <param name="i_notifyFilter">変更フィルタ</param>
        /// <param name="i_eventHandler">Write監視イベントハンドラ</param>
        /// <param name="i_eventSettingData">イベント抑制パラメータ</param>
        /// <param name="i_filter">監視するファイル名(ワイルドカード指定可能)</param>
        [SecurityPermission(SecurityAction.Demand)]
        public CDtFileSystemWatcher(
            string i_filePath,
            NotifyFilters i_notifyFilter,
            EventHandler<CDtFileSystemEventArgs> i_eventHandler,
            CDtFileSystemEventSettingData i_eventSettingData,
            string i_filter)
            : this(
                i_filePath,
                i_notifyFilter,
                i_eventHandler,
                i_eventSettingData)
        {
            // Limits which file names are reported; the other constructors keep the watcher's
            // default filter.
            m_watcher.Filter = i_filter;
        }
        #endregion

        #region Startメソッド
        /// <summary>
        /// 処理開始
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        public void Start()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, null);
            //監視開始時処理
            setupWatcher();

            //新しくスレッドを生成し開始
            m_thread = new Thread(new ThreadStart(startWatcher));
            // The worker thread only runs startWatcher, which turns event raising on and returns;
            // notifications then arrive through the watcher's own callbacks, not on this thread.
            m_thread.SetApartmentState(ApartmentState.STA);
            // A background thread cannot keep the process alive if it is still running at
            // shutdown.
            m_thread.IsBackground = true;
            m_thread.Start();
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
        }

        /// <summary>
        /// 監視開始時処理
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        private void setupWatcher()
        {
            // After Dispose, setup is skipped with an error log; Start still creates the thread,
            // and startWatcher makes the same check.
            if (m_disposed)
            {
                s_logger.LogError("This object is already disposed.");
                return;
            }
            
            try
            {
                // Assigning a path in an unsupported form, or one the watcher rejects, raises
                // ArgumentException, which is wrapped below.
                m_watcher.Path = Path;

                //追加の通知フィルタの設定
                m_watcher.NotifyFilter |= m_notifiFilters;

                //ハンドラのセットする
                if (ChangedHandler == null)
                {
                    // デストラクタにて削除するため、常に登録されている状態にする
                    ChangedHandler += m_ChangedHandler;
                }
                // Every setupWatcher call adds these subscriptions again and Stop removes one of
                // each, so Start and Stop have to alternate for each raw event to reach OnChanged
                // once.
                m_watcher.Changed += new FileSystemEventHandler(OnChanged);
                m_watcher.Created += new FileSystemEventHandler(OnChanged);
                m_watcher.Deleted += new FileSystemEventHandler(OnChanged);
                // Renames have their own handler so the old name and old path reach the cached
                // event.
                m_watcher.Renamed += new RenamedEventHandler(OnRenamed);
                // Buffer overflows and other watcher failures are delivered through this event to
                // OnError.
                m_watcher.Error += new ErrorEventHandler(OnError);
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
                // The caller of Start receives this before any thread is created; the message
                // carries the path formatted with the invariant culture.
                throw CDtArgumentException.NewInstance(
                    string.Format(CultureInfo.InvariantCulture, "Not supported path format. Path={0}", Path), ex);
            }
        }

        /// <summary>
        /// ファイルやディレクトリの変更の検出を開始
        /// </summary>
        private void startWatcher()
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, null);
            //すでに破棄されていたときは何もしない

            if (m_disposed)
            {
                s_logger.LogError("This object is already disposed.");
                return;
            }

            // The EnableRaisingEvents setter already logs the common failure kinds; this catch
            // logs any other, so the worker thread never ends with an unhandled exception.
            try
            {
                //開始処理
                EnableRaisingEvents = true;
            }
            catch (System.Exception ex)
            {
                //詳細なエラー出力
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, null);

            }
        }
        #endregion

        #region Endメソッド
        /// <summary>
        /// 監視終了時処理
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        public void Stop()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, null);
            //すでに破棄されていたときは何もしない
            if (m_disposed)
            {
                s_logger.LogError("This object is already disposed.");
                return;
            }
            //終了処理
            //監視終了
            m_watcher.EnableRaisingEvents = false;

            //ハンドラの解除
            m_watcher.Changed -= new FileSystemEventHandler(OnChanged);
            // A freshly built delegate removes the earlier subscription because removal matches by
            // target and method.
            m_watcher.Created -= new FileSystemEventHandler(OnChanged);
            m_watcher.Deleted -= new FileSystemEventHandler(OnChanged);
            m_watcher.Renamed -= new RenamedEventHandler(OnRenamed);
            m_watcher.Error -= new ErrorEventHandler(OnError);
            // Removes the constructor's handler; setupWatcher adds it back when ChangedHandler is
            // empty, so Start can follow Stop, and the cache is then cleared so nothing queued
            // reaches subscribers later.
            ChangedHandler -= m_ChangedHandler;

            // タイマ終了
            stopTimer();

            // イベント情報を全て破棄
            m_fileSystemManager.ClearCacheEventList();
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null);
        }

        /// <summary>
        /// キュー内イベントを定期ごとに処理するタイマの終了
        /// </summary>
        private void stopTimer()
        {
            // Disarming the timer and clearing m_isRunningTimer happen under the same lock that
            // startTimer uses to create and flag a timer.
            lock (m_timerLockObj)
            {
                if (m_timer != null)
                {
                    // The timer is disarmed rather than disposed; the pending callback is
                    // cancelled and the object remains until startTimer replaces it or Dispose
                    // runs.
                    m_timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    m_isRunningTimer = false;
                }
            }
        }
        #endregion

        #region タイマのスタート/ストップメソッド

        /// <summary>
        /// キュー内イベントを定期ごとに処理するタイマを指定したキューアウトのデフォルト時間で開始
        /// </summary>
        private void startTimer()
        {
            // The settings' EventCacheTime is the delay, so the first event of a burst waits that
            // long before its batch is delivered.
            startTimer(m_settingData.EventCacheTime);
        }

        /// <summary>
        /// 指定した時間後にキュー内イベントを定期ごとに処理するタイマを開始
        /// </summary>
        /// <param name="i_dueTime"></param>
        private void startTimer(int i_dueTime)
        {
            // A new one-shot timer is made on each call: the period is Infinite, so EventFilter
            // runs once after i_dueTime milliseconds and any further run needs another startTimer.
            lock (m_timerLockObj)
            {
                //タイマ生成
                m_timer = new System.Threading.Timer(
                           new TimerCallback(EventFilter),
                           null,
                           i_dueTime,
                           System.Threading.Timeout.Infinite);

                // Set inside the lock so OnChanged and OnRenamed see a running timer and only
                // cache later events.
                m_isRunningTimer = true;
            }
        }
        #endregion

        #region イベントフィルタメソッド

        /// <summary>
        /// イベントキューにキャッシュされているイベントを削除し、
        /// 作成済みのイベントも削除してかぶり最小限イベントを作成します。
        /// </summary>
        public void EventFilter(Object o)
        {
            // Any exception from the manager or a subscriber is logged and ends this run without
            // rearming the timer here.
            try
            {
                // The filtered list is taken first, then the timer is stopped, so m_isRunningTimer
                // is false while subscribers run and an event arriving meanwhile arms a fresh
                // timer.
                IList<CDtFileSystemEventCache> cacheEventLists = m_fileSystemManager.GetFilterCacheEventList();

                stopTimer();

                foreach (CDtFileSystemEventCache fileSystemEvents in cacheEventLists)
                {
                    foreach (CDtFileSystemEventArgs e in fileSystemEvents.FileSystemEventList)
                    {
                        // Every event of every cache entry is passed in order to all subscribers;
                        // with no subscriber the events are dropped without logging.
                        if (ChangedHandler != null)
                        {
                            s_logger.LogWarning("DMS Notify ChangeType={0}, Path={1}",
                                                                    e.ChangeType,
                                                                    e.FullPath);
                            ChangedHandler(this, e);
                        }
                    }
                }

                // m_isRunningTimerチェック後、タイマ起動を行うようにする
                // バッファがなくなるまではタイマを起動させません
                if (m_fileSystemManager.HasCacheEvetntList)
                {
                    // While events stay cached, the next run is scheduled after the delay
                    // GetLastInCacheTime returns; a negative value leaves the timer stopped until
                    // the next watcher event arms it.
                    int nextEventTime = m_fileSystemManager.GetLastInCacheTime();
                    if (nextEventTime >= 0)
                    {
                        startTimer(nextEventTime);
                    }
                }
            }
            catch (System.Exception ex) // EventFilterは例外パススルー指定
            {
                // 例外発生時はタイマを起動しない
                s_logger.LogErrorException(ex);
            }
        }
        #endregion
        #region 変更通知イベント
        /// <summary>
        /// ファイルまたはディレクトリに変更があればキュー内に一時保持して指定したタイムスパンで返す
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "source={0}, e.ChangedType={1}", source.ToString(), e.ChangeType);
            s_logger.LogComment(2, "e.FullPath={0}", e.FullPath);
            try
            {
                // Only the first event while no timer runs arms it with EventCacheTime; events
                // arriving while it runs are just cached.
                if (m_isRunningTimer == false)
                {
                    startTimer();
                }

                // The paths go through ConvertFromLocalPathToCabinetId before caching, so
                // subscribers receive CDtFileSystemEventArgs instead of the watcher's own
                // arguments.
                CDtFileSystemEventArgs eventArgs = convertFromLocalEventArgsToCabinetEventArgs(e);

                // How cached events are merged is left to the manager; delivery happens later in
                // EventFilter on the timer thread.
                m_fileSystemManager.SetChacheEventList(eventArgs);
            }
            catch (System.Exception ex) // イベント系は例外パススルー指定
            {
                // Exceptions are logged and not rethrown, so a failing event never leaves the
                // watcher's callback.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, null);

            }
        }

        /// <summary>
        /// ファイルまたはディレクトリ名が変更されたらキュー内に一時保持して指定したタイムスパンで返す
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnRenamed(object source, RenamedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "source={0}, e.ChangedType={1}", source.ToString(), e.ChangeType);
            s_logger.LogComment(2, "e.FullPath={0}", e.FullPath);
            try
            {
                if (m_isRunningTimer == false)
                {
                    startTimer();
                }

                // The RenamedEventArgs goes through the same conversion, which keeps the old name
                // and path for the Renamed case.
                CDtFileSystemEventArgs eventArgs = convertFromLocalEventArgsToCabinetEventArgs(e);

                m_fileSystemManager.SetChacheEventList(eventArgs);
            }
            catch (System.Exception ex) // イベント系は例外パススルー指定
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name,null);

            }
        }

        /// <summary>
        /// バッファオーバーフローエラーが発生すると送出し全件変更（再取得）する
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnError(object source, ErrorEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "source={0}, e.ChangedType={1}", source.ToString(), e.ToString());

            // Every watcher error is logged with the current buffer size, but only
            // InternalBufferOverflowException leads to a notification.
            System.Exception ex = e.GetException();
            s_logger.LogErrorException(ex);

            s_logger.LogComment(2, "Watcher buffersize={0}", m_watcher.InternalBufferSize);

            if (ex is InternalBufferOverflowException)
            {
                // Individual changes were lost, so the notice names the watched directory itself,
                // converted with ConvertFromLocalPathToCabinetId.
                string cabinetId = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(Path);

                // WatcherChangeTypes.All with empty name and path fields stands for a change to
                // the whole directory rather than to one entry.
                CDtFileSystemEventArgs fileSystemEvent
                    = new CDtFileSystemEventArgs(WatcherChangeTypes.All, cabinetId, string.Empty, string.Empty, string.Empty);

                // With EventWaitTime 0 there is no pause and the cache is kept; otherwise this
                // callback blocks for EventWaitTime milliseconds and then discards the cached
                // events, which the All notice covers.
                if (m_settingData.EventWaitTime != 0)
                {
                    // SMBに対する間隔をあける為、ウェイトタイムだけスリープ
                    System.Threading.Thread.Sleep(m_settingData.EventWaitTime);
                    // バッファサイズをあふれさせない為、キュー内イベント情報をクリア
                    m_fileSystemManager.ClearCacheEventList();
                }

                // Raised at once on the watcher's callback thread, bypassing both the cache and
                // the timer.
                if (ChangedHandler != null)
                {
                    s_logger.LogWarning("DMS Notify ChangeType={0}, Path={1}",
                                                                    fileSystemEvent.ChangeType,
                                                                    fileSystemEvent.Directory);

                    ChangedHandler(this, fileSystemEvent);
                
                }
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name,null);
        }
        #endregion

        /// <summary>
        /// FileSystemEventArgsを、キャビネットIDに変換して取得します。
        /// </summary>
        /// <param name="i_eventArgs"></param>
        /// <returns></returns>
        private static CDtFileSystemEventArgs convertFromLocalEventArgsToCabinetEventArgs(FileSystemEventArgs i_eventArgs)
        {
            // The containing directory of the full path, e.g. C:\watch for C:\watch\a.txt, is
            // converted in the same way as the full path.
            string directoryPath = System.IO.Path.GetDirectoryName(i_eventArgs.FullPath);
            directoryPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(directoryPath);
            string path = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_eventArgs.FullPath);

            CDtFileSystemEventArgs e = null;

            if (i_eventArgs.ChangeType == WatcherChangeTypes.Renamed)
            {
                // Only a Renamed change type is tried as RenamedEventArgs; if the cast fails the
                // event is built like any other, without old names.
                RenamedEventArgs eventArgs = i_eventArgs as RenamedEventArgs;
                if (eventArgs != null)
                {
                    string oldPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(eventArgs.OldFullPath);
                    // Both ConvertFromLocalPathToCabinetId results, new and old, are passed
                    // together with the watcher's local full paths.
                    e = new CDtFileSystemEventArgs(eventArgs.ChangeType, directoryPath, eventArgs.Name, path, eventArgs.OldName, oldPath, eventArgs.FullPath, eventArgs.OldFullPath);
                }
                else
                {
                    s_logger.LogError("i_eventArgs.ChangeType=Renamed, but i_eventArgs can't convert RenamedEventArgs . DirectoryPath={0}", directoryPath);
                    e = new CDtFileSystemEventArgs(i_eventArgs.ChangeType, directoryPath, i_eventArgs.Name, path, i_eventArgs.FullPath);
                }

            }
            else
            {
                // Events other than renames carry the directory, name, converted path and local
                // full path.
                e = new CDtFileSystemEventArgs(i_eventArgs.ChangeType, directoryPath, i_eventArgs.Name, path, i_eventArgs.FullPath);
            }

            return e;
        }

        #region IDisposableメソッド
        /// <summary>
        /// Checked by setupWatcher, startWatcher and Stop, which become logged no-ops after
        /// Dispose.
        /// </summary>
        private bool m_disposed = false;
        /// <summary>
        /// インスタンスを破棄
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // Set before anything is released so any later Dispose call returns at once.
                m_disposed = true;
                // Managed members are released only when called from Dispose(); the finalizer path
                // skips them.
                if (disposing)
                {
                    if (m_watcher != null)
                    {
                        m_watcher.Dispose();
                    }
                    if (m_timer != null)
                    {
                        // Disposing the timer without a wait handle does not wait for an
                        // EventFilter callback that is already running.
                        m_timer.Dispose();
                        m_timer = null;
                    }
                    if (m_thread != null)
                    {
                        try
                        {
                            if (m_thread.IsAlive)
                            {
                                // The worker normally ends right after enabling events, so Abort
                                // and Join only act while it is still inside startWatcher.
                                m_thread.Abort();
                                m_thread.Join();
                            }
                        }
                        catch (CDtSecurityException)
                        {
                            // スレッド中止のパーミッションなし
                        }
                        catch (System.Threading.ThreadStateException)
                        {
                            // スレッドの状態が間違い
                        }
                        m_thread = null;
                    }
                }
            }
        }
        /// <summary>
        /// インスタンスを破棄
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because Dispose(true) has already released the managed
            // members.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// ファイナライザ
        /// </summary>
        ~CDtFileSystemWatcher()
        {
            // Dispose(false) only sets m_disposed and releases nothing.
            Dispose(false);
        }
        #endregion
        #endregion

    }
}
