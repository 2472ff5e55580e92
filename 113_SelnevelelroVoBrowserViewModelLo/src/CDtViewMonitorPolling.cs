/*
 * Runs a dedicated foreground thread that repeatedly asks CDtViewMonitorManager for updates to the
 * directory currently shown, paced by a manual-reset wait handle. The thread waits on the handle
 * and resets it. When polling is enabled in the system settings, it then starts a BackgroundWorker
 * whose DoWork calls GetUpdateItemList. The completed handler sleeps for the configured interval
 * and sets the handle again, which starts the next pass. A pass that reports an error sets
 * IsErrorStop and leaves the handle reset until ReStart is called. RequestShutdown makes the next
 * completed handler raise ShutdownCompletedEvent instead of continuing. Dispose sets the thread's
 * stop flag, wakes the wait and joins the thread for a limited time.
 */
using System;
using System.Linq;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;
using System.ComponentModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using System.Threading;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    public class CDtViewMonitorPolling:IDisposable
    {
        /// <summary>
        /// Default thread name; a subclass can replace it by overriding getThreadName.
        /// </summary>
        private const string THREAD_NAME = "ViewMonitorThread";

        private bool m_disposed = false;
        /// <summary>
        /// Always this instance. It is set in the constructor and read by the completed handler and
        /// canShutdown.
        /// </summary>
        private CDtViewMonitorPolling m_viewMonitorPolling = null;
        /// <summary>
        /// Set by RequestShutdown and read only when a worker pass completes, so it takes effect
        /// after the current pass.
        /// </summary>
        private bool m_isShutdownRequesting = false;
        private CDtViewMonitorManager m_viewMonitorManager;
        private Thread m_viewMonitorThread = null;
        /// <summary>
        /// Stop flag for the thread loop. It is set only by Dispose and checked both before and
        /// after the wait.
        /// </summary>
        private bool m_bShutdown;
        /// <summary>
        /// Gates each polling pass. It starts signaled, so the first pass can run as soon as a
        /// directory is available.
        /// </summary>
        private EventWaitHandle m_waitHandle;
        /// <summary>
        /// True after a pass whose result was Error. While it is true, the completed handler does
        /// not re-signal the handle.
        /// </summary>
        private bool m_isErrorStop;
        public bool IsShutdownRequesting 
        { 
            get { return m_isShutdownRequesting; } 
            set { m_isShutdownRequesting = value; } 
        }
        public CDtViewMonitorManager ViewMonitorManager { get { return m_viewMonitorManager; } }
        /// <summary>
        /// These protected accessors expose the stop flag, the handle and the self reference to
        /// subclasses; waitHandle can also be replaced.
        /// </summary>
        protected bool bShutdown{get { return m_bShutdown; }}
        protected EventWaitHandle waitHandle { get { return m_waitHandle; } set { m_waitHandle = value; } }
        public bool IsErrorStop { get { return m_isErrorStop; } set { m_isErrorStop = value; } }
        protected CDtViewMonitorPolling viewMonitorPolling { get { return m_viewMonitorPolling; } }
        public CDtViewMonitorPolling(CDtViewMonitorManager i_manager)
        {
            m_viewMonitorManager = i_manager;
            m_viewMonitorPolling = this;
            m_waitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);
        }

        /// <summary>
        /// The finalizer passes false, so it only marks the instance disposed and leaves the thread
        /// and handle as they are.
        /// </summary>
        ~CDtViewMonitorPolling()
        {
 	         Dispose(false);
        }
        public void Dispose()
        {
 	         Dispose(true);
             GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                if (!m_disposed)
                {
                    if (disposing)
                    {
                        // The flag is set before the handle is signaled so that the thread, once
                        // woken from WaitOne, sees it and returns.
                        m_bShutdown = true;
                        m_waitHandle.Set();

                        if (m_viewMonitorThread != null && m_viewMonitorThread.IsAlive)
                        {
                            try
                            {
                                // Joins in 100 ms slices and calls CDtBrowserUtility.DoEvents
                                // between slices. At most six tries are made, about 600 ms; if the
                                // thread has not ended by then, disposal continues without it.
                                int joinCount = 1;
                                while (true)
                                {
                                    bool isJoined = m_viewMonitorThread.Join(100);
                                    if (!isJoined)
                                    {
                                        CDtBrowserUtility.DoEvents();
                                    }
                                    if (isJoined || joinCount > 5)
                                    {
                                        break;
                                    }
                                    ++joinCount;
                                }
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                            }
                            catch (System.Threading.ThreadStateException)
                            {
                            }
                            catch (System.Threading.ThreadInterruptedException) { }
                        }
                        // The handle is closed and set to null. A later ReStart or completed
                        // handler creates a fresh one when it finds null.
                        m_waitHandle.Close();
                        m_waitHandle.Dispose();
                        m_waitHandle = null;
                    }
                    // Set on both the disposing and finalizer paths, so a later Dispose call does
                    // nothing.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }
        public event EventHandler ShutdownCompletedEvent;
        public void Start()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                // Only the first call creates and starts the thread; later calls do nothing.
                if (m_viewMonitorThread == null)
                {
                    m_viewMonitorThread = new Thread(new ThreadStart(watchEveryFolderMain));
                    // A foreground thread keeps the process alive until its loop returns.
                    m_viewMonitorThread.IsBackground = false;
                    m_viewMonitorThread.Name = getThreadName();
                    m_viewMonitorThread.Start();
                }
            }
            catch (System.Threading.ThreadStateException e)
            {
                // Each start failure is logged and reported in the MG_BRW_0001 message box. Each
                // exception type uses a different CDtBrowserErrorCodeManager property.
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_BRW_0001", new string[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
            }
            catch (System.Threading.ThreadStartException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_BRW_0001", new string[] { CDtBrowserErrorCodeManager.Instance.GetProperty("002") });
            }
            catch (System.OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_BRW_0001", new string[] { CDtBrowserErrorCodeManager.Instance.GetProperty("003") });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }
        /// <summary>
        /// ポーリング処理を再開します。
        /// </summary>
        public virtual void ReStart()
        {
            // Does nothing when polling is disabled. Otherwise it recreates the handle if Dispose
            // cleared it, then signals it. This also resumes polling after an error stop, because
            // the next non-Error pass clears m_isErrorStop.
            if (CDtUserSettings.SystemSettingXmlDocument.IsPollingMonitor)
            {
                if (m_waitHandle == null)
                {
                    m_waitHandle = new EventWaitHandle(true, System.Threading.EventResetMode.ManualReset);
                }
                m_waitHandle.Set();
            }
        }
        public void RequestShutdown()
        {
            // Only sets the flag. The loop keeps running, and the shutdown event comes from the
            // next completed handler.
            m_isShutdownRequesting = true;
        }
        public void ShutdownCompleted()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                // Raised only when at least one handler is subscribed.
                if (ShutdownCompletedEvent != null)
                {
                    ShutdownCompletedEvent(this, EventArgs.Empty);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }
        protected virtual string getThreadName()
        {
            return THREAD_NAME;
        }
        #region "ViewMonitorManager.GetUpdateItemList()"
        /// <summary>
        /// DoWork of the per-pass worker, which receives the isTimerWait flag that
        /// watchEveryFolderMain chose as its argument.
        /// </summary>
        protected virtual void doWorkWatchAll(object sender, DoWorkEventArgs e)
        {
            CDtResultData updateResult = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }
                // When true, the pass skips the fetch, so a newly selected directory first waits
                // out one interval before it is polled. In that case m_isErrorStop keeps its
                // previous value and the result is an empty CDtResultData.
                bool? isTimerWait = e.Argument as bool?;
                if (isTimerWait.HasValue && isTimerWait.Value)
                {
                    return;
                }
                // A null result counts as success, like any result other than Error.
                updateResult = ViewMonitorManager.GetUpdateItemList(ViewMonitorManager.DirectoryItemViewModel);
                if (updateResult != null)
                {
                    if (DtResultType.Error.Equals(updateResult.Result))
                    {
                        m_isErrorStop = true;
                        return;
                    }
                }
                m_isErrorStop = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "m_isErrorStop = {0}", m_isErrorStop);
                // Set in finally so that the completed handler receives a result even after an
                // early return.
                e.Result = updateResult;
            }
        }
        protected virtual void watchAllWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // A shutdown request takes precedence: the event is raised and the handle is left
                // unset, so the thread stays in WaitOne until Dispose signals it.
                if (canShutdown())
                {
                    m_viewMonitorPolling.ShutdownCompleted();
                    return;
                }

                int interval = 0;
                if (CDtUserSettings.SystemSettingXmlDocument.IsPollingMonitor)
                {
                    // The setting is in seconds; for example, 30 gives a 30000 ms sleep on the
                    // thread that runs this handler. Zero or a negative value skips the sleep.
                    interval = CDtUserSettings.SystemSettingXmlDocument.PollingInterval * 1000;

                }
                if (interval > 0)
                {
                    System.Threading.Thread.Sleep(interval);
                }

                if (m_waitHandle == null)
                {
                    m_waitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);
                }
                // The next pass is signaled only when polling is still on and the last pass had no
                // error. Otherwise the loop waits until ReStart.
                if (CDtUserSettings.SystemSettingXmlDocument.IsPollingMonitor && !m_isErrorStop)
                {
                    m_waitHandle.Set();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion
        protected bool canShutdown()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                bool result = false;
                // Read through m_viewMonitorPolling, which is this instance.
                if (m_viewMonitorPolling.IsShutdownRequesting)
                {
                    result = true;
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        protected void watchAllFolder(bool i_isTimerWait)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
 	            // RunWorkerAsync returns at once, so this method does not wait for the pass. The
 	            // wait handle, reset by the loop and set by the completed handler, paces the
 	            // passes instead.
 	            using (BackgroundWorker updateTaskActionWorker = new BackgroundWorker())
                {
                    updateTaskActionWorker.DoWork += new DoWorkEventHandler(doWorkWatchAll);
                    updateTaskActionWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(watchAllWorkerCompletedEventHandler);
                    updateTaskActionWorker.RunWorkerAsync(i_isTimerWait);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        protected virtual void watchEveryFolderMain()
        {
            /// スレッドメイン
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // The directory seen on the last pass. A change of directory makes the next pass a
                // timer wait.
                CDtTreeItemViewModel oldNode = null;
                while (true)
                {
                    if (m_bShutdown)
                    {
                        return;
                    }
                    // Until the manager has a directory, the loop checks every 100 ms without
                    // touching the handle.
                    if (ViewMonitorManager.DirectoryItemViewModel == null)
                    {
                        Thread.Sleep(100);//未初期化状態場合は100ms以上待機
                        continue;
                    }

                    m_waitHandle.WaitOne(); //シグナルが出るまで待機
                    // This second check catches Dispose, which sets the handle to wake this wait.
                    if (m_bShutdown)
                    {
                        return;
                    }
                    // Reset before the worker is started; the worker's completed handler sets it
                    // again for the next pass.
                    m_waitHandle.Reset();
                    // With polling off, no worker starts and the handle stays reset, so the next
                    // WaitOne blocks until ReStart or Dispose signals it.
                    if(CDtUserSettings.SystemSettingXmlDocument.IsPollingMonitor)
                    {
                        bool isTimerWait = false;
                        // True on the first pass and whenever the shown directory's address
                        // differs, ignoring case. For example, moving from folder A to folder B
                        // makes B's first pass only sleep the interval, and the following pass
                        // fetches.
                        if (oldNode == null || ViewMonitorManager.DirectoryItemViewModel == null || 
                            !((IDtLocationData)oldNode.ViewItem).EqualsLocation(ViewMonitorManager.DirectoryItemViewModel.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            //新しいノードを監視した場合
                            oldNode = ViewMonitorManager.DirectoryItemViewModel;
                            isTimerWait = true;
                        }
                        watchAllFolder(isTimerWait);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
    }
}
