/*
 * Runs one background worker that verifies cached printer device capabilities, fed by a
 * high-priority (First) and a low-priority (Second) job queue, with an idle scan over loaded
 * printers when both queues are empty. Initialize creates the shared state and starts the worker,
 * and the other public members depend on that state. Enqueue, Suspend, Resume and InvalidJobs run
 * on caller threads; the queues and the unchecked-cache dictionary are shared under
 * s_jobsLockObject, and the suspend dictionary is locked on itself. For each printer the worker
 * keeps a list of capability identifiers still to verify, some with per-key condition lists.
 * Verified entries are removed; a failed check marks that printer's queued jobs invalid and raises
 * the change-notification delegate. Terminate cancels the worker, wakes it, waits up to one
 * second, and then releases and nulls the shared state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.PrinterCacheManager;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// キャッシュチェック制御
    /// </summary>
    internal static class CDtDeviceCapabilityCacheCheckController
    {
        /// <summary>
        /// Each public method joins this with its own method name to build the tag passed to the
        /// function start and end logs.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeviceCapabilityCacheCheckController";

        /// <summary>
        /// 優先度：高のキュー
        /// </summary>
        private static Queue<CDtDeviceCapabilityCheckJobBase> s_firstQueue = null;
        /// <summary>
        /// 優先度：低のキュー
        /// </summary>
        private static Queue<CDtDeviceCapabilityCheckJobBase> s_secondQueue = null;
        /// <summary>
        /// 中断リスト
        /// </summary>
        private static Dictionary<uint, DtSuspendQueueStatus> s_suspendList = null;
        /// <summary>
        /// キャッシュチェック処理のキャンセルトークンソース
        /// </summary>
        private static CancellationTokenSource s_cancelTokenSource = null;
        /// <summary>
        /// キュー処理の実行状態を管理するハンドル
        /// </summary>
        private static ManualResetEventSlim s_queueRunningHandle = null;
        /// <summary>
        /// チェック待ちキューへキューイングを通知するイベント
        /// </summary>
        private static ManualResetEventSlim s_addJobsEvent = null;
        /// <summary>
        /// チェック処理完了待ち
        /// </summary>
        private static ManualResetEventSlim s_wait4CheckProcessCompleted = null;
        /// <summary>
        /// キャッシュ取得済みプリンタのキャッシュ検証未完了リスト
        /// </summary>
        private static Dictionary<string, List<CDtDeviceCapabilityConditionData>> s_uncheckedDeviceCacheList = null;
        /// <summary>
        /// キャッシュ変更通知用デリゲート
        /// </summary>
        private static Action<string> s_notifyChangedDeviceCapabilities = null;
        /// <summary>
        /// キャッシュチェックジョブのグループID
        /// </summary>
        private static uint s_jobGroupID = 0;
        /// <summary>
        /// s_firstQueue、s_secondQueue、s_suspendList、s_queueRunningHandle、s_addJobsEvent、s_wait4CheckProcessCompletedのロック用
        /// </summary>
        private static object s_initializeLockObject = new object();
        /// <summary>
        /// s_firstQueue、s_secondQueue、s_addJobsEvent、s_uncheckedDeviceCacheListのロック用
        /// </summary>
        private static object s_jobsLockObject = new object();
        /// <summary>
        /// Worker started by Initialize; null doubles as the not-started flag that guards
        /// Initialize. Terminate only drops the reference and never awaits the task; it learns that
        /// the worker ended through s_wait4CheckProcessCompleted instead.
        /// </summary>
        private static Task s_checkTask = null;

        /// <summary>
        /// 中断リストの値
        /// </summary>
        private enum DtSuspendQueueStatus
        {
            None,
            /// <summary>
            /// Recorded by Suspend as soon as the request is made; the worker keeps running until
            /// the queued Suspend job is dequeued and turns this into Suspended.
            /// </summary>
            Waiting,
            /// <summary>
            /// While any entry holds this value, the worker's pause check resets
            /// s_queueRunningHandle and blocks, except while high-priority jobs are still queued.
            /// </summary>
            Suspended
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_notifyChangedDeviceCapabilities">キャッシュ変更通知用デリゲート</param>
        public static void Initialize(Action<string> i_notifyChangedDeviceCapabilities)
        {
            // The tag is built before the try so the finally block can log the matching end entry
            // even when a step inside throws.
            string targetFunc = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(targetFunc);

                // All shared state is created under the init lock, so two concurrent Initialize
                // calls cannot each start a worker or overwrite the other's queues.
                lock (s_initializeLockObject)
                {
                    // A second Initialize without a Terminate in between changes nothing: the
                    // existing queues, events and notification delegate stay, and the new delegate
                    // argument is ignored.
                    if (s_checkTask == null)
                    {
                        s_firstQueue = new Queue<CDtDeviceCapabilityCheckJobBase>();
                        s_secondQueue = new Queue<CDtDeviceCapabilityCheckJobBase>();
                        s_suspendList = new Dictionary<uint, DtSuspendQueueStatus>();
                        // Starts signalled so the worker's pause wait passes straight through
                        // until a Suspend job actually marks an id as Suspended.
                        s_queueRunningHandle = new ManualResetEventSlim(true);
                        // Starts unsignalled; the worker blocks on it when idle until enqueue,
                        // AddCheckTargetPrinterName or Terminate sets it.
                        s_addJobsEvent = new ManualResetEventSlim(false);
                        // Set only in the worker's outermost finally, so Terminate's wait on it
                        // returns early exactly when the loop has exited.
                        s_wait4CheckProcessCompleted = new ManualResetEventSlim(false);
                        s_uncheckedDeviceCacheList = new Dictionary<string, List<CDtDeviceCapabilityConditionData>>();
                        s_notifyChangedDeviceCapabilities = i_notifyChangedDeviceCapabilities;
                        // Group numbering restarts at 0 for every Initialize; Enqueue stamps the
                        // current value on a request and then increments it.
                        s_jobGroupID = 0;
                        s_cancelTokenSource = new CancellationTokenSource();

                        // The token is copied into a local before the task starts, so the worker
                        // keeps a token from this source even after Terminate sets the field to
                        // null.
                        var token = s_cancelTokenSource.Token;
                        // Because the token is also passed to Task.Run, cancellation before the
                        // task is scheduled means the delegate never runs; the completion event is
                        // then not set and Terminate's wait returns only at its timeout.
                        s_checkTask = Task.Run(() => doCheckDeviceCacheProcessing(token), token);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(targetFunc);
            }
        }

        /// <summary>
        /// 終了
        /// </summary>
        public static void Terminate()
        {
            string targetFunc = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(targetFunc);

                // Teardown runs under the same lock as Initialize, so a restart cannot interleave
                // with a half-finished teardown.
                lock (s_initializeLockObject)
                {
                    // A null source means Initialize never ran or Terminate already ran; the
                    // wake-up steps are then skipped and the releases below find null fields.
                    if (s_cancelTokenSource != null)
                    {
                        // Cancellation is requested before any event is set, so when the worker is
                        // woken by the steps below its next iteration sees the request at the top
                        // of the loop and breaks.
                        s_cancelTokenSource.Cancel();                                            //(1)キャンセル要求>(1-1)キャッシュチェック処理：loopの開始

                        // 中断リストをクリア
                        if (s_suspendList != null)
                        {
                            // Clearing under the dictionary's own lock, which the worker also
                            // takes for its pause check, means that check finds no Suspended entry
                            // and does not reset s_queueRunningHandle after step (2) releases it.
                            lock (s_suspendList)
                            {
                                s_suspendList.Clear();
                            }
                        }
                        if (s_queueRunningHandle != null)
                        {
                            // Without this, a paused worker would stay blocked and the one-second
                            // wait below would simply time out.
                            s_queueRunningHandle.Set();                                            //(2)loop中断の解除
                        }
                        if (s_addJobsEvent != null)
                        {
                            // Without this, an idle worker would never reach its cancellation
                            // check, because its idle wait has no timeout.
                            s_addJobsEvent.Set();                                                //(3)キュー再開の解除
                        }
                    }
                    //(4)キャッシュチェック処理の完了待ち【キャンセルのタイミングによっては、キャッシュチェック処理の完了を待たずにキャッシュチェック制御の終了処理へ進むことがある】
                    if (s_wait4CheckProcessCompleted != null)
                    {
                        // The bool returned by Wait is discarded, so no step below depends on
                        // whether the worker finished within the 1000 ms.
                        s_wait4CheckProcessCompleted.Wait(1000);

                        // The token source is disposed only inside this branch, that is only when
                        // the completion event exists; Initialize always creates the two together.
                        s_cancelTokenSource.Dispose();
                        s_cancelTokenSource = null;

                        s_wait4CheckProcessCompleted.Dispose();
                        s_wait4CheckProcessCompleted = null;
                    }
                    if (s_suspendList != null)
                    {
                        // Only the reference is dropped here; its contents were cleared above
                        // whenever a token source existed.
                        s_suspendList = null;
                    }
                    if (s_queueRunningHandle != null)
                    {
                        s_queueRunningHandle.Dispose();
                        s_queueRunningHandle = null;
                    }
                    if (s_addJobsEvent != null)
                    {
                        s_addJobsEvent.Dispose();
                        s_addJobsEvent = null;
                    }
                    // Queues and the unchecked-cache dictionary are emptied and dropped last;
                    // after this, public calls other than Initialize and Terminate run into these
                    // null fields.
                    if (s_firstQueue != null)
                    {
                        s_firstQueue.Clear();
                        s_firstQueue = null;
                    }
                    if (s_secondQueue != null)
                    {
                        s_secondQueue.Clear();
                        s_secondQueue = null;
                    }
                    if (s_uncheckedDeviceCacheList != null)
                    {
                        s_uncheckedDeviceCacheList.Clear();
                        s_uncheckedDeviceCacheList = null;
                    }
                    // The notification delegate is cleared and the task reference dropped, which
                    // reopens the guard in Initialize so the next call builds fresh state and
                    // starts a new worker.
                    s_notifyChangedDeviceCapabilities = null;
                    if (s_checkTask != null)
                    {
                        s_checkTask = null;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(targetFunc);
            }
        }

        /// <summary>
        /// キューイング
        /// </summary>
        /// <param name="i_priority">キャッシュチェックの優先度（First：低で高へ加算処理、Second：高の完了後に低の加算処理）</param>
        /// <param name="i_printerName">キャッシュチェック対象のプリンタ名</param>
        /// <param name="i_deviceCapabilityDataList">キャッシュチェック対象のデバイスケーパ</param>
        /// <param name="i_notifyCompletionDelegate">キャッシュチェック結果を返す要求元へ返すデリゲート</param>
        public static void Enqueue(DtCacheCheckPriority i_priority, string i_printerName, IList<CDtDeviceCapabilityData> i_deviceCapabilityDataList,
                                    Action<bool> i_notifyCompletionDelegate)
        {
            string targetFunc = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(targetFunc, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                    new object[] { i_priority, i_printerName, i_deviceCapabilityDataList, i_notifyCompletionDelegate });

                // All three checks throw before anything is queued or the group ID changes, so a
                // rejected call leaves the controller untouched.
                if (string.IsNullOrEmpty(i_printerName))
                {
                    throw new ArgumentException("プリンタ名が指定されていません。", "i_printerName");
                }
                if (i_deviceCapabilityDataList == null)
                {
                    throw new ArgumentNullException("i_deviceCapabilityDataList");
                }
                if (i_deviceCapabilityDataList.Count == 0)
                {
                    throw new ArgumentException("チェック用情報が空です。", "i_deviceCapabilityDataList");
                }

                // One job data object describes the whole request: printer name, the current group
                // ID and the caller's completion delegate. The closing completion job below is
                // built from this same instance.
                CDtDeviceCapabilityCheckJobData jobData = new CDtDeviceCapabilityCheckJobData(i_printerName, s_jobGroupID, i_notifyCompletionDelegate);

                // キャッシュチェックジョブを生成
                CDtDeviceCapabilityCheckJob cloneJob = new CDtDeviceCapabilityCheckJob(jobData);
                // Each capability entry becomes its own check job, queued in list order in the
                // chosen queue. Example: a list of three entries yields three check jobs followed
                // by one completion job, four queue items in total, all in the same queue.
                foreach (CDtDeviceCapabilityData data in i_deviceCapabilityDataList)
                {
                    // 追加情報をセットして、キューにジョブを追加する
                    CDtDeviceCapabilityCheckJob job = cloneJob.Clone() as CDtDeviceCapabilityCheckJob;
                    // An entry whose clone is not a CDtDeviceCapabilityCheckJob is skipped without
                    // error; the remaining entries are still queued.
                    if (job != null)
                    {
                        job.DeviceCapabilityData = data;
                        enqueue(i_priority, job);
                    }
                }
                // キャッシュチェックジョブのキューイングが完了したらjobGroupID単位で終了の通知を生成
                CDtDeviceCapabilityCheckJobNotifyCompletion endQueue = new CDtDeviceCapabilityCheckJobNotifyCompletion(jobData);
                // Queued after all check jobs in the same FIFO queue, so the worker reaches it
                // only after this request's checks; runJob then calls the delegate with true
                // unless the notification flag is already set.
                enqueue(i_priority, endQueue);

                // Incremented without a lock after queuing; in C#'s default unchecked context the
                // uint wraps from its maximum back to 0.
                s_jobGroupID++;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(targetFunc);
            }
        }

        /// <summary>
        /// 指定IDのジョブへ中断指示を要求するジョブをキューイングします。
        /// </summary>
        /// <param name="i_id">中断指示を要求するジョブID</param>
        public static void Suspend(uint i_id)
        {
            string targetFunc = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(targetFunc, "Argument1 = {0}", new object[] { i_id });

                // Locks on the dictionary itself, as Resume, Terminate and the worker's pause
                // check do; before Initialize the field is null and lock throws
                // ArgumentNullException.
                lock (s_suspendList)
                {
                    // A repeated Suspend for the same id keeps the existing status, so an id
                    // already Suspended stays Suspended, and another Suspend job is still queued
                    // below.
                    if (!s_suspendList.ContainsKey(i_id))
                    {
                        s_suspendList.Add(i_id, DtSuspendQueueStatus.Waiting);
                    }
                }
                // The Suspend job changes state only when the worker dequeues it; until then this
                // id stays Waiting and does not by itself pause the worker.
                CDtDeviceCapabilityCheckJobSuspend job = new CDtDeviceCapabilityCheckJobSuspend(i_id);
                // Always queued as high priority, so it overtakes all low-priority jobs; enqueue
                // also sets s_queueRunningHandle, waking a paused worker so it can process this
                // job.
                enqueue(DtCacheCheckPriority.First, job);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(targetFunc);
            }
        }

        /// <summary>
        /// 指定IDのジョブへ再開指示を要求するジョブをキューイングします。
        /// </summary>
        /// <param name="i_id">再開指示を要求するジョブID</param>
        public static void Resume(uint i_id)
        {
            string targetFunc = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(targetFunc, "Argument1 = {0}", new object[] { i_id });

                lock (s_suspendList)
                {
                    // An id that was never suspended, or was already resumed, is ignored and
                    // leaves the worker's state unchanged.
                    if (s_suspendList.ContainsKey(i_id))
                    {
                        // The id is removed whether it was Waiting or Suspended; if it was still
                        // Waiting, its queued Suspend job later finds no key in runJob and does
                        // nothing.
                        s_suspendList.Remove(i_id);
                        // The worker is released only when no other id remains Suspended. Example:
                        // ids 1 and 2 both Suspended; Resume(1) leaves the worker paused,
                        // Resume(2) sets the handle and the worker continues.
                        if (!s_suspendList.ContainsValue(DtSuspendQueueStatus.Suspended))
                        {
                            s_queueRunningHandle.Set();
                        }
                    }
                }
            }
            finally
            {
                // Logged from the finally block with null data, which writes only the prefix line,
                // even if the body threw.
                cacheCheckJobInformationLog(CIwLogger.GetMethodName(), null, DtCacheCheckPriority.First);
                CDtDefines.LOGGER.LogFunctionEnd(targetFunc);
            }
        }

        /// <summary>
        /// キャッシュチェック済みリスト設定値無効マーク設定
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public static void InvalidJobs(string i_printerName)
        {
            string targetFunc = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(targetFunc, "Argument1 = {0}", new object[] { i_printerName });

                // キュー内の該当プリンタのジョブを無効にする
                lock (s_jobsLockObject)
                {
                    // Only jobs still waiting in the queues are marked; a job already dequeued and
                    // running, and the printer's entries in the unchecked-cache dictionary, are
                    // not touched.
                    invalidJobs(s_firstQueue, i_printerName);
                    invalidJobs(s_secondQueue, i_printerName);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(targetFunc);
            }
        }

        /// <summary>
        /// キャッシュチェック処理が完了しているかを判定します。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>ture:処理完了、false:未完了</returns>
        public static bool IsCacheCheckCompleted(string i_printerName)
        {
            // 不具合があった場合に空のリストを呼び出さないように引数チェックしてなるべく早く気づけるように
            if (s_uncheckedDeviceCacheList == null)
            {
                // The exception is logged before it is thrown, so the misuse shows up in the log
                // even if the caller swallows it.
                Exception ex = new InvalidOperationException("s_uncheckedDeviceCacheListがnull");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            bool ret = false;
            // Unlike the private isCacheCheckCompleted, this public check never creates an entry:
            // a printer the worker has not yet examined reports false.
            lock (s_jobsLockObject)
            {
                // キャッシュ検証未完了リストで完了判断
                if (s_uncheckedDeviceCacheList.ContainsKey(i_printerName))
                {
                    // True for a null list, which marks a printer whose cache was not loaded when
                    // the worker first examined it, and for an empty list, where every pending
                    // entry has been verified and removed.
                    if (s_uncheckedDeviceCacheList[i_printerName] == null || s_uncheckedDeviceCacheList[i_printerName].Count == 0)
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }
        #region internal メソッド
        /// <summary>
        /// キャッシュチェック対象のプリンタを追加
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_deviceCapabilities">CacheManagerから出力したキャッシュ</param>
        internal static void AddCheckTargetPrinterName(string i_printerName, CDtDeviceCapabilities i_deviceCapabilities)
        {
            // The jobs lock is held while the list is built; createUncheckedDeviceCacheData takes
            // the same lock again, which Monitor allows for the owning thread.
            lock (s_jobsLockObject)
            {
                // Before Initialize or after Terminate the dictionary is null and the printer is
                // not recorded. If the printer already has an entry, the dictionary Add inside
                // throws ArgumentException and the event below is not set.
                if (s_uncheckedDeviceCacheList != null)
                {
                    // キャッシュ検証未完了リストを作成
                    createUncheckedDeviceCacheData(i_printerName, i_deviceCapabilities);
                }
                // Wakes a worker that is waiting idle, so its next idle scan can start verifying
                // the newly loaded printer.
                if (s_addJobsEvent != null && !s_addJobsEvent.IsSet)
                {
                    s_addJobsEvent.Set();
                }
            }
        }
        #endregion
        #region private メソッド
        /// <summary>
        /// キャッシュチェックジョブデータをキューから取り出します。
        /// </summary>
        /// <returns>キャッシュチェックジョブ</returns>
        private static CDtDeviceCapabilityCheckJobBase dequeue()
        {
            CDtDeviceCapabilityCheckJobBase ret = null;
            lock (s_jobsLockObject)
            {
                // Strict priority: the low-priority queue is read only when the high-priority
                // queue is empty. With both empty the result is null, which the worker treats as
                // its cue for an idle scan.
                if (s_firstQueue.Count > 0)
                {
                    ret = s_firstQueue.Dequeue();
                    cacheCheckJobInformationLog(CIwLogger.GetMethodName(), ret, DtCacheCheckPriority.First);
                }
                else if (s_secondQueue.Count > 0)
                {
                    ret = s_secondQueue.Dequeue();
                    cacheCheckJobInformationLog(CIwLogger.GetMethodName(), ret, DtCacheCheckPriority.Second);
                }
            }
            return ret;
        }

        /// <summary>
        /// キャッシュチェック処理
        /// </summary>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        private static void doCheckDeviceCacheProcessing(CancellationToken i_cancellationToken)
        {
            // The outer try exists only for its finally, which signals Terminate however the loop
            // ends.
            try
            {
                // Inside the loop, exceptions thrown during an iteration are handled by the inner
                // catch and the loop goes on; the cancellation check is what breaks out.
                while (true)
                {
                    try
                    {
                        // True means there was nothing to do this iteration, which sends the
                        // worker into its idle wait below.
                        bool isIdleCacheCheck = false;

                        // キャンセルされたか判定
                        if (i_cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        CDtDeviceCapabilityCheckJobBase queueData = dequeue();
                        // An empty queue triggers the idle scan, which verifies at most one
                        // pending entry of one loaded printer per iteration.
                        if (queueData == null)
                        {
                            // 内部情報取得プリンタのキャッシュチェック
                            isIdleCacheCheck = idleCacheCheck();
                        }
                        else
                        {
                            // ここでは、ジョブが有効か判定する。
                            // 無効となるケースは、
                            // (1)ファイルシステム上から該当プリンタのキャッシュファイルが削除されたこと、
                            // (2)キャッシュチェック失敗によりInvalidJobs()を呼び出したことの場合がある。
                            if (queueData.DeviceCapabilityCheckJobData.IsValid)
                            {
                                // runJob returns true only for a check job whose printer already
                                // counts as complete, and such a job also sends the worker toward
                                // its idle wait.
                                isIdleCacheCheck = runJob(queueData);    //(1-3)キャッシュチェック処理：job内容でキャッシュチェック処理を実行
                            }
                        }


                        //(1-4)キャッシュチェック処理:キューが空だったら以下の処理を行う
                        if (isIdleCacheCheck)
                        {
                            // キューが空だった場合
                            lock (s_jobsLockObject)
                            {
                                // Jobs added since the idle result was reached are handled at once
                                // instead of waiting; continue goes straight back to the
                                // cancellation check and dequeue.
                                if (s_firstQueue.Count > 0)
                                {
                                    continue;
                                }
                                else if (s_secondQueue.Count > 0)
                                {
                                    continue;
                                }

                                //(1-5)更なる追加キューが無ければ、キャッシュチェック処理:DLLリソースの開放
                                if (s_addJobsEvent.IsSet)
                                {
                                    s_addJobsEvent.Reset();
                                    ICollection<string> printerNames = null;
                                    // The release covers every printer the device manager has
                                    // cached, not only the ones checked during this spell.
                                    printerNames = CDtDeviceManager.CachePrinters;
                                    foreach (string printerName in printerNames)
                                    {
                                        CDtDeviceCapabilities caps = CDtDeviceManager.GetDeviceCapabilities(printerName, null);
                                        if (caps != null)
                                        {
                                            if (caps.CcdSdkWrapper != null)
                                            {
                                                caps.CcdSdkWrapper.ReleaseResource();
                                            }
                                        }
                                    }
                                }
                            }
                            // Waits without timeout or token, outside the lock; a Set that happens
                            // between leaving the lock and this call is not lost, because the
                            // event stays signalled until reset.
                            s_addJobsEvent.Wait();    //(1-6)キュー待機
                        }

                        //(1-7)キュー処理の再開待機
                        lock (s_suspendList)
                        {
                            // Lock order here is suspend dictionary first, then jobs lock; code
                            // that needs both should take them in the same order.
                            lock (s_jobsLockObject)
                            {
                                // キューが残っている場合は、中断チェックをスキップしてキュー処理を実行する
                                if (s_firstQueue.Count > 0)
                                {
                                    // Example: with id 5 Suspended and any job still in the
                                    // high-priority queue, the worker keeps processing that queue
                                    // and pauses only once it is empty; low-priority jobs get no
                                    // such exemption.
                                    continue;
                                }
                            }

                            // 中断中のキューがあれば、キューイング再開指示を受けるまで待機状態へ
                            if (s_suspendList.ContainsValue(DtSuspendQueueStatus.Suspended))
                            {
                                // Checking and resetting under the suspend-dictionary lock, which
                                // Resume also holds while it removes an id and sets the handle,
                                // keeps Resume's Set from falling between the check and this
                                // Reset.
                                s_queueRunningHandle.Reset();
                            }
                        }
                        // Outside the locks; passes at once when the handle is set, otherwise
                        // blocks until Resume clears the last Suspended id, a high-priority
                        // enqueue sets it, or Terminate releases it.
                        s_queueRunningHandle.Wait();
                    }
                    catch (Exception ex)
                    {
                        // After an error the worker raises the change delegate for each cached
                        // printer whose device cache is loaded, then continues the loop.
                        CDtDefines.LOGGER.LogErrorException(ex);
                        ICollection<string> printerNames = CDtDeviceManager.CachePrinters;
                        foreach (string printerName in printerNames)
                        {
                            if (CDtDeviceManager.IsLoadedDeviceCache(printerName))
                            {
                                s_notifyChangedDeviceCapabilities.Invoke(printerName);
                                cacheCheckJobInformationLog(CIwLogger.GetMethodName(), ex, DtCacheCheckPriority.None);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Signals Terminate that the worker has left its loop; this is the only place the
                // event is set.
                s_wait4CheckProcessCompleted.Set();
            }
        }

        /// <summary>
        /// ジョブを実行します。
        /// </summary>
        /// <param name="i_jobDta">キュー状態を管理するデータ</param>
        /// <returns>true:ジョブ実行する必要がない, false：ジョブ実行した</returns>
        private static bool runJob(CDtDeviceCapabilityCheckJobBase i_jobDta)
        {
            // Stays false for Suspend and NotifyCompletion jobs and for check jobs that reach
            // verification; it becomes true only when the printer counts as complete.
            bool ret = false;

            switch (i_jobDta.JobType)
            {
                case DtCacheCheckJobType.DeviceCacheCheck:
                    CDtDeviceCapabilityCheckJob checkData = i_jobDta as CDtDeviceCapabilityCheckJob;

                    // デバイスケーパの検証が完了しているかチェック
                    ret = isCacheCheckCompleted(checkData.DeviceCapabilityCheckJobData.PrinterName);
                    if (!ret)
                    {
                        bool isRegisteredJob = false;
                        lock (s_jobsLockObject)
                        {
                            // 未処理状態のリストからキャッシュチェック対象のデバイスケーパが未処理状態か判定
                            List<CDtDeviceCapabilityConditionData> unCheckedCaches = s_uncheckedDeviceCacheList[checkData.DeviceCapabilityCheckJobData.PrinterName];
                            foreach (CDtDeviceCapabilityConditionData cacheData in unCheckedCaches)
                            {
                                // Only the first entry with a matching identifier is examined; the
                                // break below stops the search whether or not the job turns out to
                                // be registered.
                                if (cacheData.DeviceCapabilityIdentifier == checkData.DeviceCapabilityData.DeviceCapabilityIdentifier)
                                {
                                    // A job without conditions is registered by identifier alone;
                                    // with conditions, the condition derived from the job must
                                    // still be in the entry's pending list, and that match relies
                                    // on the condition types' Equals.
                                    if (checkData.DeviceCapabilityData.Conditions == null)
                                    {
                                        isRegisteredJob = true;
                                    }
                                    else
                                    {
                                        // createCacheCheckCondition runs while the jobs lock is
                                        // held, and for some identifiers it fetches and releases
                                        // the printer's capabilities from the device manager.
                                        object condition = createCacheCheckCondition(checkData,
                                                                                     checkData.DeviceCapabilityCheckJobData.PrinterName);
                                        if (cacheData.Conditions.Contains(condition))
                                        {
                                            isRegisteredJob = true;
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        // 未処理状態のリストに登録されたキャッシュチェック対象ならキャッシュのチェックを実行する
                        if (isRegisteredJob)
                        {
                            if (checkData != null)
                            {
                                string printerName = checkData.DeviceCapabilityCheckJobData.PrinterName;
                                bool checkResult = true;
                                try
                                {
                                    cacheCheckJobInformationLog("runJob", checkData, DtCacheCheckPriority.None);
                                    // An exception from verification counts as a failed check and
                                    // is handled below like a false result.
                                    checkResult = CDtDeviceCapabilityCacheChecker.VerifyDeviceCapabilityCache(printerName,
                                                                                                              checkData.DeviceCapabilityCheckJobData.DriverName,
                                                                                                              checkData.DeviceCapabilityCheckJobData.PortName,
                                                                                                              checkData.DeviceCapabilityData);
                                }
                                catch (Exception ex)
                                {
                                    CDtDefines.LOGGER.LogErrorException(ex);
                                    checkResult = false;
                                    cacheCheckJobInformationLog(CIwLogger.GetMethodName(), ex, DtCacheCheckPriority.None);
                                }
                                finally
                                {
                                    cacheCheckJobInformationLog("checkResult", checkResult, DtCacheCheckPriority.None);
                                }

                                // キャッシュチェックした結果が異常の場合は、パフォーマンス向上の為に、キャッシュチェック済みリスト設定値無効マーク設定
                                if (!checkResult)
                                {
                                    InvalidJobs(printerName);
                                    s_notifyChangedDeviceCapabilities.Invoke(printerName);                                                        //CDtDeviceCapabilitiesのキャッシュ変更通知用デリゲート
                                }
                                else
                                {
                                    // On success the matching entry, or just its one condition, is
                                    // removed from the unchecked list.
                                    removeUncheckedCacheList(checkData, printerName);
                                }
                            }
                        }
                    }
                    break;
                case DtCacheCheckJobType.Suspend:
                    CDtDeviceCapabilityCheckJobSuspend suspendData = i_jobDta as CDtDeviceCapabilityCheckJobSuspend;
                    // A Suspend job only flips an id that is still in the dictionary; if Resume
                    // removed it before the job ran, no pause follows.
                    if (s_suspendList.ContainsKey(suspendData.SuspendID))
                    {
                        s_suspendList[suspendData.SuspendID] = DtSuspendQueueStatus.Suspended;
                    }
                    break;
                case DtCacheCheckJobType.NotifyCompletion:
                    CDtDeviceCapabilityCheckJobNotifyCompletion notifyCompletionData = i_jobDta as CDtDeviceCapabilityCheckJobNotifyCompletion;
                    // A queued completion job whose job data InvalidJobs marked invalid is dropped
                    // by the worker and never reaches this call; otherwise the delegate receives
                    // true unless the flag is already set.
                    if (!notifyCompletionData.DeviceCapabilityCheckJobData.IsNotifiedCompletion)
                    {
                        // 完了通知済みでなければ、キャッシュチェックの成功を通知する。
                        notifyCompletionData.DeviceCapabilityCheckJobData.NotifyCompletionDelegate(true);
                    }
                    break;
            }

            return ret;

        }

        /// <summary>
        /// 内部情報取得プリンタのキャッシュチェック要求
        /// </summary>
        /// <returns>true:ジョブ実行する必要がない, false：ジョブ実行した</returns>
        private static bool idleCacheCheck()
        {
            bool ret = false;

            // 内部情報取得プリンタのキャッシュチェック
            ICollection<string> cachePrinters = CDtDeviceManager.CachePrinters;
            // Overwritten for each printer, so after the loop it reflects only the printer the
            // loop stopped at: the one just verified, or the last printer in the collection.
            bool isExistCacheLoadPrinter = false;
            foreach (string printerName in cachePrinters)
            {
                // デバイスケーパキャッシュが取得済みか判定
                isExistCacheLoadPrinter = CDtDeviceManager.IsLoadedDeviceCache(printerName);
                if (isExistCacheLoadPrinter)
                {
                    // 内部情報取得プリンタのキャッシュが完了しているかチェック
                    ret = isCacheCheckCompleted(printerName);
                    if (!ret)
                    {
                        // Pending entries are verified from the front, one per call. A freshly
                        // built list always holds at least the five unconditional entries, with
                        // AvailableItem first.
                        CDtDeviceCapabilityConditionData conditionData = s_uncheckedDeviceCacheList[printerName][0];

                        cacheCheckJobInformationLog(CIwLogger.GetMethodName(), conditionData, DtCacheCheckPriority.None);

                        bool checkResult = true;
                        try
                        {
                            // キャッシュのチェック最適化を行う
                            CDtDeviceCapabilities caps = CDtDeviceManager.GetDeviceCapabilities(printerName, null);
                            CDtDeviceCapabilities copyCaps = null;
                            CDtReadWriteAccess tmpAccesser = null;
                            try
                            {
                                copyCaps = new CDtDeviceCapabilities();
                                tmpAccesser = new CDtReadWriteAccess();
                                copyCaps.Initialize(printerName, caps.DriverName, null, tmpAccesser);
                                checkResult = CDtDeviceCapabilityCacheChecker.VerifyDeviceCapabilityCache(conditionData, caps,
                                                                                                          copyCaps, printerName);
                            }
                            finally
                            {
                                // The temporary instance and accessor are disposed even when
                                // verification throws.
                                if (copyCaps != null)
                                {
                                    copyCaps.Dispose();
                                    copyCaps = null;
                                }
                                if (tmpAccesser != null)
                                {
                                    tmpAccesser.Dispose();
                                    tmpAccesser = null;
                                }
                            }
                            CDtDeviceManager.ReleaseDeviceCapabilities(printerName, caps.IsDeletionCache);
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                            checkResult = false;
                            cacheCheckJobInformationLog(CIwLogger.GetMethodName(), ex, DtCacheCheckPriority.None);
                        }
                        finally
                        {
                            cacheCheckJobInformationLog("checkResult", checkResult, DtCacheCheckPriority.None);
                        }

                        // キャッシュチェックした結果が異常の場合は、キャッシュ再取得を指示を行う
                        if (!checkResult)
                        {
                            s_notifyChangedDeviceCapabilities.Invoke(printerName);	//CDtDeviceCapabilitiesのキャッシュ変更通知用デリゲート
                        }
                        else
                        {
                            lock (s_jobsLockObject)
                            {
                                // Example: a list [AvailableItem, OutputPaperInfo,
                                // IsAvailableInsert] becomes [OutputPaperInfo, IsAvailableInsert],
                                // so the next idle call verifies OutputPaperInfo.
                                List<CDtDeviceCapabilityConditionData> unCheckedCaches = s_uncheckedDeviceCacheList[printerName];
                                unCheckedCaches.RemoveAt(0);	//キャッシュチェック負荷軽減のため、次回チェック実行処理までの間にチェックされないように検証完了したキャッシュを削除する。
                            }
                        }
                        // Only one entry is verified per call; returning false makes the worker
                        // loop again without waiting, so pending entries are worked through one
                        // iteration at a time while queued jobs still take precedence.
                        break;
                    }
                }
            }

            // キャッシュ取得済みプリンタが無い場合は、キャッシュチェック要求無しとして扱う
            if (!isExistCacheLoadPrinter)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// indexに対応するキャッシュ検証未完了リストを削除します。
        /// </summary>
        /// <param name="i_checkData">キャッシュチェックジョブ</param>
        /// <param name="i_printerName">プリンタ名</param>
        private static void removeUncheckedCacheList(CDtDeviceCapabilityCheckJob i_checkData, string i_printerName)
        {
            lock (s_jobsLockObject)
            {
                // The list is looked up by the job's own printer name; i_printerName is used only
                // to derive the condition.
                List<CDtDeviceCapabilityConditionData> unCheckedCaches = s_uncheckedDeviceCacheList[i_checkData.DeviceCapabilityCheckJobData.PrinterName];
                int count = unCheckedCaches.Count;
                int index = 0;
                bool isIndex = false;
                // Linear search for the first entry with the job's identifier; if none is found,
                // nothing is removed.
                for (index = 0; index < count; index++)
                {
                    if (unCheckedCaches[index].DeviceCapabilityIdentifier == i_checkData.DeviceCapabilityData.DeviceCapabilityIdentifier)
                    {
                        isIndex = true;
                        break;
                    }
                }

                if (isIndex)
                {
                    if (i_checkData.DeviceCapabilityData.Conditions == null)
                    {
                        // Without conditions the whole identifier entry is removed at once.
                        unCheckedCaches.RemoveAt(index);
                    }
                    else
                    {
                        // With conditions, only the one condition derived from the job leaves the
                        // entry's list; the entry stays even when that list becomes empty, until
                        // the idle scan verifies it at the front and removes it.
                        switch (i_checkData.DeviceCapabilityData.DeviceCapabilityIdentifier)
                        {
                            case DtDeviceCapabilityIdentifier.PrintableArea:
                                CDtPrintableAreaCondition printableAreaCondition = createCacheCheckCondition(i_checkData, i_printerName) as CDtPrintableAreaCondition;
                                if (unCheckedCaches[index].Conditions.Contains(printableAreaCondition))
                                {
                                    unCheckedCaches[index].Conditions.Remove(printableAreaCondition);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.StaplePositionAlternative:
                                CDtStaplePositionCondition staplePositionCondition = createCacheCheckCondition(i_checkData, i_printerName) as CDtStaplePositionCondition;
                                if (unCheckedCaches[index].Conditions.Contains(staplePositionCondition))
                                {
                                    unCheckedCaches[index].Conditions.Remove(staplePositionCondition);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.HolePunchAlternative:
                                CDtHolePunchCondition holePunchCondition = createCacheCheckCondition(i_checkData, i_printerName) as CDtHolePunchCondition;
                                if (unCheckedCaches[index].Conditions.Contains(holePunchCondition))
                                {
                                    unCheckedCaches[index].Conditions.Remove(holePunchCondition);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.ZFoldMixedPaperConditionAlternative:
                                CDtZFoldMixedPaperCondition zFoldMixedPaperCondition = createCacheCheckCondition(i_checkData, i_printerName) as CDtZFoldMixedPaperCondition;
                                if (unCheckedCaches[index].Conditions.Contains(zFoldMixedPaperCondition))
                                {
                                    unCheckedCaches[index].Conditions.Remove(zFoldMixedPaperCondition);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.FoldingHolePunchConditionAlternative:
                                CDtFoldingHolePunchCondition foldingHolePunchCondition = createCacheCheckCondition(i_checkData, i_printerName) as CDtFoldingHolePunchCondition;
                                if (unCheckedCaches[index].Conditions.Contains(foldingHolePunchCondition))
                                {
                                    unCheckedCaches[index].Conditions.Remove(foldingHolePunchCondition);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.FoldingStaplePosConditionAlternative:
                                CDtFoldingStaplePosCondition foldingStaplePosCondition = createCacheCheckCondition(i_checkData, i_printerName) as CDtFoldingStaplePosCondition;
                                if (unCheckedCaches[index].Conditions.Contains(foldingStaplePosCondition))
                                {
                                    unCheckedCaches[index].Conditions.Remove(foldingStaplePosCondition);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.FoldPatternAlternative:
                                CDtFoldPatternCondition foldPatternAlternative = createCacheCheckCondition(i_checkData, i_printerName) as CDtFoldPatternCondition;
                                if (unCheckedCaches[index].Conditions.Contains(foldPatternAlternative))
                                {
                                    unCheckedCaches[index].Conditions.Remove(foldPatternAlternative);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.OutputOffset:
                                CDtOutputOffsetCondition outputOffsetCondition = createCacheCheckCondition(i_checkData, i_printerName) as CDtOutputOffsetCondition;
                                if (unCheckedCaches[index].Conditions.Contains(outputOffsetCondition))
                                {
                                    unCheckedCaches[index].Conditions.Remove(outputOffsetCondition);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.OutputRotate:
                                CDtOutputRotateCondition outputRotateCondition = createCacheCheckCondition(i_checkData, i_printerName) as CDtOutputRotateCondition;
                                if (unCheckedCaches[index].Conditions.Contains(outputRotateCondition))
                                {
                                    unCheckedCaches[index].Conditions.Remove(outputRotateCondition);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.BindingLocationAlternative:
                            case DtDeviceCapabilityIdentifier.BookletBindingLocationAlternative:
                                // The condition for both binding identifiers is a boxed short,
                                // unboxed here and boxed again for the comparison, so Contains
                                // compares by value.
                                short bindingLocationAlternative = (short)createCacheCheckCondition(i_checkData, i_printerName);
                                if (unCheckedCaches[index].Conditions.Contains(bindingLocationAlternative))
                                {
                                    unCheckedCaches[index].Conditions.Remove(bindingLocationAlternative);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.OutputBinAlternative:
                                CDtOutputBinConditionBase outputBinAlternative = createCacheCheckCondition(i_checkData, i_printerName) as CDtOutputBinConditionBase;
                                if (unCheckedCaches[index].Conditions.Contains(outputBinAlternative))
                                {
                                    unCheckedCaches[index].Conditions.Remove(outputBinAlternative);
                                }
                                break;

                            case DtDeviceCapabilityIdentifier.PhysicalPaperSize:
                                // Paper sizes are compared as boxed ints, matching the int keys
                                // stored for PhysicalPaperSize when the list was built.
                                int physicalPaperSizeList = (int)createCacheCheckCondition(i_checkData, i_printerName);
                                if (unCheckedCaches[index].Conditions.Contains(physicalPaperSizeList))
                                {
                                    unCheckedCaches[index].Conditions.Remove(physicalPaperSizeList);
                                }
                                break;

                            // For these identifiers a job with conditions removes nothing and the
                            // entry is left for the idle scan; identifiers not named in the switch
                            // fall through the same way.
                            case DtDeviceCapabilityIdentifier.FoldingAlternative:
                            case DtDeviceCapabilityIdentifier.FoldingAlternativeForPaperSize:
                            case DtDeviceCapabilityIdentifier.ColorModeAlternative:
                            case DtDeviceCapabilityIdentifier.TwoToneColorCombinationsAlternative:
                            case DtDeviceCapabilityIdentifier.MaxPaperWidthHeight:
                            case DtDeviceCapabilityIdentifier.MinPaperWidthHeight:
                            case DtDeviceCapabilityIdentifier.HolePunchNumber:
                            case DtDeviceCapabilityIdentifier.IsAvailableTrustPrint:
                            case DtDeviceCapabilityIdentifier.SheetInsertDeviceInfo:
                            case DtDeviceCapabilityIdentifier.IsAvailableTwoToneColor:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// キャッシュチェック条件の生成
        /// </summary>
        /// <param name="i_checkData">キャッシュチェック実行要求時のデータ</param>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>デバイスケーパの条件【取得できなかった場合はnull】</returns>
        private static object createCacheCheckCondition(CDtDeviceCapabilityCheckJob i_checkData, string i_printerName)
        {
            object conditionData = null;
            // Capabilities are fetched only for the three identifiers whose condition needs
            // printer data; the finally releases them whenever they were fetched, even if a
            // creator throws.
            CDtDeviceCapabilities caps = null;
            try
            {
                switch (i_checkData.DeviceCapabilityData.DeviceCapabilityIdentifier)
                {
                    case DtDeviceCapabilityIdentifier.PrintableArea:
                        caps = CDtDeviceManager.GetDeviceCapabilities(i_printerName, null);
                        // Printable-area conditions are built from the printer's output paper
                        // sizes together with the job's conditions.
                        CDtPrintableAreaCondition printableAreaCondition = CDtDeviceCapabilityCacheChecker.CreatePrintableAreaCondition(caps.OutputPaperSizes,
                                                                                                                                        i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = printableAreaCondition;
                        break;

                    case DtDeviceCapabilityIdentifier.StaplePositionAlternative:
                        caps = CDtDeviceManager.GetDeviceCapabilities(i_printerName, null);
                        CDtStaplePositionCondition staplePositionCondition = CDtDeviceCapabilityCacheChecker.CreateStaplePositionCondition(caps,
                                                                                                                                            i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = staplePositionCondition;
                        break;

                    case DtDeviceCapabilityIdentifier.HolePunchAlternative:
                        CDtHolePunchCondition holePunchCondition = CDtDeviceCapabilityCacheChecker.CreateHolePunchCondition(i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = holePunchCondition;
                        break;

                    case DtDeviceCapabilityIdentifier.ZFoldMixedPaperConditionAlternative:
                        CDtZFoldMixedPaperCondition zFoldMixedPaperCondition = CDtDeviceCapabilityCacheChecker.CreateZFoldMixedPaperCondition(i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = zFoldMixedPaperCondition;
                        break;

                    case DtDeviceCapabilityIdentifier.FoldingHolePunchConditionAlternative:
                        CDtFoldingHolePunchCondition foldingHolePunchCondition = CDtDeviceCapabilityCacheChecker.CreateFoldingHolePunchCondition(i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = foldingHolePunchCondition;
                        break;

                    case DtDeviceCapabilityIdentifier.FoldingStaplePosConditionAlternative:
                        CDtFoldingStaplePosCondition foldingStaplePosCondition = CDtDeviceCapabilityCacheChecker.CreateFoldingStaplePosCondition(i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = foldingStaplePosCondition;
                        break;

                    case DtDeviceCapabilityIdentifier.FoldPatternAlternative:
                        CDtFoldPatternCondition outputPatternConditions = CDtDeviceCapabilityCacheChecker.CreateFoldPatternCondition(i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = outputPatternConditions;
                        break;

                    case DtDeviceCapabilityIdentifier.OutputOffset:
                        CDtOutputOffsetCondition outputOffsetCondition = CDtDeviceCapabilityCacheChecker.CreateOutputOffsetCondition(i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = outputOffsetCondition;
                        break;

                    case DtDeviceCapabilityIdentifier.OutputRotate:
                        CDtOutputRotateCondition outputRotateCondition = CDtDeviceCapabilityCacheChecker.CreateOutputRotateCondition(i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = outputRotateCondition;
                        break;

                    case DtDeviceCapabilityIdentifier.BindingLocationAlternative:
                    case DtDeviceCapabilityIdentifier.BookletBindingLocationAlternative:
                        // The paper orientation attribute is read from the job's conditions and
                        // converted to an item value, the form stored as binding-location keys.
                        short bindingLocationAlternative = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValueOfPaperOrient(
                            (int)i_checkData.DeviceCapabilityData.Conditions[DtAttribute.PaperOrient]);
                        conditionData = bindingLocationAlternative;
                        break;

                    case DtDeviceCapabilityIdentifier.OutputBinAlternative:
                        caps = CDtDeviceManager.GetDeviceCapabilities(i_printerName, null);
                        CDtOutputBinConditionBase outputBinAlternative = CDtDeviceCapabilityCacheChecker.CreateOutputBinConditionBase(caps,
                                                                                                                                        i_checkData.DeviceCapabilityData.Conditions);
                        conditionData = outputBinAlternative;
                        break;

                    case DtDeviceCapabilityIdentifier.PhysicalPaperSize:
                        // The paper size attribute is unboxed as int; this is the value
                        // removeUncheckedCacheList compares against.
                        int paperSize = (int)i_checkData.DeviceCapabilityData.Conditions[DtAttribute.PaperSize];
                        conditionData = paperSize;
                        break;

                    // These identifiers have no condition, so null is returned for them, as for
                    // any identifier not named here.
                    case DtDeviceCapabilityIdentifier.FoldingAlternative:
                    case DtDeviceCapabilityIdentifier.FoldingAlternativeForPaperSize:
                    case DtDeviceCapabilityIdentifier.ColorModeAlternative:
                    case DtDeviceCapabilityIdentifier.TwoToneColorCombinationsAlternative:
                    case DtDeviceCapabilityIdentifier.MaxPaperWidthHeight:
                    case DtDeviceCapabilityIdentifier.MinPaperWidthHeight:
                    case DtDeviceCapabilityIdentifier.HolePunchNumber:
                    case DtDeviceCapabilityIdentifier.IsAvailableTrustPrint:
                    case DtDeviceCapabilityIdentifier.SheetInsertDeviceInfo:
                    case DtDeviceCapabilityIdentifier.IsAvailableTwoToneColor:
                        break;
                }
            }
            finally
            {
                if (caps != null)
                {
                    CDtDeviceManager.ReleaseDeviceCapabilities(i_printerName, caps.IsDeletionCache);
                }
            }
            return conditionData;
        }

        /// <summary>
        /// キューにエンキューします。
        /// </summary>
        /// <param name="i_priority">キャッシュチェックの優先度</param>
        /// <param name="i_queueData">ジョブ状態を管理する辞書</param>
        private static void enqueue(DtCacheCheckPriority i_priority, CDtDeviceCapabilityCheckJobBase i_queueData)
        {
            try
            {
                lock (s_jobsLockObject)
                {
                    bool enqueueSucceed = false;
                    // Only First and Second store the job; any other priority leaves both queues
                    // and both events untouched, though the job is still logged.
                    switch (i_priority)
                    {
                        case DtCacheCheckPriority.First:
                            s_firstQueue.Enqueue(i_queueData);
                            enqueueSucceed = true;
                            // A high-priority job also releases a paused worker; after running it,
                            // the worker re-checks the suspend dictionary and pauses again if an
                            // id is still Suspended and the high-priority queue is empty.
                            if (!s_queueRunningHandle.IsSet)
                            {
                                // 低を待っているようであれば、キューの処理を再開して、highを処理できるようにする
                                s_queueRunningHandle.Set();
                            }
                            break;
                        case DtCacheCheckPriority.Second:
                            s_secondQueue.Enqueue(i_queueData);
                            enqueueSucceed = true;
                            break;
                    }
                    if (enqueueSucceed)
                    {
                        // Wakes an idle worker; the IsSet test only avoids a redundant Set.
                        if (!s_addJobsEvent.IsSet)
                        {
                            s_addJobsEvent.Set();
                        }
                    }
                }
            }
            finally
            {
                // Logging sits in finally so the attempt is traced even when the queues are null
                // and the enqueue throws.
                cacheCheckJobInformationLog(CIwLogger.GetMethodName(), i_queueData, i_priority);
            }
        }

        /// <summary>
        /// キャッシュチェックのジョブ情報ログをTrace情報へ出力
        /// </summary>
        /// <param name="i_logPrefix">ログの先頭プレフィクス</param>
        /// <param name="i_logData">ログ情報</param>
        /// <param name="i_priority">キューの中のジョブキュー</param>
        private static void cacheCheckJobInformationLog(string i_logPrefix, object i_logData, DtCacheCheckPriority i_priority)
        {
            // Dispatches on the runtime type of i_logData: check job, completion job, Suspend job,
            // condition data, exception, any other non-null object such as the bool check result,
            // and null as the bare prefix.
            CDtDeviceCapabilityCheckJob job = i_logData as CDtDeviceCapabilityCheckJob;
            if (job != null)
            {
                // None comes from execution-time logs, which omit the priority; enqueue and
                // dequeue pass the queue's priority so it appears in the line.
                if (i_priority == DtCacheCheckPriority.None)
                {
                    CDtDefines.LOGGER.LogInformation("\t[{0} CacheCheckJob] DeviceCapabilityIdentifier:{1}",
                                                     new object[] { i_logPrefix, job.DeviceCapabilityData.DeviceCapabilityIdentifier });
                }
                else
                {
                    CDtDefines.LOGGER.LogInformation("\t[{0} CacheCheckJob] Priority:{1}, DeviceCapabilityIdentifier:{2}",
                                                     new object[] { i_logPrefix, i_priority, job.DeviceCapabilityData.DeviceCapabilityIdentifier });
                }
            }
            else
            {
                CDtDeviceCapabilityCheckJobNotifyCompletion notifyCompletionJob = i_logData as CDtDeviceCapabilityCheckJobNotifyCompletion;
                if (notifyCompletionJob != null)
                {
                    CDtDefines.LOGGER.LogInformation("\t[{0} CheckJobNotifyCompletion] Priority:{1}",
                                                     new object[] { i_logPrefix, i_priority });
                }
                else
                {
                    CDtDeviceCapabilityCheckJobSuspend suspendData = i_logData as CDtDeviceCapabilityCheckJobSuspend;
                    if (suspendData != null)
                    {
                        CDtDefines.LOGGER.LogInformation("\t[{0} Suspend]", new object[] { i_logPrefix });
                    }
                    else
                    {
                        CDtDeviceCapabilityConditionData conditionData = i_logData as CDtDeviceCapabilityConditionData;
                        if (conditionData != null)
                        {
                            CDtDefines.LOGGER.LogInformation("\t[{0}] DeviceCapabilityIdentifier : {1}",
                                                             new object[] { i_logPrefix, conditionData.DeviceCapabilityIdentifier });
                        }
                        else
                        {
                            Exception ex = i_logData as Exception;
                            if (ex != null)
                            {
                                CDtDefines.LOGGER.LogInformation("\t[{0}] Type : {1}, Message : {2}",
                                     new object[] { i_logPrefix, ex.GetType(), ex.Message });

                            }
                            else if (i_logData != null)
                            {
                                CDtDefines.LOGGER.LogInformation("\t[{0}] : {1}", new object[] { i_logPrefix, i_logData });
                            }
                            else
                            {
                                CDtDefines.LOGGER.LogInformation("\t[{0}]", new object[] { i_logPrefix });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// デバイスケーパのキャッシュチェック処理が完了しているかを判定します。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>true:完了、false:未完了</returns>
        private static bool isCacheCheckCompleted(string i_printerName)
        {
            bool ret = false;
            lock (s_jobsLockObject)
            {
                // An existing key decides the answer without touching the device manager.
                if (s_uncheckedDeviceCacheList.ContainsKey(i_printerName))
                {
                    // キャッシュ検証未完了リストで完了判断
                    if (s_uncheckedDeviceCacheList[i_printerName] == null || s_uncheckedDeviceCacheList[i_printerName].Count == 0)
                    {
                        ret = true;
                    }
                }
                else
                {
                    // 内部情報が取得済みの場合は、この後キャッシュ検証を実施していくので、内部情報が未取得のものはスキップ
                    if (CDtDeviceManager.IsLoadedDeviceCache(i_printerName))
                    {
                        CDtDeviceCapabilities caps = CDtDeviceManager.GetDeviceCapabilities(i_printerName, null);

                        createUncheckedDeviceCacheData(i_printerName, caps);
                        // The capabilities fetched for building the list are handed back right
                        // after.
                        CDtDeviceManager.ReleaseDeviceCapabilities(i_printerName, caps.IsDeletionCache);
                    }
                    else
                    {
                        // An unseen printer without a loaded cache gets a null entry and reports
                        // true; because the key now exists, later calls keep reporting it complete
                        // even after its cache loads.
                        s_uncheckedDeviceCacheList.Add(i_printerName, null);
                        ret = true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// キャッシュ検証未完了リストを生成します。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_deviceCapabilities">CacheManagerから出力したキャッシュ</param>
        private static void createUncheckedDeviceCacheData(string i_printerName, CDtDeviceCapabilities i_deviceCapabilities)
        {
            // The list is built without the lock and published under it only at the end.
            List<CDtDeviceCapabilityConditionData> unCheckedCaches = new List<CDtDeviceCapabilityConditionData>();

            #region CDtDeviceCapabilitiesの項目でCDtDeviceCapabilityIdentifierに対応するもの
            // 特定印刷可能領域

            unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.AvailableItem, null));

            // 出力用紙情報
            if (i_deviceCapabilities.OutputPaperInfo.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.OutputPaperInfo, null));
            }
            // ビニーング位置選択肢群（用紙方向別）
            if (i_deviceCapabilities.BindingLocationAlternative.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                // Each binding-location key becomes one pending condition, boxed as short; runJob
                // and removeUncheckedCacheList compare boxed shorts against these.
                foreach (short itemValue in i_deviceCapabilities.BindingLocationAlternative.Keys)
                {
                    object condition = itemValue;
                    checkConditions.Add(condition);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.BindingLocationAlternative, checkConditions));
            }
            // ステープル位置選択肢群
            if (i_deviceCapabilities.StaplePositionAlternative.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                // Keys are stored as they are, and each one is cleared only by a successful job
                // whose derived condition equals it. Example: three staple-position keys give one
                // entry with three pending conditions, removed one per successful job.
                foreach (object conditions in i_deviceCapabilities.StaplePositionAlternative.Keys)
                {
                    checkConditions.Add(conditions);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.StaplePositionAlternative, checkConditions));
            }
            // 折り選択肢配列
            if (i_deviceCapabilities.FoldingAlternative.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.FoldingAlternative, null));
            }
            // 用紙サイズ別折選択肢
            if (i_deviceCapabilities.FoldingAlternativeForPaperSize.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                // Keys are stored as boxed ints, but removeUncheckedCacheList removes no single
                // condition for this identifier, so they go only with the whole entry, through the
                // idle scan or a job without conditions.
                foreach (int outputPaper in i_deviceCapabilities.FoldingAlternativeForPaperSize.Keys)
                {
                    object condition = outputPaper;
                    checkConditions.Add(condition);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.FoldingAlternativeForPaperSize, checkConditions));
            }
            // 出力パターン選択肢配列
            if (i_deviceCapabilities.FoldPatternAlternative.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                foreach (object conditions in i_deviceCapabilities.FoldPatternAlternative.Keys)
                {
                    checkConditions.Add(conditions);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.FoldPatternAlternative, checkConditions));
            }
            // 折り＋穴あけ位置選択肢配列
            if (i_deviceCapabilities.FoldingHolePunchConditionAlternative.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                foreach (object conditions in i_deviceCapabilities.FoldingHolePunchConditionAlternative.Keys)
                {
                    checkConditions.Add(conditions);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.FoldingHolePunchConditionAlternative, checkConditions));
            }
            // 折り＋ステープル位置選択肢配列
            if (i_deviceCapabilities.FoldingStaplePosConditionAlternative.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                foreach (object conditions in i_deviceCapabilities.FoldingStaplePosConditionAlternative.Keys)
                {
                    checkConditions.Add(conditions);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.FoldingStaplePosConditionAlternative, checkConditions));
            }
            // Zつ折り違い排紙選択肢配列
            if (i_deviceCapabilities.ZFoldMixedPaperConditionAlternative.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                foreach (object conditions in i_deviceCapabilities.ZFoldMixedPaperConditionAlternative.Keys)
                {
                    checkConditions.Add(conditions);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.ZFoldMixedPaperConditionAlternative, checkConditions));
            }
            // 穴あけ位置選択肢配列
            if (i_deviceCapabilities.HolePunchAlternative.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                foreach (object conditions in i_deviceCapabilities.HolePunchAlternative.Keys)
                {
                    checkConditions.Add(conditions);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.HolePunchAlternative, checkConditions));
            }
            // カラー／モノクロ選択肢配列
            if (i_deviceCapabilities.ColorModeAlternative.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.ColorModeAlternative, null));
            }
            // 2色モード選択肢配列
            if (i_deviceCapabilities.TwoToneColorAlternative.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.TwoToneColorCombinationsAlternative, null));
            }
            // 最大用紙サイズ
            if (i_deviceCapabilities.MaxPaperWidthHeight.Width != -100
                && i_deviceCapabilities.MaxPaperWidthHeight.Height != -100)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.MaxPaperWidthHeight, null));
            }
            // 最小用紙サイズ
            if (i_deviceCapabilities.MinPaperWidthHeight.Width != -100
                && i_deviceCapabilities.MinPaperWidthHeight.Height != -100)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.MinPaperWidthHeight, null));
            }
            // パンチ穴数配列
            if (i_deviceCapabilities.HolePunchNumber.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                foreach (object conditions in i_deviceCapabilities.HolePunchNumber.Keys)
                {
                    checkConditions.Add(conditions);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.HolePunchNumber, checkConditions));
            }
            // 印刷可能領域
            if (i_deviceCapabilities.PrintableArea.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                foreach (object printableArea in i_deviceCapabilities.PrintableArea.Keys)
                {
                    checkConditions.Add(printableArea);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.PrintableArea, checkConditions));
            }
            // 最小ブックレットマージン
            if (i_deviceCapabilities.MinBookletMargin != null)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.MinBookletMargin, null));
            }
            // ビンごとの最大部数（マルチビンマシン）用
            if (i_deviceCapabilities.MaxMultiBinder != null)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.MaxMultiBinder, null));
            }
            // モノモード最大折丁数
            if (i_deviceCapabilities.MaxSaddleFoldNumber != null)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.MaxSaddleFoldNumber, null));
            }
            // モノモード最大照合数
            if (i_deviceCapabilities.MaxSaddleStechNumber != null)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.MaxSaddleStitchNumber, null));
            }
            // エコモード時の同機最大ステープル匹数
            if (i_deviceCapabilities.MaxEcoStaple != null)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.MaxEcoStaple, null));
            }
            // 様々な機能を使って印刷する場合に推奨する排紙ビン情報
            if (i_deviceCapabilities.PaperBinInfoList.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.PaperBinInfo, null));
            }
            // インデックス紙以外の場合に推奨する排紙ビン情報
            if (i_deviceCapabilities.IndexTabPaperBinInfoList.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.IndexTabPaperBinInfo, null));
            }
            // インデクス紙設定ごとの種類分けの判定条件
            if (i_deviceCapabilities.IndexTabTypeAlternative.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.IndexTabTypeAlternative, null));
            }
            // インサータ用紙範囲別使用上の制限
            if (i_deviceCapabilities.InserterInfoList.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.InserterInfo, null));
            }
            // インサータ固有用紙使用上の制限
            if (i_deviceCapabilities.InserterRestrictions != null)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.InserterRestrictions, null));
            }
            // インサータを使わず、印刷物を折る場合に使用できない用紙種類プロパティ値
            if (i_deviceCapabilities.FinishingRestrictMediaInfo != null)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.FinishingRestrictMediaInfo, null));
            }
            // インサータ専用用紙情報
            if (i_deviceCapabilities.InserterPaperInfo.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.InserterPaperInfo, null));
            }
            // ステープルできる状態に関する情報
            unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.IsAvailableInsert, null));
            // 出力選択肢等配列
            if (i_deviceCapabilities.OutputMethodAlternative.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.OutputMethodAlternative, null));
            }
            // 最大ずらし製本部数
            if (i_deviceCapabilities.MaxNumberOfCopiesForOffset != null)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.MaxNumberOfCopiesForOffset, null));
            }
            // 出力ビン選択肢
            if (i_deviceCapabilities.OutputBinAlternative.Count > 0)
            {
                // Keys are copied into a new list, so later changes to the capabilities'
                // dictionary do not alter the pending conditions.
                IList<object> conditions = new List<object>(i_deviceCapabilities.OutputBinAlternative.Keys);
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.OutputBinAlternative, conditions));
            }
            // 出力方法別オフセット情報
            if (i_deviceCapabilities.OutputOffsetList.Count > 0)
            {
                IList<object> conditions = new List<object>(i_deviceCapabilities.OutputOffsetList.Keys);
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.OutputOffset, conditions));
            }
            // 丁合マルチビンにおける製本方式対応情報
            unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.IsAvailableTrustPrint, null));
            // 出力方法別回転情報
            if (i_deviceCapabilities.OutputRotateList.Count > 0)
            {
                IList<object> conditions = new List<object>(i_deviceCapabilities.OutputRotateList.Keys);
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.OutputRotate, conditions));
            }
            // シート挿入元情報
            if (i_deviceCapabilities.SheetInsertDeviceInfo != null)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.SheetInsertDeviceInfo, null));
            }
            // メディア情報
            unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.IsAvailableTwoToneColor, null));
            // ブックレット製本の装置固有とじ方向
            if (i_deviceCapabilities.BookletBindingLocationAlternative.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                // Iterates the collection itself rather than dictionary keys, converting each
                // element to uint.
                foreach (uint conditions in i_deviceCapabilities.BookletBindingLocationAlternative)
                {
                    object condition = conditions;
                    checkConditions.Add(condition);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.BookletBindingLocationAlternative, checkConditions));
            }
            // 用紙サイズ別出力選択肢群
            if (i_deviceCapabilities.PhysicalPaperSizeList.Count > 0)
            {
                List<object> checkConditions = new List<object>();
                // Paper-size keys are stored as boxed ints, the form createCacheCheckCondition
                // returns for PhysicalPaperSize.
                foreach (int itemValue in i_deviceCapabilities.PhysicalPaperSizeList.Keys)
                {
                    object condition = itemValue;
                    checkConditions.Add(condition);
                }
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.PhysicalPaperSize, checkConditions));
            }
            // 異種混載対応情報
            if (i_deviceCapabilities.MixedPaperList.Count > 0)
            {
                unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(
                    DtDeviceCapabilityIdentifier.MixedPaper, null));
            }
            #endregion

            #region CDtDeviceCapabilitiesの項目で、CDtDeviceCapabilityIdentifierに対応しないもの
            // 出力可能最大部数
            unCheckedCaches.Add(new CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier.MaxCopies, null));
            #endregion
            // Dictionary Add throws ArgumentException if the printer already has an entry; the
            // lock is reentrant for callers that already hold it.
            lock (s_jobsLockObject)
            {
                s_uncheckedDeviceCacheList.Add(i_printerName, unCheckedCaches);
            }
        }

        /// <summary>
        /// ジョブ設定値を無効状態マークします。
        /// </summary>
        /// <param name="i_targetQueue">キュー</param>
        /// <param name="i_printerName">プリンタ名</param>
        private static void invalidJobs(Queue<CDtDeviceCapabilityCheckJobBase> i_targetQueue, string i_printerName)
        {
            // Callers must hold s_jobsLockObject, since enumerating a Queue that another thread
            // modifies throws InvalidOperationException.
            foreach (CDtDeviceCapabilityCheckJobBase job in i_targetQueue)
            {
                // string.Equals here is an ordinal, case-sensitive match, so printer names must be
                // spelled exactly as they were queued.
                if (job.DeviceCapabilityCheckJobData.PrinterName.Equals(i_printerName))
                {
                    // Testing IsValid first means job data already invalidated is not notified
                    // again through this path.
                    if (job.DeviceCapabilityCheckJobData.IsValid)
                    {
                        // キュー調査をスキップするように無効状態と判定される値に設定しておく。
                        job.DeviceCapabilityCheckJobData.IsValid = false;
                        // The caller's delegate runs with the jobs lock held, so other threads
                        // that enqueue, dequeue or query completion wait until it returns.
                        job.DeviceCapabilityCheckJobData.NotifyCompletionDelegate(false);   // 無効になったのでキャッシュチェックは失敗
                    }
                }
            }
        }
        #endregion //private
    }
}
