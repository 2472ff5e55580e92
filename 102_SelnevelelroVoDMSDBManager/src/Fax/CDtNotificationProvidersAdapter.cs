using System;
using System.Threading;
using System.IO;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    /// <summary>
    /// CdtNotificationProvidersAdapter implements the abstract class representing date acquisition from the Fax database.<br/>
    /// 
    /// Fax database file acquisition and related classes<br/>
    /// CdtCrawler Perform the creation, updating or previous notations database file<br/>
    /// CdtFileEventWatcher Perform (resolved notational and view) difference evaluation existing database and the server database<br/>
    /// CdtDbSizeRefresh VACUUM manage database and perform the task of reducing the size of the database which row remains<br/>
    /// CdtDbVersionCheck Perform version check of database and the elroVo.DMS<br/>
    /// </summary>
    public class CDtNotificationProvidersAdapter : CDtNotificationProviders
    {
        /// <summary>
        /// One logger instance is shared by every adapter.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        private string m_cls;
        private string m_dbName;

        private CDtUpdater m_updater;
        private string m_dir;
        private int m_interval;
        private Timer m_timer;
        private Timer m_timerForUpdateCheck;
        private CDtCrawler m_crawler;

        private CDtFileEventWatcher m_watcher;
        private CDtDbSizeRefresh m_refresh;
        private CDtDbVersionCheck m_versionCheck;

        private CDtDbmLibrarySettingsFax m_settings;

        /// <summary>
        /// Last connection flag passed to a crawl request. StartSpotUpdate reuses it because the
        /// watcher callback does not carry one.
        /// </summary>
        private bool m_connected;
        /// <summary>
        /// True from a successful preprocessBeforeCrawl until the crawl and refresh chain ends.
        /// While it is set, new crawl requests are rejected and the update-check tick does nothing.
        /// </summary>
        private bool m_processing;
        /// <summary>
        /// Marks the running crawl as the update that follows a VACUUM, so crawlerEnd does not
        /// start another refresh.
        /// </summary>
        private bool m_refreshAfter;
        /// <summary>
        /// Guards the check and set of m_processing in preprocessBeforeCrawl.
        /// </summary>
        private readonly object m_startLock = new object();

        private Func<bool> m_getIsABoxFunc;

        /// <summary>
        /// CdtNotificationProvidersAdapter constructor
        /// </summary>
        /// <param name="dir">Fax database to store the folder</param>
        /// <param name="controller">Fax database operation</param>
        /// <param name="updater">Database update operation, such as updations and assessments</param>
        /// <param name="settings">Database Manager Library setting</param>
        /// <param name="getIsABoxFunc">IsABox</param>
        public CDtNotificationProvidersAdapter(string dir, DBManager.DAO.CDtDaoController controller,
            CDtUpdater updater, CDtDbmLibrarySettingsFax settings, Func<bool> getIsABoxFunc)
            : base(dir, controller, updater, settings)
        {
            m_cls = this.GetType().Name;
            // A null controller leaves the name empty. The name is only used in log text.
            m_dbName = controller == null ? "" : controller.Name;

            if (settings == null) throw new ArgumentNullException("settings");

            m_updater = updater;
            m_dir = dir;
            m_settings = settings;
            // PoolingInterval is in minutes and is converted to milliseconds for Timer, e.g. 5
            // becomes 300000. Zero or less leaves m_timer null, so no periodic update crawl runs.
            m_interval = settings.PoolingInterval * 60 * 1000;
            bool useWatcher = settings.UseWatcher;
            m_getIsABoxFunc = getIsABoxFunc;
            
            m_crawler = new CDtCrawler(dir, controller);
            m_crawler.EndEvent += crawlerEnd;
            m_refresh = new CDtDbSizeRefresh(controller, settings.DbFileSizeRefreshRatio);
            m_refresh.EndEvent += refreshEnd;
            m_versionCheck = new CDtDbVersionCheck(controller);

            m_watcher = new CDtFileEventWatcher(m_dir, m_updater, useWatcher, StartSpotUpdate);
            // The notification timer is a process-wide singleton, so the watcher of the most
            // recently constructed adapter replaces any earlier one.
            CDtNotificationTimer.Instance.Watcher = m_watcher;
            if (m_interval > 0)
            {
                // Created with no due time, so it stays idle until startTimer arms it.
                m_timer = new Timer(timerCallback);
            }
            else
            {
                s_log.LogComment(2u, "{0}, {1} no pooling.", m_dbName, m_cls);
            }
            // The update-check timer is always created, even when periodic pooling is off.
            m_timerForUpdateCheck = new Timer(timerCallbackForUpdateCheck);
        }

        /// <summary>
        ///Make a create database flow<br/>
        /// </summary>
        /// <param name="connected">(Whether connected to the online) server  connection</param>
        public override void StartNew(bool connected)
        {
            try
            {
                CDtDbmLogging.LogFunctionStart(m_dbName);
                // False when a crawl is already running or the folder is missing. No crawl starts
                // in either case.
                if (preprocessBeforeCrawl(DtFaxCrawlType.New, connected))
                {
                    m_crawler.StartNew();
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Make the database normal update flow<br/>
        /// </summary>
        /// <param name="connected">(Whether connected to the online) server  connection</param>
        public override void StartUpdate(bool connected)
        {
            try
            {
                CDtDbmLogging.LogFunctionStart(m_dbName);
                if (preprocessBeforeCrawl(DtFaxCrawlType.Update, connected))
                {
                    m_crawler.StartUpdate();
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        ///Make the database update flow in the crawl call<br/>
        ///Called by the update check timer<br/>
        /// </summary>
        /// <param name="connected">(Whether connected to the online)server  server connection</param>
        public override void StartUpdateByCrawlTargetSetting(bool connected)
        {
            try
            {
                CDtDbmLogging.LogFunctionStart(m_dbName);
                // Diff runs the database version check like Update does.
                if (preprocessBeforeCrawl(DtFaxCrawlType.Diff, connected))
                {
                    m_crawler.StartDiff();
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Make the update database flow when file event notification is received<br/>
        /// </summary>
        /// <param name="i_targetDir">Changed folder path</param>
        internal void StartSpotUpdate(string i_targetDir)
        {
            try
            {
                CDtDbmLogging.LogFunctionStart(m_dbName);
                // Uses the connection flag stored by the last crawl request.
                if (preprocessBeforeCrawl(DtFaxCrawlType.DiffSpot, m_connected))
                {
                    m_crawler.StartDiffSpot(i_targetDir);
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Take all into the pooling stop State<br/>
        /// </summary>
        public override void Stop()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            	try{
                // Timers are disarmed first so no callback can start a crawl while the crawler,
                // refresh and updater are being waited on.
                if (m_timer != null)
                {
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                if (m_timerForUpdateCheck != null)
                {
                    m_timerForUpdateCheck.Change(Timeout.Infinite, Timeout.Infinite);
                }
                if (m_crawler != null)
                {
                    m_crawler.StopWait();
                }
                if (m_refresh != null)
                {
                    m_refresh.StopWait();
                }
                if (m_watcher != null)
                {
                    m_watcher.Stop();
                }
                if (m_updater != null)
                {
                    m_updater.StopWait();
                    // Pending updates are discarded after the updater has stopped.
                    m_updater.Clear();
                }
                CDtNotificationTimer.Instance.Stop();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }

        }

        /// <summary>
        /// Suspend all the pooling<br/>
        /// </summary>
        public override void Suspend()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                // Only the crawler is suspended. Timers and the watcher keep running.
                if (m_crawler != null)
                {
                    m_crawler.Suspend();
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Resume all the pooling<br/>
        /// </summary>
        public override void Resume()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                if (m_crawler != null)
                {
                    m_crawler.Resume();
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Process before crawl<br/>
        /// <br/>
        /// Check the connection of the destination server and the directory<br/>
        /// </summary>
        /// <param name="i_crawlType">Crawl type</param>
        /// <param name="i_connected">Connect / or disconnection</param>
        /// <returns>The start (true) / us(false) </returns>
        private bool preprocessBeforeCrawl(DtFaxCrawlType i_crawlType, bool i_connected)
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);

            lock (m_startLock)
            {
            // Overlapping crawls are refused before anything is stopped or changed.
            if (m_processing)
            {
                CDtDbmLogging.LogFunctionEnd("{0}, already processing", m_dbName);
                return false;
            }

            try
            {
                m_connected = i_connected;
                // Halts timers, watcher and updater from the previous cycle before a new crawl is
                // set up.
                Stop();

                s_log.LogComment(2u, "{0}, {1} {2} crawl start.", m_dbName, m_cls, i_crawlType);

                // With the folder missing, the timers are re-armed only when connected so the
                // crawl is retried later. m_processing stays false.
                if (isNotExistsDir())
                {
                    if (i_connected)
                    {
                        startTimer();
                    }
                    return false;
                }

                // Set IsABox after the directory check
                setIsABox();

                // xml initial check
                CDtXmlManager.GetInstance(Dir, DtXmlType.Update).CheckInitialize();

                // Manage whether a version check of databases that is deployed in the shared folder
                if (i_crawlType == DtFaxCrawlType.Update || i_crawlType == DtFaxCrawlType.Diff)
                {
                    // New and Spot crawls skip the version check.
                    m_versionCheck.CheckVersion();
                }

                // A fresh cycle may run a refresh again.
                m_refreshAfter = false;

                // Set last, so an exception in any check above leaves it false.
                m_processing = true;
                return true;
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
            }
        }

        /// <summary>
        /// End handling of CdtCrawler<br/>
        ///
        ///Announcement difference form the folder file to perform processing and the folder and create a file to perform processing and subject files for database performs metrics for difference mask on<br/>
        ///Creation of the database is performed in the next process invokes at end <br/>
        /// </summary>
        private void crawlerEnd(object sender, DMS.Utility.DBManager.EndEventArgs e)
        {
            // On stop no timer is re-armed. Restarting is left to the next Start call.
            if (e.IsStop)
            {
                s_log.LogComment(2u, "{0}, {1} stop crowler", m_dbName, m_cls);
                m_processing = false;
                return;
            }
            if (e.IsError)
            {
                s_log.LogErrorException(e.Exception);
                s_log.LogComment(2u, "{0}, {1} error stop crowler", m_dbName, m_cls);
                m_processing = false;
                // After an error the crawl is retried on the next interval, but only when
                // connected.
                if (m_connected)
                {
                    startTimer();
                }
                return;
            }
            // Offline crawls end here without watcher, timers or refresh.
            if (!m_connected)
            {
                s_log.LogComment(2u, "{0}, {1} clawre compleated", m_dbName, m_cls);
                m_processing = false;
                return;
            }

            // Check whether the notification timer for the respective file path and the file event watcher and start
            startWatcher();

            // If the database is new or to refresh the database so the following refresh records in the database are not performed, further update the database in order to take into account for the deleted records index file, to start the update record in the database
            if (m_crawler.IsNew() || m_refreshAfter)
            {
                m_refreshAfter = false;
                m_processing = false;
                startTimer();
            }
            else
            {
                // Refresh database start
                startRefreshDB();
            }
        }

        /// <summary>
        /// 
        /// CdtDbSizeRefresh(Performed VACUUM of database) is EndEventArgs processing finished in<br/>
        ///
        /// At endless
        /// <br/>
        /// Database acquisition to start after the timer re-start PoolingInterval flow is continued<br/>
        /// </summary>
        private void refreshEnd(object sender, DMS.Utility.DBManager.EndEventArgs e)
        {
            if (e.IsStop)
            {
                s_log.LogComment(2u, "{0}, {1} stop refresh", m_dbName, m_cls);
                m_processing = false;
                return;
            }
            if (e.IsError)
            {
                s_log.LogErrorException(e.Exception);
                s_log.LogComment(2u, "{0}, {1} error refresh", m_dbName, m_cls);
                m_processing = false;
                // A refresh is only started after crawlerEnd has passed its connection check, so
                // the timers are re-armed without another one.
                startTimer();
                return;
            }
            s_log.LogComment(2u, "{0}, {1} clawre compleated", m_dbName, m_cls);

            // Execute the database update after refreshing and deletes the updates of the folder category file name list
            if (m_refresh != null)
            {
                // m_processing stays true here because the update crawl that follows finishes the
                // cycle in crawlerEnd.
                if (m_refresh.IsExecutedRefresh)
                {
                    startUpdateAfterRefreshDB();
                    return;
                }
            }
            m_processing = false;
            startTimer();
        }

        /// <summary>
        /// Notification timer for each file path and the file event watcher to determine whether if it is activated to represent the start<br/>
        /// </summary>
        private void startWatcher()
        {
            CDtDbmLogging.LogFunctionStart("{0}, watcher{1}null", m_dbName, m_watcher == null ? "==" : "!=");
            try
            {
                if (m_watcher != null && m_watcher.UseWatcher)
                {
                    // Null means the file system could not be determined. Only the watcher is
                    // disabled and the UseWatcher setting is kept, so the check is repeated on the
                    // next crawl end.
                    bool? notifyWatcher = CanNotifyWatcher(m_dir);
                    if (!notifyWatcher.HasValue)
                    {
                        s_log.LogComment(2u, "{0}, {1} undecidable NTFS", m_dbName, m_cls);
                        m_watcher.FileSystemWatchEnabled = false;
                        return;
                    }

                    if (!notifyWatcher.Value)
                    {
                        // The file system does not support event notification, so use timer processing and force UseWatcher to false.

                        s_log.LogComment(2u, "{0}, {1} change UseWatcher=false. not start watcher.", m_dbName, this.GetType().Name);
                        // The setting is saved only when it actually changed. Once it is false,
                        // later calls take the not-start branch below.
                        bool changed = m_settings.UseWatcher;
                        m_settings.UseWatcher = false;
                        if (changed)
                        {
                            m_settings.Save();
                        }
                        m_watcher.FileSystemWatchEnabled = false;
                        return;
                    }


                    if (!m_watcher.FileSystemWatchEnabled)
                    {
                        m_watcher.FileSystemWatchEnabled = true;
                    }
                    try
                    {
                        s_log.LogComment(2u, "{0}, {1} start watcher.", m_dbName, m_cls);
                        m_watcher.Start();
                    }
                    catch (DMS.Exception.CDtArgumentException e)
                    {
                        s_log.LogErrorException(e);
                    }
                }
                else
                {
                    s_log.LogComment(2u, "{0}, {1} not start watcher.", m_dbName, m_cls);
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("{0}, watcher{1}null", m_dbName, m_watcher == null ? "==" : "!=");
            }
        }

        /// <summary>
        /// Start timer for crawl <br/>
        /// If the timer and the interval is invalid, it does not start<br/>
        /// </summary>
        private void startTimer()
        {
            CDtDbmLogging.LogFunctionStart("{0}, timer{1}null, interval={2}",
                m_dbName, m_timer == null ? "==" : "!=", m_interval);
            try
            {
                if (m_timer != null)
                {
                    s_log.LogComment(2u, "{0}, {1} set timer.", m_dbName, m_cls);
                    // One-shot. Each cycle end re-arms it, so crawls never run back to back.
                    m_timer.Change(m_interval, Timeout.Infinite);
                }
                // Begin timer for update check
                if (m_timerForUpdateCheck != null)
                {
                    if (m_watcher != null)
                    {
                        // The read error count restarts at zero every time the update-check timer
                        // is armed.
                        m_watcher.ReadErrorCount = 0;
                    }
                    int timerInterval = CDtFileEventWatcher.PoolingInterval;
                    s_log.LogComment(2u, "{0}, {1} set timer for update check. interval={2}", m_dbName, m_cls, timerInterval);
                    m_timerForUpdateCheck.Change(timerInterval, Timeout.Infinite);
                }
                // The notification timer is periodic, unlike the two one-shot timers above.
                CDtNotificationTimer.Instance.Start();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// CallBack for timer<br/>
        /// </summary>
        /// <param name="state">Status object</param>
        private void timerCallback(object state)
        {
            // Passes true because startTimer is only reached on the connected paths.
            StartUpdate(true);
        }

        /// <summary>
        /// CallBack for timer<br/>
        /// </summary>
        /// <param name="state">Status object</param>
        private void timerCallbackForUpdateCheck(object state)
        {
            s_log.LogComment(2u, "{0}, {1} start update check.", m_dbName, m_cls);
            // While a crawl runs, this tick neither notifies nor re-arms itself. The next
            // startTimer call re-arms it.
            if (m_watcher != null && !m_processing)
            {
                try
                {
                    if (m_crawler != null)
                    {
                        m_watcher.SetInitialDate(m_crawler.InitialDate);
                    }
                    m_watcher.NotifyChangedByCrawlXml();
                }
                finally
                {
                    // Re-armed in finally so an exception from the notification does not stop
                    // update checking.
                    if (m_timerForUpdateCheck != null)
                    {
                        m_timerForUpdateCheck.Change(CDtFileEventWatcher.PoolingInterval, Timeout.Infinite);
                    }
                }
            }
        }

        /// <summary>
        /// Database refresh do update required in the crawl<br/>
        /// </summary>
        private void startUpdateAfterRefreshDB()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                // Notification timer for each file path and the file event watcher pauses
                if (m_watcher != null)
                {
                    // Watcher and updater are halted so no queued file event writes to the
                    // database during the update crawl.
                    m_watcher.Stop();
                }
                if (m_updater != null)
                {
                    m_updater.StopWait();
                    m_updater.Clear();
                }
                // Tells crawlerEnd to finish the cycle instead of starting another refresh.
                m_refreshAfter = true; // To perform a normal update
                // Examine the directory difference and update
                m_crawler.StartUpdate();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// VACUUM database<br/>
        /// </summary>
        private void startRefreshDB()
        {
            if (m_refresh != null)
            {
                CDtDbmLogging.LogFunctionStart(m_dbName);
                try
                {
                    m_refresh.Start();
                }
                finally
                {
                    CDtDbmLogging.LogFunctionEnd(m_dbName);
                }
            }
        }

        /// <summary>
        /// Check model storage folder registration<br/>
        /// </summary>
        /// <returns>Registration of the (true) / unregistered (false)</returns>
        private bool isNotExistsDir()
        {
            // Directory.Exists also returns false for a null or invalid path or when access is
            // denied, so all of those count as missing.
            if (Directory.Exists(m_dir))
            {
                return false;
            }
            s_log.LogWarning("{0}, {1} directory not exists.", m_dbName, m_cls);
            return true;
        }

        /// <summary>
        /// Get IsABox and set it to the crawler and the watcher<br/>
        /// </summary>
        private void setIsABox()
        {
            // Read once per crawl so the crawler and the watcher use the same value for the whole
            // cycle.
            bool isABox = m_getIsABoxFunc();
            if (m_crawler != null)
            {
                m_crawler.IsABox = isABox;
            }
            if (m_watcher != null)
            {
                m_watcher.IsABox = isABox;
            }
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_watcher != null)
                {
                    m_watcher.Dispose();
                }
                m_watcher = null;

                if (m_refresh != null)
                {
                    m_refresh.Dispose();
                }
                m_refresh = null;

                if (m_crawler != null)
                {
                    m_crawler.Dispose();
                }
                m_crawler = null;

                if (m_timer != null)
                {
                    m_timer.Dispose();
                }
                m_timer = null;

                if (m_timerForUpdateCheck != null)
                {
                    m_timerForUpdateCheck.Dispose();
                }
                m_timerForUpdateCheck = null;

                if (m_versionCheck != null)
                {
                    m_versionCheck.Dispose();
                }
                m_versionCheck = null;

                // Disposes the shared singleton. The next Instance access creates a new one.
                CDtNotificationTimer.Instance.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Check if you can use the folder event notification<br/>
        ///false= NTFS is not invalid<br/>
        ///true=NTFS valid<br/>
        ///empty = NTFS undecidable<br/>
        /// </summary>
        /// <param name="path"> Folder path</param>
        /// <returns>Judgment results</returns>
        public static bool? CanNotifyWatcher(string path)
        {
            CDtFileSystemData fs = DMS.Utility.CDtCommonFunctions.GetFileSystemName(path);
            if (fs != null)
            {
                // Only an exact match with the event-capable file system name gives true. Any
                // other known name gives false.
                return fs.FileSystemName == DMS.Utility.CDtCommonFunctions.EVENT_NOTIFY_FILESYSTEM_NAME;
            }
            else
            {
                return null; // The file system could not be determined
            }
        }
    }
}
