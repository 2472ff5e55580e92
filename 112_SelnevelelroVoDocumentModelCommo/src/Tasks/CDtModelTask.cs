using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Selnevel.elroVo.DocumentModel.Common.Tasks
{
    /// <summary>
    /// elroVo.DocumentModelタスク.
    /// </summary>
    public class CDtModelTask : Task
    {
        #region プロパティ
        /// <summary>
        /// 割り込み可能なタスク種別を取得または設定します。
        /// </summary>
        public Enum InterruptableTaskKind { get; set; }

        /// <summary>
        /// タスク種別を取得または設定します。
        /// </summary>
        public Enum TaskKind { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        private CDtModelTask()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_action">タスクを表す delegate</param>
        /// <exception cref="System.ArgumentNullException">i_action が null です。</exception>
        public CDtModelTask(Action i_action)
            : base(i_action)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <exception cref="System.ArgumentNullException">i_action が null です。</exception>
        public CDtModelTask(Action<object> i_action, object i_state)
            : base(i_action, i_state)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_cancellationToken">CancellationToken に監視されるキャンセル トークン。</param>
        /// <exception cref="System.ArgumentNullException">i_action が null です。</exception>
        public CDtModelTask(Action i_action, CancellationToken i_cancellationToken)
            : base(i_action, i_cancellationToken)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。</param>
        /// <exception cref="System.ArgumentNullException">i_action が null です。</exception>
        public CDtModelTask(Action i_action, TaskCreationOptions i_creationOptions)
            : base(i_action, i_creationOptions)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_cancellationToken">CancellationToken に監視されるキャンセル トークン。</param>
        /// <exception cref="System.ArgumentNullException">i_action が null です。</exception>
        public CDtModelTask(Action<object> i_action, object i_state, CancellationToken i_cancellationToken)
            : base(i_action, i_state, i_cancellationToken)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。</param>
        /// <exception cref="System.ArgumentNullException">i_action が null です。</exception>
        public CDtModelTask(Action<object> i_action, object i_state, TaskCreationOptions i_creationOptions)
            : base(i_action, i_state, i_creationOptions)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_cancellationToken">CancellationToken に監視されるキャンセル トークン。</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。</param>
        /// <exception cref="System.ArgumentNullException">i_action が null です。</exception>
        public CDtModelTask(
            Action i_action,
            CancellationToken i_cancellationToken,
            TaskCreationOptions i_creationOptions)
            : base(i_action, i_cancellationToken, i_creationOptions)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_cancellationToken">CancellationToken に監視されるキャンセル トークン。</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。</param>
        /// <exception cref="System.ArgumentNullException">i_action が null です。</exception>
        public CDtModelTask(
            Action<object> i_action,
            object i_state,
            CancellationToken i_cancellationToken,
            TaskCreationOptions i_creationOptions)
            : base(i_action, i_state, i_cancellationToken, i_creationOptions)
        {
        }

        #endregion

        /// <summary>
        /// Task の同期実行をサポートしていないため、例外を発する。<see cref="Task.RunSynchronously()"/>.
        /// </summary>
        /// <exception cref="System.NotSupportedException">本メソッドでは使用できません。</exception>
        public new void RunSynchronously()
        {
            // Because this method is declared with new, it hides the base method only when called
            // through a CDtModelTask reference. Called through a Task reference,
            // Task.RunSynchronously still runs. Run(TaskScheduler) is the supported way to execute
            // synchronously.
            throw new System.NotSupportedException("本メソッドは使用できません");
        }

        /// <summary>
        /// Task の同期実行をサポートしていないため、例外を発する。<see cref="Task.RunSynchronously(TaskScheduler)"/>.
        /// </summary>
        /// <param name="i_scheduler">このタスクを同期的にスケジュールするために使われる TaskScheduler。</param>
        /// <exception cref="System.ArgumentNullException">i_scheduler が null です。</exception>
        /// <exception cref="System.NotSupportedException">本メソッドでは使用できません。</exception>
        public new void RunSynchronously(TaskScheduler i_scheduler)
        {
            // The null check comes first, so a null scheduler is reported as
            // ArgumentNullException, as in the base method, before the unsupported-call exception.
            if (i_scheduler == null)
            {
                throw new ArgumentNullException("i_scheduler");
            }
            throw new System.NotSupportedException("本メソッドは使用できません");
        }

        /// <summary>
        /// Task を同期実行し、完了を待機します。
        /// </summary>
        /// <param name="i_scheduler">このタスクを同期的にスケジュールするために使われる TaskScheduler。</param>
        /// <exception cref="System.ArgumentNullException">i_scheduler が null です。</exception>
        /// <exception cref="System.InvalidOperationException">タスクは完了していない。</exception>
        /// <exception cref="System.Threading.Tasks.TaskCanceledException">タスクはキャンセルされている。
        /// <see cref="Task.IsCompleted"/> が true を返し、 <see cref="Task.IsFaulted"/> が false を返し、<see cref="Task.IsCanceled"/> が true を返している。</exception>
        /// <remarks>スケジューラターゲットスレッドはシングルスレッドとする<para>
        /// UI継続処理の場合:スケジューラターゲットスレッドでDiscpatcherを検索できない場合は、UIDisableclass作成して無効化を保持してから本メソッドで動かす<para>
        /// なぜ必要なのかというと、<see cref="TaskScheduler"/>上で動く<see cref="Task"/>はそのTaskSchedulerプロパティが指定されたスレッド（以下、スケジューラターゲットスレッド）モジュールの処理で動く前提ならまだしも<para>
        /// 別スレッドや、Main Threadで直接動いたりする。そして、その処理内で<see cref="Dispatcher"/>の検索
        /// （メソッドとしては　<see cref="Dispatcher.CurrentDispatcher"/>）をすることがあるそのなかでスレッドに紐つくDispatcherがなければ、新しくインスタンス化してしまう（これは<see cref="Dispatcher"/>個有の問題）。
        /// 
        /// スケジューラターゲットスレッドがシングルスレッドであるならば、
        /// 他のスレッドの処理は<see cref="TaskScheduler"/>の<see cref="Task.Status"/>が<see cref="TaskStatus.WaitingForActivation"/>になっており、
        /// かつ<see cref="Task.Status"/>が<see cref="TaskStatus.WaitingForActivation"/>になっている間は<see cref="TaskScheduler"/>スレッドは待機しているためスレッドはまだ終了していない。
        /// <see cref="Task.Status"/>が<see cref="TaskStatus.WaitingForActivation"/>から<see cref="TaskStatus.Running"/>になったら
        /// 本メソッドで投げて処理が同期的に行われるようにはなる<para>
        /// 
        /// しかしながら、他のスケジューラターゲットスレッドでMain thread上で動くTask内でDisDispatcherがインスタンス化してしまう
        /// これは<see cref="Dispatcher"/>の仕様らしく、どうあがいてもできないのない。
        /// 他モジュールで<see cref="Dispatcher"/>を<see cref="Dispatcher.CurrentDispatcher"/>で呼んだときスレッドが違うと同じインスタンスを取得できないよう実装されている。
        /// 		ただし、<see cref="DispatcherProcessingDisabled"/>ハンドラはそれがあるだけでTaskの動作もMain threadもサスペンドはしていないようだ。</remarks>
        public void Run(TaskScheduler i_scheduler)
        {
            // i_scheduler must be a CDtModelTaskScheduler, because its ManagedThreadId chooses the
            // path below. RunSynchronously throws InvalidOperationException for a task that has
            // already been started or has completed, so each instance can be run only once.
            // RunSynchronously records a fault or a cancellation on the task without throwing it.
            // CheckTaskComplete then turns that outcome into an exception, so Run either returns
            // after success or throws.
            CDtModelTaskScheduler thisScheduler = i_scheduler as CDtModelTaskScheduler;

            //スケジューラターゲットスレッド
            if (thisScheduler.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                // This branch runs on the scheduler's own thread. The task can run inline here,
                // and no Dispatcher is looked up, so none is created for this thread.
                base.RunSynchronously(i_scheduler);
            }
            else //Main thread
            {
                //Main threadが動いたままなら待機させる
                using (DispatcherProcessingDisabled UIDisable = Dispatcher.CurrentDispatcher.DisableProcessing())
                {
                    // This branch runs on any other thread. Dispatcher.CurrentDispatcher returns
                    // this thread's dispatcher, creating one if the thread has none.
                    // DisableProcessing stops that dispatcher from running queued operations while
                    // this thread waits for the task. The using block re-enables processing even
                    // if RunSynchronously throws.
                    base.RunSynchronously(i_scheduler);
                }
            }

            // Taskが完了しているか、例外が発生していないか、キャンセルされていないかをチェック
            CheckTaskComplete(this);          
        }

        public override string ToString()
        {
            // TaskKind and InterruptableTaskKind print as empty text when they are not set.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0} TaskKind: {1} InterruptableTaskKind:{2} ",
                base.ToString(),
                this.TaskKind,
                this.InterruptableTaskKind);
        }

        /// <summary>
        /// Taskが完了しているか、例外が発生していないか、キャンセルされていないかをチェックします。
        /// </summary>
        /// <param name="i_task">タスク</param>
        /// <exception cref="System.ArgumentNullException">i_task が null です。</exception>
        /// <exception cref="System.InvalidOperationException">タスクは完了していない。</exception>
        /// <exception cref="System.Threading.Tasks.TaskCanceledException">タスクはキャンセルされている。
        /// <see cref="Task.IsCompleted"/> が true を返し、 <see cref="Task.IsFaulted"/> が false を返し、<see cref="Task.IsCanceled"/> が true を返している。</exception>
        public static void CheckTaskComplete(Task i_task)
        {
            if (i_task == null)
            {
                throw new ArgumentNullException("i_task");
            }

            // A task that has not finished is reported, not waited on, so this check never blocks.
            if (!i_task.IsCompleted)
            {
                throw new System.InvalidOperationException("タスクが完了していません");
            }

            if (i_task.IsFaulted)
            {
                AggregateException exception = i_task.Exception;
                // A single inner exception is thrown on its own, so callers can catch its original
                // type instead of AggregateException. Throwing it again replaces its stack trace
                // with this location.
                if (exception != null && exception.InnerExceptions.Count == 1)
                {
                    throw exception.InnerException;
                }
                // When there is more than one inner exception, the whole AggregateException is
                // thrown after a warning.
                CDtDefines.LOGGER.LogWarning("AggregateException");
                throw i_task.Exception;
            }

            // A completed task cannot be both faulted and canceled, so the order of the two tests
            // does not change the result. Cancellation is reported as a new TaskCanceledException,
            // not as the exception the delegate may have thrown.
            if (i_task.IsCanceled)
            {
                throw new TaskCanceledException("タスクはキャンセルされました");
            }
        }
    }
    /// <summary>
    /// elroVo.DocumentModelタスク.
    /// </summary>
    /// <typeparam name="TResult"> これは、 <see cref="Task.Result"/> プロパティの型です。</typeparam>
    /// <returns>戻り値はリザルト<see cref="Task.Result"/></returns>
    public class CDtModelTask<TResult> : Task<TResult>
    {
        #region プロパティ
        /// <summary>
        /// 割り込み可能なタスク種別を取得または設定します。
        /// </summary>
        public Enum InterruptableTaskKind { get; set; }

        /// <summary>
        /// タスク種別を取得または設定します。
        /// </summary>
        public Enum TaskKind { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        private CDtModelTask()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <exception cref="System.ArgumentNullException">i_function が null です。</exception>
        public CDtModelTask(Func<TResult> i_function)
            : base(i_function)
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <exception cref="System.ArgumentNullException">i_function が null です。</exception>
        public CDtModelTask(Func<object, TResult> i_function, object i_state)
            : base(i_function, i_state)
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_cancellationToken"><see cref="CancellationToken"/> に監視されるキャンセル トークン。</param>
        /// <exception cref="System.ArgumentNullException">i_function が null です。</exception>
        public CDtModelTask(Func<TResult> i_function, CancellationToken i_cancellationToken)
            : base(i_function, i_cancellationToken)
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。</param>
        /// <exception cref="System.ArgumentNullException">i_function が null です。</exception>
        public CDtModelTask(Func<TResult> i_function, TaskCreationOptions i_creationOptions)
            : base(i_function, i_creationOptions)
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_cancellationToken"><see cref="CancellationToken"/> に監視されるキャンセル トークン。</param>
        /// <exception cref="System.ArgumentNullException">i_function が null です。</exception>
        public CDtModelTask(Func<object, TResult> i_function, object state, CancellationToken i_cancellationToken)
            : base(i_function, state, i_cancellationToken)
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。</param>
        /// <exception cref="System.ArgumentNullException">i_function が null です。</exception>
        public CDtModelTask(Func<object, TResult> i_function, object state, TaskCreationOptions i_creationOptions)
            : base(i_function, state, i_creationOptions)
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_cancellationToken">CancellationToken に監視されるキャンセル トークン。</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。</param>
        /// <exception cref="System.ArgumentNullException">i_function が null です。</exception>
        public CDtModelTask(Func<TResult> i_function, CancellationToken i_cancellationToken, TaskCreationOptions i_creationOptions)
            : base(i_function, i_cancellationToken, i_creationOptions)
        {
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_cancellationToken">CancellationToken に監視されるキャンセル トークン。</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。</param>
        /// <exception cref="System.ArgumentNullException">i_function が null です。</exception>
        public CDtModelTask(Func<object, TResult> i_function, object state, CancellationToken i_cancellationToken, TaskCreationOptions i_creationOptions)
            : base(i_function, state, i_cancellationToken, i_creationOptions)
        {
        }

        #endregion

        /// <summary>
        /// Task の同期実行をサポートしていないため、例外を発する。<see cref="Task.RunSynchronously()"/>.
        /// </summary>
        /// <exception cref="System.NotSupportedException">本メソッドでは使用できません。</exception>
        public new void RunSynchronously()
        {
            // This is hidden the same way as in CDtModelTask. A call through a Task<TResult> or
            // Task reference still reaches the base method.
            throw new System.NotSupportedException("本メソッドは使用できません");
        }

        /// <summary>
        /// Task の同期実行をサポートしていないため、例外を発する。<see cref="Task.RunSynchronously(TaskScheduler)"/>.
        /// </summary>
        /// <param name="i_scheduler">このタスクを同期的にスケジュールするために使われる TaskScheduler。</param>
        /// <exception cref="System.ArgumentNullException">i_scheduler が null です。</exception>
        /// <exception cref="System.NotSupportedException">本メソッドでは使用できません。</exception>
        public new void RunSynchronously(TaskScheduler i_scheduler)
        {
            if (i_scheduler == null)
            {
                throw new ArgumentNullException("i_scheduler");
            }
            throw new System.NotSupportedException("本メソッドは使用できません");
        }

        /// <summary>
        /// Task を同期実行し、完了を待機します。
        /// </summary>
        /// <param name="i_scheduler">このタスクを同期的にスケジュールするために使われる TaskScheduler。</param>
        /// <exception cref="System.ArgumentNullException"> i_scheduler が null です。</exception>
        /// <exception cref="System.InvalidOperationException">タスクは完了していない。</exception>
        /// <exception cref="System.Threading.Tasks.TaskCanceledException">タスクはキャンセルされている。
        /// <see cref="Task.IsCompleted"/> が true を返し、 <see cref="Task.IsFaulted"/> が false を返し、<see cref="Task.IsCanceled"/> が true を返している。</exception>
        /// <remarks>スケジューラターゲットスレッドはシングルスレッドとする<para>
        /// UI継続処理の場合:スケジューラターゲットスレッドでDiscpatcherを検索できない場合は、UIDisableclass作成して無効化を保持してから本メソッドで動かす<para>
        /// なぜ必要なのかというと、TaskScheduler上で動くTaskはそのTaskSchedulerプロパティが指定されたスレッド（以下、スケジューラターゲットスレッド）モジュールの処理で動く前提ならまだしも
        /// 別スレッドや、Main Threadで直接動いたりする。そして、その処理内でDispatcherの検索
        /// （メソッドとしては　Dispatcher.CurrentDispatcher）をすることがあるそのなかでスレッドに紐つくDispatcherがなければ、新しくインスタンス化してしまう（これはDispatcher個有の問題）。
        /// 
        /// スケジューラターゲットスレッドがシングルスレッドであるならば、
        /// 他のスレッドの処理はTaskSchedulerのTaskSchedulerProcessingModelがノット動作かつtaskがスレッド開始していない状態になっている間は
        /// TaskScheduler関係のスレッドは動いていない。よってタスクは同期的に行われるようにはなる
        /// 
        /// しかしながら、他のスケジューラターゲットスレッドでMain thread上で動くTask内でDisDispatcherがインスタンス化してしまう
        /// これは本仕様らしく、どうあがいてもできないのない。他モジュールでDispatcherをCurrentDispatcherで呼んだときスレッドが違うと同じインスタンスを取得できないよう実装されている。
        /// ただし、DisDispatcherハンドラはそれがあるだけでTaskの動作もMain threadもサスペンドはしていないようだ。
        /// </remarks>
        [DebuggerNonUserCode]
        public new void Run(TaskScheduler i_scheduler)
        {
            // The thread test and dispatcher handling are the same as in CDtModelTask.Run, and the
            // same single-run rule applies. DebuggerNonUserCode makes the debugger treat this
            // method as outside user code, so stepping stops in the caller instead of here.
            CDtModelTaskScheduler thisScheduler = i_scheduler as CDtModelTaskScheduler;

            //スケジューラターゲットスレッド
            if (thisScheduler.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                base.RunSynchronously(i_scheduler);
            }
            else //Main thread
            {
                //Main threadが動いたままなら待機させる
                using (DispatcherProcessingDisabled UIDisable = Dispatcher.CurrentDispatcher.DisableProcessing())
                {
                    base.RunSynchronously(i_scheduler);
                }
            }

            // Taskが完了しているか、例外が発生していないか、キャンセルされていないかをチェック
            CheckTaskComplete(this);            
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0} TaskKind: {1} InterruptableTaskKind:{2} ",
                base.ToString(),
                this.TaskKind,
                this.InterruptableTaskKind);
        }


        /// <summary>
        /// Taskが完了しているか、例外が発生していないか、キャンセルされていないかをチェックします。
        /// </summary>
        /// <param name="i_task">タスク</param>
        /// <exception cref="System.ArgumentNullException">i_task が null です。</exception>
        /// <exception cref="System.InvalidOperationException">タスクは完了していない。</exception>
        /// <exception cref="System.Threading.Tasks.TaskCanceledException">タスクはキャンセルされている。
        /// <see cref="Task.IsCompleted"/> が true を返し、 <see cref="Task.IsFaulted"/> が false を返し、<see cref="Task.IsCanceled"/> が true を返している。</exception>
        public void CheckTaskComplete(Task i_task)
        {
            // This is an instance method only so that Run can pass this. It forwards to the static
            // check in CDtModelTask, so both task types report their outcomes identically.
            CDtModelTask.CheckTaskComplete(i_task);
        }
    }
}
