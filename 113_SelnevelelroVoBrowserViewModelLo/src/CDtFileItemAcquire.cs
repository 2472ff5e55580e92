/*
 * Runs an acquire callback for queued items on one background STA thread that starts on demand,
 * and hands each non-null result to a setter callback on a UI dispatcher. PushQ adds a request,
 * starts the worker if none exists and signals the wake-up event. The worker takes one request per
 * pass and calls the acquire callback outside the lock. It then queues the result and posts a
 * callback that dequeues one result and calls the setter. The request queue, the result queue and
 * the worker reference are shared between threads and guarded by locking this instance. The ClearQ
 * overloads run the cancel callback for pending entries, and Dispose cancels everything and then
 * joins the worker.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// T is the request item and TResult the acquired value; the location-based and browser-type
    /// ClearQ overloads also expect T to be CDtThumbnailInfo.
    /// </summary>
    public class CDtFileItemAcquire<T, TResult> : IDisposable
    {
        /// <summary>
        /// Null while no worker runs. PushQ creates a thread only when it sees null, and the worker
        /// clears the field under the same lock when it exits or fails.
        /// </summary>
        private Thread m_WorkerThread;
        private AcquireAction m_acquire;
        private SetterAction m_setter;
        private CancelAction m_cancel;

        /// <summary>
        /// Requests waiting for the worker; every read and write of this queue happens inside
        /// lock(this).
        /// </summary>
        private Queue<T> m_reqQ = new Queue<T>();
        /// <summary>
        /// Acquired results waiting for the dispatcher. One callback is posted per processed
        /// request, and each callback dequeues at most one entry.
        /// </summary>
        private Queue<ResponseData<T, TResult>> m_resQ = new Queue<ResponseData<T, TResult>>();
        /// <summary>
        /// Manual-reset, so once set it stays signalled and the worker keeps taking items one after
        /// another until something calls Reset.
        /// </summary>
        private EventWaitHandle m_wakeUpEvent = new ManualResetEvent(false);
        private CDtLogicViewModel m_logicViewModel;
        private const int RETRY_MAX_COUNT = 50;
        private const int RETRY_WAIT_TIME_MSEC = 10;

        /// <summary>
        /// サムネ情報を要求のため、必要な情報データを保持するクラスです。
        /// </summary>
        private class ResponseData<T1, TResult1>
        {
            private T1 m_item;
            private TResult1 m_result;
            public T1 Item { get { return m_item; } set { m_item = value; } }
            public TResult1 Result { get { return m_result; } set { m_result = value; } }
            public ResponseData(T1 t, TResult1 r) { m_item = t; m_result = r; }
            public override bool Equals(object obj) { return m_item.Equals(obj); }
            public override int GetHashCode() { return m_item.GetHashCode(); }
            public override string ToString() { return m_item.ToString(); }
        }

        /// <summary>
        /// The logic view model is passed to every acquire call and also decides the setter's
        /// dispatcher; null routes setter calls through the application dispatcher.
        /// </summary>
        internal CDtFileItemAcquire(AcquireAction a, SetterAction s, CancelAction c, CDtLogicViewModel i_logicViewModel)
        {
            if (a == null)
            {
                a = CDtBrowserUtility.ValidateArgument<AcquireAction>(a, "a");
            }
            m_acquire = a;
            m_setter = s;
            m_cancel = c;
            m_logicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// ロジックビューモデルを持たない画面(タスクトレイ)用。設定はアプリケーションのDispatcherで行う。
        /// </summary>
        internal CDtFileItemAcquire(AcquireAction a, SetterAction s, CancelAction c)
            : this(a, s, c, null)
        {
        }

        [STAThread]
        private void WorkerThreadProc(object parameter)
        {
            // Null when the instance was built without a logic view model, which later selects
            // Application.Current.Dispatcher for posting the setter.
            CDtLogicViewModel iLogicViewModel = parameter as CDtLogicViewModel;
            T fi = default(T);
            try
            {
                // Blocks while the event is reset, which is how StopThumbnailAcquireProcess pauses
                // the worker between items.
                while (m_wakeUpEvent.WaitOne())
                {
                    CDtDefines.Logger.LogComment(15, "ThumbnailAcquire Event Execute.");
                    int retry = 0;
                    bool isNothingDequeued = true;
                    while (!m_disposed)
                    {
                        // Only the dequeue is locked, so PushQ and ClearQ are not held up while an
                        // item is being acquired.
                        lock (this)
                        {
                            if (m_reqQ.Count > 0)
                            {
                                fi = m_reqQ.Dequeue();
                                isNothingDequeued = false;
                                break;
                            }
                        }
                        retry++;
                        if (retry <= RETRY_MAX_COUNT)
                        {
                            break;
                        }
                        Thread.Sleep(RETRY_WAIT_TIME_MSEC);
                    }
                    // An empty queue means the worker must decide, under the lock, whether to
                    // exit.
                    if (isNothingDequeued)
                    {
                        lock (this)
                        {
                            // The recheck uses the same lock as PushQ, which closes a race: an
                            // item pushed after the empty check is seen here and processed. An
                            // item pushed after the reference is cleared makes PushQ start a new
                            // worker.
                            if (m_reqQ.Count > 0 && !m_disposed)
                            {
                                continue;
                            }
                            m_wakeUpEvent.Reset();
                            m_WorkerThread = null;
                        }

                        CDtDefines.Logger.LogComment(15, "ThumbnailAcquire Thread Stop.");

                        break;
                    }
                    else
                    {
                        // Runs outside the lock, so requests can be pushed or cleared meanwhile.
                        // An item already dequeued here still gets its result queued even if
                        // ClearQ later matches its location.
                        TResult t = m_acquire(fi, m_logicViewModel);
                        // Dispose may have run during the acquire; the result is dropped and the
                        // loop ends without posting anything to the dispatcher.
                        if (m_disposed)
                        {
                            m_wakeUpEvent.Reset();
                            break;
                        }
                        lock (this)
                        {
                            // A null result is not queued; the callback posted below only calls
                            // the setter when it finds a queued response.
                            if (t != null)
                            {
                                m_resQ.Enqueue(new ResponseData<T, TResult>(fi, t));
                            }
                        }
                        if (m_disposed)
                        {
                            m_wakeUpEvent.Reset();
                            break;
                        }
                        // Takes the response from the shared queue instead of capturing fi and t,
                        // so responses removed by ClearQ in the meantime never reach the setter.
                        CallbackDelegate callback = new CallbackDelegate(delegate()
                        {
                            ResponseData<T, TResult> tmp = null;
                            lock (this)
                            {
                                if (m_resQ.Count > 0)
                                {
                                    tmp = m_resQ.Dequeue();
                                }
                            }
                            if (tmp != null)
                            {
                                m_setter(tmp.Item, tmp.Result);
                            }
                        });
                        if (iLogicViewModel != null)
                        {
                            iLogicViewModel.Agent.BeginInvoke(callback);
                        }
                        else
                        {
                            // Dispatcher.BeginInvoke returns without waiting, so the setter runs
                            // later on the application's UI thread while the worker moves on.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(callback);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Clearing the reference after a failure lets the next PushQ start a fresh worker.
                CDtDefines.Logger.LogErrorException(ex);
                lock (this)
                {
                    m_WorkerThread = null;
                }
            }
        }

        /// <summary>
        /// Setting the event wakes a worker blocked in WaitOne. The worker then sees m_disposed and
        /// exits, and Join waits for that, including any acquire call still running. Dispose calls
        /// this only after m_disposed is true.
        /// </summary>
        private void actuallyStop()
        {
            Thread worker = m_WorkerThread;
            m_wakeUpEvent.Set();
            if (worker != null)
            {
                worker.Join();
            }
            m_WorkerThread = null;
        }

        /// <summary>
        /// Silently ignored after disposal. The worker receives m_logicViewModel as its start
        /// parameter.
        /// </summary>
        public void PushQ(T fi)
        {
            if (!m_disposed)
            {
                lock (this)
                {
                    if (m_WorkerThread == null)
                    {
                        m_WorkerThread = new Thread(
                            new ParameterizedThreadStart(WorkerThreadProc));
                        // The thread name includes the acquire delegate's ToString text, so it
                        // shows up in debuggers and logs.
                        m_WorkerThread.Name = "FileItemAcquire: " + m_acquire.ToString();
                        // Workerスレッドのためにバックグラウンドにする。
                        m_WorkerThread.IsBackground = true;
                        // 共通OLEをつかうため。
                        m_WorkerThread.SetApartmentState(ApartmentState.STA);

                        CDtDefines.Logger.LogComment(15, "ThumbnailAcquire Thread Start.");

                        m_WorkerThread.Start(m_logicViewModel);
                    }
                    m_reqQ.Enqueue(fi);
                    // Set after enqueuing, so the woken worker finds this item unless a ClearQ
                    // removes it first. It also resumes a worker paused by
                    // StopThumbnailAcquireProcess.
                    m_wakeUpEvent.Set();
                }
            }
        }

        /// <summary>
        /// Throws once disposed. Otherwise it removes from both queues every entry whose location
        /// equals fi's ViewItemInfo.Address (ordinal, ignoring case), keeps the rest in order, and
        /// runs the cancel callback once per removed entry. fi and every queued item must be
        /// CDtThumbnailInfo whose ViewItemInfo is an IDtLocationData, or a null dereference is
        /// thrown inside the lock.
        /// </summary>
        public void ClearQ(T fi)
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }
            lock (this)
            {
                // New queues are built because a Queue cannot drop entries from the middle; the
                // rebuilt queues replace the fields while the lock is still held.
                Queue<T> remaining = new Queue<T>(m_reqQ.Count);
                CDtThumbnailInfo currentThread = fi as CDtThumbnailInfo;
                foreach (T t in m_reqQ)
                {
                    IDtLocationData ldata = (t as CDtThumbnailInfo).ViewItemInfo as IDtLocationData;
                    if (ldata.EqualsLocation(currentThread.ViewItemInfo.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        // 対象項目なので、依頼項目から削除
                        m_cancel(fi);
                    }
                    else
                    {
                        // 対象項目ではない場合は、残項目へ登録。
                        remaining.Enqueue(t);
                    }
                }
                m_reqQ = remaining;
                Queue<ResponseData<T, TResult>> tmp = new Queue<ResponseData<T, TResult>>(m_resQ.Count);
                foreach (ResponseData<T, TResult> ti in m_resQ)
                {
                    IDtLocationData ldata = (ti.Item as CDtThumbnailInfo).ViewItemInfo as IDtLocationData;
                    if (ldata.EqualsLocation(currentThread.ViewItemInfo.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        // 対象項目なので、依頼項目から削除
                        m_cancel(fi);
                    }
                    else
                    {
                        // 対象項目ではない場合は、残項目へ登録。
                        tmp.Enqueue(ti);
                    }
                }
                m_resQ = tmp;
            }
        }
        /// <summary>
        /// Cancels every pending request and every undelivered response, then empties both queues.
        /// A setter callback already posted then finds no response and does nothing. Dispose uses
        /// this.
        /// </summary>
        public void ClearQ()
        {
            lock (this)
            {
                foreach (T t in m_reqQ)
                {
                    m_cancel(t);
                }
                foreach (ResponseData<T, TResult> ti in m_resQ)
                {
                    m_cancel(ti.Item);
                }
                if (m_reqQ.Count > 0)
                {
                    // 全てキャンセルしたため、バラす。
                    m_reqQ.Clear();
                }
                if (m_resQ.Count > 0)
                {
                    // 全てキャンセルしたため、バラす。
                    m_resQ.Clear();
                }
            }
        }

        /// <summary>
        /// 指定したブラウザ種別に該当する項目をキャンセルします。
        /// </summary>
        public void ClearQ(DtBrowserType i_operationBrowserType)
        {
            // Search cancels entries flagged as search results, and every other browser type
            // cancels the rest. Entries that are not CDtThumbnailInfo or lack a ViewItemInfo are
            // skipped. Matched entries stay in both queues; only the cancel callback runs for
            // them.
            lock (this)
            {
                switch (i_operationBrowserType)
                {
                    case DtBrowserType.Search:
                        foreach (T val in m_reqQ)
                        {
                            CDtThumbnailInfo item = val as CDtThumbnailInfo;
                            if (item != null && item.ViewItemInfo != null &&
                                item.ViewItemInfo.IsSearchResult)
                            {
                                // 対象項目なのでキャンセル
                                m_cancel(val);
                            }
                        }
                        foreach (ResponseData<T, TResult> val in m_resQ)
                        {
                            CDtThumbnailInfo item = val.Item as CDtThumbnailInfo;
                            if (item != null && item.ViewItemInfo != null &&
                                item.ViewItemInfo.IsSearchResult)
                            {
                                // 対象項目なのでキャンセル
                                m_cancel(val.Item);
                            }
                        }
                        break;
                    default:
                        foreach (T val in m_reqQ)
                        {
                            CDtThumbnailInfo item = val as CDtThumbnailInfo;
                            if (item != null && item.ViewItemInfo != null &&
                            !item.ViewItemInfo.IsSearchResult)
                            {
                                // 対象項目なのでキャンセル
                                m_cancel(val);
                            }
                        }
                        foreach (ResponseData<T, TResult> val in m_resQ)
                        {
                            CDtThumbnailInfo item = val.Item as CDtThumbnailInfo;
                            if (item != null && item.ViewItemInfo != null &&
                                !item.ViewItemInfo.IsSearchResult)
                            {
                                // 対象項目なのでキャンセル
                                m_cancel(val.Item);
                            }
                        }
                        break;
                }
            }
        }
        #region IDisposable メンバ
        /// <summary>
        /// The m_disposed guard turns repeated calls into no-ops.
        /// </summary>
        public void Dispose()
        {
            if (!m_disposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
        #endregion
        private bool m_disposed = false; // To detect redundant calls
        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Set first, so PushQ ignores new items and the worker's take loop stops while the
            // queues are cleared and the thread is stopped.
            m_disposed = true;
            if (disposing)
            {
                // Dispose managed resources.
                ClearQ();
                bool running;
                // The reference is read under the lock because the worker clears it itself on
                // exit.
                lock (this)
                {
                    running = m_WorkerThread != null;
                }
                if (running)
                {
                    actuallyStop();
                }
            }
        }

        /// <summary>
        /// Invoked on the STA worker thread with the request and the instance's logic view model;
        /// returning null means nothing is delivered to the setter.
        /// </summary>
        internal delegate TResult AcquireAction(T i_item, CDtLogicViewModel i_logicViewModel);
        /// <summary>
        /// Invoked through the dispatcher chosen by the worker, never on the worker thread itself.
        /// </summary>
        internal delegate void SetterAction(T item, TResult value);
        /// <summary>
        /// Invoked on whichever thread calls ClearQ or Dispose, while the instance lock is held.
        /// </summary>
        internal delegate void CancelAction(T item);
        private delegate void CallbackDelegate();
        /// <summary>
        /// サムネイル作成を開始する
        /// </summary>
        public void StartThumbnailAcquireProcess()
        {
            // Only signals the event and creates no worker. It resumes a paused worker but has no
            // effect while none is running.
            if (m_disposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }
            m_wakeUpEvent.Set();
        }
        /// <summary>
        /// サムネイル作成を停止する
        /// </summary>
        public void StopThumbnailAcquireProcess()
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }
            // Pauses after the current item: the worker blocks at its next WaitOne until this
            // Start method or PushQ sets the event again.
            m_wakeUpEvent.Reset();
        }
    }
}
