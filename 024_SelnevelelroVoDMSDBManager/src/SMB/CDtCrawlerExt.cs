/*
 * Runs the extended-info crawl on a worker managed by CDtPooling. The constructor registers
 * extCrawle as the pooled action. Each pass hands the CDtDaoExtCrawler to the controller's
 * Execute. The lifecycle methods keep the pooling state and the crawler's own Start and Stop in
 * step. Start needs any earlier run to have ended, so it calls StopWait before Initialize.
 */
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.elroVo.DMS.DBManager.SMB
{
    //----------------------------------------------
    /// <summary>
    /// 拡張情報クロール処理
    /// </summary>
    public class CDtCrawlerExt : CDtPooling
    {
        /// <summary>
        /// Used as the controller that runs each crawl pass, gives the name for logs and stopwatch
        /// timing, and recovers the database after a failure.
        /// </summary>
        private CDtDaoController m_ctl;
        /// <summary>
        /// Set to null after Dispose, which is why every lifecycle method checks it for null before
        /// use.
        /// </summary>
        private CDtDaoExtCrawler m_extCrawle;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="controller">コントローラ</param>
        /// <param name="dbFileThumbnailLimit">サムネイル情報のDB格納の閾値</param>
        public CDtCrawlerExt(CDtDaoController controller, int dbFileThumbnailLimit)
            : base("ExtCrawler", -1)
        {
            // Only registers the delegate here; extCrawle reads m_ctl and m_extCrawle when it
            // runs.
            this.SetAction(this.extCrawle);
            m_ctl = controller;
            m_extCrawle = new CDtDaoExtCrawler(dbFileThumbnailLimit);
        }

        /// <summary>
        /// クロール処理を開始する。
        /// </summary>
        public void Start()
        {
            // Waits for any earlier run to finish, so that Initialize does not reset crawler state
            // while a pass is still using it.
            this.StopWait();

            m_extCrawle.Initialize();

            base.Start();
        }

        /// <summary>
        /// クロールを停止する。
        /// </summary>
        public void Suspend()
        {
            // Suspends the pooling first and then stops the crawler, so a pass already inside
            // Execute can return early.
            base.Suspend();
            if (null != m_extCrawle)
            {
                m_extCrawle.Stop();
            }
        }

        /// <summary>
        /// クロールを再開する。
        /// </summary>
        public void Resume()
        {
            if (null != m_extCrawle)
            {
                // Restarts the crawler before resuming the pooling, so the next pass finds it
                // ready.
                m_extCrawle.Start();
            }
            base.Resume();           
        }

        /// <summary>
        /// クロールを終了する。
        /// </summary>
        public void Stop()
        {
            base.Stop();
            if (null != m_extCrawle)
            {
                m_extCrawle.Stop();
            }
        }

        /// <summary>
        /// クロールを終了し、スレッドが完了するのを待つ。
        /// </summary>
        public void StopWait()
        {
            // Stops the crawler before joining, so a pass blocked in Execute can return and the
            // wait can complete.
            if (null != m_extCrawle)
            {
                m_extCrawle.Stop();
            }
            base.StopWait();
        }

        /// <summary>
        /// ファイルのクロール
        /// </summary>
        private void extCrawle(System.Func<bool> isStop, System.Func<bool> wait)
        {
            using (CDtStopWatch.StopWatch("Crawler Ext " + m_ctl.Name))
            {
                CDtDbmLogging.LogFunctionStart(m_ctl.Name);
                try
                {
                    // After a pass, the loop ends if Execute returned a negative number or if
                    // isStop() returned false; otherwise it continues while wait() returns true.
                    while (wait())
                    {
                        if (m_ctl.Execute(m_extCrawle) < 0)
                        {
                            break;
                        }
                        if (!isStop())
                        {
                            break;
                        }
                    }
                }
                catch (System.Data.Common.DbException e)
                {
                    // Database recovery runs only for the exceptions that the controller marks as
                    // recoverable. The exception is thrown again either way, so the pooling worker
                    // still sees the failure.
                    if (CDtDaoController.NeedRecoveryException(e))
                    {
                       m_ctl.RecoveryDb();
                    }

                    throw;
                }
                finally
                {
                    // Logs the value of isStop() at exit, so the log shows how the loop ended.
                    CDtDbmLogging.LogFunctionEnd("{0}, stop:{1}", m_ctl.Name, isStop());
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // 停止中でない === 管理外でStopされた可能性が有り => 停止する
                // Dispose内でAbortしようとするとスレッドがAbortExceptionを持たないためエラーになる。
                if (!this.IsStop())
                {
                    // After any needed Stop, StopWait joins the thread before the crawler is
                    // disposed, so disposal does not race with a running pass.
                    this.Stop();
                }
                this.StopWait();
                if (null != m_extCrawle)
                {
                    m_extCrawle.Dispose();
                }
                m_extCrawle = null;
            }
            base.Dispose(disposing);
        }
    }
}
