/*
 * Reports whether a fax crawl is running, using a named mutex as the signal between processes.
 * Start creates and holds the mutex to announce that this side is running, and Stop or Dispose
 * closes it. Regist adds a handler and starts one background thread. That thread polls the mutex
 * every second, raising Changed(true) when the mutex becomes held and Changed(false) when it is
 * released or gone. Dispose stops and joins that thread before closing the mutex.
 */
using System;
using System.IO;
using System.Threading;
using Selnevel.iW.Common.Library.Terminal;

namespace Selnevel.elroVo.DMS.Utility.DBManager.Fax
{
    using Exception = System.Exception;
    public class CDtNotification:IDisposable
    {
        private static CDtDmsDbmLogging s_log = CDtDmsDbmLogging.GetInstance();
        private const string MUTEX_NAME = "ELROVO_DBM_FAX";
        private static String s_mutexName = null;
        private Thread m_thread;
        /// <summary>
        /// Loop flag, volatile so the monitor thread sees Dispose clearing it.
        /// </summary>
        private volatile bool m_monitoring;
        private Mutex m_mutex;

        public event EventHandler<CDtFaxCrawlEventArgs> Changed;

        /// <summary>
        /// Every call adds a handler, but a new thread starts only when none is alive. It is a
        /// background thread, so it does not keep the process open.
        /// </summary>
        public void Regist(EventHandler<CDtFaxCrawlEventArgs> i_changed)
        {
            this.Changed += i_changed;
            if (m_thread == null || (m_thread.IsAlive == false))
            {
                m_thread = new Thread(monitor);
                m_thread.IsBackground = true;
                m_thread.Start();
            }
        }

        private void monitor()
        {
            m_monitoring = true;
            bool started = false;
            // started holds the previous poll's state, so events fire only on a change. False then
            // true raises Changed(true), true then false raises Changed(false), and repeats raise
            // nothing.
            while (m_monitoring)
            {
                bool running = false;
                Thread.Sleep(1000);
                try
                {
                    using (Mutex mut = Mutex.OpenExisting(MutexName))
                    {
                        if (mut != null)
                        {
                            // A zero-timeout wait that succeeds means no one else holds the mutex:
                            // the crawl is not running, and the mutex is released at once. A
                            // failed wait means another owner holds it.
                            running = !mut.WaitOne(0, false);
                            if (!running)
                            {
                                mut.ReleaseMutex();
                            }
                        }
                    }
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    // The mutex does not exist, so no holder has created it.
                    running = false;
                }
                catch (UnauthorizedAccessException)
                {
                    s_log.LogError("Monitoring Error(UnauthorizedAccess). MutexName={0}",MutexName);
                    // The mutex exists but cannot be opened with these rights, which still shows
                    // it was created, so it counts as running.
                    running = true;
                }
                catch(Exception ex)
                {
                    s_log.LogError("Monitoring Error. MutexName={0}",MutexName);
                    s_log.LogErrorException(ex);
                    // Any other failure ends the loop after this pass. This pass can still report
                    // a stop if the previous state was running.
                    running = false;
                    m_monitoring = false;
                }

                try
                {
                    if ((started == false) && running)
                    {
                        if (this.Changed != null)
                        {
                            this.Changed(this, new CDtFaxCrawlEventArgs(true));
                        }
                    }
                    else if (started && !running)
                    {
                        if (this.Changed != null)
                        {
                            this.Changed(this, new CDtFaxCrawlEventArgs(false));
                        }
                    }
                    started = running;
                }
                catch (Exception e)
                {
                    s_log.LogErrorException(e);
                }
            }
        }

        public void Start()
        {
            if (m_mutex == null)
            {
                // Owning the mutex from creation marks the crawl as running for every monitor. If
                // creation fails, the field stays null and a later Start tries again.
                m_mutex = createMutex(true);
            }
        }

        public void Stop()
        {
            if (m_mutex != null)
            {
                m_mutex.Close();
                m_mutex = null;
            }
        }

        private static string MutexName
        {
            get
            {
                // Built once and cached in a static field, so all instances and the monitor share
                // the same terminal-specific name.
                if (s_mutexName == null)
                {
                    s_mutexName = CDtTerminalManager.CreateTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.Mutex, MUTEX_NAME);
                }
                return s_mutexName;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when one of the caught creation errors occurs, after
        /// logging its message.
        /// </summary>
        private static Mutex createMutex(bool i_initialyOwned)
        {
            Mutex mut = null;
            try
            {
                mut = new Mutex(i_initialyOwned, CDtNotification.MutexName);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_log.LogError("MutexCreateError at FaxDBCrawl. Message={0}", ex.Message);
            }
            catch (ApplicationException ex)
            {
                s_log.LogError("MutexCreateError at FaxDBCrawl. Message={0}", ex.Message);
            }
            catch (IOException ex)
            {
                s_log.LogError("MutexCreateError at FaxDBCrawl. Message={0}", ex.Message);
            }
            catch (ArgumentException ex)
            {
                s_log.LogError("MutexCreateError at FaxDBCrawl. Message={0}", ex.Message);
            }

            return mut;
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((m_thread != null) && m_thread.IsAlive)
                {
                    m_monitoring = false;
                    // Join waits for the current pass, up to the one-second sleep plus one poll.
                    // After Dispose returns, the thread raises no more events.
                    m_thread.Join();
                    m_thread = null;
                }
                if (m_mutex != null)
                {
                    m_mutex.Close();
                    m_mutex = null;
                }
            }
        }
    }
}
