/*
 * Runs a crawl as a pooled action. The constructor registers crawle with the CDtPooling base,
 * normalizes the root directory and builds a new-crawl and a difference-crawl instance over it.
 * StartNew and StartDif wait for any earlier run, point m_crawle at one of the two, initialize it
 * and then start the base. crawle keeps handing the current crawler to the controller until it
 * reports complete or a stop is requested. Suspend, Resume, Stop and StopWait forward to both the
 * base and the current crawler, and Dispose stops everything and disposes both instances.
 */
using System;
using System.Globalization;
using System.IO;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.Utility.DBManager;



namespace Selnevel.elroVo.DMS.DBManager.SMB
{
    /// <summary>
    /// The crawler.
    /// </summary>
    internal class CDtCrawler : CDtPooling
    {
        private CDtDaoController m_ctl;
        /// <summary>
        /// Points at m_newCrawle or m_difCrawle. It is null before the first start and after
        /// disposal.
        /// </summary>
        private CDtAbstractDaoCrawler m_crawle;
        private CDtDaoNewCrawler m_newCrawle;
        private CDtDaoDifCrawler m_difCrawle;
        private string m_dir;
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtCrawler"/> class.
        /// </summary>
        /// <param name="dir">The base root directory.</param>
        /// <param name="controller">The controller.</param>
        public CDtCrawler(string dir, CDtDaoController controller)
            : base("Crawler")
        {
            //---------------------------------------------
            // Action
            //---------------------------------------------
            SetAction(crawle);

            //---------------------------------------------
            // members
            //---------------------------------------------
            m_ctl = controller;
            // On Windows this is ":\", so a drive root such as "C:\" keeps its trailing separator.
            var rootStr = new string(new[] { Path.VolumeSeparatorChar, Path.DirectorySeparatorChar });
            if (dir.EndsWith(rootStr, StringComparison.CurrentCulture) == false)
            {
                var dirStr = Path.DirectorySeparatorChar.ToString(CultureInfo.CurrentCulture);
                // A null dir throws at the first EndsWith. Only one trailing separator is removed,
                // so "\\srv\docs\" becomes "\\srv\docs".
                if (dir.EndsWith(dirStr, false, CultureInfo.CurrentCulture))
                {
                    dir = dir.Remove(dir.Length - 1);
                }
            }
            m_dir = dir;

            //---------------------------------------------
            // Crawler
            //---------------------------------------------
            m_newCrawle = new CDtDaoNewCrawler(m_dir);
            m_difCrawle = new CDtDaoDifCrawler(m_dir);
        }

        /// <summary>
        /// Return current crawel
        /// </summary>
        /// <returns>
        /// Whether it is a new crawl
        /// </returns>
        public bool IsNew()
        {
            // Reference comparison, so this is false before the first start and while the
            // difference crawler is current.
            return object.ReferenceEquals(m_crawle, m_newCrawle);
        }

        /// <summary>
        /// Start New crawle
        /// </summary>
        public void StartNew()
        {
            // The earlier run must finish before m_crawle is swapped and re-initialized, because
            // the loop in crawle reads m_crawle on every pass.
            StopWait();
            m_crawle = m_newCrawle;
            m_crawle.Initialize();
            Start();
        }

        /// <summary>
        /// (re)Start Dif crawle
        /// </summary>
        public void StartDif()
        {
            StopWait();
            m_crawle = m_difCrawle;
            m_crawle.Initialize();
            Start();
        }

        public void Suspend()
        {
            // Suspends the base first and then stops the crawler. Resume does the reverse,
            // restarting the crawler before the base resumes.
            base.Suspend();
            if (m_crawle != null)
            {
                m_crawle.Stop();
            }
        }

        public void Resume()
        {
            if (m_crawle != null)
            {
                m_crawle.Start();
            }
            base.Resume();
        }

        /// <summary>
        /// Stop crawling.
        /// </summary>
        public void Stop()
        {
            base.Stop();
            if (m_crawle != null)
            {
                m_crawle.Stop();
            }
        }

        public void StopWait()
        {
            // Waits for the crawler before the base, the reverse of Stop's order.
            if (m_crawle != null)
            {
                m_crawle.StopWait();
            }
            base.StopWait();
        }

        /// <summary>
        /// Crawles the specified is stop.
        /// </summary>
        /// <param name="isStop">The is stop.</param>
        /// <param name="wait">The wait.</param>
        private void crawle(Func<bool> isStop, Func<bool> wait)
        {
            using (var sw = CDtStopWatch.StopWatch("Crawler " + m_ctl.Name))
            {
                CDtDbmLogging.LogFunctionStart(m_ctl.Name);

                try
                {
                    // Each pass runs one controller Execute. The loop ends when wait returns
                    // false, the crawler reports IsComplete, or isStop returns true.
                    while (wait())
                    {
                        m_ctl.Execute(m_crawle);
                        if (m_crawle.IsComplete || isStop())
                        {
                            break;
                        }
                    }
                }
                catch (System.Data.Common.DbException e)
                {
                    // A recoverable database error triggers RecoveryDb before the exception is
                    // rethrown, so the caller still sees the failure.
                    if (CDtDaoController.NeedRecoveryException(e))
                    {
                        m_ctl.RecoveryDb();
                    }
                    throw;
                }
                finally
                {
                    // Logs the final completion and stop state whether the loop ended normally or
                    // by exception.
                    CDtDbmLogging.LogFunctionEnd(
                            "{0}, complete:{1}, stop:{2}"
                            , m_ctl.Name, m_crawle.IsComplete, isStop()
                        );
                }
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, 
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [dispose].</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stops only if not already stopped, then always waits, so both crawlers are idle
                // before they are disposed.
                if (false == IsStop())
                {
                    Stop();
                }
                StopWait();
                if (m_newCrawle != null) { m_newCrawle.Dispose(); }
                m_newCrawle = null;
                if (m_difCrawle != null) { m_difCrawle.Dispose(); }
                m_difCrawle = null;
                // m_crawle aliases one of the two instances just disposed, so it is only cleared,
                // not disposed again.
                m_crawle = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Determines whether [need get extended] [the specified extension].
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>
        /// true [need get extended]; otherwise, false.
        /// </returns>
        public static bool NeedGetExtended(string extension)
        {
            // Only "pdf" in any letter case matches: "PDF" gives true, while ".pdf" or null gives
            // false.
            return string.Compare(extension, "pdf", StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Determines whether [need get extended] [the specified file].
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>
        /// true [need get extended]; otherwise, false.
        /// </returns>
        public static bool NeedGetExtended(CDtFindData file)
        {
            // A null file throws here. The file's extension goes through
            // CDtDbmUtility.ExtensionWithoutDot before the comparison.
            return NeedGetExtended(CDtDbmUtility.ExtensionWithoutDot(file.ExtensionWithoutDot));
        }
    }



}
