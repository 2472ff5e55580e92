/*
 * Runs one worker thread that takes tasks from the shared queue and drives each one through its
 * life: validity check, folder-suspension check, Ready, Execute, a timed wait for completion, then
 * disposal. Suspension uses two manual-reset events that are toggled together: continue is set
 * while running and suspend is set while paused, and a third event ends the loop. m_currentTask is
 * shared with the callers of Cancel and the status properties, so it is replaced and disposed
 * under m_currentTaskLocker. After each dequeued task has been handled,
 * CurrentProcessFinishEventWaitHandle is set so the manager can wait for work in progress.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using System;
using System.Linq;
using System.Threading;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    /// <summary>
    /// キューに溜まっているタスクを処理するクラス
    /// </summary>
    public class CDtAutoExecutionTaskProcessor : IDisposable
    {
        private readonly string LOG_CLASS_NAME = "CDtAutoExecutionTaskProcessor";
        private string m_threadName;
        private Thread m_loopThread;
        private CDtAutoExecutionTaskQueue m_taskQueue;
        private IDtAutoExecutionTask m_currentTask;
        private ManualResetEventSlim m_suspendLoopEvent;
        private ManualResetEventSlim m_continueLoopEvent;
        private ManualResetEventSlim m_terminateLoopEvent;
        private bool m_isDisposed;
        /// <summary>
        /// Guards m_currentTask between the loop thread and the callers of Cancel,
        /// CurrentProcessingTaskFolder and IsExecutingTask.
        /// </summary>
        private object m_currentTaskLocker = new object();
        /// <summary>
        /// Serializes SuspendThreadLoop and ResumeThreadLoop so that their two event changes do not
        /// interleave.
        /// </summary>
        private object m_pairEventLocker = new object();
        private int m_executeTimeout = 3600000; // AutoExecutionの実行タイムアウトのデフォルト値は1時間。
        private int m_fileCreationTimeout = 3600000; // AutoExecutionのファイル作成完了タイムアウトのデフォルト値は1時間。

        /// <summary>
        /// 現在処理中のタスクの実行結果を待つ為の EventWaitHandle。
        /// </summary>
        public EventWaitHandle CurrentProcessFinishEventWaitHandle { get; private set; }

        /// <summary>
        /// スレッドが停止か否か。
        /// </summary>
        public bool IsTerminated
        {
            // Only an exact Stopped state counts; a thread that is unstarted, blocked or in any
            // other state reads as not terminated.
            get { return this.m_loopThread.ThreadState == ThreadState.Stopped; }
        }

        /// <summary>
        /// スレッドの処理を中断しているか否か。
        /// </summary>
        public bool IsSuspended
        {
            get { return this.m_suspendLoopEvent.IsSet; }
        }

        /// <summary>
        /// 現在実行しているタスクが存在する場合は処理対象の自動実行フォルダパス。
        /// </summary>
        public string CurrentProcessingTaskFolder
        {
            get
            {
                lock (m_currentTaskLocker)
                {
                    return this.m_currentTask?.AutoExecutionFolderLocation;
                }
            }
        }

        /// <summary>
        /// 現在実行中のタスクが存在するかないか。
        /// </summary>
        public bool IsExecutingTask
        {
            get
            {
                // Also true while the task is still waiting inside Ready, not only while it
                // executes.
                lock(m_currentTaskLocker) return m_currentTask != null;
            }
        }

        /// <summary>
        /// スレッドを指定して、コンストラクタ。
        /// </summary>
        /// <param name="i_threadName">クラス処理用スレッド名。</param>
        /// <param name="i_taskQueue">処理対象のタスクが登録されたキュー。</param>
        public CDtAutoExecutionTaskProcessor(string i_threadName, CDtAutoExecutionTaskQueue i_taskQueue)
        {
            m_threadName = i_threadName;

            m_taskQueue = i_taskQueue;

            // The loop thread is a foreground thread, so the process waits for it until Terminate
            // ends the loop.
            m_loopThread = new Thread(new ThreadStart(this.threadLoop));
            m_loopThread.Name = m_threadName;

            // スレッドの継続を制御するイベント
            m_continueLoopEvent = new ManualResetEventSlim(true);
            // スレッドの一時中断を制御するイベント
            m_suspendLoopEvent = new ManualResetEventSlim(false);
            // スレッドの終了を制御するイベント
            m_terminateLoopEvent = new ManualResetEventSlim(false);

            // Auto-reset: each WaitOne consumes one signal, so each finished task releases at most
            // one waiter.
            CurrentProcessFinishEventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

            m_loopThread.Start();

            int executeTimeoutMinutes = CDtAutoExecutionFolderManager.GetExecuteTimeoutMinutes();
            if (executeTimeoutMinutes > 0)
            {
                // Configured minutes are converted to milliseconds, for example 30 gives
                // 1,800,000; zero or a negative value keeps the default.
                m_executeTimeout = executeTimeoutMinutes * 60 * 1000;
            }

            int fileCreationTimeoutMinutes = CDtAutoExecutionFolderManager.GetFileCreationTimeoutMinutes();
            if (fileCreationTimeoutMinutes > 0)
            {
                // The same conversion applies to the file-creation timeout, which is passed to
                // Ready.
                m_fileCreationTimeout = fileCreationTimeoutMinutes * 60 * 1000;
            }
        }

        /// <summary>
        /// スレッドの実行ループを中断する。
        /// </summary>
        public void SuspendThreadLoop()
        {
            lock (m_pairEventLocker)
            {
                // 継続にしていた状態を解除する。
                m_continueLoopEvent.Reset();
                // 一時中断にセットする。
                m_suspendLoopEvent.Set();
            }
        }

        /// <summary>
        /// スレッドの実行ループを再開する。
        /// </summary>
        public void ResumeThreadLoop()
        {
            lock (m_pairEventLocker)
            {
                // 一時中断状態を解除する。
                m_suspendLoopEvent.Reset();
                // 継続状態を開始する。
                m_continueLoopEvent.Set();
            }
        }

        /// <summary>
        /// 処理中のタスクを中止する。
        /// </summary>
        public void Cancel()
        {
            // A null folder means the current task is cancelled whatever folder it belongs to.
            Cancel(null);
        }

        /// <summary>
        /// 処理中のタスクを中止する。
        /// </summary>
        /// <param name="i_folder">指定の処理対象のタスク。</param>
        public void Cancel(string i_folder)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", i_folder);

                lock (m_currentTaskLocker)
                {
                    if (m_currentTask != null)
                    {
                        // 処理対象のタスクが指定されていないか、引数で指定された処理対象のタスクと同一のタスクであればキャンセルするを実行する。
                        if (string.IsNullOrEmpty(i_folder) || m_currentTask.AutoExecutionFolderLocation.Equals(i_folder))
                        {
                            // Called while the lock is held, so the loop cannot swap or dispose
                            // the task during the call; the folder comparison is case-sensitive.
                            m_currentTask.Cancel();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// スレッドの動作を停止する。
        /// </summary>
        public void Terminate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Skipped once the thread has stopped, so a second call, such as the one from
                // Dispose after the manager's Terminate, returns at once.
                if (this.IsTerminated == false)
                {
                    // スレッドの実行ループを終了させるイベントをセットする。
                    m_terminateLoopEvent.Set();

                    // スレッドの実行中のタスクをキャンセルする。
                    Cancel();

                    // スレッドの実行が終了するまで待機する。
                    m_loopThread.Join();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// スレッドの実行ループ。
        /// </summary>
        private void threadLoop()
        {
            // The terminate flag is checked only at the start of each pass, so a terminate request
            // raised during a task takes effect after that task returns.
            while (!m_terminateLoopEvent.IsSet)
            {
                try
                {
                    // 終了または継続状態になるまで待つ。
                    WaitHandle.WaitAny(new WaitHandle[] { m_terminateLoopEvent.WaitHandle, m_continueLoopEvent.WaitHandle });
                    // 終了、一時中断、またはタスクの登録を待つ。
                    WaitHandle.WaitAny(new WaitHandle[] {m_terminateLoopEvent.WaitHandle, m_suspendLoopEvent.WaitHandle, m_taskQueue.EnqueueWaitHandle});

                    // Waking on terminate or suspend goes back to the start of the loop: terminate
                    // ends it, and suspend makes the first wait block until ResumeThreadLoop sets
                    // continue.
                    if (m_terminateLoopEvent.IsSet || this.IsSuspended)
                    {
                        continue;
                    }

                    lock (m_currentTaskLocker)
                    {
                        // Dequeue can yield null when another processor took the task first, and
                        // the loop then just waits again. Tasks whose file is gone or no longer in
                        // NotExecuted status are dropped unrun.
                        m_currentTask = m_taskQueue.Dequeue();

                        // 取得できたタスクが自動実行対象外の場合は破棄する。
                        if (null != m_currentTask)
                        {
                            if (!canAutoExecution())
                            {
                                m_currentTask.Dispose();
                                m_currentTask = null;
                            }
                        }
                    }

                    // A task whose folder is suspended skips Ready and Execute, but it is still
                    // signaled as finished and disposed below, not re-queued.
                    if (m_currentTask != null)
                    {
                        // フォルダの自動実行が停止中でなければ
                        if (!CDtAutoExecutionFolderManager.Instance.GetIsSuspendedStatus(m_currentTask.Cabinet.Address,
                                                                                         m_currentTask.AutoExecutionFolderLocation))
                        {
                            // 処理の実行が可能な状態かを確認する。
                            DtReadyResult result = m_currentTask.Ready(m_fileCreationTimeout);
                            // Ready can block for up to a minute waiting for a cancel; a Cancel
                            // result falls through to disposal without running the task.
                            if (result == DtReadyResult.Executable)
                            {
                                m_currentTask.Execute();

                                // A null FinishEventHandle is treated as a timeout. With the
                                // default, a task gets 60 minutes, then up to another 60 minutes
                                // to finish cancelling, so at most 120 minutes pass before
                                // SetTimeoutStatus.
                                if (m_currentTask.FinishEventHandle == null || !m_currentTask.FinishEventHandle.WaitOne(m_executeTimeout))
                                {
                                    // Timeoutしたと思われる。
                                    CDtDefines.Logger.LogWarning("CDtAutoExecutionTaskProcessor.threadLoop: Timeout. {0}/{1}", m_currentTask.AutoExecutionFolderLocation, m_currentTask.FileName);

                                    // タイムアウトとしてタスクを中止する。
                                    m_currentTask.Timeout();

                                    // 中止の完了を待つ。
                                    bool waitOneResult = m_currentTask.FinishEventHandle?.WaitOne(m_executeTimeout) ?? false;

                                    if (!waitOneResult)
                                    {
                                        // 中止の完了を待てなかったので、タイムアウトのステータスを設定して次のファイルの処理に移る。
                                        m_currentTask.SetTimeoutStatus();
                                    }

                                    CDtDefines.Logger.LogWarning("CDtAutoExecutionTaskProcessor.threadLoop: End of cancel wait. waitOneResult={0}. {1}/{2}", waitOneResult, m_currentTask.AutoExecutionFolderLocation, m_currentTask.FileName);
                                }
                            }
                            else if (result == DtReadyResult.RetryCheck)
                            {
                                // クローンをキューへ入れ直す。
                                var retryTask = (IDtAutoExecutionTask)m_currentTask.Clone();
                                // The clone re-enters the queue and is checked again when it is
                                // dequeued; the original task is disposed below.
                                m_taskQueue.Enqueue(retryTask);
                            }
                        }


                        // 実行完了を通知する。
                        CurrentProcessFinishEventWaitHandle.Set();

                        lock (m_currentTaskLocker)
                        {
                            // Disposed under the lock, so Cancel never reaches a disposed task
                            // through m_currentTask.
                            m_currentTask.Dispose();
                            m_currentTask = null;
                        }

                    }

                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    // An exact type check: only ObjectDisposedException itself is rethrown, which
                    // ends this thread; other exceptions, including its subclasses, are logged and
                    // the loop continues.
                    if (ex.GetType() == typeof(ObjectDisposedException))
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 実行するタスクの状態が有効か判断
        /// </summary>
        /// <returns>有効:true/無効:false</returns>
        private bool canAutoExecution()
        {
            // Called only under m_currentTaskLocker, with m_currentTask non-null.
            var folderPath = m_currentTask.AutoExecutionFolderLocation;
            var fileName = m_currentTask.FileName;

            // The file name match is case-insensitive. Only a file still listed with NotExecuted status
            // is executed.
            var autoExecuteFolderItem = CDtAutoExecutionFilesManager.Instance.GetAllFiles(folderPath).FirstOrDefault(a => a.FileName.Equals(fileName, StringComparison.OrdinalIgnoreCase));
            // A file that is no longer listed for the folder is dropped without running.
            if (autoExecuteFolderItem == null)
            {
                return false;
            }

            return autoExecuteFolderItem.AutoExecutionTaskStatus == DtAutoExecutionTaskStatus.NotExecuted;
        }

        /// <summary>
        /// 自身の破棄を行う。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <see cref="CDtAutoExecutionTaskProcessor"/>の破棄を行う。
        /// </summary>
        /// <param name="i_disposing">true/false</param>
        protected virtual void Dispose(bool i_disposing)
        {
            if (!m_isDisposed)
            {
                try
                {
                    if (i_disposing)
                    {
                        try
                        {
                            // スレッドを停止させる。
                            this.Terminate();

                            // Terminate has already joined the loop thread, so no one is waiting
                            // on these events when they are disposed.
                            m_terminateLoopEvent.Dispose();
                            m_continueLoopEvent.Dispose();
                            m_suspendLoopEvent.Dispose();
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);

                            if (ex is OutOfMemoryException)
                            {
                                throw;
                            }
                        }
                    }
                }
                finally
                {
                    m_isDisposed = true;
                }
            }
        }
    }
}
