/*
 * Keeps a registry of background jobs, held as BackgroundWorker or Task wrappers keyed by a new
 * GUID string, and starts them while fewer than ten entries are marked started. The Set methods
 * register a job with Manual timing, and it waits until Start(key) marks it startable. The Start
 * methods take a non-Manual timing, mark the job startable at once and try to run it. Either way
 * executeThread picks a single candidate: entries with Immediate or Manual timing come before
 * Arbitrary ones, and within each group the lowest Priority number wins. Each wrapper is given the
 * callback method; when it calls back with its key, the entry is disposed and removed and the next
 * waiting job is tried. All adds, removals and flag changes happen under m_lockObject.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl
{
    /// <summary>
    /// スレッド実行順序制御クラス
    /// </summary>
    public class CDtThreadOrderControl : IDisposable
    {
        /// <summary>
        /// 最大スレッド数
        /// </summary>
        private const int MAX_THREAD_NUM = 10;

        /// <summary>
        /// スレッド保持情報
        /// </summary>
        private Dictionary<string, CDtAbstractThreadOrderControlIF> m_threadCollections;

        /// <summary>
        /// オブジェクトロック用オブジェクト
        /// </summary>
        private object m_lockObject;

        /// <summary>
        /// スレッド実行順序制御の破棄実施判定区分
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtThreadOrderControl()
        {
            // GetCurrentMethod inside a constructor reports the name .ctor, so this entry logs the
            // class name followed by .ctor.
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // The try/finally writes the end log entry even when a statement above it throws.
            try
            {
                // スレッド保持用オブジェクトを初期化
                m_threadCollections = new Dictionary<string, CDtAbstractThreadOrderControlIF>();

                // オブジェクトロック用のインスタンスの初期化
                this.m_lockObject = new object();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド生成<br />
        /// 即時実行する場合、StartTaskを使用してください
        /// </summary>
        /// <param name="i_backgroundWorker">実行するスレッド情報</param>
        /// <param name="i_runWorkerAsyncParam">スレッドで使用する引数情報</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <returns>スレッド追加情報</returns>
        public string SetBackGroundWorker(BackgroundWorker i_backgroundWorker, object i_runWorkerAsyncParam, int i_priority)
        {
            // Each public method logs its declaring type and name on entry and again in its
            // finally block on exit, so the pair is written even when the method throws.
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // Manual timing keeps the entry out of executeThread's selection until Start(key)
                // sets CanStarted. Once started that way, it competes in the preferred group
                // alongside Immediate entries.
                DtStartTiming l_startTiming = DtStartTiming.Manual;
                // The GUID string is the handle the caller later passes to Start, Abort, IsStarted
                // or GetSource. A new one per call keeps Dictionary.Add from meeting a repeated
                // key, which would throw.
                string key = Guid.NewGuid().ToString();

                lock (this.m_lockObject)
                {
                    // The wrapper gets callback and its own key so that, when it calls back, the
                    // matching entry can be found and removed. Nothing is started here because
                    // executeThread is not called.
                    this.m_threadCollections.Add(key, new CDtBackGroundWorkerWrapper(i_backgroundWorker, i_runWorkerAsyncParam, callback, i_priority, l_startTiming, key));
                }

                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド実行<br />
        /// 対象のスレッド実行可能状態にして、即時実行を試みる
        /// </summary>
        /// <param name="i_backgroundWorker">実行するスレッド情報</param>
        /// <param name="i_runWorkerAsyncParam">スレッドで使用する引数情報</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <param name="i_startTiming">スレッドの開始タイミング</param>
        /// <returns>スレッド追加情報</returns>
        public string StartBackGroundWorker(BackgroundWorker i_backgroundWorker, object i_runWorkerAsyncParam, int i_priority, DtStartTiming i_startTiming)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Passing DtStartTiming.Manual throws ArgumentException before any key is made or
            // anything is registered. This path therefore only stores the caller's other timings.
            try
            {
                // 起動タイミングが手動指定だったら例外
                if (DtStartTiming.Manual.Equals(i_startTiming))
                {
                    // エラー情報を設定
                    throw new ArgumentException(System.Reflection.MethodBase.GetCurrentMethod().Name + " : i_startTiming = " + i_startTiming);
                }

                // The key is created outside the lock; only the dictionary change and the start
                // attempt need it.
                string key = Guid.NewGuid().ToString();

                lock (this.m_lockObject)
                {
                    // Adding the entry and marking it startable happen in one lock, so
                    // executeThread already sees it as eligible. The lock is re-entrant, so the
                    // nested lock inside executeThread does not block this thread.
                    this.m_threadCollections.Add(key, new CDtBackGroundWorkerWrapper(i_backgroundWorker, i_runWorkerAsyncParam, callback, i_priority, i_startTiming, key));

                    this.m_threadCollections[key].CanStarted = true;
                    // executeThread starts at most one entry, and not always this one. With ten
                    // entries already started nothing starts. Otherwise a waiting startable entry
                    // in the preferred group, or with a smaller Priority number, goes first: a
                    // waiting Immediate entry of priority 3 starts before this job if it is
                    // Arbitrary with priority 1. Because this lock is still held, the chosen
                    // wrapper's Start runs while holding it.
                    executeThread();
                }

                // The key is returned even when the job is only waiting for a free slot; it starts
                // later through a callback.
                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// タスク生成<br />
        /// 生成したスレッド実行時にCancellationTokenが必要な場合は引数設定を行う
        /// </summary>
        /// <param name="i_action">実行する処理</param>
        /// <param name="i_cancellationTokenSource">操作するためのキャンセルトークン</param>
        /// <param name="i_taskScheduler">実行スレッドのスケジューラー<br />デフォルトはThreadPool.QueueUserWorkItemでスレッドを起動</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <returns>スレッド追加情報</returns>
        public string SetTask(System.Action i_action, CancellationTokenSource i_cancellationTokenSource, TaskScheduler i_taskScheduler, int i_priority)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // A null action throws ArgumentNullException before a key is made, so nothing is
                // registered.
                if (i_action == null)
                {
                    throw new ArgumentNullException("i_action");
                }

                // As in SetBackGroundWorker, Manual timing leaves the task waiting for Start(key).
                DtStartTiming l_startTiming = DtStartTiming.Manual;
                string key;
                key = Guid.NewGuid().ToString();

                lock (this.m_lockObject)
                {
                    // A null token source selects the wrapper constructor without one. Otherwise
                    // the overload that takes the source is used.
                    if (i_cancellationTokenSource == null)
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_taskScheduler, callback, i_priority, l_startTiming, key));
                    }
                    else
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_cancellationTokenSource, i_taskScheduler, callback, i_priority, l_startTiming, key));
                    }
                }

                // The caller needs this key to start the task, since no start attempt is made
                // here.
                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// タスク生成<br />
        /// 生成したスレッド実行時にCancellationTokenが必要な場合は引数設定を行う
        /// </summary>
        /// <param name="i_action">実行する処理</param>
        /// <param name="i_cancellationTokenSource">操作するためのキャンセルトークン</param>
        /// <param name="i_taskCreationOptions">タスクの生成オプション</param>
        /// <param name="i_taskScheduler">実行スレッドのスケジューラー<br />デフォルトはThreadPool.QueueUserWorkItemでスレッドを起動</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <returns>スレッド追加情報</returns>
        public string SetTask(System.Action i_action, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_taskCreationOptions, TaskScheduler i_taskScheduler, int i_priority)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // Same null check as the overload above; the only difference in this overload is
                // the TaskCreationOptions handed to the wrapper.
                if (i_action == null)
                {
                    throw new ArgumentNullException("i_action");
                }

                DtStartTiming l_startTiming = DtStartTiming.Manual;
                string key;
                key = Guid.NewGuid().ToString();

                lock (this.m_lockObject)
                {
                    if (i_cancellationTokenSource == null)
                    {
                        // The creation options are passed through unchanged in both branches, with
                        // or without a token source.
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_taskCreationOptions, i_taskScheduler, callback, i_priority, l_startTiming, key));
                    }
                    else
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_cancellationTokenSource, i_taskCreationOptions, i_taskScheduler, callback, i_priority, l_startTiming, key));
                    }
                }

                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// タスク生成<br />
        /// 生成したスレッド実行時にCancellationTokenが必要な場合は引数設定を行う
        /// </summary>
        /// <param name="i_action">実行する処理</param>
        /// <param name="i_param">実行する処理で使用する引数</param>
        /// <param name="i_cancellationTokenSource">操作するためのキャンセルトークン</param>
        /// <param name="i_taskScheduler">実行スレッドのスケジューラー<br />デフォルトはThreadPool.QueueUserWorkItemでスレッドを起動</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <returns>スレッド追加情報</returns>
        public string SetTask(System.Action<object> i_action, object i_param, CancellationTokenSource i_cancellationTokenSource, TaskScheduler i_taskScheduler, int i_priority)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // This overload takes an Action<object> and the object it is given, so the check
                // is on the delegate only; i_param may be null.
                if (i_action == null)
                {
                    throw new ArgumentNullException("i_action");
                }

                DtStartTiming l_startTiming = DtStartTiming.Manual;
                string key;
                key = Guid.NewGuid().ToString();

                lock (this.m_lockObject)
                {
                    if (i_cancellationTokenSource == null)
                    {
                        // i_param is handed to the wrapper together with the action, so the value
                        // is fixed at registration time.
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_param, i_taskScheduler, callback, i_priority, l_startTiming, key));
                    }
                    else
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_param, i_cancellationTokenSource, i_taskScheduler, callback, i_priority, l_startTiming, key));
                    }
                }

                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// タスク生成<br />
        /// 生成したスレッド実行時にCancellationTokenが必要な場合は引数設定を行う
        /// </summary>
        /// <param name="i_action">実行する処理</param>
        /// <param name="i_param">実行する処理で使用する引数</param>
        /// <param name="i_cancellationTokenSource">操作するためのキャンセルトークン</param>
        /// <param name="i_taskCreationOptions">タスクの生成オプション</param>
        /// <param name="i_taskScheduler">実行スレッドのスケジューラー<br />デフォルトはThreadPool.QueueUserWorkItemでスレッドを起動</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <returns>スレッド追加情報</returns>
        public string SetTask(System.Action<object> i_action, object i_param, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_taskCreationOptions, TaskScheduler i_taskScheduler, int i_priority)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // Combines the parameterised action with TaskCreationOptions; registration
                // otherwise follows the other SetTask overloads.
                if (i_action == null)
                {
                    throw new ArgumentNullException("i_action");
                }

                DtStartTiming l_startTiming = DtStartTiming.Manual;
                string key;
                key = Guid.NewGuid().ToString();

                lock (this.m_lockObject)
                {
                    if (i_cancellationTokenSource == null)
                    {
                        // Both branches pass the same timing, priority and key; only the presence
                        // of the token source differs.
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_param, i_taskCreationOptions, i_taskScheduler, callback, i_priority, l_startTiming, key));
                    }
                    else
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_param, i_cancellationTokenSource, i_taskCreationOptions, i_taskScheduler, callback, i_priority, l_startTiming, key));
                    }
                }

                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド実行<br />
        /// 対象の処理を実行可能状態にして、即時実行を試みる
        /// </summary>
        /// <param name="i_action">実行する処理</param>
        /// <param name="i_cancellationTokenSource">操作するためのキャンセルトークン</param>
        /// <param name="i_taskScheduler">実行スレッドのスケジューラー<br />デフォルトはThreadPool.QueueUserWorkItemでスレッドを起動</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <param name="i_startTiming">スレッドの開始タイミング</param>
        /// <returns>スレッド追加情報</returns>
        public string StartTask(System.Action i_action, CancellationTokenSource i_cancellationTokenSource, TaskScheduler i_taskScheduler, int i_priority, DtStartTiming i_startTiming)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // 起動タイミングが手動指定だったら抜ける
                if (DtStartTiming.Manual.Equals(i_startTiming))
                {
                    // The ArgumentException carries an empty message and the parameter name. The
                    // timing is checked before the action, so a Manual call with a null action
                    // reports i_startTiming.
                    throw new ArgumentException("", "i_startTiming");
                }

                if (i_action == null)
                {
                    throw new ArgumentNullException("i_action");
                }

                string key;
                key = Guid.NewGuid().ToString();

                // Registration, flagging and the start attempt share one lock, as in
                // StartBackGroundWorker.
                lock (this.m_lockObject)
                {
                    if (i_cancellationTokenSource == null)
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_taskScheduler, callback, i_priority, i_startTiming, key));
                    }
                    else
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_cancellationTokenSource, i_taskScheduler, callback, i_priority, i_startTiming, key));
                    }

                    // CanStarted must be set before executeThread, or the selection filters would
                    // skip the new entry.
                    this.m_threadCollections[key].CanStarted = true;
                    // This starts one eligible entry at most; if the cap is reached, the task
                    // waits for a callback to free a slot.
                    executeThread();
                }

                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド実行<br />
        /// 対象の処理を実行可能状態にして、即時実行を試みる
        /// </summary>
        /// <param name="i_action">実行する処理</param>
        /// <param name="i_cancellationTokenSource">操作するためのキャンセルトークン</param>
        /// <param name="i_taskCreationOptions">タスクの生成オプション</param>
        /// <param name="i_taskScheduler">実行スレッドのスケジューラー<br />デフォルトはThreadPool.QueueUserWorkItemでスレッドを起動</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <param name="i_startTiming">スレッドの開始タイミング</param>
        /// <returns>スレッド追加情報</returns>
        public string StartTask(System.Action i_action, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_taskCreationOptions, TaskScheduler i_taskScheduler, int i_priority, DtStartTiming i_startTiming)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // 起動タイミングが手動指定だったら抜ける
                if (DtStartTiming.Manual.Equals(i_startTiming))
                {
                    // Same Manual rejection as the overload above, also done before the null
                    // check.
                    throw new ArgumentException("", "i_startTiming");
                }

                if (i_action == null)
                {
                    throw new ArgumentNullException("i_action");
                }

                string key;
                key = Guid.NewGuid().ToString();

                lock (this.m_lockObject)
                {
                    if (i_cancellationTokenSource == null)
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_taskCreationOptions, i_taskScheduler, callback, i_priority, i_startTiming, key));
                    }
                    else
                    {
                        // TaskCreationOptions is forwarded along with the token source; the start
                        // logic below matches the other StartTask overloads.
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_cancellationTokenSource, i_taskCreationOptions, i_taskScheduler, callback, i_priority, i_startTiming, key));
                    }

                    this.m_threadCollections[key].CanStarted = true;
                    // The start attempt runs inside the lock, so the selected wrapper's Start is
                    // called while m_lockObject is held.
                    executeThread();

                }

                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド実行<br />
        /// 対象の処理を実行可能状態にして、即時実行を試みる
        /// </summary>
        /// <param name="i_action">実行する処理</param>
        /// <param name="i_param">実行する処理で使用する引数</param>
        /// <param name="i_cancellationTokenSource">操作するためのキャンセルトークン</param>
        /// <param name="i_taskScheduler">実行スレッドのスケジューラー<br />デフォルトはThreadPool.QueueUserWorkItemでスレッドを起動</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <param name="i_startTiming">スレッドの開始タイミング</param>
        /// <returns>スレッド追加情報</returns>
        public string StartTask(System.Action<object> i_action, object i_param, CancellationTokenSource i_cancellationTokenSource, TaskScheduler i_taskScheduler, int i_priority, DtStartTiming i_startTiming)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // 起動タイミングが手動指定だったらう抜ける
                if (DtStartTiming.Manual.Equals(i_startTiming))
                {
                    // Rejecting Manual here means a parameterised task started through this method
                    // is never left waiting for Start(key).
                    throw new ArgumentException("", "i_startTiming");
                }

                if (i_action == null)
                {
                    throw new ArgumentNullException("i_action");
                }

                string key;
                key = Guid.NewGuid().ToString();

                lock (this.m_lockObject)
                {
                    if (i_cancellationTokenSource == null)
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_param, i_taskScheduler, callback, i_priority, i_startTiming, key));
                    }
                    else
                    {
                        // The parameter and token source go to the wrapper together; i_param is
                        // not checked.
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_param, i_cancellationTokenSource, i_taskScheduler, callback, i_priority, i_startTiming, key));
                    }

                    this.m_threadCollections[key].CanStarted = true;
                    // The new entry may wait if ten entries are already started or if a better
                    // candidate is ready.
                    executeThread();
                }

                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド実行<br />
        /// 対象の処理を実行可能状態にして、即時実行を試みる
        /// </summary>
        /// <param name="i_action">実行する処理</param>
        /// <param name="i_param">実行する処理で使用する引数</param>
        /// <param name="i_cancellationTokenSource">操作するためのキャンセルトークン</param>
        /// <param name="i_taskCreationOptions">タスクの生成オプション</param>
        /// <param name="i_taskScheduler">実行スレッドのスケジューラー<br />デフォルトはThreadPool.QueueUserWorkItemでスレッドを起動</param>
        /// <param name="i_priority">優先度情報（小さい数値ほど優先度が高い）</param>
        /// <param name="i_startTiming">スレッドの開始タイミング</param>
        /// <returns>スレッド追加情報</returns>
        public string StartTask(System.Action<object> i_action, object i_param, CancellationTokenSource i_cancellationTokenSource, TaskCreationOptions i_taskCreationOptions, TaskScheduler i_taskScheduler, int i_priority, DtStartTiming i_startTiming)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            try
            {
                // 起動タイミングが手動指定だったらう抜ける
                if (DtStartTiming.Manual.Equals(i_startTiming))
                {
                    // The fullest overload applies the same timing and action checks in the same
                    // order.
                    throw new ArgumentException("", "i_startTiming");
                }

                if (i_action == null)
                {
                    throw new ArgumentNullException("i_action");
                }

                string key;
                key = Guid.NewGuid().ToString();

                lock (this.m_lockObject)
                {
                    if (i_cancellationTokenSource == null)
                    {
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_param, i_taskCreationOptions, i_taskScheduler, callback, i_priority, i_startTiming, key));
                    }
                    else
                    {
                        // Key, priority and timing are stored in the wrapper, where the selection
                        // queries read Priority and StartTiming.
                        this.m_threadCollections.Add(key, new CDtTaskWrapper(i_action, i_param, i_cancellationTokenSource, i_taskCreationOptions, i_taskScheduler, callback, i_priority, i_startTiming, key));
                    }

                    this.m_threadCollections[key].CanStarted = true;
                    // As with the other Start overloads, one entry at most is started and the key
                    // is returned either way.
                    executeThread();
                }

                return key;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド実行<br />
        /// 対象のスレッドを実行可能状態にして、即時実行を試みる
        /// </summary>
        /// <param name="i_key">スレッドInfo生成時に払い出されたキー</param>
        public void Start(string i_key)
        {
            // The key is logged as Argument1, so a start can be matched with the handle returned
            // at registration.
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_key);

            try
            {
                // The flag carries the lookup result out of the lock, so executeThread can be
                // called after the lock is released.
                bool l_registFlag = false;

                lock (this.m_lockObject)
                {
                    // An unknown or already removed key leaves the flag false, and the call does
                    // nothing.
                    l_registFlag = this.m_threadCollections.Keys.Contains(i_key);

                    // 指定したキーがスレッド管理情報に登録されていること
                    if (l_registFlag)
                    {
                        // 実行可能状態にする
                        this.m_threadCollections[i_key].CanStarted = true;
                    }
                }

                // executeThread starts the best eligible entry, which may differ from i_key.
                // Calling Start again on an already started key sets CanStarted again and may
                // start some other waiting entry.
                if (l_registFlag)
                {
                    // スレッドを実行する
                    executeThread();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド中止<br />
        /// 対象のスレッドが実行中だったら中止を試みる（即時は停止とは限らない）
        /// </summary>
        /// <param name="i_key">スレッドInfo生成時に払い出されたキー</param>
        public void Abort(string i_key)
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_key);

            try
            {
                lock (this.m_lockObject)
                {
                    // An unknown key, including the key of a job that has already finished, makes
                    // Abort a no-op.
                    // 指定したキーがスレッド管理情報に登録されていること
                    if (this.m_threadCollections.Keys.Contains(i_key))
                    {
                        // 中止対象のスレッドが実行中だったら
                        if (this.m_threadCollections[i_key].IsStarted)
                        {
                            // A started entry is only asked to abort and stays in the dictionary
                            // here. While IsStarted remains true it keeps counting against the
                            // ten-entry cap.
                            this.m_threadCollections[i_key].Abort();
                        }
                        else
                        {
                            // 破棄待ちのリストから廃棄対象のスレッドを削除する
                            // An entry that has not started is disposed and removed at once, so it
                            // never runs and takes no slot.
                            this.m_threadCollections[i_key].Dispose();
                            this.m_threadCollections.Remove(i_key);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スレッド存在判定<br />
        /// 指定したキーが管理対象のスレッドに登録されているかを返す。
        /// </summary>
        /// <param name="i_key">スレッドInfo生成時に払い出されたキー</param>
        /// <returns>Key有無(true:有り)</returns>
        public bool IsContainKey(string i_key)
        {
            bool l_RetVal = false;
            // Locking keeps the lookup from running while another thread adds or removes entries.
            lock (this.m_lockObject)
            {
                // The result can be out of date as soon as the lock is released, because a
                // callback may remove the entry.
                l_RetVal = this.m_threadCollections.Keys.Contains(i_key);
            }
            return l_RetVal;
        }

        /// <summary>
        /// スレッド実行判定<br />
        /// スレッドの実行状態を返す（実行中:true）
        /// </summary>
        /// <param name="i_key">スレッドInfo生成時に払い出されたキー</param>
        /// <returns>スレッド実行判定(true:実行中)</returns>
        public bool IsStarted(string i_key)
        {
            bool l_RetVal = false;

            lock (this.m_lockObject)
            {
                // The dictionary indexer throws KeyNotFoundException for a key that is unknown or
                // already removed, unlike Start or Abort, which ignore such keys. Testing
                // IsContainKey first still leaves a gap in which the entry can be removed.
                l_RetVal = this.m_threadCollections[i_key].IsStarted;
            }
            return l_RetVal;
        }

        /// <summary>
        /// スレッドオブジェクト取得<br />
        /// BackgroundWorker・Taskオブジェクトを返す<br />
        /// </summary>
        /// <param name="i_key">スレッドInfo生成時に払い出されたキー</param>
        /// <returns>BackgroundWorker・Taskオブジェクト</returns>
        public object GetSource(string i_key)
        {
            object l_RetVal = null;
            lock (this.m_lockObject)
            {
                // IsContainKey takes the same lock again; Monitor locks are re-entrant, so this
                // succeeds. An unknown key leaves the result null.
                if (this.IsContainKey(i_key))
                {
                    l_RetVal = this.m_threadCollections[i_key].GetSource();
                }
            }
            return l_RetVal;
        }

        /// <summary>
        /// スレッド実行
        /// </summary>
        private void executeThread()
        {
            // The default pair has a null Key and a null Value, meaning nothing is selected. It
            // keeps that value unless a candidate is found below.
            KeyValuePair<string, CDtAbstractThreadOrderControlIF> l_ProcessThreadData = new KeyValuePair<string, CDtAbstractThreadOrderControlIF>();

            // Only entries with IsStarted set count against MAX_THREAD_NUM. With nine started, one
            // more may start; with ten, none starts until a callback removes an entry.
            lock (this.m_lockObject)
            {
                // 実行中スレッド取得
                IEnumerable<KeyValuePair<string, CDtAbstractThreadOrderControlIF>> l_ExecuteThreadDatas = this.m_threadCollections.Where(staThreadData => staThreadData.Value.IsStarted);

                // スレッド数が上限を超えていないことを確認
                if (l_ExecuteThreadDatas.Count() < MAX_THREAD_NUM)
                {
                    // 実行予定のスレッド情報を取得する
                    KeyValuePair<string, CDtAbstractThreadOrderControlIF> l_HighPriorityThreadData = this.getCanStartedThreadPriorityHigh();
                    // FirstOrDefault on an empty sequence returns the default pair, so a null
                    // Value means no preferred candidate is ready.
                    if (l_HighPriorityThreadData.Value != null)
                    {
                        l_ProcessThreadData = l_HighPriorityThreadData;
                    }

                    // The Arbitrary group is only consulted when no Immediate or Manual entry is
                    // ready, whatever the priority numbers. An Immediate entry of priority 9
                    // starts before an Arbitrary entry of priority 0.
                    if (l_ProcessThreadData.Key == null)
                    {
                        KeyValuePair<string, CDtAbstractThreadOrderControlIF> l_LowPriorityThreadData = this.getCanStartedThreadPriorityLow();
                        if (l_LowPriorityThreadData.Value != null)
                        {
                            l_ProcessThreadData = l_LowPriorityThreadData;
                        }
                    }

                    // スレッドが実行対象となっていたら実行する
                    if (l_ProcessThreadData.Key != null)
                    {
                        // IsStarted is set while the lock is held, so a concurrent executeThread
                        // counts this entry and cannot select it again before its Start runs.
                        l_ProcessThreadData.Value.IsStarted = true;
                    }
                }

            }

            // Start is called after this method's lock is released. When the caller still holds
            // m_lockObject, as the Start* methods do, it runs under that lock. Only one entry is
            // started per call, even when several slots are free.
            if (l_ProcessThreadData.Key != null)
            {
                //スレッド実行
                l_ProcessThreadData.Value.Start();
            }
        }

        /// <summary>
        /// 優先度「優先」で実行準備完了のスレッド情報を取得する
        /// </summary>
        /// <returns>実行処理対象のスレッド情報</returns>
        private KeyValuePair<string, CDtAbstractThreadOrderControlIF> getCanStartedThreadPriorityHigh()
        {
            // Candidates must be startable, not yet started, and have Immediate or Manual timing.
            // OrderBy sorts ascending, so priorities 4, 1 and 7 return the entry with 1. The
            // dictionary is enumerated without locking here; the only caller, executeThread, holds
            // m_lockObject.
            KeyValuePair<string, CDtAbstractThreadOrderControlIF> l_RetVal =
                this.m_threadCollections
                    .Where(staThreadData => staThreadData.Value.CanStarted)
                    .Where(staThreadData => !staThreadData.Value.IsStarted)
                    .Where(staThreadData => staThreadData.Value.StartTiming.Equals(DtStartTiming.Immediate) || staThreadData.Value.StartTiming.Equals(DtStartTiming.Manual))
                    .OrderBy(staThreadData => staThreadData.Value.Priority)
                    .FirstOrDefault();

            return l_RetVal;
        }

        /// <summary>
        /// 優先度「通常」で実行準備完了のスレッド情報を取得する
        /// </summary>
        /// <returns>実行処理対象のスレッド情報</returns>
        private KeyValuePair<string, CDtAbstractThreadOrderControlIF> getCanStartedThreadPriorityLow()
        {
            // Same filters and ordering as the preferred query, but restricted to Arbitrary
            // timing.
            KeyValuePair<string, CDtAbstractThreadOrderControlIF> l_RetVal =
                this.m_threadCollections
                    .Where(staThreadData => staThreadData.Value.CanStarted)
                    .Where(staThreadData => !staThreadData.Value.IsStarted)
                    .Where(staThreadData => staThreadData.Value.StartTiming.Equals(DtStartTiming.Arbitrary))
                    .OrderBy(staThreadData => staThreadData.Value.Priority)
                    .FirstOrDefault();
            return l_RetVal;
        }

        /// <summary>
        /// スレッドの実行完了後 呼び出し処理
        /// </summary>
        /// <param name="i_key"></param>
        private void callback(string i_key)
        {
            // The lock serialises the removal with registrations, Abort and executeThread running
            // on other threads.
            lock (this.m_lockObject)
            {
                // Key情報を処理管理情報から削除し、次の実行処理を試みる
                if (this.m_threadCollections.Count > 0 && this.m_threadCollections.Keys.Contains(i_key))
                {
                    // Dispose runs before Remove. If Dispose throws, the exception is logged and
                    // the entry stays in the dictionary, still marked started and still taking a
                    // slot.
                    try
                    {
                        this.m_threadCollections[i_key].Dispose();
                        this.m_threadCollections.Remove(i_key);
                    }
                    catch (Exception exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }
            }

            // The count is read after the lock is released. While entries remain, executeThread
            // tries to fill the freed slot with one waiting entry. An unknown key removes nothing
            // but still triggers this attempt.
            if (this.m_threadCollections.Count > 0)
            {
                executeThread();
            }
        }

        #region " IDisposable Support "

        /// <summary>
        /// リソースの開放
        /// </summary>
        public void Dispose()
        {
            // The disposing path does all the cleanup; the finalizer is then suppressed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // A call with false returns without touching the registry or the wrappers.
            if (!disposing)
            {
                return;
            }

            // Cleanup holds the same lock as registration and callbacks, so the entry set does not
            // change while it runs.
            lock (this.m_lockObject)
            {
                try
                {
                    // Once m_Disposed is set, later Dispose calls do nothing.
                    if (!this.m_Disposed)
                    {
                        // 設定したスレッドの破棄すし、破棄対象になっているスレッドの実行中止を試みる
                        if (this.m_threadCollections != null)
                        {
                            // Keys are copied first, because removing from a Dictionary while
                            // enumerating it throws InvalidOperationException.
                            List<string> l_Keys = this.m_threadCollections.Select(staThreadData => staThreadData.Key).ToList();
                            // The loop indexes the snapshot, not the dictionary, so removals do
                            // not shift the keys still to be visited.
                            for (int i = this.m_threadCollections.Count - 1; i >= 0; i--)
                            {
                                try
                                {
                                    // 現在スレッドを実行していないくてスレッドが存在していたら
                                    if (!this.m_threadCollections[l_Keys[i]].IsStarted && this.m_threadCollections.Keys.Contains(l_Keys[i]))
                                    {
                                        // Entries that have not started are disposed and dropped,
                                        // so they can never be selected later.
                                        this.m_threadCollections[l_Keys[i]].Dispose();
                                        this.m_threadCollections.Remove(l_Keys[i]);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // A failure on one entry is logged, and the loop moves on to
                                    // the remaining keys.
                                    CDtDefines.Logger.LogErrorException(exception);
                                }
                            }

                            // What remains are started entries and any whose disposal threw; each
                            // is asked to abort. ToList copies the pairs so the live dictionary is
                            // not enumerated, and the entries stay registered after this call.
                            this.m_threadCollections.ToList().ForEach(staThreadData =>
                            {
                                // 実行中の可能性もあるので、Abortを実施する
                                staThreadData.Value.Abort();
                            });
                        }
                        // The flag is set only after the abort pass. If an Abort throws, control
                        // jumps to the outer catch, the flag stays false, and a later Dispose runs
                        // the cleanup again.
                        this.m_Disposed = true;
                    }
                }
                catch (Exception exception)
                {
                    // Exceptions are logged, not rethrown, so Dispose does not throw from this
                    // block.
                    CDtDefines.Logger.LogErrorException(exception);
                }
            }
        }
        #endregion

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>文字列</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        public override string ToString()
        {
            // The dictionary object itself is formatted, so its default ToString gives the
            // collection's type name, not the entries.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "m_threadCollections: {0} ", m_threadCollections);
        }
    }
}
