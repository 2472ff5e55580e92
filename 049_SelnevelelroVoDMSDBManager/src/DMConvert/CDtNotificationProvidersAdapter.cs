/*
 * Runs the background update cycle for one database directory in three stages: a crawl, then an
 * extended crawl, then a database size refresh. A one-shot timer starts the next difference crawl
 * after the polling interval. Each stage reports its end through an EndEvent handler, which picks
 * the next step from the stop and error flags, the connected flag from the last start, whether the
 * crawl was a full one, and whether this pass already followed a refresh. m_processing marks a
 * cycle in progress so that StartNew, StartUpdate and the timer do not begin a second one.
 */
using System;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using System.IO;
using System.Threading;

namespace Selnevel.elroVo.DMS.DBManager.DMConvert
{
    /// <summary>
    /// 通知プロバイダ実装クラス
    /// </summary>
    public class CDtNotificationProvidersAdapter : CDtNotificationProviders
    {
        #region member

        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        private string m_cls;

        private string m_dbName;

        private CDtUpdater m_updater;

        private string m_dir;

        /// <summary>
        /// Polling interval in milliseconds; zero or less means no timer is created.
        /// </summary>
        private int m_interval;

        /// <summary>
        /// Used only as a one-shot timer: startTimer arms it for a single callback, and Stop
        /// disarms it.
        /// </summary>
        private Timer m_timer;

        private CDtCrawler m_crawler;

        private CDtCrawlerExt m_crawlerExt;

        private CDtDbSizeRefresh m_refresh;

        /// <summary>
        /// The connected flag from the latest StartNew or StartUpdate. When it is false, a
        /// successful crawl ends the cycle without the extended crawl, and a failure does not rearm
        /// the timer.
        /// </summary>
        private bool m_connected;

        private bool m_processing;

        /// <summary>
        /// Set while the difference crawl that follows an executed refresh is running, so the
        /// extended crawl after it ends the cycle instead of refreshing again.
        /// </summary>
        private bool m_refreshAfter;

        /// <summary>
        /// Guards the check and set of m_processing in StartNew and StartUpdate.
        /// </summary>
        private readonly object m_startLock = new object();

        #endregion

        #region function

        /// <summary>
        /// Initializes a new instance of the CDtNotificationProvidersAdapter class.
        /// </summary>
        /// <param name="dir">監視対象のルートディレクトリ</param>
        /// <param name="controller">DB操作用クラス</param>
        /// <param name="updater">データ更新用クラス</param>
        /// <param name="settings">初期化情報</param>
        public CDtNotificationProvidersAdapter(string dir, CDtDaoController controller, CDtUpdater updater, CDtDbmLibrarySettingsConvert settings)
            : base(dir, controller, updater, settings)
        {
            m_cls = this.GetType().Name;
            m_dbName = controller == null ? "" : controller.Name;

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            m_updater = updater;
            m_dir = dir;
            // PoolingInterval is in minutes; for example 5 gives 5 * 60 * 1000 = 300000 ms.
            m_interval = settings.PoolingInterval * 60 * 1000;

            m_crawler = new CDtCrawler(dir, controller);
            m_crawler.EndEvent += crawlerEnd;
            m_crawlerExt = new CDtCrawlerExt(controller, settings.DbFileThumbnailLimit);
            m_crawlerExt.EndEvent += crawlerExtEnd;
            m_refresh = new CDtDbSizeRefresh(controller, settings.DbFileSizeRefreshRatio);
            m_refresh.EndEvent += refreshEnd;

            // With a positive interval the timer is created unarmed, and it fires only after
            // startTimer sets its due time.
            if (m_interval > 0)
            {
                m_timer = new Timer(TimerCallback);
                return;
            }

            s_log.LogComment(LogLevel.CONFIG, "{0}, {1} no pooling.", m_dbName, m_cls);
        }

        private void crawlerEnd(object sender, EndEventArgs e)
        {
            // A requested stop ends the cycle quietly: no next stage runs and the timer is not
            // rearmed.
            if (e.IsStop)
            {
                s_log.LogComment(LogLevel.CONFIG, "{0}, {1} stop crowler", m_dbName, m_cls);
                m_processing = false;
                return;
            }

            if (e.IsError)
            {
                s_log.LogErrorException(e.Exception);
                s_log.LogComment(LogLevel.CONFIG, "{0}, {1} error stop crowler", m_dbName, m_cls);
                m_processing = false;
                if (m_connected)
                {
                    startTimer();
                }
            }
            else if (m_connected)
            {
                // A successful crawl while connected moves on to the extended crawl, and
                // m_processing stays true.
                startExtended();
            }
            else
            {
                s_log.LogComment(LogLevel.CONFIG, "{0}, {1} crawle compleated", m_dbName, m_cls);
                m_processing = false;
            }
        }

        private void crawlerExtEnd(object sender, EndEventArgs e)
        {
            if (e.IsStop)
            {
                s_log.LogComment(LogLevel.CONFIG, "{0}, {1} stop ext crowler", m_dbName, m_cls);
                m_processing = false;
                return;
            }

            if (e.IsError)
            {
                s_log.LogErrorException(e.Exception);
                s_log.LogComment(LogLevel.CONFIG, "{0}, {1} error stop ext crowler", m_dbName, m_cls);
                m_processing = false;
                if (m_connected)
                {
                    startTimer();
                }
            }
            else if (m_crawler.IsNew() || m_refreshAfter)
            {
                m_refreshAfter = false;
                m_processing = false;
                startTimer();
            }
            else
            {
                startRefreshDB();
            }
        }

        private void refreshEnd(object sender, EndEventArgs e)
        {
            if (e.IsStop)
            {
                s_log.LogComment(LogLevel.CONFIG, "{0}, {1} stop refresh", m_dbName, m_cls);
                m_processing = false;
                return;
            }

            if (e.IsError)
            {
                s_log.LogErrorException(e.Exception);
                s_log.LogComment(LogLevel.CONFIG, "{0}, {1} error refresh", m_dbName, m_cls);
                m_processing = false;
                startTimer();
                return;
            }

            s_log.LogComment(LogLevel.CONFIG, "{0}, {1} crawle compleated", m_dbName, m_cls);
            // When the refresh changed the database, a difference crawl runs again before the
            // cycle ends; otherwise the cycle ends here.
            if (m_refresh != null && m_refresh.IsExecutedRefresh)
            {
                startUpdateAfterRefreshDB();
            }
            else
            {
                m_processing = false;
                startTimer();
            }
        }

        private void TimerCallback(object state)
        {
            // Fires once per arming and starts a difference cycle as connected; StartUpdate
            // returns at once if a cycle is still running.
            StartUpdate(true);
        }

        /// <summary>
        /// 新規作成処理を開始する。
        /// </summary>
        public override void StartNew(bool connected)
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);

            // The check and set of m_processing sit inside one lock, so two concurrent starts
            // cannot both begin a crawl.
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
                // Stop cancels the timer, waits for the crawler, extended crawler and refresh, and
                // stops and clears the updater before a new crawl begins.
                Stop();
                s_log.LogComment(LogLevel.CONFIG, "{0}, {1} new start.", m_dbName, m_cls);
                // A missing directory leaves m_processing false; when connected the timer is armed
                // so the directory is checked again on the next tick.
                if (isNotExistsDir())
                {
                    if (connected)
                    {
                        startTimer();
                    }

                    return;
                }

                m_refreshAfter = false;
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
        /// 変更検知処理を開始する。
        /// </summary>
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
                s_log.LogComment(LogLevel.CONFIG, "{0}, {1} update start.", m_dbName, m_cls);
                if (isNotExistsDir())
                {
                    if (connected)
                    {
                        startTimer();
                    }

                    return;
                }

                m_refreshAfter = false;
                m_processing = true;
                // StartUpdate differs from StartNew only in running the difference crawl, whose
                // completion then takes the refresh path in crawlerExtEnd.
                m_crawler.StartDif();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
            }
        }

        private void startUpdateAfterRefreshDB()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);

            try
            {
                if (m_updater != null)
                {
                    // Pending updater work is stopped and dropped before the database is crawled
                    // again after the refresh.
                    m_updater.StopWait();
                    m_updater.Clear();
                }

                // Must be set before the crawl starts, so that crawlerExtEnd sees it and ends the
                // cycle instead of refreshing again.
                m_refreshAfter = true;
                m_crawler.StartDif();
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        private void startExtended()
        {
            if (m_crawlerExt != null)
            {
                CDtDbmLogging.LogFunctionStart(m_dbName);
                try
                {
                    m_crawlerExt.Start();
                }
                finally
                {
                    CDtDbmLogging.LogFunctionEnd(m_dbName);
                }
            }
        }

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

        private void startTimer()
        {
            CDtDbmLogging.LogFunctionStart("{0}, timer{1}null, interval={2}", m_dbName, m_timer == null ? "==" : "!=", m_interval);

            try
            {
                if (m_timer != null)
                {
                    s_log.LogComment(LogLevel.CONFIG, "{0}, {1} set timer.", m_dbName, m_cls);
                    // Period Infinite makes this a single callback, due m_interval milliseconds
                    // from now; for example 300000 ms is five minutes.
                    m_timer.Change(m_interval, System.Threading.Timeout.Infinite);
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(m_dbName);
            }
        }

        private bool isNotExistsDir()
        {
            if (Directory.Exists(m_dir))
            {
                return false;
            }

            s_log.LogWarning("{0}, {1} directory not exists.", m_dbName, m_cls);
            return true;
        }

        /// <summary>
        /// 通知処理を終了する。
        /// </summary>
        public override void Stop()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);

            try
            {
                if (m_timer != null)
                {
                    // The timer is disarmed first so that no callback starts a new cycle while the
                    // stages below are being waited on.
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                }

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
        /// 通知処理を中断する。
        /// </summary>
        public override void Suspend()
        {
            CDtDbmLogging.LogFunctionStart(m_dbName);

            try
            {
                // Only the two crawlers are paused; a refresh in progress and the timer keep
                // running.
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
        /// 通知処理を再開する。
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
        /// インスタンスの開放
        /// </summary>
        /// <param name="disposing">trueはマネージリソースの開放</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each worker is disposed and its field cleared; the crawler's own Dispose stops
                // and waits for its worker first.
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
        /// 指定したパスのファイルシステムでファイル通知が使えるかどうかを確認する。
        /// </summary>
        /// <param name="path">対象のディレクトリ</param>
        /// <returns>使える場合はtrue、使えない場合はfalse、エラーが起きた場合はnull</returns>
        public static bool? CanNotifyWatcher(string path)
        {
            // Returns null when the file system name could not be read, and otherwise true only
            // when it equals EVENT_NOTIFY_FILESYSTEM_NAME.
            var fs = CDtCommonFunctions.GetFileSystemName(path);
            return fs == null ? (bool?)null : fs.FileSystemName == CDtCommonFunctions.EVENT_NOTIFY_FILESYSTEM_NAME;
        }

        #endregion
    }
}
