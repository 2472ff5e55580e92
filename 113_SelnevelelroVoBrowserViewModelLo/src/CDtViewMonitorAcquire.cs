/*
 * Runs a background worker that takes requests from a request queue, fetches a result for each
 * through the acquire delegate, and passes each result to the setter delegate on that same worker
 * thread. PushRequestQueue adds requests and wakes the worker through a manual-reset event.
 * StartViewMonitorAcquireProcess sets that event and StopViewMonitorAcquireProcess resets it.
 * Dispose sets a shutdown flag and waits a short time for the thread to end. Callers and the
 * worker share the two queues, the current-request marker and a flag that allows a result to be
 * stored; lock(this) guards the queue work. Clearing or merging requests runs the cancel delegate
 * on each dropped item, and it can clear that flag so that a result still being fetched is thrown
 * away.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {

    /// <summary>
    /// 要求キューから取り出したデータをワーカースレッドで取得し、結果を設定するクラスです。
    /// </summary>
    /// <typeparam name="T1">要求データの型</typeparam>
    /// <typeparam name="T2">取得結果の型</typeparam>
    public class CDtViewMonitorAcquire<T1, T2> : IDisposable {

        /// <summary>
        /// Created in the constructor but started only when a logic view model is given; without
        /// one, no request is ever processed.
        /// </summary>
        private Thread m_workerThread = null;

        private AcquireAction m_acquire = null;

        private SetterAction m_setter = null;

        /// <summary>
        /// Called under lock(this) for each request or response that is cleared or merged away.
        /// </summary>
        internal CancelAction m_cancel = null;

        private CDtLogicViewModel m_logicViewModel = null;

        /// <summary>
        /// Set only by Dispose(true). The worker checks it after each wake-up and after each
        /// processed item, and then leaves its loop.
        /// </summary>
        private bool m_bShutdown = false;

        private bool m_bDisposed = false;

        /// <summary>
        /// Set to true by the worker when it dequeues a request and to false once that request is
        /// finished. ClearRequestQueue() or a rename match on the current request sets it to false
        /// early, so the worker drops the result it is still fetching instead of queuing it.
        /// </summary>
        private bool m_isPermittedEnqueueToResQueue = false;

        /// <summary>
        /// Last request passed to PushRequestQueue. It is reset to default when the worker queues a
        /// result, when an equal request is cleared, or after a rename merge. CheckRequestQueue
        /// compares a new rename against it as the request that may still be in flight.
        /// </summary>
        private T1 m_currentAcquireData;

        private CDtViewMonitorAcquireQueue<T1> m_reqQueue = new CDtViewMonitorAcquireQueue<T1>();

        /// <summary>
        /// Manual-reset, so once set it stays signalled. The worker keeps draining the queue until
        /// it finds the queue empty and resets the event itself.
        /// </summary>
        private EventWaitHandle m_wakeUpEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// A result waits here only between the worker's enqueue and its next dequeue. The setter
        /// therefore gets the oldest pending response.
        /// </summary>
        private CDtViewMonitorAcquireQueue<ResponseData<T1, T2>> m_resQueue = new CDtViewMonitorAcquireQueue<ResponseData<T1, T2>>();

        /// <summary>
        /// 要求キュー
        /// </summary>
        protected IList<T1> ReqQueue {
            // Returns the queue object itself, not a copy.
            get {
                return m_reqQueue;
            }
        }

        protected bool IsDisposed {
            get {
                return m_bDisposed;
            }
            set {
                m_bDisposed = value;
            }
        }

        protected bool IsPermittedEnqueueToResQueue {
            get {
                return m_isPermittedEnqueueToResQueue;
            }
            set {
                m_isPermittedEnqueueToResQueue = value;
            }
        }

        protected T1 CurrentAcquireData {
            get {
                return m_currentAcquireData;
            }
            set {
                m_currentAcquireData = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_acquire">取得処理</param>
        /// <param name="i_setter">設定処理</param>
        /// <param name="i_cancel">キャンセル処理</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        internal CDtViewMonitorAcquire(AcquireAction i_acquire, SetterAction i_setter, CancelAction i_cancel, CDtLogicViewModel i_logicViewModel) {
            m_acquire = i_acquire;
            m_setter = i_setter;
            m_cancel = i_cancel;
            m_logicViewModel = i_logicViewModel;
            // The thread runs as a background thread, so it does not keep the process alive on
            // exit. Its name includes the setter delegate's ToString text.
            m_workerThread = new Thread(new ParameterizedThreadStart(workerThreadProc));
            if (i_setter != null) {
                m_workerThread.Name = "ViewMonitorAcquire: " + i_setter.ToString();
            }
            m_workerThread.IsBackground = true;
            if (m_logicViewModel != null) {
                m_workerThread.Start(m_logicViewModel);
            }
        }

        /// <summary>
        /// 要求キューに追加します。
        /// </summary>
        /// <param name="fi">要求データ</param>
        public void PushRequestQueue(T1 fi) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(ToString());
            }
            lock (this) {
                CDtDefines.Logger.LogComment(1u, "Before Enqueue: m_reqQueue.Count:{0} at {1}", new object[] { m_reqQueue.Count, GetType().Name + "." + CIwLogger.GetMethodName("PushRequestQueue") });
                // The new request becomes the current marker before it is queued.
                // CheckRequestQueue can still match a rename against it after the worker has
                // dequeued it.
                m_currentAcquireData = fi;
                m_reqQueue.Enqueue(fi);
                CDtDefines.Logger.LogComment(1u, "After Enqueue: m_reqQueue.Count:{0} at {1}", new object[] { m_reqQueue.Count, GetType().Name + "." + CIwLogger.GetMethodName("PushRequestQueue") });
                // Setting the event also resumes a worker that StopViewMonitorAcquireProcess has
                // paused.
                m_wakeUpEvent.Set();
            }
        }

        /// <summary>
        /// 指定した要求を要求キューから削除します。
        /// </summary>
        /// <param name="fi">要求データ</param>
        public void ClearRequestQueue(T1 fi) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearRequestQueue"), "m_reqQueue.Count={0}", new object[] { m_reqQueue.Count });
                if (m_bDisposed) {
                    throw new ObjectDisposedException(ToString());
                }
                lock (this) {
                    // The cancel delegate runs for fi whether or not fi is still queued. Remove
                    // then drops fi if it is present. The current marker is reset only when it
                    // equals fi.
                    m_cancel(fi);
                    m_reqQueue.Remove(fi);
                    if (fi.Equals(m_currentAcquireData)) {
                        m_currentAcquireData = default(T1);
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearRequestQueue"), "m_reqQueue.Count={0}", new object[] { m_reqQueue.Count });
            }
        }

        /// <summary>
        /// 要求キューを全て削除します。
        /// </summary>
        public void ClearRequestQueue() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearRequestQueue"), "m_reqQueue.Count={0}", new object[] { m_reqQueue.Count });
                if (m_bDisposed) {
                    throw new ObjectDisposedException(ToString());
                }
                lock (this) {
                    foreach (T1 request in m_reqQueue) {
                        m_cancel(request);
                    }
                    if (m_reqQueue.Count > 0) {
                        m_reqQueue.Clear();
                    }
                }
                // These two are reset after the lock is released. Setting the permit flag to false
                // makes the worker discard the result of any request it has already dequeued.
                m_currentAcquireData = default(T1);
                m_isPermittedEnqueueToResQueue = false;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearRequestQueue"), "m_reqQueue.Count={0}", new object[] { m_reqQueue.Count });
            }
        }

        /// <summary>
        /// 要求キューの順序を変更します。
        /// </summary>
        /// <param name="fiList">優先する要求データのリスト</param>
        public void ChangeOrderRequestQueue(IList<T1> fiList) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(ToString());
            }
            lock (this) {
                CDtDefines.Logger.LogComment(1u, "ChangeOrderRequestItemsCount:{0} at {1}", new object[] { fiList != null ? fiList.Count : 0, GetType().Name + "." + CIwLogger.GetMethodName("ChangeOrderRequestQueue") });
                // The list is passed through an "as" cast, so a null list, or any IList that is
                // not a List<T1>, reaches ChangeOrder as null. The returned count is only logged.
                int changedCount = m_reqQueue.ChangeOrder(fiList as List<T1>);
                CDtDefines.Logger.LogComment(1u, "OrderChangedItemsCount:{0} at {1}", new object[] { changedCount, GetType().Name + "." + CIwLogger.GetMethodName("ChangeOrderRequestQueue") });
            }
        }

        /// <summary>
        /// 要求キューに同じ要求があればキャンセルして削除します。
        /// </summary>
        /// <param name="fi">新しい要求データ</param>
        public virtual void CheckRequestQueue(CDtViewMonitorAcquireData fi) {
            bool find = false;
            bool renameFind = false;
            try {
                if (m_bDisposed) {
                    throw new ObjectDisposedException(ToString());
                }
                // A null request does nothing. This check comes after the disposed check, so a
                // disposed object still throws.
                if (fi == null) {
                    return;
                }
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("CheckRequestQueue"), "UpdateType={0} DataListCount={1}", new object[] { fi.UpdateType, fi.DataList.Count });
                T1 findData = default(T1);
                lock (this) {
                    foreach (T1 request in m_reqQueue) {
                        // This method treats every queued T1 as a CDtViewMonitorAcquireData.
                        CDtViewMonitorAcquireData requestData = (object)request as CDtViewMonitorAcquireData;
                        // A queued request with a non-empty DataList is a multi-file request. If
                        // the new request is also multi-file, each queued entry equal to one of
                        // the new entries is removed, and the rest stay queued. If the new request
                        // is single-file, a queued entry equal to it marks the whole queued
                        // request as found. In both cases the scan moves on to the next queued
                        // request.
                        if (requestData.DataList.Count > 0) {
                            IList<CDtViewMonitorAcquireSimpleData> removeList = new List<CDtViewMonitorAcquireSimpleData>();
                            foreach (CDtViewMonitorAcquireSimpleData queuedData in requestData.DataList) {
                                if (fi.DataList.Count > 0) {
                                    foreach (CDtViewMonitorAcquireSimpleData newData in fi.DataList) {
                                        if (newData.Equals(queuedData)) {
                                            removeList.Add(queuedData);
                                            break;
                                        }
                                    }
                                    continue;
                                }
                                if (fi.Equals(queuedData)) {
                                    findData = request;
                                    find = true;
                                    break;
                                }
                            }
                            // Entries are removed after the scan, because removing them from a
                            // List while it is being enumerated would throw.
                            foreach (CDtViewMonitorAcquireSimpleData removeData in removeList) {
                                requestData.DataList.Remove(removeData);
                            }
                            continue;
                        }
                        // A single-file queued request is found by a multi-file new request when
                        // any new entry matches its file by location and file type.
                        if (fi.DataList.Count > 0) {
                            foreach (CDtViewMonitorAcquireSimpleData newData in fi.DataList) {
                                if (newData.Equals(requestData)) {
                                    findData = request;
                                    find = true;
                                    break;
                                }
                            }
                            continue;
                        }
                        // For two single-file requests, plain Equals is tried first and never
                        // matches renames. EqualsRename then links a new rename whose old path is
                        // the queued request's file.
                        if (fi.Equals(requestData)) {
                            findData = request;
                            find = true;
                            break;
                        }
                        if (fi.EqualsRename(requestData)) {
                            findData = request;
                            find = true;
                            renameFind = true;
                            break;
                        }
                    }
                    // If no queued request matches, the new rename may chain onto the current
                    // marker. Clearing the permit flag makes the worker drop the result it is
                    // fetching for that request.
                    if (!find && fi != null && fi.EqualsRename(m_currentAcquireData)) {
                        findData = m_currentAcquireData;
                        find = true;
                        renameFind = true;
                        m_isPermittedEnqueueToResQueue = false;
                    }
                    if (find) {
                        // Cancel runs before Remove. When the match is the current marker and it
                        // is no longer queued, Remove has nothing to take out.
                        m_cancel(findData);
                        m_reqQueue.Remove(findData);
                    }
                }
                // Example: a queued rename from a.jpg to b.jpg has item b.jpg and OldFilePath
                // a.jpg. A new rename from b.jpg to c.jpg has OldFilePath b.jpg, so it matches
                // through EqualsRename. It then takes OldFilePath a.jpg here, so the one remaining
                // request describes a.jpg to c.jpg.
                if (renameFind) {
                    CDtViewMonitorAcquireData renameData = (object)findData as CDtViewMonitorAcquireData;
                    fi.OldFilePath = renameData.OldFilePath;
                    m_currentAcquireData = default(T1);
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("CheckRequestQueue"), "find={0} renameFind={1}", new object[] { find, renameFind });
            }
        }

        /// <summary>
        /// 応答キューに追加します。
        /// </summary>
        /// <param name="item1">要求データ</param>
        /// <param name="item2">取得結果</param>
        public void PushResponseQueue(T1 item1, T2 item2) {
            if (m_bDisposed) {
                throw new ObjectDisposedException(ToString());
            }
            lock (this) {
                CDtDefines.Logger.LogComment(1u, "Before Enqueue: m_resQueue.Count:{0} at {1}", new object[] { m_resQueue.Count, GetType().Name + "." + CIwLogger.GetMethodName("PushResponseQueue") });
                // The worker dequeues one response, the oldest, after each result it queues. A
                // response added here is passed to the setter on the worker's next processed
                // request, and each later response moves back by one.
                m_resQueue.Enqueue(new ResponseData<T1, T2>(item1, item2));
                CDtDefines.Logger.LogComment(1u, "After Enqueue: m_resQueue.Count:{0} at {1}", new object[] { m_resQueue.Count, GetType().Name + "." + CIwLogger.GetMethodName("PushResponseQueue") });
            }
        }

        /// <summary>
        /// 指定した要求の応答を応答キューから削除します。
        /// </summary>
        /// <param name="fi">要求データ</param>
        public void ClearResponseQueue(T1 fi) {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearResponseQueue"), "m_resQueue.Count={0}", new object[] { m_resQueue.Count });
                if (m_bDisposed) {
                    throw new ObjectDisposedException(ToString());
                }
                lock (this) {
                    // Cancel runs for fi even when fi has no queued response. Only the first
                    // response whose request equals fi is removed.
                    m_cancel(fi);
                    ResponseData<T1, T2> findResponse = null;
                    foreach (ResponseData<T1, T2> response in m_resQueue) {
                        if (response.m_item1.Equals(fi)) {
                            findResponse = response;
                            break;
                        }
                    }
                    if (findResponse != null) {
                        m_resQueue.Remove(findResponse);
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearResponseQueue"), "m_resQueue.Count={0}", new object[] { m_resQueue.Count });
            }
        }

        /// <summary>
        /// 応答キューを全て削除します。
        /// </summary>
        public void ClearResponseQueue() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearResponseQueue"), "m_resQueue.Count={0}", new object[] { m_resQueue.Count });
                if (m_bDisposed) {
                    throw new ObjectDisposedException(ToString());
                }
                lock (this) {
                    foreach (ResponseData<T1, T2> response in m_resQueue) {
                        // Cancel is called with the request of each queued response before all
                        // responses are cleared. Unlike ClearRequestQueue(), this leaves the
                        // permit flag unchanged.
                        m_cancel(response.m_item1);
                    }
                    if (m_resQueue.Count > 0) {
                        m_resQueue.Clear();
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearResponseQueue"), "m_resQueue.Count={0}", new object[] { m_resQueue.Count });
            }
        }

        /// <summary>
        /// 破棄します。
        /// </summary>
        public void Dispose() {
            // After the first call this does nothing. Derived classes can still call Dispose(bool)
            // directly.
            if (!m_bDisposed) {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// 取得処理を開始します。
        /// </summary>
        public void StartViewMonitorAcquireProcess() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("StartViewMonitorAcquireProcess"), "m_wakeUpEvent.Set", Array.Empty<object>());
                if (m_bDisposed) {
                    throw new ObjectDisposedException(ToString());
                }
                m_wakeUpEvent.Set();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("StartViewMonitorAcquireProcess"), "m_wakeUpEvent.Set", Array.Empty<object>());
            }
        }

        /// <summary>
        /// 取得処理を停止します。
        /// </summary>
        public void StopViewMonitorAcquireProcess() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("StopViewMonitorAcquireProcess"), "m_wakeUpEvent.Reset", Array.Empty<object>());
                if (m_bDisposed) {
                    throw new ObjectDisposedException(ToString());
                }
                m_wakeUpEvent.Reset();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("StopViewMonitorAcquireProcess"), "m_wakeUpEvent.Reset", Array.Empty<object>());
            }
        }

        /// <summary>
        /// 破棄します。
        /// </summary>
        /// <param name="i_disposing">マネージリソースを破棄する場合はtrue</param>
        protected virtual void Dispose(bool i_disposing) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Dispose"), null, null);
                // The object is marked disposed first, so public methods throw from here on. The
                // shutdown flag and the set event wake the worker so that it leaves its loop
                // before the join.
                m_bDisposed = true;
                if (i_disposing) {
                    m_bShutdown = true;
                    m_wakeUpEvent.Set();
                    joinWorkerThread();
                }
            }
            catch (ArgumentOutOfRangeException) {
            }
            catch (ThreadStateException) {
            }
            catch (ThreadInterruptedException) {
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Dispose"), null, null);
            }
        }

        /// <summary>
        /// ワーカースレッドの終了を待ちます。
        /// </summary>
        private void joinWorkerThread() {
            try {
                if (m_workerThread == null) {
                    return;
                }
                // Joins in 100 ms slices and calls CDtBrowserUtility.DoEvents after each failed
                // try. retryCount runs from 1 to 6, so the method waits at most six slices, about
                // 600 ms plus the DoEvents time. It then returns even if the thread is still
                // running.
                int retryCount = 1;
                while (true) {
                    bool joined = m_workerThread.Join(100);
                    if (!joined) {
                        CDtBrowserUtility.DoEvents();
                    }
                    if (joined || retryCount > 5) {
                        break;
                    }
                    retryCount++;
                }
            }
            catch (ArgumentOutOfRangeException) {
            }
            catch (ThreadStateException) {
            }
            catch (ThreadInterruptedException) {
            }
        }

        /// <summary>
        /// ワーカースレッド処理
        /// </summary>
        /// <param name="parameter">ロジックビューモデル</param>
        [STAThread]
        protected void workerThreadProc(object parameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("workerThreadProc"), null, null);
                T1 data = default(T1);
                // WaitOne blocks only while the event is reset. Because the event is manual-reset,
                // each pass handles one request and comes back here without blocking until the
                // queue is found empty.
                while (m_wakeUpEvent.WaitOne()) {
                    try {
                        if (m_bShutdown) {
                            break;
                        }
                        T2 result;
                        lock (this) {
                            // The dequeue and the permit flag are set together under the lock. A
                            // clear that runs afterwards therefore sees the flag as true and can
                            // revoke it.
                            if (m_reqQueue.Count > 0) {
                                data = m_reqQueue.Dequeue();
                                m_isPermittedEnqueueToResQueue = true;
                                CDtDefines.Logger.LogComment(1u, "After Dequeue: m_reqQueue.Count:{0} at {1}", new object[] { m_reqQueue.Count, GetType().Name + "." + CIwLogger.GetMethodName("workerThreadProc") });
                            }
                            else {
                                // When the queue is empty, the event is reset under the same lock
                                // that pushes take. The next WaitOne then blocks until a push, a
                                // start call or Dispose sets the event again.
                                m_wakeUpEvent.Reset();
                                if (m_bShutdown) {
                                    break;
                                }
                                continue;
                            }
                        }

                        // The acquire delegate runs outside the lock, so callers can push, clear
                        // and reorder requests while a fetch is in progress.
                        result = m_acquire(data, m_logicViewModel);
                        // A null result means there is nothing to deliver; the request is dropped
                        // without calling the setter.
                        if (result == null) {
                            m_isPermittedEnqueueToResQueue = false;
                            if (m_bShutdown) {
                                break;
                            }
                            continue;
                        }

                        // The flag was cleared during the fetch by ClearRequestQueue() or by a
                        // rename merge in CheckRequestQueue, so the result is discarded.
                        if (!m_isPermittedEnqueueToResQueue) {
                            CDtDefines.Logger.LogComment(1u, "Cancelled m_resQueue.Enqueue by ClearQueue at {0}", new object[] { GetType().Name + "." + CIwLogger.GetMethodName("workerThreadProc") });
                            if (m_bShutdown) {
                                break;
                            }
                            continue;
                        }
                        lock (this) {
                            m_resQueue.Enqueue(new ResponseData<T1, T2>(data, result));
                        }

                        m_currentAcquireData = default(T1);
                        if (m_bShutdown) {
                            break;
                        }

                        try {
                            ResponseData<T1, T2> response = null;
                            // Takes the oldest queued response, not necessarily the one just
                            // added. The setter is then called on this worker thread, outside the
                            // lock.
                            lock (this) {
                                if (m_resQueue.Count > 0) {
                                    response = m_resQueue.Dequeue();
                                    CDtDefines.Logger.LogComment(1u, "After Dequeue: m_resQueue.Count:{0} at {1}", new object[] { m_resQueue.Count, GetType().Name + "." + CIwLogger.GetMethodName("workerThreadProc") });
                                }
                            }
                            if (response != null) {
                                m_setter(response.m_item1, response.m_item2, m_logicViewModel);
                            }
                        }
                        catch (Exception ex) {
                            // If the setter fails, the error is logged and all pending responses
                            // are cancelled and dropped. ObjectDisposedException is ignored
                            // because Dispose may have run in the meantime.
                            CDtDefines.Logger.LogErrorException(ex);
                            try {
                                ClearResponseQueue();
                            }
                            catch (ObjectDisposedException) {
                            }
                        }
                        m_isPermittedEnqueueToResQueue = false;
                        if (m_bShutdown) {
                            break;
                        }
                    }
                    catch (Exception ex) {
                        // Any other failure in one pass empties both queues but keeps the worker
                        // loop running.
                        CDtDefines.Logger.LogErrorException(ex);
                        try {
                            ClearRequestQueue();
                            ClearResponseQueue();
                        }
                        catch (ObjectDisposedException) {
                        }
                        m_isPermittedEnqueueToResQueue = false;
                    }
                }
            }
            catch (Exception ex) {
                // Reached only when something outside the per-item try fails, such as WaitOne. The
                // worker thread ends after this.
                CDtDefines.Logger.LogErrorException(ex);
                ClearRequestQueue();
                ClearResponseQueue();
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("workerThreadProc"), null, null);
            }
        }

        /// <summary>
        /// 応答データクラス
        /// </summary>
        /// <typeparam name="TResponseData1">要求データの型</typeparam>
        /// <typeparam name="TResponseData2">取得結果の型</typeparam>
        protected class ResponseData<TResponseData1, TResponseData2> {
            /// <summary>
            /// Pairs a request with the result fetched for it. ClearResponseQueue finds entries by
            /// m_item1 alone.
            /// </summary>
            internal TResponseData1 m_item1;
            internal TResponseData2 m_item2;

            public ResponseData(TResponseData1 t1, TResponseData2 t2) {
                m_item1 = t1;
                m_item2 = t2;
            }

            public override bool Equals(object obj) {
                bool equal = false;
                // The cast uses the outer T1 and T2. Two entries are equal only when both the
                // request and the result match by their own Equals.
                ResponseData<T1, T2> target = obj as ResponseData<T1, T2>;
                if (target != null && target.m_item1.Equals(m_item1) && target.m_item2.Equals(m_item2)) {
                    equal = true;
                }
                return equal;
            }

            public override int GetHashCode() {
                return base.GetHashCode();
            }

            public override string ToString() {
                return base.ToString();
            }
        }

        /// <summary>
        /// Runs on the worker thread, outside lock(this), with each dequeued request. Returning
        /// null skips delivery.
        /// </summary>
        internal delegate T2 AcquireAction(T1 item, CDtLogicViewModel i_logicViewModel);

        internal delegate void CallbackDelegate();

        internal delegate void CancelAction(T1 item);

        /// <summary>
        /// Called on the worker thread, not on the thread that pushed the request, with the
        /// request, its result and the logic view model.
        /// </summary>
        internal delegate void SetterAction(T1 item, T2 value, CDtLogicViewModel i_logicViewModel);
    }
}
