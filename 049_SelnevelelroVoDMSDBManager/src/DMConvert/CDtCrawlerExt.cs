/*
 * Runs the extended-information crawl as a pooled background action. The constructor registers
 * extCrawle with the CDtPooling base, and the lifecycle methods wrap the base thread control so
 * that the CDtDaoExtCrawler worker is started, stopped or initialized in step with it. Each pass
 * of the loop hands that worker to the per-volume controller to execute. On a database error, the
 * controller may recover the database before the exception is rethrown.
 */
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.elroVo.DMS.DBManager.DMConvert
{
    /// <summary>
    /// 拡張情報作成クラス<br />
    /// <br />
    /// </summary>
    public class CDtCrawlerExt : CDtPooling
    {
        #region フィールド

        /// <summary>
        /// ボリューム毎のDBコントローラー
        /// </summary>
        private CDtDaoController m_ctl;

        /// <summary>
        /// This is the DAO worker that m_ctl executes on each loop pass. It is created in the
        /// constructor and set to null in Dispose, which is why the other members check it for
        /// null.
        /// </summary>
        private CDtDaoExtCrawler m_extCrawle;

        #endregion

        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="controller">DaoController</param>
        /// <param name="dbFileThumbnailLimit">サムネイルのデータサイズ上限</param>
        public CDtCrawlerExt(CDtDaoController controller, int dbFileThumbnailLimit) : base("ExtCrawler",-1)
        {
            // This registers the loop as the pooled thread body. m_ctl is assigned after this
            // call, so the action must not run before the constructor finishes.
            base.SetAction(this.extCrawle);

            m_ctl = controller;
            m_extCrawle = new CDtDaoExtCrawler(dbFileThumbnailLimit);
        }

        /// <summary>
        /// スレッド開始
        /// </summary>
        public new void Start()
        {
            // Stopping any earlier run first means Initialize never resets a worker that a running
            // thread is still using.
            StopWait();

            m_extCrawle.Initialize();

            base.Start();
        }

        /// <summary>
        /// The lifecycle methods are declared with new, not override. A call made through a
        /// CDtPooling reference therefore reaches only the base version and skips the worker's Stop
        /// or Start.
        /// </summary>
        public new void Suspend()
        {
            // Suspend stops the thread first and then the worker, and Resume restarts the worker
            // before the thread. In both cases the worker is running whenever the thread is.
            base.Suspend();

            if (m_extCrawle != null)
            {
                m_extCrawle.Stop();
            }
        }

        public new void Resume()
        {
            if (m_extCrawle != null)
            {
                m_extCrawle.Start();
            }

            base.Resume();
        }

        /// <summary>スレッド停止
        /// </summary>
        public new void Stop()
        {
            base.Stop();

            if (m_extCrawle != null) {
                m_extCrawle.Stop();
            }
        }

        /// <summary>スレッド停止
        /// </summary>
        public new void  StopWait() {
            if (m_extCrawle != null)
            {
                m_extCrawle.Stop();
            }

            base.StopWait();
        }


        /// <summary>
        /// On each pass, wait() decides whether to continue, then the controller executes the
        /// worker once. A negative result from Execute ends the loop.
        /// </summary>
        private void extCrawle(System.Func<bool> isStop, System.Func<bool> wait)
        {
            // The stopwatch is disposed in every case when the method exits, including when the
            // exception is rethrown.
            using (var stop = CDtStopWatch.StopWatch("Crawler Ext " + m_ctl.Name))
            {
                CDtDbmLogging.LogFunctionStart(m_ctl.Name);

                try
                {
                    while (wait())
                    {
                        if (m_ctl.Execute(m_extCrawle) < 0 || (isStop() == false))
                        {
                            break;
                        }
                    }
                }
                catch (DbException ex)
                {
                    // SQLiteExceptionを捕捉し
                    if (CDtDaoController.NeedRecoveryException(ex))
                    {
                        // リカバリ
                        m_ctl.RecoveryDb();
                    }

                    // Rethrowing with a bare throw keeps the original stack trace after any
                    // recovery, so the caller of the action still sees the failure.
                    throw;
                }
                finally
                {
                    // The end log records the stop state as it was when the loop exited, or when
                    // the exception was thrown.
                    CDtDbmLogging.LogFunctionEnd("{0}, stop:{1}", m_ctl.Name, isStop());
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stop is called only if the thread is still running. StopWait then blocks until
                // it has ended, before the worker is disposed.
                if (this.IsStop() == false)
                {
                    // スレッドが実行されているかもしれない（ストップしてない）ので、止める（この中でリソースへのアクセスがブロックされる）。
                    this.Stop();
                }
                this.StopWait();

                if (m_extCrawle != null)
                {
                    m_extCrawle.Dispose();
                }

                m_extCrawle = null;
            }

            base.Dispose(disposing);
        }


        #endregion

    }
}
