/*
 * A TaskScheduler that runs queued tasks in FIFO order on at most a fixed number of thread-pool
 * workers. QueueTask appends to a linked list and starts a new worker only while the worker count
 * is below the limit. Each worker drains the list until it is empty and then decrements the count.
 * A thread-static flag marks worker threads so that inline execution happens only on them, which
 * keeps the concurrency limit intact. All list and counter access is guarded by locking the list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selnevel.elroVo.Editor.Integrate.Common {

    /// <summary>
    /// 指定されたスケジューリングで並列度を制限するためのTaskScheduler
    /// </summary>
    /// <remarks>
    /// 指定された最大並列度を超えてキューに入れられたタスクを同時に実行することはなく、
    /// スレッドプール上の実行中の処理がキューを空にするまで順にタスクを処理します。
    /// 
    /// 標準のタスクスケジューラクラス
    /// TaskScheduler.Default:スレッドプールを使用
    /// TaskScheduler.FromCurrentSynchronizationContext:カレントスレッドのSynchronizationContextを使用
    /// </remarks>
    public class CDtLimitedConcurrencyLevelTaskScheduler : TaskScheduler {
        // 既定の並列度
        private const int DEFAULT_LIMITE_DCONCURRENCY_LEVEL = 1;

        // 現在のスレッドがタスクを処理中かどうかを示す
        [ThreadStatic]
        private static bool _currentThreadIsProcessingItems;
        // 最大同時実行レベルでキューに入れた仕事を処理するスレッドの数
        private readonly int _limitedConcurrencyLevel;
        // 実行待ちのタスク
        private readonly LinkedList<Task> _taskList = new LinkedList<Task>();
        // 実行中のタスク数
        private int _delegatesQueuedOrRunning = 0;

        /// <summary>
        /// 指定されたスケジューリングで並列度を制限するためのTaskSchedulerのインスタンスを初期化する
        /// </summary>
        public CDtLimitedConcurrencyLevelTaskScheduler() : this(DEFAULT_LIMITE_DCONCURRENCY_LEVEL) {

        }
        /// <summary>
        /// 指定されたスケジューリングで並列度を制限するためのTaskSchedulerのインスタンスを初期化する
        /// </summary>
        /// <param name="i_limitedConcurrencyLevel">このスケジューラによりキューに入れられた仕事の最大同時実行レベルの値を指定</param>
        public CDtLimitedConcurrencyLevelTaskScheduler(int i_limitedConcurrencyLevel) {
            // Levels below 1 are rejected; the default of 1 makes tasks run one at a time in queue
            // order.
            if(i_limitedConcurrencyLevel < DEFAULT_LIMITE_DCONCURRENCY_LEVEL) {
                throw new ArgumentOutOfRangeException("i_limitedConcurrencyLevel");
            }
            this._limitedConcurrencyLevel = i_limitedConcurrencyLevel;
        }

        /// <summary>
        /// タスクをスケジューラにキューイング
        /// </summary>
        /// <param name="task">キューに追加するタスク</param>
        protected override void QueueTask(Task task) {
            lock(this._taskList) {
                // タスクをキューに追加し、並列度に余裕があれば処理を開始する
                this._taskList.AddLast(task);
                // The counter counts workers, not tasks. Example with limit 2: with two workers
                // running, a third QueueTask only appends, and one of the running workers picks
                // the task up later.
                if(this._delegatesQueuedOrRunning < _limitedConcurrencyLevel) {
                    this._delegatesQueuedOrRunning++;
                    // QueueUserWorkItem only schedules the worker, so the lock is released before
                    // any task runs.
                    this.tryExecuteTaskList();
                }
            }
        }

        /// <summary>
        /// タスクリストを実行
        /// </summary>
        private void tryExecuteTaskList() {
            ThreadPool.QueueUserWorkItem(_ => {
                // The flag is per thread and is cleared in finally, so a pool thread that is
                // reused later is not treated as a worker.
                _currentThreadIsProcessingItems = true;
                try {
                    while(true) {
                        Task item = null;
                        lock(this._taskList) {
                            if(this._taskList.Count == 0) {
                                // The decrement happens under the same lock that QueueTask checks.
                                // A task added at this moment is either seen by this loop or
                                // causes QueueTask to start a new worker, so it is never left
                                // without one.
                                this._delegatesQueuedOrRunning--;
                                break;
                            }

                            item = this._taskList.First.Value;
                            if(item != null) {
                                this._taskList.RemoveFirst();
                            }
                        }
                        if(item != null) {
                            // The task runs outside the lock so other threads can queue tasks
                            // meanwhile. TryExecuteTask returns false for a task already run
                            // elsewhere, for example one that was executed inline.
                            this.TryExecuteTask(item);
                        }
                    }
                } finally {
                    _currentThreadIsProcessingItems = false;
                }
            }, null);
        }

        /// <summary>
        /// 現在のスレッドでタスクのインライン実行を試行します
        /// </summary>
        /// <param name="task">実行するタスク</param>
        /// <param name="taskWasPreviouslyQueued">タスクが以前キューに入れられていた場合は true</param>
        /// <returns>タスクを実行したか</returns>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) {
            // Inline execution is refused on other threads, which makes the caller wait for a
            // worker and keeps the number of running tasks within the limit.
            bool result = false;

            // タスクを処理中のスレッド上でなければインライン実行はしない
            if(_currentThreadIsProcessingItems) {
                // キューに入っていたタスクはキューから取り除いてから実行する
                if(taskWasPreviouslyQueued) {
                    // The dequeue result is ignored; if another worker already took the task,
                    // TryExecuteTask below simply returns false.
                    this.TryDequeue(task);
                }
                result = this.TryExecuteTask(task);
            }

            return result;
        }

        /// <summary>
        /// キューからタスク削除
        /// </summary>
        /// <param name="task">削除するタスク</param>
        /// <returns>タスクを削除したか</returns>
        protected override bool TryDequeue(Task task) {
            bool result = false;

            lock(this._taskList) {
                // Remove searches the list linearly and returns false when the task is no longer
                // queued.
                result = this._taskList.Remove(task);
            }

            return result;
        }

        /// <summary>
        /// 同時にスケジュールできるタスクの最大数
        /// </summary>
        public override int MaximumConcurrencyLevel {
            get {
                // Reports the level given to the constructor, 1 by default.
                return this._limitedConcurrencyLevel;
            }
        }

        /// <summary>
        /// キューイングされているすべてのタスクを取得
        /// </summary>
        /// <returns>スケジューラがタスクキューに入れたタスクのIEnumerable</returns>
        protected override IEnumerable<Task> GetScheduledTasks() {
            IEnumerable<Task> result = null;
            lock(this._taskList) {
                // A copied array is returned so the caller can enumerate it without holding the
                // lock.
                result = this._taskList.ToArray();
            }
            return result;
        }
    }
}
