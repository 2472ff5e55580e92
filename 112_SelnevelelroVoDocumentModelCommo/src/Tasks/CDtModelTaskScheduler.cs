/*
 * Runs the tasks queued to it on one dedicated STA thread that pumps a WPF Dispatcher, so model
 * work runs one item at a time, off the caller's thread. QueueTask puts a task on a locked FIFO
 * queue. When the queue goes from empty to one item, it posts postExecuteTask to the worker, which
 * drains the queue one task at a time. _currentTask records the kind of the model task now
 * running, and TryExecuteAllTaskInline uses it on the worker thread to run queued tasks that may
 * interrupt that kind. A failure of the drain itself is logged or re-raised as
 * CDtRestoreImpossibleException on the queuing thread's Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.Common.Tasks
{
    /// <summary>
    /// イミュータブルなタスククラスから渡されるメッセージを
    /// 別スレッドで実行され、RunLoopで待ち受けメッセージを実行する
    /// 同期コンテキストを持つクラス
    /// </summary>
    public class CDtModelTaskScheduler : TaskScheduler, IDisposable
    {
        #region constants

        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtModelTaskScheduler";

        /// <summary>
        /// 最大同時実行スレッド数
        /// </summary>
        private const int MAXIMUM_CONCURRENCY_LEVEL = 1;

        #endregion

        #region fields

        /// <summary>
        /// モデル実行スレッド
        /// </summary>
        private CDtModelThread m_utilityThread;

        /// <summary>
        /// Model Task's List
        /// </summary>
        readonly Queue<Task> _tasks;

        /// <summary>
        /// 割り込みチェック用の基準タスク
        /// </summary>
        Enum _currentTask;

        /// <summary>
        /// 既に破棄が行われたか
        /// </summary>
        private bool m_disposed;

        #endregion

        #region properties

        /// <summary>
        /// タスクが実際に動作可能となる最大スレッド数を返します。(override TaskScheduler)
        /// </summary>
        public override int MaximumConcurrencyLevel
        {
            // Reporting 1 tells the task library that this scheduler never runs two tasks at once.
            get { return MAXIMUM_CONCURRENCY_LEVEL; }
        }

        /// <summary>
        /// スケジューラのスレッドIDを取得します。
        /// </summary>
        internal int ManagedThreadId
        {
            get
            {
                // Int32.MinValue is returned when there is no worker, for example after Dispose
                // has cleared m_utilityThread.
                int managedThreadId = Int32.MinValue;

                if (m_utilityThread != null)
                {
                    managedThreadId = m_utilityThread.Thread.ManagedThreadId;
                }

                return managedThreadId;
            }
        }

        #endregion

        #region constructors & destructor & finalizer

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtModelTaskScheduler()
            : base()
        {
            try
            {
                // The function and class names are both LOG_CLASS_NAME, because a constructor is
                // named after its class.
                CDtDefines.LOGGER.LogFunctionStart(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, LOG_CLASS_NAME));

                // 専用スレッド生成実行
                m_utilityThread = new CDtModelThread();
                // Blocks until the worker has built its Dispatcher and context, or throws. The
                // SynchronizationContext used by QueueTask exists only once this returns normally.
                m_utilityThread.Start();

                // No task can be queued before the constructor returns, so the worker never sees
                // this field unset.
                _tasks = new Queue<Task>();
            }
            catch (Exception exception)
            {
                // Logs and rethrows, so a failed thread start reaches whoever created the
                // scheduler.
                CDtDefines.LOGGER.LogErrorException(exception);
                // スタックトレースの劣化を防ぐためローカルロガーでスローする
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, LOG_CLASS_NAME));
            }
        }
        #endregion

        #region delegate methods

        #endregion

        #region events

        #endregion

        #region public static methods

        #endregion

        #region public methods

        /// <summary>
        /// すべてのModel Taskの実行を試みます
        /// </summary>
        /// <returns>すべてのタスクを実行できた場合はtrue</returns>
        [System.Diagnostics.DebuggerNonUserCode]
        public bool TryExecuteAllTaskInline()
        {
            // スレッドがなければエラー
            if (m_utilityThread == null)
            {
                throw new InvalidOperationException("内部スレッドエラー");
            }

            // Stays false when called from any thread other than the worker, so nothing runs and
            // the caller gets false.
            var isTaskRun = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name));

                Task reservedTask = null;
                // Only the worker thread drains the queue here. Other threads skip the block and
                // get false.
                if (m_utilityThread.Thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    isTaskRun = true;

                    // The lock is held for the whole drain, so QueueTask calls from other threads
                    // wait. The worker can still re-enter the lock, because Monitor locks are
                    // reentrant for the owning thread.
                    lock (_tasks)
                    {
                        // Peek, not Dequeue: the head stays queued until it has passed the
                        // interrupt check.
                        reservedTask = tryPeekQueue();

                        while (reservedTask != null)
                        {
                            // キュー上、次に実行予定のものが現在タスクで割り込み不可能であればスキップする
                            var isInterruptOk = false;
                            var currentTask = reservedTask as CDtModelTask;
                            if (currentTask != null)
                            {
                                var taskKind = currentTask.InterruptableTaskKind;
                                // Example: with _currentTask = A and a head whose
                                // InterruptableTaskKind is A|B, HasFlag is true and the head runs
                                // inline. A plain Task, a null InterruptableTaskKind or no current
                                // kind all count as not interruptible. HasFlag throws
                                // ArgumentException for two different enum types, which the outer
                                // catch logs and rethrows.
                                if ((taskKind != null) && (_currentTask != null) && taskKind.HasFlag(_currentTask))
                                {
                                    isInterruptOk = true;
                                }
                            }

                            var subTaskRunOk = false;
                            if (isInterruptOk)
                            {
                                Task dequeuedTask = null;

                                try
                                {
                                    // Removes the head that was just peeked. The lock is still
                                    // held, so no other thread can have changed it.
                                    dequeuedTask = _tasks.Dequeue();
                                }
                                catch (Exception exception)
                                {
                                    CDtDefines.LOGGER.LogErrorException(exception);
                                    // ここでの失敗は、何も実行せずに終わらせる
                                    dequeuedTask = null;
                                }

                                if (dequeuedTask != null)
                                {
                                    // taskWasPreviouslyQueued is passed as false, although the
                                    // task has just come off the queue.
                                    subTaskRunOk = this.TryExecuteTaskInline(dequeuedTask, false);
                                }
                            }
                            else
                            {
                                // The head stays queued for the normal drain.
                                CDtDefines.LOGGER.LogWarning(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name) + "割り込み不可能タスクのためスキップ:{0}", reservedTask);
                            }

                            // Stops at the first task that was skipped or not run, so tasks behind
                            // it never jump the queue.
                            if (!subTaskRunOk)
                            {
                                isTaskRun = false;
                                break;
                            }

                            // Peeks again after each run, which also picks up tasks queued by the
                            // task just executed.
                            reservedTask = tryPeekQueue();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // スタックトレースの劣化を防ぐためローカルロガーでスローする
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name));
            }

            // True only on the worker thread when every task ran until the queue was empty. An
            // already empty queue also gives true.
            return isTaskRun;
        }

        /// <summary>
        /// IDisposable.Dispose
        /// </summary>
        public void Dispose()
        {
            // The m_disposed flag in Dispose(bool) makes repeated calls do nothing.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>
        /// 基底クラスの文字列表現を含む文字列
        /// </returns>
        public override string ToString()
        {
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "Base: {0} ",
                    base.ToString()
                    );
        }
        #endregion

        #region protected & private methods

        /// <summary>
        /// 追加されたタスクを専用スレッドで実行し
        /// その後、メッセージループを設ける
        /// </summary>
        /// <param name="task"></param>
        [System.Diagnostics.DebuggerNonUserCode]        
        protected override void QueueTask(Task task)
        {
            // スレッドがなければエラー
            if (m_utilityThread == null)
            {
                throw new InvalidOperationException("内部スレッドエラー");
            }

            lock (_tasks)
            {
                // Enqueue
                _tasks.Enqueue(task);

                // A drain is posted only when the queue goes from empty to one item, since a
                // running drain keeps dequeuing until the queue is empty. If a task arrives while
                // a drain runs its last task, a second drain is posted behind it, finds nothing
                // and returns.
                if (_tasks.Count == 1)
                {
                    // Dispatcher.FromThread gives the calling thread's Dispatcher, or null if that
                    // thread has none. postExecuteTask uses it to report a failed drain back to
                    // this thread.
                    m_utilityThread.SynchronizationContext.Post(this.postExecuteTask, Dispatcher.FromThread(Thread.CurrentThread));
                }
            }
        }

        /// <summary>
        /// 完了したタスクをスレッド起動していない場合は、実行する
        /// 通常タスク経由して実行した場合はQueueTask
        /// サブタスク(記録アクション・外部トランザクション)呼び出しはそのまま実行
        /// IsPartnerスレッドを実行してしまうとスレッドのメッセージループ内部で再入しアクションリストに
        /// 古いデータを追加してしまい、NullExceptionが発生したり、Undo時の整合性が壊れる
        /// </summary>
        /// <param name="task"></param>
        /// <param name="taskWasPreviouslyQueued"></param>
        /// <returns></returns>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            bool isSucess = false;

            // スレッドがなければ失敗
            if (m_utilityThread == null)
            {
                throw new InvalidOperationException("内部スレッドエラー");
            }

            // Inline execution happens only on the worker thread. On any other thread the method
            // returns false and the task library leaves the task to the queue.
            if (m_utilityThread.Thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                Exception runException = null;

                // Send on the worker's own context runs the delegate at once on this thread, so
                // the task finishes before this method returns.
                m_utilityThread.SynchronizationContext.Send(
                        delegate
                        {
                            try
                            {
                                lock (_tasks)
                                {
                                    // The queue lock is held while the task runs, so other threads
                                    // cannot queue or list tasks until it ends. The base
                                    // TryExecuteTask returns false if the task has already started
                                    // or finished.
                                    isSucess = TryExecuteTask(task);
                                }
                            }
                            catch (Exception exception)
                            {
                                runException = exception;
                            }
                        },
                        null
                        );

                // An exception caught inside the delegate is wrapped and rethrown here, after Send
                // has returned.
                if (runException != null)
                {
                    // Keeps the original exception as the inner exception, with the same message
                    // and arguments threadUnhandleExceptionHandler uses.
                    throw new CDtRestoreImpossibleException(
                        "モデル実行処理で例外が発生しました.",
                        runException,
                        "DMC",
                        999
                        );
                }
            }

            return isSucess;
        }

        /// <summary>
        /// List up task list
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<Task> GetScheduledTasks()
        {
            IEnumerable<Task> itaMultiTask = null;

            lock (_tasks)
            {
                // ToArray takes a snapshot under the lock, so the caller gets a fixed list while
                // other threads keep queuing.
                itaMultiTask = _tasks.ToArray();
            }

            return itaMultiTask;
        }

        /// <summary>
        /// Implementation of the specific release processing
        /// </summary>
        /// <param name="i_disposing">Dispose whether methods or not determines a flag <c> true: </ c>, if Dispose methods, <c> false </ c>,
        /// If finalizer.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                        string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name),
                        "Argument1 = {0}",
                        i_disposing
                        );

                // Once set, m_disposed makes a second call log and return.
                if (!m_disposed)
                {
                    // Only an explicit Dispose shuts down the worker thread. The false path just
                    // marks the object disposed.
                    if (i_disposing)
                    {
                        if (m_utilityThread != null)
                        {
                            m_utilityThread.Dispose();
                            // With the field cleared, later QueueTask, TryExecuteTaskInline and
                            // TryExecuteAllTaskInline calls throw InvalidOperationException.
                            m_utilityThread = null;
                        }
                    }

                    m_disposed = true;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // スタックトレースの劣化を防ぐためローカルロガーでスローする
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name));
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// タスク実行中に、明示的に例外が無い場合に
        /// 実時間で実行できないものをスキップするための制御(下位の失敗リカバリー)
        /// </summary>
        /// <param name="i_state"></param>
        [System.Diagnostics.DebuggerNonUserCode]
        private void postExecuteTask(object i_state)
        {
            Dispatcher disp = null;

            // タスクが1になるチェックまでは、failfastにしない
            try
            {
                Task nextTask;

                // Null if the posting thread had no Dispatcher; a failure is then only logged.
                disp = i_state as Dispatcher;

                lock (_tasks)
                {
                    // Try pop from _tasks
                    try
                    {
                        // An empty queue means an earlier drain already took the work, so this one
                        // ends at once.
                        if (_tasks.Count > 0)
                        {
                            nextTask = _tasks.Dequeue();
                        }
                        else
                        {
                            // 実行するタスクが無いので終了する
                            return;
                        }
                    }
                    catch (Exception exception)
                    {
                        // 先頭の取り出しでエラーが出たら何も実行しない
                        // ここでの失敗は、何も実行せずに終わらせる
                        nextTask = null;
                    }
                }

                // Each task is dequeued under the lock but run outside it, so QueueTask can add
                // tasks while one runs, and this loop picks them up.
                while (nextTask != null)
                {
                    // Try execute task
                    this.tryExecuteTask(nextTask);
                    // Cleared so that a failed dequeue below ends the loop instead of running the
                    // same task again.
                    nextTask = null;

                    try
                    {
                        lock (_tasks)
                        {
                            // Try pop from _tasks
                            if (_tasks.Count > 0)
                            {
                                nextTask = _tasks.Dequeue();
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // ここでの失敗は、無視する
                        nextTask = null;
                    }
                }
            }
            catch (Exception exception)
            {
                // Where the failure goes depends on whether the queuing thread had a Dispatcher.
                // BeginInvoke returns at once, and the handler throws later on that thread.
                if (disp == null)
                {
                    CDtDefines.LOGGER.LogWarning(string.Format(CultureInfo.InvariantCulture, "Exception in {0}:{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name) + ", Exception = {0}", exception);
                }
                else
                {
                    // Throw to error window.
                    disp.BeginInvoke(new Action<Exception>(this.threadUnhandleExceptionHandler), exception);
                }

                // The thread is fail.
                // Remove all items to clean-up the scheduler.
                lock (_tasks)
                {
                    // Tasks still queued are dropped without being run.
                    _tasks.Clear();
                }

                // Rethrows on the worker thread. If the exception leaves Dispatcher.Run,
                // threadProc logs it, stores it and the thread ends.
                throw;
            }
        }

        /// <summary>
        /// スレッドで発生した例外を呼び出し元のスレッドで再スローする
        /// </summary>
        /// <param name="i_e">発生した例外</param>
        private void threadUnhandleExceptionHandler(Exception i_e)
        {
            // Error exception will be re-thrown to error window here.
            throw new CDtRestoreImpossibleException(
                        "モデル実行処理で例外が発生しました.",
                        i_e,
                        "DMC",
                        999
                        );
        }

        /// <summary>
        /// CDtModelTask単体で実行
        /// CDtModelTar以外
        /// 例外は、戻り値で判定
        /// </summary>
        /// <param name="i_task"></param>
        /// <returns></returns>
        [System.Diagnostics.DebuggerNonUserCode]
        private bool tryExecuteTask(Task i_task)
        {
            var isOk = false;

            try
            {
                // The kind is saved and restored in finally, so a nested run sets its own kind and
                // then gives back the one that was running.
                var savedCurrentTask = this._currentTask;
                try
                {
                    // Model Task?
                    var modelTask = i_task as CDtModelTask;
                    if (modelTask != null)
                    {
                        lock (this._tasks)
                        {
                            // Only CDtModelTask instances change the current kind. A plain Task
                            // leaves the outer kind in place.
                            this._currentTask = modelTask.TaskKind;
                        }
                    }

                    // Execute model task
                    this.TryExecuteTask(i_task);
                    // Becomes true whenever no exception escaped. The bool returned by the base
                    // TryExecuteTask is not looked at.
                    isOk = true;
                }
                finally
                {
                    // Restore Current Task
                    lock (this._tasks)
                    {
                        this._currentTask = savedCurrentTask;
                    }
                }
            }
            catch (Exception exception)
            {
                // TryExecuteTask records a task's own exception in the Task object, so that
                // exception reaches waiters through the task rather than here.
                CDtDefines.LOGGER.LogErrorException(exception);
                // ローカルログで出力する(異常終了させない)ので何もしない
                isOk = false;
            }

            return isOk;
        }

        /// <summary>
        /// Queueに1件だけタスクを返す(自動実行用、戻り値=Nullは、空っぽ)
        /// </summary>
        /// <returns>Empty => null,Exist =>existing task</returns>
        [System.Diagnostics.DebuggerNonUserCode]
        private Task tryPeekQueue()
        {
            Task reservedTask = null;

            try
            {
                lock (_tasks)
                {
                    if (_tasks.Count > 0)
                    {
                        // Peek leaves the head in place, and the caller decides whether to dequeue
                        // it.
                        reservedTask = _tasks.Peek();
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure is treated like an empty queue.
                CDtDefines.LOGGER.LogErrorException(exception);
                // タスク不能状態にしておく
                reservedTask = null;
            }

            return reservedTask;
        }
        #endregion

        #region inner class

        /// <summary>
        /// モデル実行用スレッドクラス
        /// </summary>
        private class CDtModelThread : IDisposable
        {
            #region constants

            /// <summary>
            /// ログ出力用クラス名
            /// </summary>
            private const string LOG_CLASS_NAME = "CDtModelTaskScheduler";

            /// <summary>
            /// スレッド名
            /// </summary>
            private const string THREAD_NAME = "Model Worker Thread";

            /// <summary>
            /// スレッド1起動待ち時間
            /// </summary>
            private const int START_THREAD_WAIT_TIME = 10000;

            /// <summary>
            /// スレッド1停止待ち時間
            /// </summary>
            private const int FINISH_THREAD_WAIT_TIME = 5000;

            #endregion

            #region fields

            /// <summary>
            /// Document処理専用スレッド
            /// </summary>
            private Thread m_threadPDFModel;

            /// <summary>
            /// 初期化待ちイベント
            /// </summary>
            private ManualResetEvent m_eventInitilize;

            /// <summary>
            /// PDF処理専用スレッドの
            /// ワーカーキュールを制するDispatcher
            /// </summary>
            private Dispatcher m_dispatcherPDFModel;

            /// <summary>
            /// 同期用コンテキスト
            /// </summary>
            private DispatcherSynchronizationContext m_context;

            /// <summary>
            /// 既に破棄が行われたか
            /// </summary>
            private bool m_disposed;

            /// <summary>
            /// スレッド中で発生した例外
            /// </summary>
            private Exception m_threadException;

            #endregion

            #region Constructor & Destructor & Finalizer
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtModelThread()
            {
            }
            #endregion

            #region delegate methods

            #endregion

            #region events

            #endregion

            #region public static methods

            #endregion

            #region public methods

            /// <summary>
            /// スレッド1起動
            /// スレッドの起動完了メッセージ待ちを行う
            /// </summary>
            public void Start()
            {
                try
                {
                    //PDF処理専用スレッド起動
                    if (m_threadPDFModel == null)
                    {
                        // イベント初期化
                        m_eventInitilize = new ManualResetEvent(false);

                        // スレッドのインスタンス生成
                        m_threadPDFModel = new Thread(this.threadProc);
                        // The name appears in debugger thread lists.
                        m_threadPDFModel.Name = THREAD_NAME;
                        // The apartment state can only be set before Start, and the WPF Dispatcher
                        // run on this thread requires STA.
                        m_threadPDFModel.SetApartmentState(ApartmentState.STA);

                        // スレッドの開始
                        m_threadPDFModel.Start();

                        // Waits up to 10000 ms for threadProc to signal that the Dispatcher and
                        // context exist. False means the wait timed out.
                        if (!m_eventInitilize.WaitOne(START_THREAD_WAIT_TIME, false))
                        {
                            // If threadProc has already failed, its own exception is thrown so the
                            // caller sees the real cause.
                            if (m_threadException != null)
                            {
                                // Re throw the exception
                                throw m_threadException;
                            }
                            else
                            {
                                // When other reason the wait returns false throw this exception
                                throw new InvalidOperationException("Cant start Model Worker Thread");
                            }
                        }
                    }
                }
                catch (InvalidOperationException invOpExp)
                {
                    // This catch handles only InvalidOperationException. Other exception types
                    // pass up without the abort below.
                    CDtDefines.LOGGER.LogErrorException(invOpExp);
                    // ローカルログを出力して
                    // スローする(上位処理へのCommon Attribute Exceptionスローする)

                    // スレッドが開きっぱなしにならないように
                    if (m_threadPDFModel != null)
                    {
                        // 強制終了
                        m_threadPDFModel.Abort();
                        // Cleared so that Thread reports null after a failed start.
                        m_threadPDFModel = null;
                    }
                    throw;
                }
                finally
                {
                    // イベントの破棄
                    if (m_eventInitilize != null)
                    {
                        // The event serves only the start handshake, so it is disposed on every
                        // path. threadProc checks for null before setting it.
                        m_eventInitilize.Dispose();
                        m_eventInitilize = null;
                    }

                    CDtDefines.LOGGER.LogFunctionEnd(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name));
                }
            }

            /// <summary>
            /// IDisposable.Dispose
            /// </summary>
            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion

            #region properties

            /// <summary>
            /// スレッドを取得します
            /// </summary>
            public Thread Thread
            {
                // Null before Start, after a failed start and after Dispose.
                get { return m_threadPDFModel; }
            }

            /// <summary>
            /// 同期用Dispatcherを返します
            /// </summary>
            public DispatcherSynchronizationContext SynchronizationContext
            {
                // Null until threadProc has created it, and again after the message loop ends.
                get { return m_context; }
            }

            #endregion

            #region protected & private methods
            /// <summary>
            /// このインスタンスを表す文字列を返します。
            /// </summary>
            /// <returns>
            /// 基底クラスの文字列表現を含む文字列
            /// </returns>
            public override string ToString()
            {
                return string.Format(
                        CultureInfo.CurrentCulture,
                        "Base: {0} ",
                        base.ToString());
            }

            /// <summary>
            /// 解放時の具体的な、解放処理を実装
            /// </summary>
            /// <param name="i_disposing">Disposeメソッドかどうかのフラグ
            /// <c>true:</c> Disposeメソッドの場合、<c>false</c>、
            /// ファイナライザからの場合
            /// </param>
            protected virtual void Dispose(bool i_disposing)
            {
                if (!m_disposed)
                {
                    if (i_disposing)
                    {
                        if (m_dispatcherPDFModel != null)
                        {
                            // InvokeShutdown makes Dispatcher.Run in threadProc return, so the
                            // thread can leave its loop.
                            m_dispatcherPDFModel.InvokeShutdown();
                            m_dispatcherPDFModel = null;
                        }

                        if (m_threadPDFModel != null)
                        {
                            // Waits at most 5000 ms for the thread to end, then drops the
                            // reference whether or not it ended.
                            m_threadPDFModel.Join(FINISH_THREAD_WAIT_TIME);
                            m_threadPDFModel = null;
                        }

                        if (m_eventInitilize != null)
                        {
                            m_eventInitilize.Dispose();
                            m_eventInitilize = null;
                        }
                    }

                    m_disposed = true;
                }
            }
            #endregion

            #region private methods

            /// <summary>
            /// スレッドコールバック
            /// </summary>
            private void threadProc()
            {
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name));
                    // Dispatcher
                    m_dispatcherPDFModel = Dispatcher.CurrentDispatcher;
                    // Context
                    m_context = new DispatcherSynchronizationContext(m_dispatcherPDFModel);
                    // Set this context as the current synchronization context
                    System.Threading.SynchronizationContext.SetSynchronizationContext(m_context);

                    // スレッド初期化通知
                    try
                    {
                        // The signal is sent only after the dispatcher and context exist, so after
                        // a successful Start, SynchronizationContext is not null.
                        if (m_eventInitilize != null)
                        {
                            // スレッド起動待ちのスレッドにブロック解除のメッセージを発する
                            m_eventInitilize.Set();
                        }
                    }
                    catch
                    {
                    }

                    // メッセージループ
                    Dispatcher.Run();
                }
                catch (Exception exception)
                {
                    // Stored so that Start can rethrow it when the startup wait fails.
                    CDtDefines.LOGGER.LogErrorException(exception);
                    // ローカルログで出力する(異常終了させない)ので何もしない
                    m_threadException = exception;
                }
                finally
                {
                    // Clearing these makes SynchronizationContext return null once the loop has
                    // ended.
                    m_dispatcherPDFModel = null;
                    // 同期用コンテキストの破棄(めっこ参照版)
                    m_context = null;

                    CDtDefines.LOGGER.LogLocalFunctionEnd(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name));
                }
            }
            #endregion
        }
        #endregion
    }
}
