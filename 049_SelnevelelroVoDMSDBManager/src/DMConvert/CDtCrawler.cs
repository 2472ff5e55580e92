/*
 * Runs a directory crawl for one database on the worker inherited from CDtPooling, using either a
 * full crawler or a difference crawler, both built over the same root directory when the object is
 * created. StartNew and StartDif wait for any running pass to end, then pick a crawler, initialize
 * it and start the worker. The worker's action keeps handing the chosen crawler to the controller
 * until the crawler reports completion or the wait delegate ends the loop. Suspend, Resume, Stop
 * and StopWait act on both the worker and the active crawler.
 */
using System;
using System.Data.Common;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using IOPath = System.IO.Path;

namespace Selnevel.elroVo.DMS.DBManager.DMConvert
{

    #region CDtCrawler

    internal class CDtCrawler : CDtPooling
    {
        /// <summary>
        /// Runs each crawl step against the database and gives its name to the timing and log
        /// lines.
        /// </summary>
        private CDtDaoController m_ctl;

        /// <summary>
        /// The crawler in use, either m_newCrawle or m_difCrawle; it stays null until StartNew or
        /// StartDif runs, which the null checks in the control methods allow for.
        /// </summary>
        private CDtAbstractDaoCrawler m_crawle;

        private CDtDaoNewCrawler m_newCrawle;

        private CDtDaoDifCrawler m_difCrawle;

        private string m_dir;

        public CDtCrawler(string dir, CDtDaoController controller)
            : base("Crawler")
        {
            SetAction(crawle);
            m_ctl = controller;
            // With the Windows separators this is ":\", so a drive root such as "C:\" keeps its
            // trailing separator.
            var dirSep = IOPath.VolumeSeparatorChar + @"" + IOPath.DirectorySeparatorChar;

            // dir must not be null, since EndsWith is called on it. Example: "D:\docs\" becomes
            // "D:\docs", while "D:\" is left as it is.
            if (!dir.EndsWith(dirSep, StringComparison.CurrentCulture))
            {
                var s = IOPath.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.CurrentCulture);
                if (dir.EndsWith(s, false, System.Globalization.CultureInfo.CurrentCulture))
                {
                    dir = dir.Remove(dir.Length - 1); // 末尾の '\\' は除去する。
                }
            }

            m_dir = dir;
            // Both crawlers are built once here and reused across passes; StartNew and StartDif
            // only re-initialize them.
            m_newCrawle = new CDtDaoNewCrawler(m_dir);
            m_difCrawle = new CDtDaoDifCrawler(m_dir);
        }

        public bool IsNew()
        {
            return m_crawle == m_newCrawle;
        }

        public void StartNew()
        {
            // Waits for the previous pass to finish before m_crawle is swapped, so the running
            // action never sees the crawler change under it.
            StopWait();
            m_crawle = m_newCrawle;
            m_crawle.Initialize();
            Start();
        }

        public void StartDif()
        {
            StopWait();
            m_crawle = m_difCrawle;
            m_crawle.Initialize();
            Start();
        }

        public new void Suspend()
        {
            // The worker is paused before the crawler, and Resume restarts the crawler before the
            // worker, so the worker never runs against a stopped crawler.
            base.Suspend();
            if (m_crawle != null)
            {
                m_crawle.Stop();
            }
        }

        public new void Resume()
        {
            if (m_crawle != null)
            {
                m_crawle.Start();
            }

            base.Resume();
        }

        public new void Stop()
        {
            base.Stop();
            if (m_crawle != null)
            {
                m_crawle.Stop();
            }
        }

        public new void StopWait()
        {
            // The crawler is waited on before the worker, so the worker's own wait is not left
            // hanging on a crawler step.
            if (m_crawle != null)
            {
                m_crawle.StopWait();
            }

            base.StopWait();
        }

        private void crawle(Func<bool> isStop, Func<bool> wait)
        {
            // The using block times the whole pass and logs the elapsed time under the controller
            // name.
            using (CDtStopWatch.StopWatch("Crawler " + m_ctl.Name))
            {
                CDtDbmLogging.LogFunctionStart(m_ctl.Name);
                try
                {
                    // Each controller call runs one batch of crawler work; the loop ends when
                    // wait() returns false or the crawler reports IsComplete after a batch.
                    while (wait())
                    {
                        m_ctl.Execute(m_crawle);
                        if (m_crawle.IsComplete)
                        {
                            break;
                        }
                    }
                }
                catch (DbException e)
                {
                    // Only some database exceptions start a database recovery; every DbException
                    // is rethrown afterwards, so the pooling base still sees the failure.
                    if (CDtDaoController.NeedRecoveryException(e))
                    {
                        m_ctl.RecoveryDb();
                    }
                    throw;
                }
                finally
                {
                    // Logs whether the crawl finished and whether a stop was requested, on success
                    // and on failure alike.
                    CDtDbmLogging.LogFunctionEnd("{0}, complete:{1}, stop:{2}", m_ctl.Name, m_crawle.IsComplete, isStop());
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stop is requested only if the worker is still running, and StopWait then blocks
                // until it has ended, before the crawlers are disposed.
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
                if (m_difCrawle != null)
                {
                    m_difCrawle.Dispose();
                }

                m_difCrawle = null;
                m_crawle = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns false only for the extensions "iwx" and "iwu", compared without regard to case,
        /// so "IWX" gives false and "pdf" gives true.
        /// </summary>
        public static bool NeedGetExtended(string extension)
        {
            return String.Compare(extension, "iwx", StringComparison.OrdinalIgnoreCase) != 0
                && String.Compare(extension, "iwu", StringComparison.OrdinalIgnoreCase) != 0;
        }

        public static bool NeedGetExtended(CDtFindData file)
        {
            // Strips any leading dot from the extension first, so ".iwu" is matched the same as
            // "iwu".
            return NeedGetExtended(CDtDbmUtility.ExtensionWithoutDot(file.ExtensionWithoutDot));
        }
    }

    #endregion
}
