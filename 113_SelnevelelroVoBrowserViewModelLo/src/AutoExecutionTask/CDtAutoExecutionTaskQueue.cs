/*
 * A thread-safe FIFO of auto-execution tasks. Every access to the queue locks the queue itself. A
 * ManualResetEventSlim is set whenever a task is added and reset whenever the queue becomes empty,
 * so a consumer can wait on EnqueueWaitHandle and then call Dequeue. DeleteFolderTasks disposes
 * the tasks it removes, while ExcludeFilderTasks removes one folder's tasks and returns them to
 * the caller without disposing them. Dispose disposes every queued task and the event.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask
{
    /// <summary>
    /// 自動実行処理キュー
    /// </summary>
    public class CDtAutoExecutionTaskQueue : IDisposable
    {
        /// <summary>
        /// キュー
        /// </summary>
        private Queue<IDtAutoExecutionTask> m_queue;

        /// <summary>
        /// 追加イベント
        /// </summary>
        private ManualResetEventSlim m_enqueueEvent;

        /// <summary>
        /// リソース開放済フラグ
        /// </summary>
        private bool m_isDisposed;

        /// <summary>
        /// キューのタスク数
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                lock (this.m_queue)
                {
                    count = this.m_queue.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// 追加イベントWaitHandle
        /// </summary>
        public WaitHandle EnqueueWaitHandle
        { 
            get
            {
                // The handle is signaled while the queue holds tasks. Once Dispose has run, the
                // underlying ManualResetEventSlim is disposed.
                return this.m_enqueueEvent.WaitHandle;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAutoExecutionTaskQueue()
        {
            this.m_queue = new Queue<IDtAutoExecutionTask>();
            this.m_enqueueEvent = new ManualResetEventSlim(false);
        }

        /// <summary>
        /// 自動実行処理のキューへの登録
        /// </summary>
        /// <param name="i_task">自動実行処理タスク</param>
        public void Enqueue(IDtAutoExecutionTask i_task)
        {
            lock (this.m_queue)
            {
                this.m_queue.Enqueue(i_task);
                // Set and Reset both run under the same lock as the queue changes, so the event's
                // state always matches whether the queue is empty.
                this.m_enqueueEvent.Set();
            }
        }

        /// <summary>
        /// 自動実行処理タスク取得
        /// </summary>
        /// <returns>自動実行処理タスク</returns>
        public IDtAutoExecutionTask Dequeue()
        {
            IDtAutoExecutionTask task = null;

            lock (this.m_queue)
            {
                // An empty queue returns null immediately; this method never waits.
                if (this.m_queue.Count > 0)
                {
                    task = this.m_queue.Dequeue();
                    if (this.m_queue.Count == 0)
                    {
                        // Resetting when the last task leaves makes a waiter on EnqueueWaitHandle
                        // block until the next Enqueue.
                        this.m_enqueueEvent.Reset();
                    }
                }
            }

            return task;
        }

        /// <summary>
        /// 全フォルダのタスクの削除
        /// </summary>
        /// <returns>削除タスク数</returns>
        public int DeleteFolderTasks()
        {
            // Passing null makes every task match, so the whole queue is emptied and every task
            // disposed.
            return this.DeleteFolderTasks(null);
        }

        /// <summary>
        /// フォルダのタスクの削除
        /// </summary>
        /// <param name="i_folder">対象フォルダのロケーション</param>
        /// <returns>削除タスク数</returns>
        public int DeleteFolderTasks(string i_folder)
        {
            // The return value is the count before minus the count after. For example, 5 queued
            // tasks with 2 in the folder returns 2.
            int count = this.m_queue.Count;

            lock (this.m_queue)
            {
                Queue<IDtAutoExecutionTask> newQueue = new Queue<IDtAutoExecutionTask>();
                while (this.m_queue.Count > 0)
                {
                    IDtAutoExecutionTask task = this.m_queue.Dequeue();
                    // This folder comparison is case-sensitive, unlike the one in
                    // ExcludeFilderTasks. A null or empty folder matches every task.
                    if (!string.IsNullOrEmpty(i_folder) && !task.AutoExecutionFolderLocation.Equals(i_folder))
                    {
                        newQueue.Enqueue(task);
                        continue;
                    }

                    // A removed task is disposed here and not returned to the caller.
                    task.Dispose();
                }

                // The kept tasks are re-added in their original order.
                foreach (IDtAutoExecutionTask keptTask in newQueue)
                {
                    this.m_queue.Enqueue(keptTask);
                }

                if (this.m_queue.Count == 0)
                {
                    if (this.m_enqueueEvent.IsSet)
                        this.m_enqueueEvent.Reset();
                }
            }

            return count - this.m_queue.Count;
        }

        /// <summary>
        /// 指定したフォルダ以外のタスクを削除、取得
        /// </summary>
        /// <param name="i_folder">フォルダのロケーション</param>
        /// <returns>タスクのリスト</returns>
        public IEnumerable<IDtAutoExecutionTask> ExcludeFilderTasks(string i_folder)
        {
            // Removes the tasks whose folder matches i_folder, ignoring case. They are returned
            // undisposed, and the caller becomes responsible for them; the list is empty when
            // nothing matches.
            List<IDtAutoExecutionTask> alerdyDeleteTasks = null;
            bool isRemoveExistTasks = false;
            try
            {
                alerdyDeleteTasks = new List<IDtAutoExecutionTask>();
                lock (this.m_queue)
                {
                    Queue<IDtAutoExecutionTask> newQueue = new Queue<IDtAutoExecutionTask>();
                    // The foreach only reads the queue. Clearing waits until the loop has
                    // finished, which avoids modifying the queue while it is being enumerated.
                    foreach (IDtAutoExecutionTask task in this.m_queue)
                    {
                        // 引数のフォルダに一致しないタスクは残す
                        if (!task.AutoExecutionFolderLocation.Equals(i_folder, StringComparison.OrdinalIgnoreCase))
                        {
                            newQueue.Enqueue(task);
                            continue;
                        }

                        alerdyDeleteTasks.Add(task);
                    }

                    // The queue keeps the remaining tasks in their original order.
                    this.m_queue.Clear();
                    foreach (IDtAutoExecutionTask keptTask in newQueue)
                    {
                        this.m_queue.Enqueue(keptTask);
                    }
                    // The flag is set only after the queue has been rebuilt. The catch block
                    // restores the extracted tasks only in that case, so they are never added
                    // twice.
                    isRemoveExistTasks = true;
                    if (this.m_queue.Count == 0 && this.m_enqueueEvent.IsSet)
                    {
                        this.m_enqueueEvent.Reset();
                    }
                }
            }
            catch(Exception)
            {
                // 途中で異常が発生したらキューへ戻す
                if (isRemoveExistTasks)
                {
                    if (alerdyDeleteTasks?.Count > 0)
                    {
                        foreach (IDtAutoExecutionTask addTask in alerdyDeleteTasks)
                        {
                            // Restored tasks go to the end of the queue, after the ones that were
                            // kept.
                            this.m_queue.Enqueue(addTask);
                        }
                    }
                }

                throw;
            }

            return alerdyDeleteTasks;
        }
        
        /// <summary>
        /// リソースの開放
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // No finalizer runs cleanup here, because Dispose(false) disposes nothing.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの開放
        /// </summary>
        /// <param name="i_disposing">disposeフラグ</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // The flag makes repeated calls do nothing.
            if (!this.m_isDisposed)
            {
                try
                {
                    if (i_disposing)
                    {
                        try
                        {
                            lock (this.m_queue)
                            {
                                foreach (IDtAutoExecutionTask task in m_queue)
                                {
                                    // Every task still queued is disposed before the queue is
                                    // cleared.
                                    task.Dispose();
                                }
                                this.m_queue.Clear();
                                this.m_enqueueEvent.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);

                            if (ex is OutOfMemoryException)
                                throw;
                        }
                    }
                }
                finally
                {
                    // The queue is marked disposed in finally, even when an exception escapes.
                    this.m_isDisposed = true;
                }
            }
        }
    }
}
