/*
 * Keeps a pool of Worker objects and lends one out for each DoJobSync call, so a job runs on a
 * worker that no other caller holds at that time. The first constructor fills the pool to the
 * minimum through caller-supplied delegates and starts a timer that removes long-idle workers. The
 * second constructor wraps one given server in a pool of exactly one and starts no timer.
 * GetAvailableWorker and SetAvailableWorker flip each worker's Available flag around a job. The
 * timer callback reads that flag and the StandingTimeForDoJobSync stopwatch. The workerList
 * instance is also the lock for lending, trimming and disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Therefore.API;

namespace Selnevel.elroVo.Common.Therefore
{
    internal class WorkerManager : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Number of search rounds GetAvailableWorker makes; with the 1000 ms sleep after each
        /// round that finds the pool full and busy, a caller waits about 30 seconds before a
        /// timeout error.
        /// </summary>
        private const int SEARCH_THREAD_COUNT = 30;
        private const int SEARCH_THREAD_INTERVAL = 1000;
        /// <summary>
        /// Milliseconds that GetAvailableWorker and the trimming callback wait to lock workerList
        /// before giving up.
        /// </summary>
        private const int GET_LOCK_TIMEOUT = 10000;
        private bool disposed = false;
        /// <summary>
        /// Dispose() sets this before draining, and GetAvailableWorker checks it on entry and in
        /// every search round, so no worker is handed out once shutdown has begun.
        /// </summary>
        private bool stopping = false;

        private CDtThereforeLogger debugLogger = new CDtThereforeLogger();
        /// <summary>
        /// Pool bounds; both constructors overwrite them, so these initial values only hold until a
        /// constructor runs.
        /// </summary>
        private readonly int THREAD_COUNT_MIN = 1;
        private readonly int THREAD_COUNT_MAX = 1;
        /// <summary>
        /// Factory that builds one Worker; InitializeWorkerList and GetAvailableWorker call it
        /// whenever the pool must grow.
        /// </summary>
        private Func<Worker> createWorkerDelegate = null;
        /// <summary>
        /// Pool contents and also the monitor object for lending, trimming and disposal; it becomes
        /// null after disposal or after a failed initialization.
        /// </summary>
        private List<Worker> workerList = new List<Worker>();
        /// <summary>
        /// Two minutes (120000 ms), used as both the first delay and the repeat period of the idle
        /// check.
        /// </summary>
        private readonly int WORKERTHREAD_MONITOR_INTERVAL = 2 * 60 * 1000;
        /// <summary>
        /// An available worker whose stopwatch shows at least this many minutes can be removed, as
        /// long as the pool stays above the minimum.
        /// </summary>
        private readonly int WORKERTHREAD_NOT_USED_MINUTES = 10;
        private Timer workerThreadMonitor = null;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// The delegates arrive as object and are cast to Func&lt;TheServer&gt; and
        /// Action&lt;TheServer&gt; inside the factory, so a delegate of another type fails only
        /// when a worker is built; InitializeWorkerList builds one right away because the minimum
        /// is at least 1.
        /// </summary>
        public WorkerManager(
            object createConnectedServerDelegate,
            object disconnectDelegate,
            int threadMinCount,
            int threadMaxCount)
        {
            string MethodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(MethodName);

            try
            {
                CDtThereforeUtil.ValidateNullArgument(
                    nameof(createConnectedServerDelegate), createConnectedServerDelegate);
                CDtThereforeUtil.ValidateNullArgument(nameof(disconnectDelegate), disconnectDelegate);
                // Counts must be positive and the minimum no greater than the maximum: 2 and 5
                // pass, while 0 and 5, or 6 and 5, raise INVALID_PARAMETER.
                if (threadMinCount <= 0)
                {
                    debugLogger.Error(null,
                        "threadMinCount is illegale");
                    throw new CDtThereforeException(
                        CDtThereforeException.ErrorKind.INVALID_PARAMETER,
                        "threadMinCount is illegale");
                }
                if (threadMaxCount <= 0)
                {
                    debugLogger.Error(null,
                        "threadMaxCount is illegale");
                    throw new CDtThereforeException(
                        CDtThereforeException.ErrorKind.INVALID_PARAMETER,
                        "threadMaxCount is illegale");
                }
                if (threadMinCount > threadMaxCount)
                {
                    debugLogger.Error(null,
                        "RowBlockSize is greater than RowMaxSize");
                    throw new CDtThereforeException(
                        CDtThereforeException.ErrorKind.INVALID_PARAMETER,
                        "threadMinCount is greater than threadMaxCount");
                }
                THREAD_COUNT_MIN = threadMinCount;
                THREAD_COUNT_MAX = threadMaxCount;
                createWorkerDelegate = delegate () { return new Worker(
                    (Func<TheServer>)createConnectedServerDelegate,
                    (Action<TheServer>)disconnectDelegate); };
                // If building the initial workers throws, the timer below is never created, and
                // the exception reaches the caller after being logged.
                InitializeWorkerList();
                TimerCallback handler = StopWorkerThreadForNotUsed;
                workerThreadMonitor = new Timer(handler, null,
                    WORKERTHREAD_MONITOR_INTERVAL, WORKERTHREAD_MONITOR_INTERVAL);
            }
            catch (Exception exception)
            {
                debugLogger.Debug(exception, "");
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(MethodName);
            }
        }

        /// <summary>
        /// Wraps one existing server with a minimum and maximum of 1, so all callers take turns on
        /// a single worker, and no trimming timer is started.
        /// </summary>
        public WorkerManager(TheServer server)
        {
            string MethodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(MethodName);

            try
            {
                CDtThereforeUtil.ValidateNullArgument(nameof(server), server);
                THREAD_COUNT_MIN = 1;
                THREAD_COUNT_MAX = 1;
                createWorkerDelegate = delegate () { return new Worker(server); };
                InitializeWorkerList();
            }
            catch (Exception exception)
            {
                debugLogger.Error(exception);
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(MethodName);
            }
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Runs the action on a pooled worker and blocks until it finishes. The finally block
        /// returns the worker even when the action throws. A failed lookup leaves availableWorker
        /// null, so nothing is returned.
        /// </summary>
        public void DoJobSync(Action<TheServer> action)
        {
            string MethodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(MethodName);
            Worker availableWorker = null;

            try
            {
                CDtThereforeUtil.ValidateNullArgument(nameof(action), action);
                availableWorker = GetAvailableWorker();
                availableWorker.DoJobSync(action);
            }
            catch (Exception exception)
            {
                debugLogger.Error(exception);
                throw;
            }
            finally
            {
                if (availableWorker != null)
                {
                    SetAvailableWorker(availableWorker);
                }
                debugLogger.MethodLeave(MethodName);
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Under the workerList lock, first stops the timer so no trim runs during teardown, then
        /// disposes and removes workers one at a time, taking only those marked available.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            string MethodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(MethodName,
                new Dictionary<string, object> { { nameof(disposing), disposing } });

            lock (workerList)
            {
                try
                {
                    if (!disposed)
                    {
                        if (disposing)
                        {
                            if (workerThreadMonitor != null)
                            {
                                workerThreadMonitor.Dispose();
                                workerThreadMonitor = null;
                            }

                            // When every remaining worker is still lent out, Find returns null and
                            // nothing is removed, so the loop polls again until
                            // SetAvailableWorker, which takes no lock, hands one back.
                            while (workerList.Count > 0)
                            {
                                Worker worker = null;
                                try
                                {
                                    worker = workerList.Find(delegate (Worker tempWorker)
                                    {
                                        return (tempWorker.Available ? true : false);
                                    });
                                    if (worker != null)
                                    {
                                        worker.Dispose();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    debugLogger.Error(exception);
                                }
                                finally
                                {
                                    // Removal happens in finally so a worker whose Dispose throws
                                    // still leaves the list and the loop keeps shrinking.
                                    if (worker != null)
                                    {
                                        workerList.Remove(worker);
                                    }
                                }
                            }

                            // The lock statement holds the original list object, so clearing the
                            // field does not affect the release at the end of the block; later
                            // timer callbacks see null and return.
                            workerList = null;
                        }

                        disposed = true;
                    }
                }
                catch (Exception exception)
                {
                    debugLogger.Error(exception);
                }
                finally
                {
                    debugLogger.MethodLeave(MethodName);
                }
            }
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Returns a free worker, grows the pool up to the maximum when none is free, or waits. The
        /// chosen worker is marked unavailable before the lock is released, so two callers cannot
        /// receive the same one.
        /// </summary>
        private Worker GetAvailableWorker()
        {
            string MethodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(MethodName);

            try
            {
                Worker result = null;
                if (stopping)
                {
                    debugLogger.Error(null,
                        "instance is disposing");
                    throw new CDtThereforeException(
                        CDtThereforeException.ErrorKind.INSTANCE_DISPOSED,
                        "instance is disposing");
                }

                if (true == Monitor.TryEnter(workerList, GET_LOCK_TIMEOUT))
                {
                    try
                    {
                        // Example with a maximum of 3 and three busy workers: each round finds
                        // none free and cannot grow, so it sleeps one second. After 30 rounds the
                        // result is still null and OPERATION_TIMEOUT is raised.
                        for (int i = 1; i <= SEARCH_THREAD_COUNT; i++)
                        {
                            if (stopping)
                            {
                                debugLogger.Error(null,
                                    "instance is disposing or disposed");
                                throw new CDtThereforeException(
                                    CDtThereforeException.ErrorKind.INSTANCE_DISPOSED,
                                    "instance is disposing or disposed");
                            }
                            try
                            {
                                // First throws InvalidOperationException when no worker is
                                // available, and the catch treats that as the signal to grow or
                                // wait.
                                result = workerList.First(delegate (Worker worker)
                                {
                                    return worker.Available;
                                });
                                break;
                            }
                            catch (InvalidOperationException ex)
                            {
                                debugLogger.Error(ex);
                                if (workerList.Count < THREAD_COUNT_MAX)
                                {
                                    result = createWorkerDelegate();
                                    workerList.Add(result);
                                    break;
                                }
                                else
                                {
                                    // The lock stays held during the sleep, so other
                                    // GetAvailableWorker callers wait on TryEnter and fail after
                                    // 10 seconds. A worker can still come back during the sleep
                                    // because SetAvailableWorker takes no lock.
                                    Thread.Sleep(SEARCH_THREAD_INTERVAL);
                                }
                            }
                        }
                        if (result == null)
                        {
                            debugLogger.Error(null,
                                "search thread time out");
                            throw new CDtThereforeException(
                                CDtThereforeException.ErrorKind.OPERATION_TIMEOUT,
                                "search thread time out");
                        }

                        result.Available = false;
                        debugLogger.Information(
                            2684354564u,
                            "Count of WorkerThreads currently running. [{0}]", workerList.Count);
                    }
                    finally
                    {
                        Monitor.Exit(workerList);
                    }
                }
                else
                {
                    debugLogger.Error(null,
                        "get lock timeout");
                    throw new CDtThereforeException(
                        CDtThereforeException.ErrorKind.OPERATION_TIMEOUT,
                        "get lock timeout");
                }

                return result;
            }
            catch (Exception exception)
            {
                debugLogger.Error(exception);
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(MethodName);
            }
        }

        /// <summary>
        /// Builds workers until the count reaches the minimum. On any failure it disposes the
        /// workers already built and nulls the list before rethrowing.
        /// </summary>
        private void InitializeWorkerList()
        {
            string MethodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(MethodName);

            try
            {
                while (workerList.Count < THREAD_COUNT_MIN)
                {
                    workerList.Add(createWorkerDelegate());
                }
            }
            catch (Exception exception)
            {
                debugLogger.Debug(exception, "");
                if (workerList != null)
                {
                    workerList.ForEach(delegate (Worker worker)
                    {
                        worker.Dispose();
                    });
                    workerList = null;
                }
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(MethodName);
            }
        }

        /// <summary>
        /// Raises stopping first so GetAvailableWorker rejects new requests even while
        /// Dispose(true) waits for busy workers. A second call returns early once disposed is set.
        /// </summary>
        public void Dispose()
        {
            string MethodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(MethodName);

            try
            {
                if (!stopping)
                {
                    stopping = true;
                }
                if (disposed)
                {
                    return;
                }
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                debugLogger.MethodLeave(MethodName);
            }
        }
        /// <summary>
        /// Puts a worker back in the pool and restarts its StandingTimeForDoJobSync stopwatch from
        /// zero, so the stopwatch measures idle time since the last job. A worker that is already
        /// available is left unchanged.
        /// </summary>
        private void SetAvailableWorker(Worker worker)
        {
            string MethodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(MethodName);

            try
            {
                if (!worker.Available)
                {
                    worker.Available = true;
                    worker.StandingTimeForDoJobSync.Reset();
                    worker.StandingTimeForDoJobSync.Start();
                }
            }
            catch (Exception exception)
            {
                debugLogger.Error(exception);
                throw;
            }
            finally
            {
                debugLogger.MethodLeave(MethodName);
            }
        }

        /// <summary>
        /// Timer callback that shrinks the pool toward the minimum by disposing workers that are
        /// available and have been idle for ten minutes or more. Lent-out workers are skipped by
        /// the filter.
        /// </summary>
        private void StopWorkerThreadForNotUsed(object stateInfo)
        {
            string MethodName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter(MethodName);

            // Reads the field once so the null check, the lock and both log lines use the same
            // list object even if Dispose clears the field meanwhile.
            List<Worker> currentList = workerList;
            if (currentList == null)
            {
                debugLogger.MethodLeave(MethodName);
                return;
            }
            debugLogger.Information(
                3758096386u,
                "[Stop WorderThread (Before)] WorkerThread Count. [{0}]", currentList.Count);
            try
            {
                // If the lock is not obtained within 10 seconds, this tick does nothing and the
                // next tick tries again.
                if (true == Monitor.TryEnter(currentList, GET_LOCK_TIMEOUT))
                {
                    try
                    {
                        // Checked again under the lock because Dispose may have cleared the field
                        // after the snapshot was taken.
                        if (workerList == null || workerList.Count <= THREAD_COUNT_MIN)
                        {
                            return;
                        }

                        TimeSpan targetStandingTime = new TimeSpan(0, WORKERTHREAD_NOT_USED_MINUTES, 0);

                        // ToList copies the candidates first, because removing from workerList
                        // while enumerating it directly would throw.
                        foreach (var tempWorker in workerList
                            .Where(p => (p.Available
                                && (p.StandingTimeForDoJobSync.Elapsed.TotalSeconds >= targetStandingTime.TotalSeconds)))
                            .ToList())
                        {
                            try
                            {
                                // Example with a minimum of 2 and five workers, four of them idle
                                // past the limit: three are removed, and the loop stops with two
                                // left.
                                if (workerList.Count <= THREAD_COUNT_MIN)
                                {
                                    break;
                                }
                                try
                                {
                                    tempWorker.Dispose();
                                }
                                finally
                                {
                                    // Removal is in finally so a worker whose Dispose throws still
                                    // leaves the pool.
                                    workerList.Remove(tempWorker);
                                }
                            }
                            catch (Exception exception)
                            {
                                debugLogger.Error(exception);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        debugLogger.Error(exception);
                    }
                    finally
                    {
                        Monitor.Exit(currentList);
                    }
                }
            }
            finally
            {
                // Logs the count from the snapshot, which is the same list object, so a count is
                // still logged after the field has been set to null.
                debugLogger.Information(
                    3758096386u,
                    "[Stop WorkerThread (After)] WorkerThread Count. [{0}]", currentList.Count);
                debugLogger.MethodLeave(MethodName);
            }
        }

        #endregion Private Methods
    }
}
