/*
 * Drives background crawling of a send-log directory on a pooling thread. The constructor
 * normalizes the directory, counts CPU cores, and builds new, diff and update crawlers that share
 * those settings. A Start method stops any current run, switches m_crawle to one crawler,
 * initializes it and starts the thread; the thread action crawle then runs that crawler repeatedly
 * through the DAO controller until it completes or waiting ends. Suspend, Resume, Stop and
 * StopWait forward to both the thread and the active crawler, and Dispose tears all of them down.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Management;

using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;


namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    using Exception = System.Exception;
	/// <summary>
	/// SEND_LOGディレクトリを走査し起動時に溜まっていたデータを取得するスレッドクラス
	/// <see cref="CDtPooling"/>
	/// </summary>
	internal class CDtCrawler : CDtPooling
	{
        /// <summary>
        /// Logger shared by all instances.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        private CDtDaoController m_ctl;
        /// <summary>
        /// Crawler currently run by the thread loop; it is one of the three prebuilt crawlers or
        /// the spot crawler, and null before the first Start call.
        /// </summary>
        private CDtAbstractDaoCrawler m_crawle;
        private CDtDaoNewCrawler m_newCrawle;
        private CDtDaoDiffCrawler m_diffCrawle;
        private CDtDaoDiffCrawler m_spotDiffCrawle;
        private CDtDaoUpdateCrawler m_updateCrawle;

        private string m_dir;
        private int m_coreCount;
        private bool m_isABox;

        /// <summary>
        /// Copied from the active crawler on each Start call; it stays at MinValue until the first
        /// one.
        /// </summary>
        private DateTime m_initialDate = DateTime.MinValue;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="dir">走査するディレクトリ</param>
		/// <param name="controller">DB処理クラス</param>
        public CDtCrawler(String dir, CDtDaoController controller)
            : base("Crawler")
        {
            this.SetAction(crawle);
            m_ctl = controller;
            
            // A drive-root suffix, e.g. ":\" on Windows; a path ending with it keeps its trailing
            // separator.
            string dt_dir = new string(new char[] {Path.VolumeSeparatorChar, Path.DirectorySeparatorChar});
            // Other paths lose one trailing separator, e.g. "D:\log\" becomes "D:\log", while
            // "C:\" is left unchanged.
            if (!dir.EndsWith(dt_dir, StringComparison.CurrentCulture))
            {
                if (dir.EndsWith(Path.DirectorySeparatorChar.ToString(CultureInfo.CurrentCulture),
                        false, CultureInfo.CurrentCulture))
                {
                    dir = dir.Remove(dir.Length - 1);
                }
            }
            m_dir = dir;

            try
            {
                // Core counts are summed over every processor WMI reports, so a machine with two
                // 4-core sockets gives 8.
                using (var searcher = new ManagementObjectSearcher("Select NumberOfCores from Win32_Processor"))
                {
                    foreach (var info in searcher.Get())
                    {
                        m_coreCount += Convert.ToInt32(info["NumberOfCores"], CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception e)
            {
                s_log.LogErrorException(e);

                try
                {
                    // Falls back to the hardware core list when WMI fails, and finally to 1 so
                    // crawlers always get a positive count.
                    m_coreCount = CDtProcessor.GetHardwareCores().Length;
                    s_log.LogError("CDtProcessor.HardwareCores.Length={0}", m_coreCount);
                }
                catch (Exception e2)
                {
                    s_log.LogErrorException(e2);
                    m_coreCount = 1;
                }
            }
            s_log.LogComment(2u, "SystemInfo: NumberOfCores={0}", m_coreCount);

            m_newCrawle = new CDtDaoNewCrawler(m_dir);
            m_newCrawle.NumberOfCores = m_coreCount;
            // IsABox is still false here, because the field is only changed through the setter
            // after construction.
            m_newCrawle.Find.IsABox = IsABox;
            m_diffCrawle = new CDtDaoDiffCrawler(m_dir);
            m_diffCrawle.NumberOfCores = m_coreCount;
            m_diffCrawle.Find.IsABox = IsABox;
            m_updateCrawle = new CDtDaoUpdateCrawler(m_dir);
            m_updateCrawle.NumberOfCores = m_coreCount;
            m_updateCrawle.Find.IsABox = IsABox;
        }

        internal bool IsABox
        {
            get => m_isABox;
            // Pushes the new value to the three prebuilt crawlers; the spot crawler takes the
            // value current when StartDiffSpot creates it.
            set
            {
                m_isABox = value;
                if (m_newCrawle != null)
                {
                    m_newCrawle.Find.IsABox = m_isABox;
                }
                if (m_diffCrawle != null)
                {
                    m_diffCrawle.Find.IsABox = m_isABox;
                }
                if (m_updateCrawle != null)
                {
                    m_updateCrawle.Find.IsABox = m_isABox;
                }
            }
        }

        internal DateTime InitialDate
        {
            get => m_initialDate;
        }

        /// <summary>
        /// True only while the prebuilt new-data crawler is the active one, compared by reference.
        /// </summary>
        public bool IsNew()
        {
            return Object.ReferenceEquals(m_crawle, m_newCrawle);
        }

		/// <summary>
		/// スレッドを開始し新規データの取得を開始する
		/// </summary>
		public void StartNew()
		{
			// Waiting for the previous run to finish before m_crawle is swapped keeps the thread
			// from switching crawlers mid-run.
			StopWait();
			m_crawle = m_newCrawle;
			m_crawle.Initialize();

            // Read after Initialize, since that call is what sets the crawler's InitialDate.
            this.m_initialDate = this.m_crawle.InitialDate;
                
			base.Start();
		}

        /// <summary>
        /// スレッドを開始し差分データの取得を開始する
        /// </summary>
        public void StartDiff()
        {
            StopWait();
            m_crawle = m_diffCrawle;
            m_crawle.Initialize();

            this.m_initialDate = this.m_crawle.InitialDate;

            base.Start();
        }

        /// <summary>
        /// スレッドを開始しwindows更新ファイル取得を開始する
        /// </summary>
        public void StartUpdate()
        {
            StopWait();
            m_crawle = m_updateCrawle;
            m_crawle.Initialize();

            this.m_initialDate = this.m_crawle.InitialDate;

            base.Start();
        }

        public void StartDiffSpot(String i_targetDir)
        {
            StopWait();
            // A new spot crawler limited to i_targetDir is created on each call, using the same
            // root directory, core count and IsABox as the others.
            m_spotDiffCrawle = new CDtDaoDiffCrawler(m_dir, i_targetDir);
            m_spotDiffCrawle.NumberOfCores = m_coreCount;
            m_spotDiffCrawle.Find.IsABox = IsABox;
            m_crawle = m_spotDiffCrawle;
            m_crawle.Initialize();

            this.m_initialDate = this.m_crawle.InitialDate;

            base.Start();
        }

		/// <summary>
		/// スレッドを停止する
		/// </summary>
		public void Suspend()
		{
			// The thread is paused before the crawler is stopped; Resume does the reverse,
			// restarting the crawler before the thread.
			base.Suspend();
            if (m_crawle != null)
            {
                m_crawle.Stop();
            }
		}

		/// <summary>
		/// スレッドを再開する
		/// </summary>
		public void Resume()
		{
            if (m_crawle != null)
            {
                m_crawle.Start();
            }
            base.Resume();
        }

        public void Stop()
        {
            base.Stop();
            if (m_crawle != null)
            {
                m_crawle.Stop();
            }
        }

        /// <summary>
        /// Waits for the crawler first, then for the thread.
        /// </summary>
        public void StopWait()
        {
            if (m_crawle != null)
            {
                m_crawle.StopWait();
            }
            base.StopWait();
        }

        /// <summary>
        /// Thread action registered in the constructor; it runs the active crawler one step at a
        /// time while wait() allows, and leaves as soon as the crawler reports completion.
        /// </summary>
        private void crawle(Func<bool> isStop, Func<bool> wait)
        {
            using (CDtStopWatch.StopWatch("Crawler " + m_ctl.Name))
            {
                CDtDbmLogging.LogFunctionStart(m_ctl.Name);
                try
                {
                    while (wait())
                    {
                        m_ctl.Execute<int>(m_crawle);
                        if (m_crawle.IsComplete)
                        {
                            break;
                        }
                    }
                }
                catch (DbException ex)
                {
                    // The controller's recovery runs for the exception types it flags, and the
                    // exception is still rethrown to the pooling thread.
                    if (CDtDaoController.NeedRecoveryException(ex))
                    {
                        m_ctl.RecoveryDb();
                    }
                    throw;
                }
                finally
                {
                    // Logs whether the crawl finished or was stopped, on every exit path.
                    CDtDbmLogging.LogFunctionEnd(
                        "{0}, complete:{1}, stop:{2}", m_ctl.Name, m_crawle.IsComplete, isStop());
                }
            }
        }

		/// <summary>
		/// オブジェクト破棄
		/// </summary>
		/// <param name="disposing">Disposeメソッド呼出し時の場合true、ファイナライザから呼ばれる場合false</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The thread is stopped and waited on before any crawler is disposed, so nothing
				// runs against a disposed crawler.
				if (!IsStop())
				{
					Stop();
				}
                StopWait();
                if (m_newCrawle != null)
                {
                    m_newCrawle.Dispose();
                }
                m_newCrawle = null;
                if (m_diffCrawle != null)
                {
                    m_diffCrawle.Dispose();
                }
                m_diffCrawle = null;
                if (m_updateCrawle != null)
                {
                    m_updateCrawle.Dispose();
                }
                m_updateCrawle = null;

                if (m_spotDiffCrawle != null)
                {
                    m_spotDiffCrawle.Dispose();
                }
                m_spotDiffCrawle = null;

                // Only cleared here, because m_crawle refers to one of the crawlers already
                // disposed above.
                m_crawle = null;
            }
			base.Dispose(disposing);
		}
	}
}
