/*
 * Runs delegates either on one dedicated STA worker thread or directly on the caller's thread,
 * depending on the mode passed to Initialize. In OriginalThread mode, Initialize creates a shared
 * set of wait handles and starts the worker. The worker blocks until a begin signal, which runs
 * the stored procedure and then signals end, or until the exit signal arrives. Run stores the
 * delegate, signals begin and blocks until end, all under a lock on the events object. Lock,
 * Unlock and Terminate take that same lock, so calls from different threads run one at a time.
 * Terminate signals exit and waits for the worker to finish; Dispose and the internal reference
 * counter both lead to it.
 */
using System;
using System.Threading;
using System.Windows.Threading;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Exception;
using System.Security.Permissions;
using System.Diagnostics;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    #region CIwSynchronousThread

    /// <summary>
    /// ワーカースレッドクラス
    /// </summary>
    public class CIwSynchronousThread : System.IDisposable
    {
        #region Constance

        /// <summary>
        /// CPDF API実行時のデフォルトのタイムアウト値[msec]
        /// </summary>
        private const int IW_TIME_OUT = 60000;
        #endregion Constance

        #region Variables

        /// <summary>
        /// 破忌棄フラグ
        /// </summary>
        private bool m_isDisposed;

        /// <summary>
        /// スレッドディスパッチ方式
        /// </summary>
        private IwDispatchMode m_dispatchMode;

        /// <summary>
        /// ワーカースレッドの同期イベントクラス
        /// </summary>
        private CIwSynchronousEvents m_synchronousEvents;

        /// <summary>
        /// ワーカースレッド
        /// </summary>
        private System.Threading.Thread m_workerThread;

        /// <summary>
        /// ワーカープロシージャ
        /// </summary>
        private ExecuteProcedureHandler m_workerProcedure;

        /// <summary>
        /// ワーカースレッド終了イベント
        /// </summary>
        private ManualResetEvent m_workerThreadFinishEvent;

        /// <summary>
        /// Number of internal holders. It changes only through Interlocked, and DecrementRefCount
        /// disposes the instance when the count reaches zero or below.
        /// </summary>
        private int _refCount = 0;

        #endregion Variables

        #region PublicMethod

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CIwSynchronousThread()
        {
            // Nothing is allocated here; the events and the worker are created by Initialize.
            try
            {
            }
            finally
            {
            }

        }

        /// <summary>
        /// 資源破棄メソッド
        /// </summary>
        public void Dispose()
        {
            try
            {
                Dispose(true);

                System.GC.SuppressFinalize(this);
            }
            finally
            {

            }
        }

        /// <summary>
        /// 資源破棄メソッド
        /// </summary>
        /// <param name="i_disposing">Finalizerからの破棄はfalse</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                // Handles are released only when called from Dispose(); with false, only the
                // disposed flag is set.
                if (i_disposing)
                {
                    // The events object exists only after Initialize in OriginalThread mode, so in
                    // CallThread mode, or before Initialize, no worker is stopped. Terminate must
                    // run before the events are disposed, because the worker may still be waiting
                    // on those handles.
                    if (m_synchronousEvents != null)
                    {
                        Terminate();

                        m_synchronousEvents.Dispose();
                        m_synchronousEvents = null;
                    }

                    if (m_workerThreadFinishEvent != null)
                    {

                        // Disposed last, after Terminate has already waited on it.
                        m_workerThreadFinishEvent.Dispose();
                        m_workerThreadFinishEvent = null;
                    }
                }
            }
            finally
            {
                // Set in finally, so the instance counts as disposed even if Terminate throws, and
                // later calls fail in verifyAccessBeforeDispose. A repeated Dispose skips both
                // branches because the fields are already null.
                m_isDisposed = true;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_iwDispatchMode">CPDFL実行スレッドモード</param>
        /// <exception cref="OutOfMemoryException"></exception>
        /// <exception cref="ObjectDisposedException"></exception>
        public void Initialize(IwDispatchMode i_iwDispatchMode)
        {
            try
            {
                this.verifyAccessBeforeDispose();

                // Stored first because verifySynchronousEvents reads it. The field defaults to
                // OriginalThread (value 0), so methods called before Initialize act as in that
                // mode and throw while the events are missing.
                this.m_dispatchMode = i_iwDispatchMode;

                // CallThread mode creates nothing, so Run later falls back to calling the
                // procedure on the caller's thread.
                if (i_iwDispatchMode == IwDispatchMode.OriginalThread)
                {
                    // Repeated calls reuse the existing events instead of creating new ones.
                    if (this.m_synchronousEvents == null)
                    {
                        this.m_synchronousEvents = new CIwSynchronousEvents();
                    }

                    if (this.m_synchronousEvents != null)
                    {
                        // Taking the same lock as Run and Terminate keeps the worker from being
                        // created while another thread is using the events.
                        lock (this.m_synchronousEvents)
                        {
                            // Only the first Initialize starts a worker. Terminate does not clear
                            // m_workerThread, so calling Initialize again afterwards starts no new
                            // thread.
                            if (this.m_workerThread == null)
                            {
                                // Created before the thread starts, so the worker's finally block
                                // finds it to signal.
                                this.m_workerThreadFinishEvent = new ManualResetEvent(false);

                                this.m_workerThread = new System.Threading.Thread(new ThreadStart(this.runWorkerProcedure));
                                // The apartment state must be set before Start; procedures passed
                                // to Run then execute in a single-threaded apartment.
                                this.m_workerThread.SetApartmentState(ApartmentState.STA);
                                // Started while the lock is held; the worker itself never takes
                                // this lock, so it can reach its first wait without blocking.
                                this.m_workerThread.Start();
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException _e)
            {
                // Both catches only log and rethrow with the original stack; other exception types
                // pass through without logging here.
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            catch (ObjectDisposedException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// スレッド解放
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        /// <exception cref="InvalidOperationException">内部不整合 or スレッド再利用</exception>
        public void Terminate()
        {
            try
            {
                bool _result = false;

                this.verifyAccessBeforeDispose();



                // Throws InvalidOperationException when OriginalThread mode has no events, for
                // example if Terminate is called before Initialize.
                this.verifySynchronousEvents();

                lock (this.m_synchronousEvents)
                {
                    // The exit event is manual-reset, so it stays signaled and the worker sees it
                    // at its next wait, even if a procedure is still running. A false return from
                    // Set is reported as CIwCannotSynchronizeException.
                    _result = this.m_synchronousEvents.ExitThreadEvent.Set();

                    // After a successful Set, only a worker that has been started is waited for; a
                    // missing or never-started worker gives InvalidOperationException.
                    if (_result)
                    {
                        // 終了するワーカースレッドはアクティブ状態であること

                        if (this.m_workerThread != null && (this.m_workerThread.ThreadState & System.Threading.ThreadState.Unstarted) == 0)
                        {
                            // WaitOne has no timeout, so Terminate blocks until the worker's
                            // finally block signals this event. The lock is held meanwhile, but
                            // the worker never takes it, so it can still finish. Because the event
                            // is manual-reset, a second Terminate after the worker has ended
                            // returns at once.
                            if (this.m_workerThreadFinishEvent != null)
                            {
                                // ワーカースレッドの終了を待つ
                                this.m_workerThreadFinishEvent.WaitOne();
                            }
                        }
                        else
                        {
                            // スレッドの再利用は禁止
                            var _e = new System.InvalidOperationException();
                            CIwDefines.LOGGER.LogError(CIwLogFormat.EXCEPTION_FORMAT, _e.Message, _e.InnerException);
                            throw _e;
                        }
                    }
                    else
                    {
                        // 内部クラスの整合性エラー
                        var _e = new CIwCannotSynchronizeException();
                        CIwDefines.LOGGER.LogError(CIwLogFormat.EXCEPTION_FORMAT, _e.Message, _e.InnerException);
                        throw _e;
                    }
                }
            }
            catch (ObjectDisposedException _e)
            {
                // Exception types not listed here leave without this second log entry.
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            catch (InvalidOperationException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Objectの文字列表記を返す
        /// </summary>
        /// <returns>Objectの文字列表記</returns>
        public override String ToString()
        {
            return (String.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString()));
        }

        /// <summary>
        /// ワーカースレッドロック
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        /// <exception cref="InvalidOperationException">ワーカースレッドの確保に失敗</exception>
        public void Lock()
        {
            try
            {
                this.verifyAccessBeforeDispose();

                this.verifySynchronousEvents();

                // Monitor.Enter on the events object blocks Run and Terminate on other threads
                // until Unlock, which lets one caller group several Run calls together. Monitor
                // locks are reentrant, so the owning thread can still call Run inside the lock.
                Monitor.Enter(m_synchronousEvents);
            }
            catch (ObjectDisposedException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            catch (InvalidOperationException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// ワーカースレッドアンロック
        /// </summary>
        /// <exception cref="ObjectDisposedException"></exception>
        /// <exception cref="InvalidOperationException">ワーカースレッドの解放に失敗 or すでに開放済み</exception>
        /// <exception cref="SynchronizationLockException">内部処理でのロック例外(内部イベントの不正)</exception>
        public void Unlock()
        {
            try
            {
                this.verifyAccessBeforeDispose();

                this.verifySynchronousEvents();

                // Must be called on the thread that called Lock. Monitor.Exit from another thread,
                // or without a matching Lock, raises SynchronizationLockException, which is logged
                // and rethrown below.
                Monitor.Exit(m_synchronousEvents);
            }
            catch (ObjectDisposedException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            catch (InvalidOperationException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            catch (SynchronizationLockException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 内部プロシージャ呼び出し
        /// </summary>
        /// <param name="i_procedure">ワーカースレッドで呼び出す内部イベントハンドラ</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ObjectDisposedException"></exception>
        /// <exception cref="InvalidOperationException">ワーカースレッドの操作を失敗</exception>
        public void Run(ExecuteProcedureHandler i_procedure)
        {
            try
            {
                this.verifyAccessBeforeDispose();

                this.verifySynchronousEvents();

                // A null procedure is rejected with ArgumentNullException in every mode.
                if (i_procedure != null)
                {
                    var _isSent = false;
                    bool _isEndEvent = false;

                    // A worker exists only after Initialize in OriginalThread mode. Otherwise the
                    // procedure runs synchronously on the calling thread, and its exceptions reach
                    // the caller directly.
                    if (this.m_workerThread != null && this.m_synchronousEvents != null)
                    {
                        // 確保したワーカースレッドで実行
                        lock (this.m_synchronousEvents)
                        {
                            // ワーカープロシージャ設定
                            this.m_workerProcedure = i_procedure;

                            // 状態変数初期化
                            this.m_synchronousEvents.IsInterrupted = false;

                            // シグナル状態に遷移：自動的にリセットされる
                            _isSent = this.m_synchronousEvents.BeginEvent.Set();

                            // BeginEvent is auto-reset, so one Set wakes the worker's WaitAny once
                            // and then resets. A false return means the worker was not signaled,
                            // which is reported as CIwCannotSynchronizeException.
                            if (_isSent)
                            {
                                // The loop ends when the worker signals EndEvent, or when it sets
                                // IsInterrupted after a failed EndEvent.Set. A timed-out wait only
                                // repeats the loop, so the 60000 ms value bounds each wait, not
                                // the whole call. A procedure taking 150 seconds passes two
                                // timeouts and returns during the third wait.
                                while (!this.m_synchronousEvents.IsInterrupted && !_isEndEvent)
                                {
                                    // The lock stays held while waiting, so no other Run can
                                    // replace m_workerProcedure before the worker has cleared it.
                                    _isEndEvent = this.m_synchronousEvents.EndEvent.WaitOne(IW_TIME_OUT, false);
                                }
                            }
                            else
                            {
                                // 内部イベント整合性エラー
                                var _e = new CIwCannotSynchronizeException();
                                CIwDefines.LOGGER.LogError(CIwLogFormat.EXCEPTION_FORMAT, _e.Message, _e.InnerException);
                                throw _e;
                            }
                        }
                    }
                    else
                    {
                        // 呼出したスレッドで実行
                        i_procedure();
                    }
                }
                else
                {
                    // Logged once here, and again by the ArgumentNullException catch below before
                    // it propagates.
                    var _e = new ArgumentNullException("i_procedure");
                    CIwDefines.LOGGER.LogError(CIwLogFormat.EXCEPTION_FORMAT, _e.Message, _e.InnerException);
                    throw _e;
                }
            }
            catch (ArgumentNullException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            catch (InvalidOperationException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            catch (AbandonedMutexException _e)
            {
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
            finally
            {
            }
        }
        #endregion PublicMethod

        #region References Counter
        /// <summary>
        /// Fails with ObjectDisposedException once the instance is disposed, so a count cannot be
        /// revived after disposal.
        /// </summary>
        internal void IncrementRefCount()
        {
            try
            {
                this.verifyAccessBeforeDispose();
                Interlocked.Increment(ref _refCount);
            }
            finally
            {
            }
        }

        internal void DecrementRefCount()
        {
            try
            {
                this.verifyAccessBeforeDispose();
                var _result = Interlocked.Decrement(ref _refCount);
                // Zero or below triggers Dispose. For example, two increments and then two
                // decrements give 1 and then 0, and the second decrement disposes. A further
                // decrement then throws ObjectDisposedException from the check above.
                if (_result <= 0)
                {
                    Dispose();
                }
            }
            finally
            {
            }
        }

        internal void ClearRefCount()
        {
            try
            {
                this.verifyAccessBeforeDispose();
                // The count is forced to zero and the instance is disposed at once, however many
                // holders remain.
                Interlocked.Exchange(ref _refCount, 0);
                Dispose();
            }
            finally
            {
            }
        }
        #endregion


        #region PrivateMethod

        /// <summary>
        /// ワーカースレッドのエントリー
        /// </summary>
        private void runWorkerProcedure()
        {
            try
            {
                // Runs on the worker thread. An InvalidOperationException here is absorbed by the
                // catch below, and the finally block still signals completion.
                this.verifySynchronousEvents();

                // WaitAny returns the lowest index among signaled handles, and BeginEvent is at
                // index 0, so a pending begin signal is served before exit. Any index other than
                // ExitThreadEventIndex means a procedure was requested.
                while (WaitHandle.WaitAny(this.m_synchronousEvents.EventArray) != this.m_synchronousEvents.ExitThreadEventIndex)
                {
                    // ワーカープロシージャ呼び出し
                    if (this.m_workerProcedure != null)
                    {
                        // Run set this field under its lock before raising BeginEvent, and it
                        // keeps the lock until EndEvent, so the field does not change while the
                        // procedure runs.
                        this.m_workerProcedure();
                    }
                    // ワーカープロシージャクリア
                    this.m_workerProcedure = null;

                    // 呼び出し元に終了通知
                    // シグナル状態に遷移。自動的にリセットされる
                    var _result = this.m_synchronousEvents.EndEvent.Set();
                    // If EndEvent cannot be signaled, IsInterrupted lets the waiting Run leave its
                    // loop after its next timed wait.
                    if (!_result)
                    {
                        this.m_synchronousEvents.IsInterrupted = true;
                    }
                }
            }
            catch (Exception _e)
            {
                // Any exception, including one thrown by a procedure, ends the loop. It is logged
                // and absorbed, so the thread ends normally and the finally block still runs.
                CIwDefines.LOGGER.LogErrorException(_e);
                CIwDefines.LOGGER.LogWarning(CIwLogFormat.ABSORB_EXCEPTION_FORMAT, _e.GetType().FullName);
            }
            finally
            {
                try
                {
                    // CurrentDispatcher creates a dispatcher for this thread if it has none.
                    // Dispatcher.Run returns once the queued shutdown has been processed, so the
                    // dispatcher shuts down on its own thread before the thread exits.
                    Dispatcher workerDispatcher = Dispatcher.CurrentDispatcher;
                    workerDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);

                    Dispatcher.Run();
                }
                finally
                {
                    // Placed in an inner finally, so Terminate's untimed WaitOne is released even
                    // if the dispatcher shutdown throws.
                    if (this.m_workerThreadFinishEvent != null)
                    {
                        //ワーカースレッド終了シグナル
                        this.m_workerThreadFinishEvent.Set();
                    }
                }
            }

        }

        /// <summary>
        /// CPDFL 実行内部イベントの検証
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        private void verifySynchronousEvents()
        {
            // Only OriginalThread mode requires the events; in CallThread mode a null events
            // object passes this check.
            if (this.m_dispatchMode == IwDispatchMode.OriginalThread && this.m_synchronousEvents == null)
            {
                var _e = new InvalidOperationException();
                CIwDefines.LOGGER.LogError(CIwLogFormat.EXCEPTION_FORMAT, _e.Message, _e.InnerException);
                throw _e;
            }
        }

        /// <summary>
        /// 状態検査
        /// </summary>
        /// <exception cref="ObjectDisposedException">ObjectDisposedException</exception>
        private void verifyAccessBeforeDispose()
        {
            // Dispose(bool) always sets m_isDisposed, and every method except the constructor,
            // Dispose and ToString starts with this check.
            if (this.m_isDisposed)
            {
                var _objectName = GetType().FullName;
                var _e = new ObjectDisposedException(_objectName);
                CIwDefines.LOGGER.LogError(CIwLogFormat.EXCEPTION_FORMAT, _e.Message, _e.InnerException);
                throw _e;
            }
        }
        #endregion PrivateMethod

        #region Sub class

        /// <summary>
        /// CPDFL の COM-MTA依存問題を確実に回避するためのイベント同期クラス
        /// </summary>
        private class CIwSynchronousEvents : System.IDisposable
        {
            #region Variables

            /// <summary>
            /// 中断フラグ
            /// </summary>
            private bool _isInterrupted;

            /// <summary>
            /// 呼び出しスレッドがワーカースレッドを開始するためのイベント
            /// </summary>
            private EventWaitHandle _beginEvent;

            /// <summary>
            /// 呼び出しスレッドがワーカースレッドの終了を待つためのイベント
            /// </summary>
            private EventWaitHandle _endEvent;

            /// <summary>
            /// ワーカースレッドを終了させるためのイベント
            /// </summary>
            private EventWaitHandle _exitThreadEvent;

            /// <summary>
            /// ワーカースレッドのイベントリスト
            /// </summary>
            private WaitHandle[] _eventArray;

            /// <summary>
            /// ワーカースレッドを終了確認のためのイベント取扱得リスト
            /// </summary>
            private int _exitThreadEventIndex;
            #endregion Variables

            #region Life Cycle

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CIwSynchronousEvents()
            {
                try
                {
                    // Begin and end are auto-reset: each Set releases one waiting thread and
                    // resets, so one begin signal runs one procedure and one end signal releases
                    // one Run. Exit is manual-reset, so it stays signaled after Terminate.
                    this._beginEvent = new AutoResetEvent(false);
                    this._endEvent = new AutoResetEvent(false);
                    this._exitThreadEvent = new ManualResetEvent(false);
                    // Only begin and exit are in the array the worker waits on; Run waits on
                    // EndEvent separately. The order matters, because WaitAny prefers index 0.
                    this._eventArray = new WaitHandle[2] { this._beginEvent, this._exitThreadEvent };
                    // Taken from the array instead of written as a literal, so it follows the
                    // array order; with the array above it is 1.
                    this._exitThreadEventIndex = Array.IndexOf(this._eventArray, this._exitThreadEvent);
                }
                catch (OutOfMemoryException _e)
                {
                    CIwDefines.LOGGER.LogErrorException(_e);
                    throw;
                }
                catch (Exception _e)
                {
                    CIwDefines.LOGGER.LogErrorException(_e);
                    throw;
                }
                finally
                {
                }

            }

            /// <summary>
            /// 資源破棄メソッド
            /// </summary>
            public void Dispose()
            {
                try
                {
                    Dispose(true);

                    GC.SuppressFinalize(this);
                }
                finally
                {

                }
            }

            /// <summary>
            /// 資源破棄メソッド
            /// </summary>
            /// <param name="i_disposing">Finalizerからの破棄はfalse</param>
            protected virtual void Dispose(bool i_disposing)
            {
                try
                {
                    if (i_disposing)
                    {
                        // Each handle is closed and set to null, so a second Dispose skips it and
                        // the accessors then return null.
                        if (this._beginEvent != null)
                        {
                            this._beginEvent.Close();
                            this._beginEvent = null;
                        }

                        if (this._endEvent != null)
                        {
                            this._endEvent.Close();
                            this._endEvent = null;
                        }

                        if (this._exitThreadEvent != null)
                        {
                            this._exitThreadEvent.Close();
                            this._exitThreadEvent = null;
                        }
                    }
                }
                finally
                {

                }

            }

            #endregion Life Cycle

            /// <summary>
            /// 呼び出しスレッドがワーカースレッドを開始するためのイベント
            /// </summary>
            public EventWaitHandle BeginEvent
            {
                get
                {
                    return (this._beginEvent);
                }
            }

            /// <summary>
            /// 呼び出しスレッドがワーカースレッドの終了を待つためのイベント
            /// </summary>
            public EventWaitHandle EndEvent
            {
                get
                {
                    return (this._endEvent);
                }
            }

            /// <summary>
            /// ワーカースレッドを終了させるためのイベント
            /// </summary>
            public EventWaitHandle ExitThreadEvent
            {
                get
                {
                    return (this._exitThreadEvent);
                }
            }

            /// <summary>
            /// ワーカースレッドを終了確認のためのイベント処理リスト
            /// </summary>
            public int ExitThreadEventIndex
            {
                get
                {
                    return (this._exitThreadEventIndex);
                }
            }

            /// <summary>
            /// ワーカースレッドのイベントリスト
            /// </summary>
            public WaitHandle[] EventArray
            {
                get
                {
                    return this._eventArray;
                }
            }

            /// <summary>
            /// 中断フラグ
            /// </summary>
            public Boolean IsInterrupted
            {
                // Run resets this before each procedure, and the worker sets it when EndEvent.Set
                // fails. Run reads it between its timed waits.
                get
                {
                    return (this._isInterrupted);
                }
                set
                {
                    this._isInterrupted = value;
                }
            }
        }
        #endregion Sub class
    }
    #endregion CIwSynchronousThread
}
