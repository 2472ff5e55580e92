/*
 * Runs one background worker thread that takes requests from a FIFO request queue, computes a
 * result for each through the acquire delegate, and hands results to the setter delegate through a
 * response queue. PushRequestQueue enqueues a request and sets a manual-reset event. The worker
 * keeps looping while requests remain and resets the event itself once the request queue is empty.
 * Queue changes and the cancel delegate run under lock(this), while the acquire and setter
 * delegates run on the worker thread outside the lock. Dispose sets a shutdown flag, wakes the
 * worker and waits for it to end; after that every other public method throws
 * ObjectDisposedException.
 */
using System;
using System.Threading;
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// Acquires item properties on a worker thread.
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class CDtPropertyAcquire<T1, T2> : IDisposable
    {
        /// <summary>
        /// Called on the worker thread outside the lock, once per dequeued request; a null result
        /// means nothing is queued and the setter is not called for that pass.
        /// </summary>
        internal delegate T2 AcquireAction(T1 item, CDtLogicViewModel i_window);


        /// <summary>
        /// Called on the worker thread outside the lock with the head of the response queue; if it
        /// throws, the exception is logged and the whole response queue is cleared.
        /// </summary>
        internal delegate void SetterAction(T1 item, T2 value, CDtLogicViewModel i_window);


        /// <summary>
        /// Called under the lock by the clear methods for each item they drop; the single-item
        /// clears call it even when the item is no longer queued.
        /// </summary>
        internal delegate void CancelAction(T1 item);


        /// <summary>
        /// Waits for the worker with growing timeouts of 500 ms times nAddSec, nAddSec = 1 to 26,
        /// calling CDtBrowserUtility.DoEvents after each attempt that times out. The longest total
        /// wait is 500 × (1 + 2 + … + 26) = 175,500 ms, after which it returns even if the worker
        /// has not ended.
        /// </summary>
        private void joinWorkerThread()
        {
            // The listed thread exceptions are swallowed so that Dispose finishes even when the
            // join cannot be done.
            try
            {
                int nAddSec = 1;
                while (true)
                {
                    bool bJoinable = m_workerThread.Join(500 * nAddSec);
                    if (!bJoinable)
                    {
                        CDtBrowserUtility.DoEvents();
                    }

                    // Trace: at nAddSec 26 the 13,000 ms join times out, and 26 > 25 ends the
                    // loop.
                    if (bJoinable || nAddSec > 25)
                    {
                        break;
                    }

                    nAddSec++;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (ThreadStateException)
            {
            }
            catch (ThreadInterruptedException)
            {
            }
        }


        /// <summary>
        /// Handles one request per pass: take it from the request queue, acquire its result, queue
        /// that result, then deliver the head of the response queue to the setter. The loop ends on
        /// shutdown or on an exception escaping the inner try.
        /// </summary>
        [STAThread]
        private void WorkerThreadProc(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("WorkerThreadProc"));

                var requestData = default(T1);

                // The event is manual-reset, so WaitOne returns at once while it stays set, and
                // requests are processed back to back until the worker resets it.
                while (m_wakeUpEvent.WaitOne())
                {
                    try
                    {
                        // Dispose sets this flag before setting the event, so checking it right
                        // after waking ends the loop before another request is taken.
                        if (m_bShutdown)
                        {
                            break;
                        }

                        lock (this)
                        {
                            if (m_reqQueue.Count > 0)
                            {
                                requestData = m_reqQueue.Dequeue();
                                // Marks this acquisition's result as wanted; ClearRequestQueue()
                                // clears the flag from another thread to discard it.
                                this.m_isPermittedEnqueueToResQueue = true;
                                CDtDefines.Logger.LogComment(
                                    1u,
                                    "After Dequeue: m_reqQueue.Count:{0} at {1}",
                                    m_reqQueue.Count,
                                    GetType().Name + "." + CIwLogger.GetMethodName("WorkerThreadProc"));
                            }
                            else
                            {
                                // The reset happens inside the same lock that PushRequestQueue
                                // holds while it enqueues and sets the event. A request pushed
                                // between the empty check and the reset therefore cannot be left
                                // waiting with the event reset.
                                m_wakeUpEvent.Reset();
                                continue;
                            }
                        }

                        // Runs outside the lock so other threads can push, reorder or clear queues
                        // while a slow acquisition is in progress.
                        var itemData = this.m_acquire(requestData, this.m_logicViewModel);

                        if (itemData != null)
                        {
                            // False here means ClearRequestQueue() ran during the acquisition, so
                            // the result is dropped and the setter is not called.
                            if (this.m_isPermittedEnqueueToResQueue)
                            {
                                lock (this)
                                {
                                    m_resQueue.Enqueue(new ResponseData<T1, T2>(requestData, itemData));
                                }
                            }
                            else
                            {
                                CDtDefines.Logger.LogComment(
                                    1u,
                                    "Cancelled m_resQueue.Enqueue by ClearQueue at {0}",
                                    GetType().Name + "." + CIwLogger.GetMethodName("WorkerThreadProc"));
                                // Back to WaitOne; the next pass resets the event if no requests
                                // remain.
                                continue;
                            }

                            // Checked again so that a Dispose during the acquisition ends the loop
                            // before the setter runs.
                            if (m_bShutdown)
                            {
                                break;
                            }

                            try
                            {
                                // The head of the response queue is delivered. That is this pass's
                                // result unless PushResponseQueue added entries earlier. Exactly
                                // one response is delivered per acquisition that returned
                                // non-null.
                                ResponseData<T1, T2> item = null;
                                lock (this)
                                {
                                    if (m_resQueue.Count > 0)
                                    {
                                        item = m_resQueue.Dequeue();
                                        CDtDefines.Logger.LogComment(
                                            1u,
                                            "After Dequeue: m_resQueue.Count:{0} at {1}",
                                            m_resQueue.Count,
                                            GetType().Name + "." + CIwLogger.GetMethodName("WorkerThreadProc"));
                                    }
                                }

                                if (item != null)
                                {
                                    // Runs outside the lock, on this worker thread.
                                    m_setter(item.m_item1, item.m_item2, this.m_logicViewModel);
                                }
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                // A failing setter empties the response queue, calling the cancel
                                // delegate for each dropped entry.
                                this.ClearResponseQueue();
                            }
                        }

                        // Cleared at the end of every pass; the next dequeue sets it again.
                        m_isPermittedEnqueueToResQueue = false;

                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        // After Dispose the clear methods throw ObjectDisposedException, so they
                        // are skipped here; the loop then returns to WaitOne.
                        if (!bDisposed)
                        {
                            this.ClearRequestQueue();
                            this.ClearResponseQueue();
                        }
                        m_isPermittedEnqueueToResQueue = false;
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached by an exception outside the inner try, such as from WaitOne, or thrown
                // from the inner catch; the worker thread then ends.
                CDtDefines.Logger.LogErrorException(ex);
                this.ClearRequestQueue();
                this.ClearResponseQueue();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("WorkerThreadProc"));
            }
        }



        /// <param name="i_disposing"></param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Dispose"));

                // Set first, so the public methods reject new calls while the worker is being
                // stopped.
                bDisposed = true;
                // With i_disposing false only bDisposed is set; the worker is neither woken nor
                // joined.
                if (i_disposing)
                {
                    // The flag must be set before the event, because the worker checks it right
                    // after WaitOne returns.
                    m_bShutdown = true;
                    m_wakeUpEvent.Set();

                    // Blocks the caller until the worker ends or the growing-timeout wait gives
                    // up.
                    joinWorkerThread();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Dispose"));
            }
        }

        private Thread m_workerThread;
        private AcquireAction m_acquire;
        private SetterAction m_setter;
        private CancelAction m_cancel;

        /// <summary>
        /// Written by Dispose and read by the worker without a lock.
        /// </summary>
        private bool m_bShutdown;
        /// <summary>
        /// Once true, every public method except Dispose throws ObjectDisposedException, and the
        /// worker's inner catch skips clearing the queues.
        /// </summary>
        private bool bDisposed;
        /// <summary>
        /// Manual-reset and initially unset, so the worker blocks until the first push or
        /// StartPropertyAcquireProcess.
        /// </summary>
        private EventWaitHandle m_wakeUpEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Pending requests in FIFO order; changed only under lock(this).
        /// </summary>
        private CDtPropertyAcquireQueue<T1> m_reqQueue = new CDtPropertyAcquireQueue<T1>();
        /// <summary>
        /// Acquired or pushed results waiting for the setter; changed only under lock(this).
        /// </summary>
        private CDtPropertyAcquireQueue<ResponseData<T1, T2>> m_resQueue = new CDtPropertyAcquireQueue<ResponseData<T1, T2>>();

        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// True from a request's dequeue until the end of that pass; ClearRequestQueue() sets it
        /// false so an in-flight result is discarded.
        /// </summary>
        private bool m_isPermittedEnqueueToResQueue;

    
        /// <param name="i_acquire"></param>
        /// <param name="i_setter"></param>
        /// <param name="i_cancel"></param>
        /// <param name="i_logicViewModel"></param>
        internal CDtPropertyAcquire(AcquireAction i_acquire, SetterAction i_setter, CancelAction i_cancel, CDtLogicViewModel i_logicViewModel)
        {
            this.m_acquire = i_acquire;
            this.m_setter = i_setter;
            this.m_cancel = i_cancel;

            this.m_logicViewModel = i_logicViewModel;
            // The worker starts immediately and waits on the unset event, so no work happens until
            // a request is pushed or StartPropertyAcquireProcess is called.
            m_workerThread = new Thread(new ParameterizedThreadStart(WorkerThreadProc));
            if (i_acquire != null)
            {
                m_workerThread.Name = "PropertyAcquire: " + i_acquire.ToString();
            }
            // A background thread, so it does not keep the process alive if Dispose is never
            // called.
            m_workerThread.IsBackground = true;
            m_workerThread.Start();
        }


        /// <summary>
        /// Pairs a request with its result in the response queue. Equals compares both parts, so
        /// List.Remove in ClearResponseQueue(T1) removes the first entry that matches in both
        /// request and result.
        /// </summary>
        private class ResponseData<ResponseDataT1, ResponseDataT2>
        {
            internal ResponseDataT1 m_item1;
            internal ResponseDataT2 m_item2;

            public ResponseData(ResponseDataT1 t1, ResponseDataT2 t2)
            {
                this.m_item1 = t1;
                this.m_item2 = t2;
            }

            public override bool Equals(object obj)
            {
                var ret = false;

                if (obj is ResponseData<ResponseDataT1, ResponseDataT2> t
                    && t.m_item1.Equals(m_item1) && t.m_item2.Equals(m_item2))
                {
                    ret = true;
                }

                return ret;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override string ToString()
            {
                return base.ToString();
            }
        }

        /// <param name="fi"></param>
        public void PushRequestQueue(T1 fi)
        {
            if (bDisposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }

            lock (this)
            {
                CDtDefines.Logger.LogComment(
                    1u,
                    "Before Enqueue: m_reqQueue.Count:{0} at {1}",
                    m_reqQueue.Count,
                    GetType().Name + "." + CIwLogger.GetMethodName("PushRequestQueue"));

                m_reqQueue.Enqueue(fi);

                CDtDefines.Logger.LogComment(
                    1u,
                    "After Enqueue: m_reqQueue.Count:{0} at {1}",
                    m_reqQueue.Count,
                    GetType().Name + "." + CIwLogger.GetMethodName("PushRequestQueue"));

                // Wakes the worker, and also undoes an earlier StopPropertyAcquireProcess.
                m_wakeUpEvent.Set();
            }
        }

        /// <summary>
        /// Cancels one request and removes the first queued entry equal to it. If the worker has
        /// already taken it, the cancel delegate still runs, the queue is unchanged and its result
        /// is still delivered.
        /// </summary>
        public void ClearRequestQueue(T1 fi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearRequestQueue"), "m_reqQueue.Count={0}", m_reqQueue.Count);

                if (bDisposed)
                {
                    throw new ObjectDisposedException(this.ToString());
                }

                lock (this)
                {
                    m_cancel(fi);

                    // List.Remove matches by T1's Equals and removes at most one entry.
                    m_reqQueue.Remove(fi);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearRequestQueue"), "m_reqQueue.Count={0}", m_reqQueue.Count);
            }
        }

        /// <summary>
        /// Cancels and drops every pending request. It then clears the permitted flag, so a result
        /// being acquired at that moment is discarded instead of queued.
        /// </summary>
        public void ClearRequestQueue()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearRequestQueue"), "m_reqQueue.Count={0}", m_reqQueue.Count);

                if (bDisposed)
                {
                    throw new ObjectDisposedException(this.ToString());
                }

                lock (this)
                {
                    foreach (var item in m_reqQueue)
                    {
                        m_cancel(item);
                    }

                    if (m_reqQueue.Count > 0)
                    {
                        m_reqQueue.Clear();
                    }
                }

                m_isPermittedEnqueueToResQueue = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearRequestQueue"), "m_reqQueue.Count={0}", m_reqQueue.Count);
            }
        }

        /// <summary>
        /// Moves those listed requests that are still queued to the front of the queue, in the
        /// list's order, and logs how many moved.
        /// </summary>
        public void ChangeOrderRequestQueue(System.Collections.Generic.IList<T1> fiList)
        {
            if (bDisposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }

            lock (this)
            {
                CDtDefines.Logger.LogComment(
                    1u,
                    "ChangeOrderRequestItemsCount:{0} at {1}",
                    fiList != null ? fiList.Count : 0,
                    GetType().Name + "." + CIwLogger.GetMethodName("ChangeOrderRequestQueue"));

                int orderChangedItemCount = this.m_reqQueue.ChangeOrder(fiList as System.Collections.Generic.List<T1>);

                CDtDefines.Logger.LogComment(
                    1u,
                    "OrderChangedItemsCount:{0} at {1}",
                    orderChangedItemCount,
                    GetType().Name + "." + CIwLogger.GetMethodName("ChangeOrderRequestQueue"));
            }
        }

        /// <summary>
        /// Queues a ready-made result without calling the acquire delegate or waking the worker.
        /// The setter receives it only when the worker delivers the head of the response queue
        /// after a later successful acquisition.
        /// </summary>
        public void PushResponseQueue(T1 item1, T2 item2)
        {
            if (bDisposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }

            lock (this)
            {
                CDtDefines.Logger.LogComment(
                    1u,
                    "Before Enqueue: m_resQueue.Count:{0} at {1}",
                    m_resQueue.Count,
                    GetType().Name + "." + CIwLogger.GetMethodName("PushResponseQueue"));

                m_resQueue.Enqueue(new ResponseData<T1, T2>(item1, item2));

                CDtDefines.Logger.LogComment(
                    1u,
                    "After Enqueue: m_resQueue.Count:{0} at {1}",
                    m_resQueue.Count,
                    GetType().Name + "." + CIwLogger.GetMethodName("PushResponseQueue"));
            }
        }

        /// <summary>
        /// Cancels the request and removes the first queued response whose request equals it.
        /// </summary>
        public void ClearResponseQueue(T1 fi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearResponseQueue"), "m_resQueue.Count={0}", m_resQueue.Count);

                if (bDisposed)
                {
                    throw new ObjectDisposedException(this.ToString());
                }

                lock (this)
                {
                    this.m_cancel(fi);


                    ResponseData<T1, T2> targetItem = null;
                    // The search is by request alone, since the caller has no result to compare;
                    // the removal itself then goes through ResponseData.Equals.
                    foreach (var item in m_resQueue)
                    {
                        if (item.m_item1.Equals(fi))
                        {
                            targetItem = item;
                            break;
                        }
                    }
                    if (targetItem != null)
                    {
                        m_resQueue.Remove(targetItem);
                    }
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearResponseQueue"), "m_resQueue.Count={0}", m_resQueue.Count);
            }
        }

        /// <summary>
        /// Cancels each undelivered response's request and empties the queue; the worker also calls
        /// this when the setter throws.
        /// </summary>
        public void ClearResponseQueue()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ClearResponseQueue"), "m_resQueue.Count={0}", m_resQueue.Count);

                if (bDisposed)
                {
                    throw new ObjectDisposedException(this.ToString());
                }

                lock (this)
                {
                    foreach (var item in m_resQueue)
                    {
                        this.m_cancel(item.m_item1);
                    }

                    if (m_resQueue.Count > 0)
                    {
                        m_resQueue.Clear();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ClearResponseQueue"), "m_resQueue.Count={0}", m_resQueue.Count);
            }
        }

        #region IDisposable

        public void Dispose()
        {
            // A second call does nothing, because Dispose(bool) sets bDisposed.
            if(bDisposed == false)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Sets the wake-up event so the worker resumes taking requests; with an empty queue the
        /// worker just resets it and waits again.
        /// </summary>
        public void StartPropertyAcquireProcess()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("StartPropertyAcquireProcess"), "m_wakeUpEvent.Set");

                if (bDisposed)
                {
                    throw new ObjectDisposedException(this.ToString());
                }

                m_wakeUpEvent.Set();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("StartPropertyAcquireProcess"), "m_wakeUpEvent.Set");
            }
        }

        /// <summary>
        /// Resets the event so the worker blocks at its next WaitOne. An acquisition already
        /// running still finishes and its result is delivered, and the next PushRequestQueue wakes
        /// the worker again.
        /// </summary>
        public void StopPropertyAcquireProcess()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("StopPropertyAcquireProcess"), "m_wakeUpEvent.Reset");

                if (bDisposed)
                {
                    throw new ObjectDisposedException(this.ToString());
                }

                m_wakeUpEvent.Reset();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("StopPropertyAcquireProcess"), "m_wakeUpEvent.Reset");
            }
        }

        private delegate void CallbackDelegate();

        #endregion
    }
}
