using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selnevel.elroVo.DocumentModel.Common.Tasks
{
    /// <summary>
    /// Runs each delegate as a new task on a chosen scheduler and blocks the caller until the
    /// delegate has finished, faulted or been canceled. The instance overloads use this factory's
    /// Scheduler, so the factory must be built with a CDtModelTaskScheduler, the type
    /// CDtModelTask.Run expects.
    /// </summary>
    public class CDtModelTaskFactory : TaskFactory
    {

        #region コンストラクタ        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_scheduler">ターゲットスケジューラ.<see cref="TaskScheduler"/></param>
        public CDtModelTaskFactory(TaskScheduler i_scheduler)
            : base(i_scheduler)
        {
        }
        #endregion

        #region  非ジェネリクスメソッド要求用メソッド
        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_action">Actionデリゲート.<see cref="Action"/></param>
        public void RunNew(Action i_action)
        {
            // This resolves to the static overload that takes the scheduler first. The task is
            // created, run and disposed there before this call returns.
            RunNew(Scheduler, i_action);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_action">Action(object)デリゲート.<see cref="Action"/></param>
        /// <param name="i_state">i_actionに渡されるデータ</param>
        public void RunNew(Action<object> i_action, object i_state)
        {
            RunNew(Scheduler, i_action, i_state);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object).<see cref="Action"/></param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        public void RunNew(Action i_action, CancellationTokenSource i_cancellationTokenSource)
        {
            // A null source is rejected with ArgumentNullException by the static overload this
            // forwards to.
            RunNew(Scheduler, i_action, i_cancellationTokenSource);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object).<see cref="Action"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション.<see cref="TaskCreationOptions"/></param>
        public void RunNew(Action i_action, TaskCreationOptions i_creationOptions)
        {
            RunNew(Scheduler, i_action, i_creationOptions);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object).<see cref="Action"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。<see cref="object"/></param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        public void RunNew(Action<object> i_action, object i_state, CancellationTokenSource i_cancellationTokenSource)
        {
            RunNew(Scheduler, i_action, i_state, i_cancellationTokenSource);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public void RunNew(Action<object> i_action, object i_state, TaskCreationOptions i_creationOptions)
        {
            RunNew(Scheduler, i_action, i_state, i_creationOptions);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object).<see cref="Action"/></param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public void RunNew(Action i_action, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_creationOptions)
        {
            RunNew(Scheduler, i_action, i_cancellationTokenSource, i_creationOptions);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_action">実行するタスクを表す Action(object).<see cref="Action"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。<see cref="object"/></param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public void RunNew(Action<object> i_action, object i_state, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_creationOptions)
        {
            RunNew(Scheduler, i_action, i_state, i_cancellationTokenSource, i_creationOptions);
        }
        #endregion

        #region  ジェネリクスメソッド要求用メソッド
        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Func&lt;TResult&gt;"/>.</param>
        public void RunNew<TResult>(Func<TResult> i_function)
        {
            // The generic instance overloads return nothing, so the static overload's result is
            // dropped here. Call the static RunNew<TResult> with Scheduler to receive the value.
            RunNew<TResult>(Scheduler, i_function);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Func&lt;TResult&gt;"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        public void RunNew<TResult>(Func<Object, TResult> i_function, Object i_state)
        {
            RunNew<TResult>(Scheduler, i_function, i_state);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Func&lt;TResult&gt;"/></param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        public void RunNew<TResult>(Func<TResult> i_function, CancellationTokenSource i_cancellationTokenSource)
        {
            RunNew<TResult>(Scheduler, i_function, i_cancellationTokenSource);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Func&lt;TResult&gt;"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public void RunNew<TResult>(Func<TResult> i_function, TaskCreationOptions i_creationOptions)
        {
            RunNew<TResult>(Scheduler, i_function, i_creationOptions);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Func&lt;TResult&gt;"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。<see cref="Object"/></param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        public void RunNew<TResult>(Func<Object, TResult> i_function, Object i_state, CancellationTokenSource i_cancellationTokenSource)
        {
            RunNew<TResult>(Scheduler, i_function, i_state, i_cancellationTokenSource);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Func&lt;TResult&gt;"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public void RunNew<TResult>(Func<object, TResult> i_function, object i_state, TaskCreationOptions i_creationOptions)
        {
            RunNew<TResult>(Scheduler, i_function, i_state, i_creationOptions);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Func&lt;TResult&gt;"/></param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public void RunNew<TResult>(Func<TResult> i_function, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_creationOptions)
        {
            RunNew<TResult>(Scheduler, i_function, i_cancellationTokenSource, i_creationOptions);
        }

        /// <summary>
        /// RunNewを要求するメソッド
        /// </summary>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Func&lt;TResult&gt;"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public void RunNew<TResult>(Func<object, TResult> i_function, object i_state, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_creationOptions)
        {
            RunNew<TResult>(Scheduler, i_function, i_state, i_cancellationTokenSource, i_creationOptions);
        }
        #endregion

        #region  非ジェネリクスメソッドRunNew
        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_action">デリゲート.<see cref="Action"/></param>
        public static void RunNew(TaskScheduler i_scheduler, Action i_action)
        {
            // Run throws if the delegate faulted or the task was canceled. The task has then
            // completed, so leaving the using block can dispose it. A single exception from
            // i_action reaches the caller as itself, not wrapped in AggregateException.
            using (CDtModelTask task = new CDtModelTask(i_action))
            {
                task.Run(i_scheduler);
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_action">デリゲート.<see cref="Action"/></param>
        /// <param name="i_state">i_actionに渡されるデータ.<see cref="object"/></param>
        public static void RunNew(TaskScheduler i_scheduler, Action<object> i_action, object i_state)
        {
            using (CDtModelTask task = new CDtModelTask(i_action, i_state))
            {
                task.Run(i_scheduler);
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        public static void RunNew(TaskScheduler i_scheduler, Action i_action, CancellationTokenSource i_cancellationTokenSource)
        {
            // The source is checked here because reading Token on null would fail before the task
            // exists. Reading Token from a disposed source throws ObjectDisposedException.
            if (i_cancellationTokenSource == null)
            {
                throw new ArgumentNullException("i_cancellationTokenSource");
            }

            // If the source is already canceled, the task is created in the canceled state and
            // never runs. RunSynchronously then throws InvalidOperationException for a completed
            // task instead of TaskCanceledException. A later cancellation affects the task only if
            // it happens before the task starts, or if the delegate throws
            // OperationCanceledException for this token.
            using (CDtModelTask task = new CDtModelTask(i_action, i_cancellationTokenSource.Token))
            {
                task.Run(i_scheduler);
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public static void RunNew(TaskScheduler i_scheduler, Action i_action, TaskCreationOptions i_creationOptions)
        {
            // The creation options change only how the task is created. Execution still goes
            // through Run, so this call blocks like every other overload.
            using (CDtModelTask task = new CDtModelTask(i_action, i_creationOptions))
            {
                task.Run(i_scheduler);
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        public static void RunNew(TaskScheduler i_scheduler, Action<object> i_action, object i_state, CancellationTokenSource i_cancellationTokenSource)
        {
            if (i_cancellationTokenSource == null)
            {
                throw new ArgumentNullException("i_cancellationTokenSource");
            }

            using (CDtModelTask task = new CDtModelTask(i_action, i_state, i_cancellationTokenSource.Token))
            {
                task.Run(i_scheduler);
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。<see cref="object"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public static void RunNew(TaskScheduler i_scheduler, Action<object> i_action, object i_state, TaskCreationOptions i_creationOptions)
        {
            using (CDtModelTask task = new CDtModelTask(i_action, i_state, i_creationOptions))
            {
                task.Run(i_scheduler);
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public static void RunNew(TaskScheduler i_scheduler, Action i_action, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_creationOptions)
        {
            if (i_cancellationTokenSource == null)
            {
                throw new ArgumentNullException("i_cancellationTokenSource");
            }

            using (CDtModelTask task = new CDtModelTask(i_action, i_cancellationTokenSource.Token, i_creationOptions))
            {
                task.Run(i_scheduler);
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_action">実行するタスクを表す Action(object)</param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        /// <exception cref="ArgumentNullException"> i_action が null、または i_cancellationTokenSource が null 参照となっている</exception>
        /// <exception cref="ObjectDisposedException">基になる CancellationTokenSource が破棄されました。</exception>
        public static void RunNew(TaskScheduler i_scheduler, Action<object> i_action, object i_state, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_creationOptions)
        {
            if (i_cancellationTokenSource == null)
            {
                throw new ArgumentNullException("i_cancellationTokenSource");
            }

            using (CDtModelTask task = new CDtModelTask(i_action, i_state, i_cancellationTokenSource.Token, i_creationOptions))
            {
                task.Run(i_scheduler);
            }
        }
        #endregion

        #region ジェネリクスメソッドRunNew
        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        public static TResult RunNew<TResult>(TaskScheduler i_scheduler, Func<TResult> i_function)
        {
            using (CDtModelTask<TResult> task = new CDtModelTask<TResult>(i_function))
            {
                task.Run(i_scheduler);
                // Result is read inside the using block, before Dispose. By this point Run has
                // confirmed that the task ran to completion, so Result neither blocks nor throws.
                return task.Result;
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        public static TResult RunNew<TResult>(TaskScheduler i_scheduler, Func<object, TResult> i_function, object i_state)
        {
            using (CDtModelTask<TResult> task = new CDtModelTask<TResult>(i_function, i_state))
            {
                task.Run(i_scheduler);
                return task.Result;
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        public static TResult RunNew<TResult>(TaskScheduler i_scheduler, Func<TResult> i_function, CancellationTokenSource i_cancellationTokenSource)
        {
            if (i_cancellationTokenSource == null)
            {
                throw new ArgumentNullException("i_cancellationTokenSource");
            }

            // The same cancellation rules apply as in the non-generic overload. A source canceled
            // beforehand makes Run throw InvalidOperationException, and no result is returned.
            using (CDtModelTask<TResult> task = new CDtModelTask<TResult>(i_function, i_cancellationTokenSource.Token))
            {
                task.Run(i_scheduler);
                return task.Result;
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public static TResult RunNew<TResult>(TaskScheduler i_scheduler, Func<TResult> i_function, TaskCreationOptions i_creationOptions)
        {
            using (CDtModelTask<TResult> task = new CDtModelTask<TResult>(i_function, i_creationOptions))
            {
                task.Run(i_scheduler);
                return task.Result;
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        /// <exception cref="ArgumentNullException"> i_action が null、または i_cancellationTokenSource が null 参照となっている</exception>
        /// <exception cref="ObjectDisposedException">基になる CancellationTokenSource が破棄されました。</exception>
        public static TResult RunNew<TResult>(TaskScheduler i_scheduler, Func<object, TResult> i_function, object i_state, CancellationTokenSource i_cancellationTokenSource)
        {
            if (i_cancellationTokenSource == null)
            {
                throw new ArgumentNullException("i_cancellationTokenSource");
            }

            using (CDtModelTask<TResult> task = new CDtModelTask<TResult>(i_function, i_state, i_cancellationTokenSource.Token))
            {
                task.Run(i_scheduler);
                return task.Result;
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public static TResult RunNew<TResult>(TaskScheduler i_scheduler, Func<object, TResult> i_function, object i_state, TaskCreationOptions i_creationOptions)
        {
            using (CDtModelTask<TResult> task = new CDtModelTask<TResult>(i_function, i_state, i_creationOptions))
            {

                task.Run(i_scheduler);
                return task.Result;
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        public static TResult RunNew<TResult>(TaskScheduler i_scheduler, Func<TResult> i_function, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_creationOptions)
        {
            if (i_cancellationTokenSource == null)
            {
                throw new ArgumentNullException("i_cancellationTokenSource");
            }

            using (CDtModelTask<TResult> task = new CDtModelTask<TResult>(i_function, i_cancellationTokenSource.Token, i_creationOptions))
            {
                task.Run(i_scheduler);
                return task.Result;
            }
        }

        /// <summary>
        /// 任意のスケジューラを時刻結果指定にしてRunNewするメソッド
        /// </summary>
        /// <param name="i_scheduler">スケジューラ.<see cref="TaskScheduler"/></param>
        /// <param name="i_function">タスク中に実行される関数を表す <see cref="Task.Result"/></param>
        /// <param name="i_state">タスクに渡されるデータを表すオブジェクト。</param>
        /// <param name="i_cancellationTokenSource">CancellationToken を管理するキャンセル トークン ソース.<see cref="CancellationTokenSource"/></param>
        /// <param name="i_creationOptions">Task の作成に使用するオプション。<see cref="TaskCreationOptions"/></param>
        /// <exception cref="ArgumentNullException"> i_action が null、または i_cancellationTokenSource が null 参照となっている</exception>
        /// <exception cref="ObjectDisposedException">基になる CancellationTokenSource が破棄されました。</exception>
        public static TResult RunNew<TResult>(TaskScheduler i_scheduler, Func<object, TResult> i_function, object i_state, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_creationOptions)
        {
            // Both Token and the null check follow the same rules as the other overloads that take
            // a source. A disposed source fails when Token is read, before any task is created.
            if (i_cancellationTokenSource == null)
            {
                throw new ArgumentNullException("i_cancellationTokenSource");
            }

            using (CDtModelTask<TResult> task = new CDtModelTask<TResult>(i_function, i_state, i_cancellationTokenSource.Token, i_creationOptions))
            {
                task.Run(i_scheduler);
                return task.Result;
            }
        }
        #endregion
    }
}
