/*
 * Keeps one library directory's database in step with the files on disk by chaining background
 * jobs through their end events. A crawl runs first, either full through StartNew or differential
 * through StartUpdate. When it ends successfully it starts the file watcher, arms the poll timer
 * and starts the thumbnail crawl. When the thumbnail crawl ends, the code chooses between the size
 * refresh, a wait state, or leaving the armed timer to poll again. The one-shot timer repeats the
 * same choice and otherwise starts another differential crawl, while a completed refresh records
 * the date, bumps m_vaccumeCount and crawls again. m_processing, checked under m_startLock in the
 * two start methods, rejects new starts while a crawl runs, and m_connected decides whether the
 * end handlers re-arm the timer and watcher.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.DBManager.SMB
{
    /// <summary>
    /// Notification providers adapter.
    /// </summary>

    public class CDtNotificationProvidersAdapter : CDtNotificationProviders
    {
        /// <summary>
        /// Initializes a new instance of the CDtNotificationProvidersAdapter class.
        /// </summary>
        /// <param name="dir">Directory.</param>
        /// <param name="controller">DAO controller.</param>
        /// <param name="updater">Updater.</param>
        /// <param name="settings">DB manager library settings SMB.</param>
        public CDtNotificationProvidersAdapter(string dir, CDtDaoController controller, CDtUpdater updater, CDtDbmLibrarySettingsSMB settings)
            : base(dir, controller, updater, settings)
        {
            // A null controller is tolerated and leaves the name and path empty, while a null
            // settings object is rejected just below, after the base constructor has already
            // received it.
            m_cls = GetType().Name;
            m_dbName = controller == null ? string.Empty : controller.Name;
            m_dbFullPath = controller == null ? string.Empty : controller.DbFullPath;
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            m_updater = updater;
            m_dir = dir;
            m_settings = settings;

            bool useWatcher = settings.UseWatcher;

            // Each job object is created once and reused for every run; the EndEvent handlers
            // subscribed here are what advance the cycle, so without them nothing after the first
            // crawl would start.
            m_crawler = new CDtCrawler(dir, controller);
            m_crawler.EndEvent += this.crawlerEnd;

            m_crawlerExt = new CDtCrawlerExt(controller, settings.DbFileThumbnailLimit);
            m_crawlerExt.EndEvent += this.crawlerExtEnd;

            // MaxDBFileSize is in MiB; for example 100 becomes 104,857,600 bytes, the same
            // threshold isShiftedToWaitState and isExecutedRefreshDB compute later. Size, date and
            // term are passed as values, so a later UpdateSetting does not change what the refresh
            // job received here.
            double refreshSize = settings.MaxDBFileSize * MiB;
            DateTime date = settings.PreviousRefreshDate;
            int term = settings.RefreshTerm;
            m_refresh = new CDtDbSizeRefresh(controller, refreshSize, date, term);
            m_refresh.EndEvent += this.refreshEnd;

            // Without UseWatcher no watcher exists, and every m_watcher null check below skips it.
            if (useWatcher)
            {
                m_watcher = new CDtFileEventWatcher(m_dir, m_updater);
            }

            // The single-argument Timer constructor creates a timer that does not fire until
            // startTimer calls Change. If Interval is zero or less at construction no timer
            // exists, so polling stays off even if a later UpdateSetting raises the interval.
            if (Interval > 0)
            {
                m_timer = new System.Threading.Timer(this.TimerCallback);
            }
            else
            {
                s_log.LogComment(2u, "{0}, {1} no pooling.", m_dbName, m_cls);
            }
        }

        /// <summary>
        /// The method is called at the completion of No.1 Crawler Start.
        /// </summary>
        /// <param name="sender">sendor.</param>
        /// <param name="e">end event args.</param>
        private void crawlerEnd(object sender, EndEventArgs e)
        {
            // The end time is saved on every outcome, including stop and error.
            s_log.LogComment(2u, "{0}, {1} No.1 Crawler End", m_dbName, m_cls);
            m_settings.PreviousCrawlEndDateTime = DateTime.Now;
            m_settings.Save();
            // A stop request only clears m_processing; nothing is restarted.
            if (e.IsStop)
            {
                s_log.LogComment(2u, "{0}, {1} stop crawler", m_dbName, m_cls);
                m_processing = false;
            }
            else if (e.IsError)
            {
                s_log.LogErrorException(e.Exception);
                s_log.LogComment(2u, "{0}, {1} error stop crawler", m_dbName, m_cls);
                m_processing = false;
                // After an error only the timer is re-armed, so a later poll can retry; when
                // disconnected nothing restarts.
                if (m_connected)
                {
                    this.startTimer();
                }
            }
            else
            {
                // On success the cycle continues only when connected: watcher first, then the poll
                // timer, then the thumbnail crawl whose end handler makes the refresh decision.
                m_processing = false;
                if (m_connected)
                {
                    this.startWatcher();
                    this.startTimer();
                    this.startExtended();
                }
            }
        }

        /// <summary>
        /// The method is called at the completion of No.2 Update thumbnail.
        /// </summary>
        /// <param name="sender">sendor.</param>
        /// <param name="e">end event args.</param>
        private void crawlerExtEnd(object sender, EndEventArgs e)
        {
            s_log.LogComment(2u, "{0}, {1} No.2 CrawlerExt End", m_dbName, m_cls);
            if (e.IsStop)
            {
                s_log.LogComment(2u, "{0}, {1} stop ext crawler", m_dbName, m_cls);
            }
            else if (e.IsError)
            {
                s_log.LogErrorException(e.Exception);
                s_log.LogComment(2u, "{0}, {1} error stop ext crawler", m_dbName, m_cls);
                // On error only the timer is re-armed, and only when connected.
                if (m_connected)
                {
                    this.startTimer();
                }
            }
            else
            {
               // When the crawler reports IsNew, today is stored as the previous refresh date, so
               // the refresh term counts from now and no size or term check runs on this pass.
               if (m_crawler.IsNew())
                {
                    m_settings.PreviousRefreshDate = DateTime.Today;
                    m_settings.Save();
                }
                else
                {
                    s_log.LogComment(2u, "{0}, {1} No.11 VaccumeCount Check", m_dbName, m_cls);
                    // A refresh already counted within the current term (m_vaccumeCount above zero
                    // and today not past PreviousRefreshDate plus RefreshTerm) blocks another
                    // refresh. If the file is still over the size limit, the wait state stops the
                    // watcher and the timer and leaves nothing scheduled until a start method
                    // runs. Under the limit, the timer armed in crawlerEnd keeps running.
                    if (this.isNotExecutedRefreshDBFromCountAndTerm())
                    {
                        if (this.isShiftedToWaitState())
                        {
                            s_log.LogComment(2u, "{0}, {1} No.5 Wait State", m_dbName, m_cls);
                            if (m_watcher != null)
                            {
                                m_watcher.Stop();
                            }

                            this.stopTimer();
                        }
                    }
                    else if (this.isExecutedRefreshDB())
                    {
                        // The timer is stopped first so a poll cannot start a crawl while the
                        // refresh runs. When neither branch applies nothing changes, and the timer
                        // from crawlerEnd triggers the next poll.
                        this.stopTimer();
                        this.startRefreshDB();
                    }
                }
            }
        }

        /// <summary>
        /// It is a method called by the method of the end event of CDtDbSizeRefresh class.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">End event.</param>
        private void refreshEnd(object sender, EndEventArgs e)
        {            
            s_log.LogComment(2u, "{0}, {1} No.4 Refresh End", m_dbName, m_cls);
            if (e.IsStop)
            {                
                s_log.LogComment(2u, "{0}, {1} stop refresh", m_dbName, m_cls);
            }
            else if (e.IsError)
            {
                // An error re-arms the timer without checking m_connected.
                s_log.LogErrorException(e.Exception);
                s_log.LogComment(2u, "{0}, {1} error refresh", m_dbName, m_cls);
                this.startTimer();
            }
            else
            {
                // A refresh that ran is followed by a differential crawl that bumps
                // m_vaccumeCount. The method returns here without arming the timer, because the
                // crawl's own end handler re-arms it.
                if (m_refresh != null && m_refresh.IsExecutedRefresh)
                {
                    this.startUpdateAfterRefreshDB();
                    return;
                }
                
                // If the refresh reported IsNoFreeSpace and no refresh is counted yet, the count
                // becomes 1. Until the term ends, the next decisions then treat the term as
                // already refreshed and go to the wait state or a plain update instead of retrying
                // the refresh.
                if (m_refresh != null && m_refresh.IsNoFreeSpace && m_vaccumeCount == 0)
                {
                    m_vaccumeCount++;
                }

                this.startTimer();
            }
        }

        /// <summary>
        /// Start watching.
        /// </summary>
        private void startWatcher()
        {
            s_log.LogComment(2u, "{0}, {1} No.3 Watcher Start", m_dbName, m_cls);
            CDtDbmLogging.LogFunctionStart("{0}, watcher{1}null", m_dbName, m_watcher == null ? "==" : "!=");
            try
            {
                if (m_watcher != null)
                {
                    // CanNotifyWatcher checks the file system of m_dir. Null means it cannot be
                    // determined; the watcher is kept for the next attempt. False turns watching
                    // off for good.
                    bool? canNotify = CanNotifyWatcher(m_dir);
                    if (!canNotify.HasValue)
                    {
                        s_log.LogComment(2u, "{0}, {1} undecidable NTFS", m_dbName, m_cls);
                    }
                    else if (!canNotify.Value)
                    {
                        s_log.LogComment(2u, "{0}, {1} change UseWatcher=false. not start watcher.", m_dbName, this.GetType().Name);
                        // UseWatcher is stored as false, saving only when the stored value
                        // actually changes. The watcher is disposed and nulled, so later calls and
                        // Dispose skip it.
                        bool useWatcher = m_settings.UseWatcher;
                        m_settings.UseWatcher = false;
                        if (useWatcher)
                        {
                            m_settings.Save();
                        }

                        m_watcher.Dispose();
                        m_watcher = null;
                    }
                    else
                    {
                        // Only CDtArgumentException from Start is caught and logged; the crawl
                        // cycle goes on without watching.
                        try
                        {
                            s_log.LogComment(2u, "{0}, {1} start watcher.", m_dbName, m_cls);
                            m_watcher.Start();
                        }
                        catch (CDtArgumentException e)
                        {
                            s_log.LogErrorException(e);
                        }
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
        /// No.7 From No.3 Timer T.O.
        /// </summary>
        /// <param name="state">object.</param>
        private void TimerCallback(object state)
        {
            // Runs on a thread-pool thread once per arming, since startTimer sets no period;
            // another poll needs a re-arm from a crawl or refresh end handler.
            s_log.LogComment(2u, "{0}, {1} No.7 From No.3 Timer T.O.", m_dbName, m_cls);
            // m_processing is cleared so the StartUpdate calls below are not rejected by the
            // processing guard, and the thumbnail crawl and watcher are stopped before deciding.
            m_processing = false;
            if (m_crawlerExt != null)
            {
                m_crawlerExt.StopWait();
            }

            if (m_watcher != null)
            {
                m_watcher.Stop();
            }

            s_log.LogComment(2u, "{0}, {1} No.11 VaccumeCount Check", m_dbName, m_cls);
            // Same decision as in crawlerExtEnd. Within a counted term and over the size limit,
            // nothing starts and the timer stays unarmed (wait state). Within the term but under
            // the limit, a differential crawl runs. Otherwise a refresh runs if size or term
            // requires it, else a differential crawl.
            if (this.isNotExecutedRefreshDBFromCountAndTerm())
            {
                if (this.isShiftedToWaitState())
                {
                    s_log.LogComment(2u, "{0}, {1} No.5 Wait State", m_dbName, m_cls);
                }
                else
                {
                    this.StartUpdate(true);
                }
            }
            else if (this.isExecutedRefreshDB())
            {
                s_log.LogComment(2u, "{0}, {1} No.8 Stop Before Refresh", m_dbName, m_cls);
                this.startRefreshDB();
            }
            else
            {
                this.StartUpdate(true);
            }
        }

        /// <summary>
        /// Start new update.
        /// </summary>
        /// <param name="connected">It's connected.</param>
        public override void StartNew(bool connected)
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            // The lock makes the m_processing check and set atomic against StartUpdate on other
            // threads, which TimerCallback also goes through.
            lock (m_startLock)
            {
            if (m_processing)
            {
                // This early return comes before the try, so it logs its own end message instead
                // of the finally one.
                CDtDbmLogging.LogFunctionEnd("{0}, already processing", m_dbName);
                return;
            }

            try
            {
                m_connected = connected;
                // Stop halts all jobs and clears the updater's queue so the new crawl starts from
                // a stopped state.
                this.Stop();
                s_log.LogComment(2u, "{0}, {1} new start.", m_dbName, m_cls);
                // With the directory missing no crawl starts and m_processing stays false; when
                // connected the timer is armed so a later poll retries.
                if (this.isNotExistsDir())
                {
                    if (connected)
                    {
                        this.startTimer();
                    }

                    return;
                }

                // m_processing is set before starting so a second start call returns early; the
                // crawl end handler clears it.
                m_processing = true;
                m_crawler.StartNew();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
            }
        }

        /// <summary>
        /// Start update.
        /// </summary>
        /// <param name="connected">It's connected.</param>
        public override void StartUpdate(bool connected)
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            lock (m_startLock)
            {
            if (m_processing)
            {
                CDtDbmLogging.LogFunctionEnd("{0}, already processing", m_dbName);
                return;
            }

            try
            {
                m_connected = connected;
                Stop();
                s_log.LogComment(2u, "{0}, {1} update start.", m_dbName, m_cls);
                if (isNotExistsDir())
                {
                    if (connected)
                    {
                        startTimer();
                    }

                    return;
                }

                s_log.LogComment(2u, "{0}, {1} No.1 Crawler Start", m_dbName, m_cls);
                m_processing = true;
                // Same sequence as StartNew, but StartDif runs a differential crawl instead of a
                // full one.
                m_crawler.StartDif();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
            }
        }

        /// <summary>
        /// Start update by crawl target setting.
        /// </summary>
        /// <param name="connected">It's connected.</param>
        public override void StartUpdateByCrawlTargetSetting(bool connected)
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                // Clearing the count leaves the wait state. Forcing m_processing to false, outside
                // m_startLock, lets StartUpdate run even while a crawl is in progress, and
                // StartUpdate's Stop then halts that crawl.
                RecoverFromWaitState();
                m_processing = false;
                this.StartUpdate(connected);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Set invalid cache to update.
        /// </summary>
        /// <param name="connected">It's connected.</param>
        public override void SetInvalidCacheToUpdate(bool connected)
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                // Does nothing when there is no updater.
                if (m_updater != null)
                {
                    s_log.LogComment(2u, "{0}, {1} set invalid cache update.", m_dbName, m_cls);
                    this.Stop();
                    // When the settings mark the thumbnail cache invalid, cached thumbnails are
                    // invalidated in the database and the shared ring-buffer entries for this
                    // directory are cleared.
                    if (!m_settings.IsThumbCacheValid)
                    {
                        using (CDtInvalidThumbCache cmd = new CDtInvalidThumbCache())
                        {
                            base.Controller.Execute(cmd);
                        }

                        CDtRingDictionary<string, CDtExtendedInfoContainer> dic = CDtExtendedRequestManager.GetRingDictionary();
                        if (dic != null)
                        {
                            s_log.LogComment(2u, "{0}, {1} clear ring buffer.", m_dbName, m_cls);
                            dic.ClearCache(m_dir);
                        }
                    }

                    // The count is cleared and m_processing reset, but no crawl or timer starts
                    // here, so the next start call is accepted.
                    this.RecoverFromWaitState();
                    m_processing = false;
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Start update after refresh db.
        /// </summary>
        private void startUpdateAfterRefreshDB()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                // The watcher and queued updater work are stopped before the follow-up crawl.
                if (m_watcher != null)
                {
                    m_watcher.Stop();
                }

                if (m_updater != null)
                {
                    m_updater.StopWait();
                    m_updater.Clear();
                }

                s_log.LogComment(2u, "{0}, {1} No.9 VaccumeCount Increment", m_dbName, m_cls);
                // Today becomes the start of a new refresh term and the count goes up, which makes
                // isNotExecutedRefreshDBFromCountAndTerm true until the term ends.
                m_settings.PreviousRefreshDate = DateTime.Today;
                m_settings.Save();
                m_vaccumeCount++;

                // The crawl starts directly, without m_startLock or the processing check used by
                // the public start methods.
                m_processing = true;
                m_crawler.StartDif();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Start extended.
        /// </summary>
        private void startExtended()
        {
            if (m_crawlerExt != null)
            {
                CDtDbmLogging.LogFunctionStart(m_dbName);
                try
                {
                    s_log.LogComment(2u, "{0}, {1} No.2 CrawlerExt Start", m_dbName, m_cls);
                    m_crawlerExt.Start();
                }
                finally
                {
                    CDtDbmLogging.LogFunctionEnd(m_dbName);
                }
            }
        }

        /// <summary>
        /// Start refresh db.
        /// </summary>
        private void startRefreshDB()
        {
            if (m_refresh != null)
            {
                CDtDbmLogging.LogFunctionStart(m_dbName);
                try
                {
                    s_log.LogComment(2u, "{0}, {1} No.4 Refresh Start", m_dbName, m_cls);
                    m_refresh.Start();
                }
                finally
                {
                    CDtDbmLogging.LogFunctionEnd(m_dbName);
                }
            }
        }

        /// <summary>
        /// Start timer.
        /// </summary>
        private void startTimer()
        {
            CDtDbmLogging.LogFunctionStart("{0}, timer{1}null, interval={2}", m_dbName, m_timer == null ? "==" : "!=", this.Interval);
            try
            {
                if (m_timer != null)
                {
                    s_log.LogComment(2u, "{0}, {1} No.6 Set Timer", m_dbName, m_cls);
                    // A due time of Interval with an infinite period fires TimerCallback once;
                    // calling this again restarts the countdown. For PoolingInterval 5 the
                    // callback runs after 300,000 ms.
                    m_timer.Change(this.Interval, System.Threading.Timeout.Infinite);
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Stop timer.
        /// </summary>
        private void stopTimer()
        {
            CDtDbmLogging.LogFunctionStart("{0}, timer{1}null", m_dbName, m_timer == null ? "==" : "!=");
            try
            {
                if (m_timer != null)
                {
                    // An infinite due time disables the timer without disposing it, so startTimer
                    // can arm it again.
                    m_timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Checks if is not exists directory.
        /// </summary>
        /// <returns>Is directory exists.</returns>
        private bool isNotExistsDir()
        {
            // Returns true when m_dir is missing, after logging a warning.
            if (Directory.Exists(m_dir))
            {
                return false;
            }

            s_log.LogWarning("{0}, {1} directory not exists.", m_dbName, m_cls);
            return true;
        }

        /// <summary>
        /// Stop update.
        /// </summary>
        public override void Stop()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                // The timer stops first so no poll starts while the jobs are being stopped, and
                // the updater's pending work is cleared at the end. m_processing is not changed
                // here.
                this.stopTimer();
                if (m_crawler != null)
                {
                    m_crawler.StopWait();
                }

                if (m_crawlerExt != null)
                {
                    m_crawlerExt.StopWait();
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
                    m_updater.Clear();
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Recover from wait state to vaccume.
        /// </summary>
        public void RecoverFromWaitState()
        {
            s_log.LogComment(2u, "{0}, {1} No.10 VaccumeCount Clear", m_dbName, m_cls);
            // Zero means no refresh is counted for the current term, so the next decision can
            // refresh or crawl instead of waiting.
            m_vaccumeCount = 0;
        }

        /// <summary>
        /// No.12 VaccumeCount Check.
        /// </summary>
        /// <returns>judge.</returns>
        private bool isNotExecutedRefreshDBFromCountAndTerm()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            bool judge = false;
            try
            {
                s_log.LogComment(2u, "{0}, {1} No.12 FileSize Check", m_dbName, m_cls);
                if (m_vaccumeCount > 0)
                {
                    // CompareTo not equal to 1 means today is not later than PreviousRefreshDate
                    // plus RefreshTerm days. With a term of 7, days 0 through 7 after the stored
                    // date give true and day 8 gives false; a count of 0 always gives false.
                    if (DateTime.Today.CompareTo(m_settings.PreviousRefreshDate.AddDays(m_settings.RefreshTerm)) != 1)
                    {
                        judge = true;
                    }
                }

                return judge;
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("{0} result={1}", m_dbName, judge);
            }
        }

        /// <summary>
        /// No.12 FileSize Checkです。
        /// </summary>
        /// <returns>judge.</returns>
        private bool isShiftedToWaitState()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            bool judge = false;
            try
            {
                // Compares the database file's current length in bytes with MaxDBFileSize MiB; a
                // file exactly at the limit does not count as over.
                FileInfo info = new FileInfo(m_dbFullPath);
                double fileSize = info.Length;
                double maxDBFileSize = m_settings.MaxDBFileSize * MiB;
                s_log.LogComment(2u, "{0}, {1} No.12 FileSize Check", m_dbName, m_cls);
                if (fileSize > maxDBFileSize)
                {
                    judge = true;
                }

                return judge;
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("{0} result={1}", m_dbName, judge);
            }
        }

        /// <summary>
        /// No.13 FileSize Check & Term Checkです。
        /// </summary>
        /// <returns>judge.</returns>
        private bool isExecutedRefreshDB()
        {
            bool judge = false;
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                FileInfo info = new FileInfo(m_dbFullPath);
                double fileSize = info.Length;
                double maxDBFileSize = m_settings.MaxDBFileSize * MiB;

                s_log.LogComment(2u, "{0}, {1} No.13 FileSize and Term Check", m_dbName, m_cls);
                // True when the file is over the limit or today is strictly after
                // PreviousRefreshDate plus RefreshTerm, the opposite of the term test above. With
                // a term of 7, day 8 qualifies even for a small file.
                if ((fileSize > maxDBFileSize) || (DateTime.Today.CompareTo(m_settings.PreviousRefreshDate.AddDays(m_settings.RefreshTerm)) == 1))
                {
                    judge = true;
                }

                return judge;
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("{0} result={1}", m_dbName, judge);
            }
        }

        /// <summary>
        /// Suspend update.
        /// </summary>
        public override void Suspend()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                // Only the two crawlers are suspended; the timer, watcher and refresh are left as
                // they are.
                if (m_crawler != null)
                {
                    m_crawler.Suspend();
                }

                if (m_crawlerExt != null)
                {
                    m_crawlerExt.Suspend();
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Resume update.
        /// </summary>
        public override void Resume()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);
            try
            {
                // Resumes the same two crawlers that Suspend pauses.
                if (m_crawler != null)
                {
                    m_crawler.Resume();
                }

                if (m_crawlerExt != null)
                {
                    m_crawlerExt.Resume();
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        /// <summary>
        /// Update settings.
        /// </summary>
        /// <param name="i_settings">settings. </param>
        public override void UpdateSetting(CDtDbmLibrarySettings i_settings)
        {
            // A null argument is ignored. The new wrapper is read from here on by Interval, the
            // end handlers and the checks. The refresh job's values, the watcher and whether a
            // timer exists stay as the constructor set them.
            if (i_settings != null)
            {
                m_settings = new CDtDbmLibrarySettingsSMB(i_settings);
            }
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each child is disposed and then nulled, so members that check for null skip it
                // afterwards.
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
                if (m_crawlerExt != null)
                {
                    m_crawlerExt.Dispose();
                }

                m_crawlerExt = null;
                if (m_timer != null)
                {
                    m_timer.Dispose();
                }

                m_timer = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Can notify watcher.
        /// </summary>
        /// <param name="path">path.</param>
        /// <returns>notify(nullable).</returns>
        public static bool? CanNotifyWatcher(string path)
        {
            // Returns null when GetFileSystemName returns null, true only when the file system
            // name equals EVENT_NOTIFY_FILESYSTEM_NAME, and false for any other name.
            CDtFileSystemData data = CDtCommonFunctions.GetFileSystemName(path);
            return data == null ? null : (bool?)(data.FileSystemName == CDtCommonFunctions.EVENT_NOTIFY_FILESYSTEM_NAME);
        }

        /// <summary>
        /// MiB
        /// </summary>
        private const int MiB = 1024 * 1024;

        /// <summary>
        /// Log.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily", Justification = "Reviewed. Suppression is OK here.")] private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Class name.
        /// </summary>
        private string m_cls;

        /// <summary>
        /// Full path of DB file.
        /// </summary>
        private string m_dbFullPath;

        /// <summary>
        /// DB name.
        /// </summary>
        private string m_dbName;

        /// <summary>
        /// Directory path.
        /// </summary>
        private string m_dir;

        /// <summary>
        /// Updater.
        /// </summary>
        private CDtUpdater m_updater;

        /// <summary>
        /// Timer.
        /// </summary>
        private System.Threading.Timer m_timer;

        /// <summary>
        /// Crawler.
        /// </summary>
        private CDtCrawler m_crawler;
        
        /// <summary>
        /// CrawlerExt.
        /// </summary>
        private CDtCrawlerExt m_crawlerExt;

        /// <summary>
        /// Watcher.
        /// </summary>
        private CDtFileEventWatcher m_watcher;

        /// <summary>
        /// Pool refresh.
        /// </summary>
        private CDtDbSizeRefresh m_refresh;

        /// <summary>
        /// Settings.
        /// </summary>
        private CDtDbmLibrarySettingsSMB m_settings;

        /// <summary>
        /// In the connection state.
        /// </summary>
        private bool m_connected;

        /// <summary>
        /// In processing.
        /// </summary>
        private bool m_processing;

        /// <summary>
        /// Guards the check and set of m_processing in StartNew and StartUpdate.
        /// </summary>
        private readonly object m_startLock = new object();

        /// <summary>
        /// Vaccume count.
        /// </summary>
        private int m_vaccumeCount;

        /// <summary>
        /// Gets timer interval.
        /// </summary>
        private int Interval
        {
            get
            {
                // PoolingInterval is in minutes; 5 becomes 300,000 ms. Zero or less at
                // construction means no timer is created.
                return m_settings.PoolingInterval * 60 * 1000;
            }
        }
    }
}
