/*
 * Runs procedures handed in by the caller on one dedicated STA worker thread, and blocks the
 * caller until each one finishes. Initialize creates the nested event set and starts the worker.
 * Run stores the procedure in a shared field, signals the begin event and waits on the end event.
 * Meanwhile the worker loops on WaitAny over the begin and exit events, running the stored
 * procedure and then signalling the end event. Terminate sets the exit event and waits for the
 * worker's finish event. Initialize, Run, Terminate and Lock/Unlock all synchronise on the
 * event-set object, and a reference count lets several holders share one instance, which is
 * disposed once the count drops to zero.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// スレッド同期処理クラス
    /// </summary>
    public class CDtSynchronousThread: IDisposable
    {
        /// <summary>
        /// タイムアウト(ms)
        /// </summary>
        private const int TIME_OUT = 60000;

        /// <summary>
        /// Dispose状態フラグ
        /// </summary>
        private bool m_isDisposed = false;

        /// <summary>
        /// 参照カウンタ
        /// </summary>
        private int _refCount = 0;

        /// <summary>
        /// 同期イベント
        /// </summary>
        private CDtSynchronousEvents m_synchronousEvents = null;

        /// <summary>
        /// ワークスレッド
        /// </summary>
        private Thread m_workerThread = null;

        /// <summary>
        /// ワークプロシージャ
        /// </summary>
        private ExecuteProcedureHandler m_workerProcedure = null;

        /// <summary>
        /// ワークスレッド終了通知
        /// </summary>
        private ManualResetEvent m_workerThreadFinishEvent = null;

        /// <summary>
        /// デフォルトコンストラク
        /// </summary>
        public CDtSynchronousThread()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        #region IDisposable メンバ

        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // Dispose(true) stops the worker and releases the handles; SuppressFinalize then
                // keeps the runtime from finalizing this instance.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);
                if (i_disposing)
                {
                    if (null != m_synchronousEvents)
                    {
                        // Terminate runs before the events are disposed, so the worker has left
                        // its WaitAny and set the finish event before its handles are closed;
                        // Terminate blocks until that happens.
                        Terminate();

                        m_synchronousEvents.Dispose();
                    }

                    // The finish event is created only when Initialize starts a worker, so it can
                    // be null here.
                    if (null != m_workerThreadFinishEvent)
                    {
                        m_workerThreadFinishEvent.Dispose();

                        m_workerThreadFinishEvent = null;
                    }
                }
            }
            finally
            {
                // This is set in finally, so the instance counts as disposed even when Terminate
                // throws; every later public call then fails in verifyAccessBeforeDispose with
                // ObjectDisposedException.
                m_isDisposed = true;

                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion IDisposable メンバ

        public void Initialize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                // Calling Initialize after Dispose throws ObjectDisposedException.
                verifyAccessBeforeDispose();

                // The event set is created once and reused; a second Initialize call finds it and
                // the worker already present and starts nothing new.
                if (null == m_synchronousEvents)
                {
                    m_synchronousEvents = new CDtSynchronousEvents();
                }

                if (null != m_synchronousEvents)
                {
                    // The worker check and the thread start run under the same event-set lock that
                    // Run and Terminate take.
                    lock (m_synchronousEvents)
                    {
                        if (null == m_workerThread)
                        {
                            // The finish event starts unsignalled and is set only when
                            // runWorkerProcedure exits, which is what Terminate waits for.
                            m_workerThreadFinishEvent = new ManualResetEvent(false);
                            m_workerThread = new Thread(runWorkerProcedure);
                            // The apartment state must be set before Start; the worker runs as a
                            // single-threaded apartment, so every procedure passed to Run executes
                            // in an STA context.
                            m_workerThread.SetApartmentState(ApartmentState.STA);
                            m_workerThread.Start();
                        }
                    }
                }
            }
            catch (OutOfMemoryException oomex)
            {
                CDtDefines.LOGGER.LogErrorException(oomex);
                throw;
            }
            catch (ObjectDisposedException odex)
            {
                CDtDefines.LOGGER.LogErrorException(odex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        public void Terminate()
        {
            try
            {
                Boolean isSetEvent = false;

                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                // Terminate needs Initialize to have run first; otherwise the missing event set
                // raises InvalidOperationException.
                verifySynchronousEvents();

                lock (m_synchronousEvents)
                {
                    // The exit event is manual-reset, so it stays signalled and the worker's next
                    // WaitAny returns its index. Because WaitAny reports the lowest signalled
                    // index, a begin signal that is already pending is served first.
                    isSetEvent = m_synchronousEvents.ExitThreadEvent.Set();

                    if (isSetEvent)
                    {
                        // The finish event is waited on only if the worker was started, with no
                        // timeout and with the lock held, so no Run can start until the worker has
                        // ended.
                        if (null != m_workerThread && ((m_workerThread.ThreadState & ThreadState.Unstarted) == 0))
                        {
                            if (null != m_workerThreadFinishEvent)
                            {
                                m_workerThreadFinishEvent.WaitOne();
                            }
                        }
                        else
                        {
                            // スレッドの取得に失敗したか、スレッドが開始できていません
                            InvalidOperationException iopex = new InvalidOperationException();
                            // A missing or unstarted worker is reported as
                            // InvalidOperationException, which the catch below logs again and
                            // rethrows.
                            CDtDefines.LOGGER.LogErrorException(iopex);
                            throw iopex;
                        }
                    }
                    else
                    {
                        // スレッド同期に失敗しました
                        CDtCannotSynchronizeException csex = new CDtCannotSynchronizeException();
                        // Set returning false means the exit signal could not be raised, which is
                        // reported with this exception type.
                        CDtDefines.LOGGER.LogErrorException(csex);
                        throw csex;
                    }
                }
            }
            catch (ObjectDisposedException odex)
            {
                CDtDefines.LOGGER.LogErrorException(odex);
                throw;
            }
            catch (InvalidOperationException ioex)
            {
                CDtDefines.LOGGER.LogErrorException(ioex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        public override String ToString()
        {
            // base.ToString gives the type's full name, so the result reads "Base: " followed by
            // that name.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        public void Lock()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                verifySynchronousEvents();

                // This takes the same monitor that Initialize, Run and Terminate lock on, so while
                // it is held those calls from other threads block. Monitors are reentrant, so the
                // holding thread can still call Run. Each Lock needs a matching Unlock on the same
                // thread.
                Monitor.Enter(m_synchronousEvents);
            }
            catch (ObjectDisposedException odex)
            {
                CDtDefines.LOGGER.LogErrorException(odex);
                throw;
            }
            catch (InvalidOperationException ioex)
            {
                CDtDefines.LOGGER.LogErrorException(ioex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        public void Unlock()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                verifySynchronousEvents();

                // Monitor.Exit throws SynchronizationLockException when the calling thread does
                // not hold the monitor, for example Unlock without a prior Lock or from another
                // thread.
                Monitor.Exit(m_synchronousEvents);
            }
            catch (ObjectDisposedException odex)
            {
                CDtDefines.LOGGER.LogErrorException(odex);
                throw;
            }
            catch (InvalidOperationException ioex)
            {
                CDtDefines.LOGGER.LogErrorException(ioex);
                throw;
            }
            catch (SynchronizationLockException slex)
            {
                CDtDefines.LOGGER.LogErrorException(slex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        public void Run(ExecuteProcedureHandler i_procedure)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_procedure);

                verifyAccessBeforeDispose();

                verifySynchronousEvents();

                // A null procedure is rejected with ArgumentNullException, which is logged here
                // and again by the catch below.
                if (null != i_procedure)
                {
                    Boolean isSetEvent = false;
                    Boolean isReceived = false;

                    // When no worker thread exists, the procedure simply runs on the calling
                    // thread in the else branch.
                    if (null != m_workerThread && null != m_synchronousEvents)
                    {
                        // The lock is held for the whole round trip, so Run calls from different
                        // threads execute one at a time, and m_workerProcedure cannot be
                        // overwritten before the worker has taken it.
                        lock (m_synchronousEvents)
                        {
                            // The procedure is handed over through this shared field; the worker
                            // reads it after BeginEvent wakes it and clears it afterwards.
                            m_workerProcedure = i_procedure;

                            // IsInterrupted is reset so that a failure flag left by an earlier run
                            // cannot end this wait early.
                            m_synchronousEvents.IsInterrupted = false;
                            isSetEvent = m_synchronousEvents.BeginEvent.Set();

                            if (isSetEvent)
                            {
                                // The wait runs in slices of TIME_OUT, 60000 ms, and a timed-out
                                // slice just waits again. A procedure taking 150 seconds keeps the
                                // caller here for three slices, until EndEvent fires or the worker
                                // sets IsInterrupted.
                                while (false == m_synchronousEvents.IsInterrupted && false == isReceived)
                                {
                                    isReceived = m_synchronousEvents.EndEvent.WaitOne(TIME_OUT, false);
                                }
                            }
                            else
                            {
                                // スレッド同期に失敗しました
                                CDtCannotSynchronizeException csex = new CDtCannotSynchronizeException();
                                CDtDefines.LOGGER.LogErrorException(csex);
                                throw csex;
                            }
                        }
                    }
                    else
                    {
                        i_procedure();
                    }
                }
                else
                {
                    // 実行プロシージャが指定されていません
                    ArgumentNullException anex = new ArgumentNullException("i_procedure");
                    CDtDefines.LOGGER.LogErrorException(anex);
                    throw anex;
                }
            }
            catch (ArgumentNullException anex)
            {
                CDtDefines.LOGGER.LogErrorException(anex);
                throw;
            }
            catch (InvalidOperationException ioex)
            {
                CDtDefines.LOGGER.LogErrorException(ioex);
                throw;
            }
            catch (AbandonedMutexException amex)
            {
                CDtDefines.LOGGER.LogErrorException(amex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void IncrementRefCount()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
                verifyAccessBeforeDispose();
                // Interlocked keeps the count correct when holders on different threads add and
                // release references at the same time.
                Interlocked.Increment(ref _refCount);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void DecrementRefCount()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
                verifyAccessBeforeDispose();

                // Interlocked.Decrement returns the new value, and the instance is disposed when
                // that value is zero or below. For example, two IncrementRefCount calls followed
                // by two DecrementRefCount calls dispose on the second decrement; decrementing
                // from zero also disposes.
                if (0 >= Interlocked.Decrement(ref _refCount))
                {
                    Dispose();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void ClearRefCount()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
                verifyAccessBeforeDispose();
                // The count is forced to zero and the instance is disposed, however many
                // references remain.
                Interlocked.Exchange(ref _refCount, 0);
                Dispose();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        private void runWorkerProcedure()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                // The worker relies on Initialize having created the event set before the thread
                // started.
                verifySynchronousEvents();

                // WaitAny blocks until BeginEvent (index 0) or ExitThreadEvent (index 1) is
                // signalled. The loop body runs once for each begin signal and the loop ends when
                // the exit index is returned. BeginEvent is auto-reset, so each Run wakes the
                // worker once.
                while (m_synchronousEvents.ExitThreadEventIndex != WaitHandle.WaitAny(m_synchronousEvents.EventArray))
                {
                    if (null != m_workerProcedure)
                    {
                        m_workerProcedure();
                    }

                    // The field is cleared after each run, so a later wake without a new procedure
                    // runs nothing.
                    m_workerProcedure = null;

                    // EndEvent is auto-reset and releases the Run call waiting on it; if Set
                    // fails, IsInterrupted tells that caller to stop waiting instead.
                    Boolean isSetEvent = m_synchronousEvents.EndEvent.Set();

                    if (false == isSetEvent)
                    {
                        m_synchronousEvents.IsInterrupted = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by a procedure, is logged with a warning and
                // not rethrown; it also ends the loop and with it the worker.
                CDtDefines.LOGGER.LogErrorException(ex);
                CDtDefines.LOGGER.LogWarning("{0}を吸収しました", ex.GetType().FullName);
            }
            finally
            {
                try
                {
                    // BeginInvokeShutdown queues a shutdown of this thread's dispatcher, and
                    // Dispatcher.Run processes the queue until that shutdown, so the dispatcher
                    // tied to this thread is shut down before the thread ends.
                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                    Dispatcher.Run();
                }
                finally
                {
                    if (null != m_workerThreadFinishEvent)
                    {
                        // This is set in an inner finally so that Terminate's WaitOne returns even
                        // if the dispatcher shutdown throws.
                        m_workerThreadFinishEvent.Set();
                    }

                    CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        private void verifySynchronousEvents()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                // m_synchronousEvents stays null until Initialize runs, so calls made before it
                // fail with InvalidOperationException.
                if (null == m_synchronousEvents)
                {
                    InvalidOperationException ioex = new InvalidOperationException();
                    CDtDefines.LOGGER.LogErrorException(ioex);
                    throw ioex;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        private void verifyAccessBeforeDispose()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                // m_isDisposed is set by Dispose(bool); the public operations and the
                // reference-count methods check it first.
                if (true == m_isDisposed)
                {
                    String name = GetType().FullName;

                    ObjectDisposedException odex = new ObjectDisposedException(name);
                    CDtDefines.LOGGER.LogErrorException(odex);
                    throw odex;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 同期イベントクラス
        /// </summary>
        private class CDtSynchronousEvents: IDisposable
        {
            /// <summary>
            /// 割込みフラグ
            /// </summary>
            private Boolean _isInterrupted = false;

            /// <summary>
            /// 開始イベント
            /// </summary>
            private EventWaitHandle _beginEvent = null;

            /// <summary>
            /// 終了イベント
            /// </summary>
            private EventWaitHandle _endEvent = null;

            /// <summary>
            /// スレッド終了イベント
            /// </summary>
            private EventWaitHandle _exitThreadEvent = null;

            /// <summary>
            /// 同期イベント配列
            /// </summary>
            private WaitHandle[] _eventArray = null;

            /// <summary>
            /// スレッド終了イベント index
            /// </summary>
            private Int32 _exitThreadEventIndex = -1;

            /// <summary>
            /// デフォルトコンストラクタ
            /// </summary>
            public CDtSynchronousEvents()
            {
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                    // The begin and end events are auto-reset, so each Set releases exactly one
                    // wait; the exit event is manual-reset, so once set it stays set for every
                    // later wait.
                    _beginEvent = new AutoResetEvent(false);
                    _endEvent = new AutoResetEvent(false);
                    _exitThreadEvent = new ManualResetEvent(false);
                    // The order of this array fixes the indices WaitAny returns: 0 for the begin
                    // event and 1 for the exit event.
                    _eventArray = new WaitHandle[] { _beginEvent, _exitThreadEvent };

                    // IndexOf yields 1 here, and the worker compares each WaitAny result against
                    // this value.
                    _exitThreadEventIndex = Array.IndexOf(_eventArray, _exitThreadEvent);
                }
                catch (OutOfMemoryException oomex)
                {
                    CDtDefines.LOGGER.LogErrorException(oomex);
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                }
            }

            #region IDisposable メンバ

            public void Dispose()
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
                }
            }

            protected virtual void Dispose(Boolean i_disposing)
            {
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);
                    if (i_disposing)
                    {
                        // Each handle is closed and then nulled, so the getters return null after
                        // disposal.
                        if (null != _beginEvent)
                        {
                            _beginEvent.Close();
                            _beginEvent = null;
                        }
                        if (null != _endEvent)
                        {
                            _endEvent.Close();
                            _endEvent = null;
                        }
                        if (null != _exitThreadEvent)
                        {
                            _exitThreadEvent.Close();
                            _exitThreadEvent = null;
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                }
            }
            #endregion IDisposable メンバ

            /// <summary>
            /// 開始イベントのGetter
            /// </summary>
            public EventWaitHandle BeginEvent { get { return _beginEvent; } }

            /// <summary>
            /// 終了イベントのGetter
            /// </summary>
            public EventWaitHandle EndEvent { get { return _endEvent; } }

            /// <summary>
            /// スレッド終了イベントのGetter
            /// </summary>
            public EventWaitHandle ExitThreadEvent { get { return _exitThreadEvent; } }

            /// <summary>
            /// スレッド終了イベント index のGetter
            /// </summary>
            public Int32 ExitThreadEventIndex { get { return _exitThreadEventIndex; } }

            /// <summary>
            /// 同期イベント配列のGetter
            /// </summary>
            public WaitHandle[] EventArray { get { return _eventArray; } }

            /// <summary>
            /// 割込みフラグのSetter/Getter
            /// </summary>
            public Boolean IsInterrupted { get { return _isInterrupted; } set { _isInterrupted = value; } }
        }
    }
}
