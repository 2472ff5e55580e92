/*
 * Hosts the DBManager process. Main takes a per-terminal mutex so only one instance runs, runs the
 * user-data upgrade, then builds a CDtDBManager and blocks in StartAndJoin until its message queue
 * stops. Messages come from the receiver built by CDtHelper, or from RequestMessage, and go onto
 * the pooling queue. distributeMessage handles them one at a time on the queue's thread and turns
 * each message type into a call on the lifecycle manager. A Shutdown message ends the queue
 * through Stop, while a session-ending or session-ended event stops and disposes the static
 * instance and exits the process.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DMS.Utility.DBManager;
using Selnevel.elroVo.DMS.Utility.DBManager.ProcessHelper;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.iW.Common.Library.Control;

namespace Selnevel.elroVo.DMS.DBManager
{
    using Exception = System.Exception;
    /// <summary>
    /// DBManager
    /// </summary>
    public class CDtDBManager : IDisposable
    {
        #region Member

        #region private

        /// <summary>
        /// Poolingキュー
        /// </summary>
        private CDtPoolingQue<CDtMessage> m_pooling;

        /// <summary>
        /// ヘルパー
        /// </summary>
        private CDtHelper<CDtMessage> m_helper; 

        /// <summary>
        /// レシーバ
        /// </summary>
        private CDtReceiver<CDtMessage> m_receiver;

        /// <summary>
        /// ライフサイクル管理
        /// </summary>
        private CDtLifeCycleManager m_lcmgr;

        /// <summary>
        /// Created and registered only in Browser mode; Dispose unregisters it whenever it is
        /// non-null.
        /// </summary>
        private Utility.Ipc.CDtExtendedInfoIpcProvider m_extendedInfoIpcProvider;
        #endregion

        #region internal

        /// <summary>
        /// Static and set only by the constructor, so the most recently constructed instance
        /// decides the mode; Dispose reads it to choose whether CDtExtendedRequestManager is
        /// stopped.
        /// </summary>
        internal static DtDBManagerMode Mode { get; private set; }

        #endregion

        #endregion


        #region Constructor

        /// <summary>
        /// 暗黙指定の尚止
        /// </summary>
        public CDtDBManager(string[] args)
            : this(args, DtDBManagerMode.Browser, null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDBManager(string[] args, DtDBManagerMode i_mode, Action<CDtMessage> i_received)
        {
            // The finally only pairs the end log with the start log; members created before a
            // failing step are not cleaned up here and the exception reaches the caller.
            try
            {
                CDtDbmLogging.LogFunctionStart();

                Mode = i_mode;

                // Stays null outside Browser mode, so only a Browser-mode receiver is given a
                // process-exit callback.
                EventHandler l_processExited = null;
                if (Mode == DtDBManagerMode.Browser)
                {
                    this.m_extendedInfoIpcProvider = new Utility.Ipc.CDtExtendedInfoIpcProvider();
                    this.m_extendedInfoIpcProvider.Register();
                    
                    // 排他ロックされたIFのウォッチャー開始終了
                    CDtExtendedRequestManager.Start();
                    // processExitedHandler stops the queue and waits for it, which lets
                    // StartAndJoin return.
                    l_processExited = new EventHandler(processExitedHandler);
                }
                // メッセージキュー開始
                m_pooling = new CDtPoolingQue<CDtMessage>("Message", distributeMessage);
                // レシーバ作成
                m_helper = new CDtHelper<CDtMessage>();
                // A caller-supplied callback replaces received; with received, every incoming
                // message is enqueued. The queue is not started until StartAndJoin, so messages
                // arriving earlier wait, and m_lcmgr is already set when distributeMessage first
                // runs.
                m_receiver = m_helper.CreateReceiver(args, l_processExited, i_received != null ? i_received : received);
                // LC管理
                m_lcmgr = new CDtLifeCycleManager();
                // Done last, after the receiver exists but before anything is started.
                m_lcmgr.Initializer();
                
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd();
            }
        }

        #endregion

        #region Publics

        /// <summary>
        /// DBManagerアップグレード
        /// </summary>
        public static void Upgrade()
        {
            // No previous version means there is nothing to upgrade, and an existing status file
            // means an upgrade has already finished; both cases return at once.
            string oldVersion = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetPreviousVersion();
            if (string.IsNullOrEmpty(oldVersion) ||
                CDtComponetUpgradeStatus.ExistStatusFile())
            {
                return;
            }

            // 排他nameの作成
            string name = Selnevel.iW.Common.Library.Terminal.CDtTerminalManager.CreateTerminalExclusiveName(
                Selnevel.iW.Common.Library.Terminal.CDtTerminalManager.DtExclusiveType.Mutex, MUTEX_NAME);
            // The mutex name is made per terminal, so only one process per terminal upgrades;
            // WaitOne(0, false) tests ownership without blocking.
            using (System.Threading.Mutex mutex = new System.Threading.Mutex(false, name))
            {
                if (mutex.WaitOne(0, false) == true)
                {
                    // 排他開始
                    try
                    {
                        // DBManagerのアップグレード開始
                        CDtDbmLogging.GetInstance().LogComment(2,
                                                               "DBManager upgrade start!");
                        // The upgrade result is saved under a fixed component name so that the
                        // status file exists afterwards.
                        CDtComponentUpgradeImpl upgrade = new CDtComponentUpgradeImpl();
                        // アップグレードステータス保存先初期化
                        CDtComponetUpgradeStatus comupStatus = new CDtComponetUpgradeStatus();
                        //アップグレード開始
                        Common.Configuration.Upgrade.CDtUpgradeResult result = upgrade.UpgradeUserData(oldVersion);
                        // 結果を保存
                        comupStatus.AddResult(result, "elroVo.DMS.DBManager.Upgrade.dll");
                        // The saved status file is what waiting processes poll for; if
                        // UpgradeUserData throws, nothing is saved and the exception leaves
                        // Upgrade after the mutex is released.
                        comupStatus.SaveResult();
                    }
                    finally
                    {
                        // 排他解除
                        mutex.ReleaseMutex();
                        CDtDbmLogging.GetInstance().LogComment(2,
                                                               "DBManager upgrade finish!");
                    }
                }
                else
                {
                    // Another process holds the mutex. This one polls once a second until the
                    // status file appears. If it manages to take the mutex while the file is still
                    // absent, the other process ended without saving a result, so this one throws
                    // InvalidOperationException.
                    CDtDbmLogging.GetInstance().LogComment(2,
                                                           "DBManager another process upgrading.");

                    // 他のプロセスがアップグレードを行っているのでアップグレード完了を待つ
                    while (!CDtComponetUpgradeStatus.ExistStatusFile())
                    {
                        System.Threading.Thread.Sleep(1000);
                        CDtDbmLogging.GetInstance().LogComment(2,
                                                               "DBManager wait upgrade...");
                        if (mutex.WaitOne(0, false) == true)
                        {
                            try
                            {
                                // Checked again after taking the mutex, because the file may have
                                // been written between the loop test and WaitOne.
                                if (CDtComponetUpgradeStatus.ExistStatusFile())
                                {
                                    return; // success
                                }
                                else
                                {
                                    throw new InvalidOperationException("Another process DBManager upgrade failed.");
                                }
                            }
                            finally
                            {
                                mutex.ReleaseMutex();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blocks the calling thread. The queue starts only if the receiver starts, and Join
        /// returns once the queue ends through Stop, StopWait or a Shutdown message. If the
        /// receiver does not start, the method returns at once and Main goes on to dispose.
        /// </summary>
        public void StartAndJoin()
        {
            CDtDbmLogging.LogFunctionStart();
            if (m_receiver.Start())
            {
                if (m_pooling != null)
                {
                    m_pooling.Start();
                    m_pooling.Join();
                }
            }
            CDtDbmLogging.LogFunctionEnd();
        }

        /// <summary>
        /// Unlike StartAndJoin, the receiver's result is not checked before the queue is started
        /// and joined.
        /// </summary>
        public void RestartAndJoin()
        {
            CDtDbmLogging.LogFunctionStart();

            m_receiver.Restart();

            if (m_pooling != null)
            {
                m_pooling.Start();
                m_pooling.Join();
            }

            CDtDbmLogging.LogFunctionEnd();
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void Stop()
        {
            // Asks the queue to end without waiting; the Shutdown case and the static stop() use
            // it.
            CDtDbmLogging.LogFunctionStart();
            if (m_pooling != null)
            {
                m_pooling.Stop();
            }
            CDtDbmLogging.LogFunctionEnd();
        }

        /// <summary>
        /// Wait込みの終了
        /// </summary>
        public void StopWait()
        {
            // Blocking form of Stop, used by processExitedHandler.
            CDtDbmLogging.LogFunctionStart();
            if (m_pooling != null)
            {
                m_pooling.StopWait();
            }
            CDtDbmLogging.LogFunctionEnd();
        }

        /// <summary>
        /// Gives in-process callers the same path as messages from the receiver. Null is rejected
        /// before logging because the log reads the message's fields. After Dispose, m_pooling is
        /// null and the message is dropped silently.
        /// </summary>
        public void RequestMessage(CDtMessage i_msg)
        {
            if (i_msg == null)
            {
                throw new ArgumentNullException("i_msg");
            }

            CDtDbmLogging.LogFunctionStart("LibraryKey={0}," +
                                           "LibraryNewKey={1}," +
                                           "LibraryPath={2}," +
                                           "LibraryType={3}," +
                                           "MessageType={4}",
                                           i_msg.LibraryKey,
                                           i_msg.LibraryNewKey,
                                           i_msg.LibraryPath,
                                           i_msg.LibraryType,
                                           i_msg.MessageType);

            if (m_pooling != null)
            {
                m_pooling.Enqueue(i_msg);
            }
            CDtDbmLogging.LogFunctionEnd();
        }

        /// <summary>
        /// メッセージを受領する度に来るハンドラ
        /// </summary>
        /// <param name="msg">メッセージ本文</param>
        private void received(CDtMessage msg)
        {
            // Default receiver callback; after Dispose the null check drops the message instead of
            // throwing.
            if (m_pooling != null)
            {
                m_pooling.Enqueue(msg);
            }
        }

        /// <summary>
        /// Runs on the queue's thread one message at a time, so the lifecycle-manager calls made
        /// from here never overlap. Every exception is logged and swallowed, so none reaches the
        /// queue.
        /// </summary>
        private void distributeMessage(CDtMessage msg)
        {
            CDtDbmLogging.LogFunctionStart("request message LibraryKey={0}," +
                                           "LibraryNewKey={1}," +
                                           "LibraryPath={2}," +
                                           "LibraryType={3}," +
                                           "MessageType={4}",
                msg.LibraryKey,
                msg.LibraryNewKey,
                msg.LibraryPath,
                msg.LibraryType,
                msg.MessageType);
            try
            {
                switch (msg.MessageType)
                {
                        // 新規追加
                    case DtMessageType.NewInstance:
                        m_lcmgr.NewInstanceLibrary(msg.LibraryKey, msg.LibraryType, msg.LibraryPath, msg.LibraryMode);
                        break;
                        // インスタンス破棄
                    case DtMessageType.DisponseInstance:
                        m_lcmgr.DisposeInstanceLibrary(msg.LibraryKey);
                        break;

                        // キャビネット追加
                    case DtMessageType.CreateLibrary:
                        m_lcmgr.CreateLibrary(msg.LibraryKey, msg.LibraryType, msg.LibraryPath, msg.LibraryMode);
                        break;

                    case DtMessageType.ChangeLibrary:
                        m_lcmgr.ChangeLibrary(msg.LibraryKey, msg.LibraryMode);
                        break;

                        // キャビネット削除
                    case DtMessageType.DeleteLibrary:
                        m_lcmgr.DeleteLibrary(msg.LibraryKey);
                        break;
                        // 外部プロセスのキャビネット監視開始
                    case DtMessageType.NewLibraryWatcherStart:
                        m_lcmgr.StartNewNotificationProviders(msg.LibraryKey);
                        break;
                        // キャビネット監視開始
                    case DtMessageType.StartNotificationProviders:
                        m_lcmgr.StartNotificationProviders(msg.LibraryKey); 
                        break;
                    case DtMessageType.StartNotificationProvidersByCrawlTargetSetting:
                        m_lcmgr.StartNotificationProvidersByCrawlTargetSetting(msg.LibraryKey);
                        break;
                        // キャビネット監視終了
                    case DtMessageType.LibraryWatcherStop:
                        m_lcmgr.StopNotificationProviders(msg.LibraryKey);
                        break;

                        // render
                    case DtMessageType.InitializeLibrary:
                        m_lcmgr.InitializeLibrary(msg.LibraryKey);
                        break;

                        // update
                    case DtMessageType.NotifyAddDocument:
                    case DtMessageType.UpdateDocument:
                    case DtMessageType.CompUpdate:
                    case DtMessageType.AddDocument:
                    case DtMessageType.DeleteDocument:
                        // Every document-change type goes through one Update call keyed by
                        // library, with the whole message passed on.
                        m_lcmgr.Update(msg.LibraryKey, msg );
                        break;

                    // サムネイルの有効無効確認
                    case DtMessageType.ChangeThumbnailCacheValidation:
                        // The lifecycle manager gets the new flag first, then the static flag is
                        // set, and SetInvalidThumbCache runs for both true and false values.
                        m_lcmgr.ChangeParameter(msg.MessageType, msg.IsThumbnailValid);
                        // サムネイルキャッシュの有効無効更新
                        CDtAnnotationUtility.IsThumbCacheValid = msg.IsThumbnailValid;
                        // サムネイルが無効化した時にキャッシュを削除する
                        m_lcmgr.SetInvalidThumbCache();
                        break;

                    // ポーリング間隔の更新
                    case DtMessageType.ChangePoolingInterval:
                        // Only the lifecycle manager is told about the new interval; no other
                        // state changes here.
                        m_lcmgr.ChangeParameter(msg.MessageType, msg.PoolingInterval);
                        break;

                        // shutdown
                    case DtMessageType.Shutdown:
                        // This runs on the queue's own thread, which cannot wait for itself to
                        // end: the queue stops once this callback returns.
                        Stop();
                        break;

                    // Unknown types are logged rather than thrown, and handling moves on to the
                    // next message.
                    default:
                        CDtDbmLogging.GetInstance().LogError("distributeMessage unknown message type. MessageType={0}",
                                                             msg.MessageType);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures from the lifecycle manager end up here and are logged only.
                CDtDbmLogging.GetInstance().LogErrorException(ex);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd();
            }
        }

        /// <summary>
        /// Registered only in Browser mode. When the receiver reports that the process has exited,
        /// the queue is stopped and awaited, so StartAndJoin in Main returns and disposal follows.
        /// </summary>
        private void processExitedHandler(object sender, EventArgs e)
        {
            CDtDbmLogging.LogFunctionStart();
            // 確実にSTOPさせとく
            if (this.m_pooling != null)
            {
                this.m_pooling.StopWait();
            }
            CDtDbmLogging.LogFunctionEnd();
        }

        #endregion

        #region Publics Funcs

        /// <summary>
        /// Returns the first key from the fax cabinets file. ReadFaxCabinets keys by local root
        /// path rather than by hash, so the key is that path. The result is null when no entry was
        /// read. Dictionary enumeration order is not defined, so "first" picks a definite entry
        /// only when there is exactly one cabinet.
        /// </summary>
        public static String GetFaxLibraryPath()
        {
            CDtDbmLogging.LogFunctionStart();

            string path = null;
            IDictionary<string, CDtCabinetsInfo> dicCabinet = CDtDbmCommonUtility.ReadFaxCabinets();
            if (dicCabinet != null &&
                dicCabinet.Keys != null &&
                dicCabinet.Keys.Count > 0)
            {
                var itr = dicCabinet.Keys.GetEnumerator();
                path = itr.MoveNext() ? itr.Current : null; // 先頭の値

            }
            CDtDbmLogging.LogFunctionEnd("LibraryPath=[{0}]", path);
            return path;
        }
        #endregion

        #region private

        #region IDisposable メンバ
        /// <summary>
        /// Does the full teardown and tells the GC that no finalizer work remains.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The queue is disposed first so no more messages reach m_lcmgr. In Browser mode the
        /// watcher is then told it is stopping, the lifecycle manager is disposed, and only then is
        /// the watcher fully stopped. The IPC provider is unregistered last. The queue and
        /// lifecycle manager are nulled, so a repeated call skips their disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_helper = null;
                if (this.m_pooling != null)
                {
                    this.m_pooling.Dispose();
                }
                this.m_pooling = null;
                if (CDtDBManager.Mode == DtDBManagerMode.Browser)
                {
                    // 排他ロックされたIFのウォッチャー開始終了
                    CDtExtendedRequestManager.Stopping();
                }

                if (this.m_lcmgr != null)
                {
                    this.m_lcmgr.Dispose();
                }
                this.m_lcmgr = null;

                if (CDtDBManager.Mode == DtDBManagerMode.Browser)
                {
                    // 排他ロックされたIFのウォッチャー開始終了
                    CDtExtendedRequestManager.Stop();
                }

                if (this.m_extendedInfoIpcProvider != null)
                {
                    this.m_extendedInfoIpcProvider.Unregister();
                }
            }
        }
        #endregion

        #endregion

        #region static 

        /// <summary>
        /// Base name for the upgrade mutex, made per terminal in Upgrade; it is separate from
        /// Main's single-instance mutex.
        /// </summary>
        private const string MUTEX_NAME = "Selnevel.elroVo.DMS.DBManager.Upgrade";

        /// <summary>
        /// Lets the static session handlers reach the running instance; it is null before
        /// construction and after stop() or Main's finally.
        /// </summary>
        private static CDtDBManager s_dbManager;

        /// <summary>
        /// Set by the SessionEnding handler so that SessionEnded does not repeat the shutdown.
        /// </summary>
        private static bool s_isExecuteSessionEnding;

        /// <summary>
        /// Mainスレッド
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // Mutex名
            string name = Selnevel.iW.Common.Library.Terminal.CDtTerminalManager.CreateTerminalExclusiveName(
                Selnevel.iW.Common.Library.Terminal.CDtTerminalManager.DtExclusiveType.Mutex,
                "Mutex@elroVo.DMS.DBManager.exe");

            // Per-terminal single-instance guard: a second process on the same terminal finds the
            // mutex held and returns without doing anything.
            using (System.Threading.Mutex mutex = new System.Threading.Mutex(false, name))
            {
                bool ownsMutex;
                try
                {
                    ownsMutex = mutex.WaitOne(0, false);
                }
                catch (System.Threading.AbandonedMutexException)
                {
                    // 前のプロセスが解放せずに終わった
                    ownsMutex = true;
                }
                // An AbandonedMutexException still hands ownership to this thread, so it counts as
                // acquired.
                if (ownsMutex)
                {
                    // The three library initializations here are undone in reverse order in the
                    // finally.
                    CDtDbmUtility.CoInitialize();

                    CIwLib.Initialize();

                    CDtAnnotationUtility.InitializePDFL();

                    CDtDbmLogging.GetInstance().LogError("-- Start DBManager Process. --");
                    try
                    {
                        // The unhandled-exception hook needs a WPF Application object, so one is
                        // created if none exists yet.
                        CDtDebugUtility.SetEventUnhandledException(
                            System.Windows.Application.Current != null ?
                                System.Windows.Application.Current :
                                new System.Windows.Application());

                        // Runs before the manager exists; if it throws, the catch logs the error
                        // and the process ends without starting.
                        Upgrade();

                        // The using disposes the manager once StartAndJoin returns or throws.
                        using (s_dbManager = new CDtDBManager(args))
                        {
                            // セッション終了を監視するための設定
                            Microsoft.Win32.SystemEvents.SessionEnding +=
                                new Microsoft.Win32.SessionEndingEventHandler(systemEventsSessionEnding);

                            Microsoft.Win32.SystemEvents.SessionEnded +=
                                new Microsoft.Win32.SessionEndedEventHandler(systemEventsSessionEnded);


                            // Blocks here until the queue ends.
                            s_dbManager.StartAndJoin();
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDbmLogging.GetInstance().LogErrorException(ex);
                    }
                    finally
                    {
                        // Cleared before the handlers are removed, so a late session event finds
                        // no instance to stop.
                        s_dbManager = null;

                        // セッション終了の監視を解除
                        Microsoft.Win32.SystemEvents.SessionEnding -= systemEventsSessionEnding;
                        Microsoft.Win32.SystemEvents.SessionEnded -= systemEventsSessionEnded;

                        CDtDbmLogging.GetInstance().LogError("-- Exit  DBManager Process. --");

                        CDtAnnotationUtility.TerminatePDFL();

                        CIwLib.Shutdown();

                        CDtDbmUtility.CoUninitialize();

                        // Lets a new DBManager process on this terminal take the single-instance
                        // mutex.
                        mutex.ReleaseMutex();
                    }
                }
            }
        }

        /// <summary>
        /// The flag is set first so SessionEnded returns early. The handler stops and disposes the
        /// manager through stop(), removes both handlers, shuts the libraries down and ends the
        /// process with Environment.Exit instead of returning to Main.
        /// </summary>
        private static void systemEventsSessionEnding(object sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            s_isExecuteSessionEnding = true;

            try
            {
                CDtDbmLogging.LogFunctionStart();
                stop();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd();

                Microsoft.Win32.SystemEvents.SessionEnding -= systemEventsSessionEnding;
                Microsoft.Win32.SystemEvents.SessionEnded -= systemEventsSessionEnded;

                CDtDbmLogging.GetInstance().LogError("-- Exit  DBManager Process(SessionEnding). --");

                CIwLib.Shutdown();
                CDtDbmUtility.CoUninitialize();

                // The same fixed exit code that stop() already put into Environment.ExitCode.
                System.Environment.Exit(unchecked((int)0xD000013A));
            }
        }

        /// <summary>
        /// Does the same shutdown as the SessionEnding handler, but only when that handler has not
        /// run.
        /// </summary>
        private static void systemEventsSessionEnded(object sender, Microsoft.Win32.SessionEndedEventArgs e)
        {
            if (s_isExecuteSessionEnding)
            {
                return;
            }

            try
            {
                CDtDbmLogging.LogFunctionStart();
                stop();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd();

                Microsoft.Win32.SystemEvents.SessionEnding -= systemEventsSessionEnding;
                Microsoft.Win32.SystemEvents.SessionEnded -= systemEventsSessionEnded;

                CDtDbmLogging.GetInstance().LogError("-- Exit  DBManager Process(SessionEnded). --");

                CIwLib.Shutdown();
                CDtDbmUtility.CoUninitialize();

                System.Environment.Exit(unchecked((int)0xD000013A));
            }
        }

        /// <summary>
        /// The exit code is set first, so it holds even if a later step throws. Stop is called
        /// before Dispose so the queue is asked to end before it and the lifecycle manager are
        /// disposed.
        /// </summary>
        private static void stop()
        {
            System.Environment.ExitCode = unchecked((int)0xD000013A);

            if (s_dbManager != null)
            {
                s_dbManager.Stop();
                s_dbManager.Dispose();
                s_dbManager = null;
            }

            CDtAnnotationUtility.TerminatePDFL();
        }
        #endregion
    }
}
