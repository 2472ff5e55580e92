/*
 * Owns the auto-execution pipeline. On construction it starts a background STA thread that runs a
 * WPF Dispatcher, and on that thread it builds one shared task queue and the requested number of
 * processors, each of which pulls from the queue on its own thread. Each new-arrival notification
 * becomes a PDF-conversion or print task bound to the item's cabinet; it goes into the queue, or
 * into a side list if its folder is paused. Cancel, suspend, resume and terminate requests go to
 * every processor, while deletes go to the queue. Only one folder can be paused at a time: a
 * non-null m_pauseFolderTasks marks an active pause, and ResetPauseFolder either re-queues or
 * disposes the tasks held during it.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    /// <summary>
    /// 自動実行タスクの管理クラス。
    /// </summary>
    public class CDtAutoExecutionTaskManager : IDisposable
    {
        /// <summary>
        /// Joined with the method name to build the function start and end log entries.
        /// </summary>
        private readonly string LOG_CLASS_NAME = "CDtAutoExecutionTaskManager";
        /// <summary>
        /// Set in the finally block of Dispose(bool), so a second Dispose call does nothing even if
        /// the first one failed partway.
        /// </summary>
        private bool m_isDisposed;
        private CDtAutoExecutionTaskQueue m_taskQueue;
        /// <summary>
        /// Number of processors, and so of worker threads, built in initializeTaskManager; zero
        /// builds none.
        /// </summary>
        private int m_threadCount;
        private List<CDtAutoExecutionTaskProcessor> m_taskProcessors;
        private CDtLogicViewModel m_logicViewModel;
        /// <summary>
        /// Null when no pause is active; SetPauseFolder creates the list and ResetPauseFolder sets
        /// it back to null.
        /// </summary>
        private List<IDtAutoExecutionTask> m_pauseFolderTasks;

        /// <summary>
        /// Taskの起動スレッドDispatcher.
        /// </summary>
        public Dispatcher TaskDispatcher { get; private set; }

        /// <summary>
        /// システム設定取得デリゲート。
        /// </summary>
        public GetSystemSettingsDelegate GetSystemSettingsDelegate { get; set; }

        /// <summary>
        /// ファイル実行ステータスを設定するデリゲート。
        /// </summary>
        public Action<object[]> SetFileExecutionStatusDelegate { get; set; }

        /// <summary>
        /// 自動実行の監視イベントを更新するデリゲート。
        /// </summary>
        public Action<bool, string, string> UpdateAutoExecutionWatchEventDelegate { get; set; }

        /// <summary>
        /// 一時停止しているフォルダパス
        /// </summary>
        public string PauseFolderPath { get; private set; } = string.Empty;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック用ビューモデル<see cref="CDtLogicViewModel"/></param>
        public CDtAutoExecutionTaskManager(CDtLogicViewModel i_logicViewModel) : this(i_logicViewModel, 1)
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック用ビューモデル<see cref="CDtLogicViewModel"/></param>
        /// <param name="i_threadCount">起動するスレッドの数</param>
        public CDtAutoExecutionTaskManager(CDtLogicViewModel i_logicViewModel, int i_threadCount)
        {
            // Both fields are assigned before initializeTaskManager runs, because its dispatcher
            // action reads m_threadCount.
            m_threadCount = i_threadCount;
            m_logicViewModel = i_logicViewModel;
            // Returns after the queue and processors exist; an action run on the dispatcher
            // thread builds them, not the caller's thread.
            initializeTaskManager();
        }

        /// <summary>
        /// 自動実行対象到着通知に対するイベントハンドラ。
        /// </summary>
        /// <param name="i_args">タスク登録メッセージ。</param>
        public void NewArrivalAutoExecutionTaskEventHandler(CDtNewArrivalAutoExecutionTaskArgs i_args)
        {
            // Returns null when the arguments are null or the task type is neither ConvertPdf nor
            // Print, and such arrivals are dropped.
            var task = createAutoExecutionTask(i_args);

            if (task != null)
            {
                // The folder match ignores case. An empty PauseFolderPath means no pause is
                // active, so every task is queued.
                if (!string.IsNullOrEmpty(PauseFolderPath) &&
                    task.AutoExecutionFolderLocation.Equals(PauseFolderPath, StringComparison.OrdinalIgnoreCase))
                {
                    m_pauseFolderTasks?.Add(task);
                }
                else
                {
                    // タスクキューに登録
                    m_taskQueue.Enqueue(task);
                }
            }
        }

        /// <summary>
        /// 実行中のタスクを全て中断する。
        /// </summary>
        public void CancelRunningFolderTasks()
        {
            // With a null folder, each processor cancels its current task whatever folder it
            // belongs to.
            CancelRunningFolderTasks(null);
        }

        /// <summary>
        /// 実行中のタスクを全て中断する。
        /// </summary>
        /// <param name="i_folder">中断対象にしたい自動実行フォルダパスを指定。</param>
        public void CancelRunningFolderTasks(string i_folder)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}", i_folder);

                foreach (var processor in m_taskProcessors)
                {
                    // Inside the processor the folder comparison is ordinal and case-sensitive,
                    // unlike the pause check in NewArrivalAutoExecutionTaskEventHandler.
                    processor.Cancel(i_folder);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 処理待ちのタスクを全て削除する。
        /// </summary>
        public void DeleteFolderTasks()
        {
            // Passes null on to the queue as the folder argument.
            DeleteFolderTasks(null);
        }

        /// <summary>
        /// 処理待ちのタスクを全て削除する。
        /// </summary>
        /// <param name="i_folder">削除対象にしたい自動実行フォルダパスを指定。</param>
        public void DeleteFolderTasks(string i_folder)
        {
            m_taskQueue.DeleteFolderTasks(i_folder);
        }

        /// <summary>
        /// 自動実行スレッドを中断させる。(キューに対して新しいタスクを追加することはできる)
        /// </summary>
        public void SuspendThreadLoop()
        {
            // Each processor stops taking new tasks, but a task it is already running continues;
            // tasks can still be queued and will run after ResumeThreadLoop.
            foreach (var processor in m_taskProcessors)
            {
                processor.SuspendThreadLoop();
            }
        }

        /// <summary>
        /// 自動実行スレッドを再開する。
        /// </summary>
        public void ResumeThreadLoop()
        {
            foreach (var processor in m_taskProcessors)
            {
                processor.ResumeThreadLoop();
            }
        }

        /// <summary>
        /// 自動実行中のタスクが存在するかないか。
        /// </summary>
        /// <returns></returns>
        public bool IsExistAutoExecutionTask()
        {
            // True while any processor holds a current task, including while Ready is waiting on a
            // file.
            return m_taskProcessors.Any(processor => processor.IsExecutingTask);
        }

        /// <summary>
        /// 指定したフォルダで自動実行中のタスクが存在するかないか。
        /// </summary>
        /// <param name="i_folder">フォルダパス</param>
        /// <returns></returns>
        public bool IsExistAutoExecutionTask(string i_folder)
        {
            // i_folder must be non-null, because Equals is called on it; the comparison ignores
            // case.
            return m_taskProcessors.Any(processor => i_folder.Equals(processor?.CurrentProcessingTaskFolder, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 現在進行中の自動実行タスクの終了を待つ。
        /// </summary>
        public void WaitCurrentFinish()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Processors whose handle is null are skipped.
                List<WaitHandle> handles = new List<WaitHandle>();

                foreach (var processor in m_taskProcessors)
                {
                    var ev = processor.CurrentProcessFinishEventWaitHandle;

                    if (ev != null)
                    {
                        handles.Add(ev);
                    }
                }

                // Wakes every 100 ms to process pending UI work through DoEvents, and returns once
                // every collected handle is signaled. These are auto-reset handles that a
                // processor sets after each task, so a handle left set by an earlier task also
                // counts.
                while (!WaitHandle.WaitAll(handles.ToArray(), 100))
                { 
                    CDtBrowserUtility.DoEvents();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// タスクの実行を一時的に止める<br/>
        /// 指定されたフォルダのタスクは実行されない
        /// </summary>
        /// <param name="i_folder">自動実行フォルダ</param>
        public void SetPauseFolder(string i_folder)
        {
            // A second call before ResetPauseFolder throws.
            if (m_pauseFolderTasks != null)
            {
                throw new InvalidOperationException("already was pausing.");
            }

            PauseFolderPath = i_folder;

            m_pauseFolderTasks = new List<IDtAutoExecutionTask>();

            // Tasks already queued for the folder are taken out of the queue and held here; later
            // arrivals for the folder join the same list.
            var tasks = m_taskQueue.ExcludeFilderTasks(i_folder);
            m_pauseFolderTasks.AddRange(tasks);
        }

        /// <summary>
        /// タスクの実行停止を解除する<br/>
        /// 止めていた間に追加されたタスクも実行される
        /// </summary>
        /// <param name="i_isRestorePausingTasks">タスクを復元・実行するか</param>
        public void ResetPauseFolder(bool i_isRestorePausingTasks)
        {

            try
            {
                if (m_pauseFolderTasks != null)
                {
                    // When restoring, held tasks are re-queued in the order they were held;
                    // otherwise each one is disposed without running.
                    if (i_isRestorePausingTasks)
                    {
                        foreach (var task in m_pauseFolderTasks)
                        {
                            m_taskQueue.Enqueue(task);
                        }
                    }
                    else
                    { 
                        foreach (var task in m_pauseFolderTasks)
                        {
                            task.Dispose();
                        }
                    }
                    m_pauseFolderTasks.Clear();
                }
            }
            finally
            {
                // Done in finally, so the pause ends even if enqueuing or disposing throws, and
                // SetPauseFolder can be called again.
                m_pauseFolderTasks = null;
                PauseFolderPath = string.Empty;
            }
        }

        /// <summary>
        /// 自動実行を終了する。
        /// </summary>
        public void Terminate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                foreach (var processor in m_taskProcessors)
                {
                    // Cancel stops the current task first; Terminate then ends the loop and joins
                    // the thread, blocking until that task returns.
                    processor.Cancel();
                    processor.Terminate();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        private IDtAutoExecutionTask createAutoExecutionTask(CDtNewArrivalAutoExecutionTaskArgs i_args)
        {
            // Stays null when i_args is null or the task type matches neither branch.
            IDtAutoExecutionTask task = null;

            if (i_args != null)
            {
                var item = castItemToFileItemWrapper(i_args.TargetItem);

                CDtCabinet cabinet = null;

                // The library, and through it the cabinet, is looked up from the item's folder;
                // when no library is found, the cabinet stays null and the task is built with
                // null.
                string path = CDtBrowserPathUtility.GetFolderPath(item.Location, false);
                var library = CDtLibraryManager.GetInstance().GetLibrary(path);
                if (library != null)
                {
                    cabinet = CDtGetInitialDataMethodArgument.GetCabinet(library);

                    // キャビネットが未接続であれば接続する
                    if (cabinet != null &&
                        cabinet.ConnectionManager?.Connected == false)
                    {
                        // Connect runs only when a connection manager exists and reports that it
                        // is not connected; with a null manager the comparison yields null, not
                        // false, so no connection is attempted.
                        cabinet.Connect(null, null);
                    }
                }

                if (i_args.TaskType == DtAutoExecutionType.ConvertPdf)
                {
                    task = new CDtAutoExecutionConvertPdfTask(item, cabinet, i_args.ConvertPdfSettings);
                }
                else if (i_args.TaskType == DtAutoExecutionType.Print)
                {
                    task = new CDtAutoExecutionPrintTask(m_logicViewModel, item, cabinet, i_args.PrintSettings);
                }

                if (task != null)
                {
                    // The task receives the manager's delegates as they are at this moment; later
                    // changes to the manager's properties don't reach tasks that already exist.
                    task.GetSystemSettingsDelegate = this.GetSystemSettingsDelegate;
                    task.SetFileExecutionStatusDelegate = this.SetFileExecutionStatusDelegate;
                }
            }

            return task;
        }

        private static CDtFileItemWrapper castItemToFileItemWrapper(CDtItem i_item)
        {
            return CDtFileItemWrapper.CreateInstance(CDtCommonDataUtility.CastFileItem(i_item));
        }

        private void initializeTaskManager()
        {
            // The thread publishes TaskDispatcher before Dispatcher.Run blocks it to process work
            // items.
            var tsk = new Thread(() =>
            {
                this.TaskDispatcher = Dispatcher.CurrentDispatcher;
                Dispatcher.Run();
            }) { Name = "DispatcherForAutoExecutionTaskManager" };
            // STA apartment, and marked as background so this thread does not keep the process
            // alive.
            tsk.SetApartmentState(ApartmentState.STA);
            tsk.IsBackground = true;
            tsk.Start();

            // ディスパッチャーが起動されるまで待つ。
            while (this.TaskDispatcher == null)
            {
                // Sleeps in 1 ms steps until the new thread publishes its dispatcher, which
                // Invoke below needs.
                Thread.Sleep(1);
            }

            Action action = new Action(() =>
            {
                m_taskQueue = new CDtAutoExecutionTaskQueue();
                m_taskProcessors = new List<CDtAutoExecutionTaskProcessor>();
                for (int i = 0; i < m_threadCount; i++)
                {
                    m_taskProcessors.Add(new CDtAutoExecutionTaskProcessor(string.Format(CultureInfo.InvariantCulture, "AutoExecutionTaskProcessor_{0}", i), m_taskQueue));
                }
            });
            // Each processor's constructor starts its own loop thread, so processing can begin
            // before this Invoke returns.
            this.TaskDispatcher.Invoke(action);
        }

        /// <summary>
        /// 自動実行マネージャーを破棄する。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 破棄処理を行う。
        /// </summary>
        /// <param name="i_disposing"></param>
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
                            // Terminate joins every processor thread before anything is disposed,
                            // so no loop is still using the queue when the queue is disposed.
                            this.Terminate();

                            foreach (var processor in m_taskProcessors)
                            {
                                processor.Dispose();
                            }

                            m_taskQueue.Dispose();
                            m_taskQueue = null;

                            if (m_pauseFolderTasks != null)
                            {
                                foreach (var item in m_pauseFolderTasks)
                                {
                                    item.Dispose();
                                }

                                m_pauseFolderTasks.Clear();
                                m_pauseFolderTasks = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other failure is logged and swallowed, and the remaining steps
                            // are skipped; only OutOfMemoryException propagates.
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
