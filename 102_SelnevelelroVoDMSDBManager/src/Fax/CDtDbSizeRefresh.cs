/*
 * Runs a one-shot database compaction check on a background thread. Start stops and joins any
 * earlier run, then launches execute. execute asks CIwFile.CheckFreeSpace about the database file
 * size with a factor of 3, reads free-list and total page counts through the controller, and calls
 * RefreshDb when the free share of pages exceeds the configured ratio. A stop flag shared between
 * StopWait and the worker is checked between steps, so a cancel ends the run early. Each run ends
 * by raising EndEvent asynchronously when it has subscribers, carrying the error flag and
 * exception if one was caught.
 */
using System;
using System.Threading;
using System.Data.Common;
using System.Security.Policy;


using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.IO;





namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    using Exception = System.Exception;
    /// <summary>
    /// LIBRARYデータベースのリフレッシュ
    /// </summary>
    internal class CDtDbSizeRefresh:IDisposable
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        private CDtDaoController m_ctl;

        private Thread m_thread;

        /// <summary>
        /// Set by StopWait and cleared by Start on the caller's thread, and read by the worker
        /// between steps to return early.
        /// </summary>
        private bool m_isStop;        

        /// <summary>
        /// Reset at the start of each run and set only when RefreshDb reports success, so it
        /// describes the latest run alone.
        /// </summary>
        public bool IsExecutedRefresh { get; private set; }

        /// <summary>
        /// The free-list pages divided by total pages must be strictly greater than this to trigger
        /// a refresh; for example, 300 free of 1000 gives 0.3, which triggers at 0.25 but not at
        /// 0.3.
        /// </summary>
        private double m_refreshRatio;

        private CDtDbLength m_dblen = new CDtDbLength();

        public event EventHandler<EndEventArgs> EndEvent;

        public CDtDbSizeRefresh(CDtDaoController controller, double refreshRatio)
        {
            // With a null controller the constructor returns at once, leaving the controller and
            // ratio unset.
            if (controller == null) return;
            this.m_ctl = controller;
            this.IsExecutedRefresh = false;
            this.m_refreshRatio = refreshRatio;            
        }
      
        /// <summary>
        /// 開始
        /// </summary>
        public void Start()
        {
            // Stopping and joining first means at most one worker from this object runs at a time.
            StopWait();
            m_thread = new Thread(execute);            
            m_thread.SetApartmentState(System.Threading.ApartmentState.STA);
            // A background thread does not keep the process alive on shutdown.
            m_thread.IsBackground = true;
            m_thread.Name = "RefreshDb";
            // StopWait just set the flag to true, so it must be cleared here or execute would
            // return immediately.
            m_isStop = false;
            m_thread.Start();
        }

        /// <summary>
        /// 通知終了
        /// </summary>
        public void StopWait()
        {
            m_isStop = true;

            // Runs even when no worker exists, so a refresh in progress is asked to cancel before
            // the join.
            m_ctl.CancelRefreshDb();

            if (m_thread != null)
            {
                // Blocks until the worker has finished, including its finally block that raises
                // EndEvent.
                m_thread.Join();
            }
        }

        /// <summary>
        /// メインメソッド
        /// </summary>
        private void execute()
        {           
            s_log.LogLocalFunctionStart("execute","{0}, {1}",m_ctl.Name,GetType().Name);

            this.IsExecutedRefresh = false;
            bool errorRaised = false;

            try
            {
                if (m_isStop) return;

                var size = m_ctl.DbFileLength();

                // On too little space the run skips the page query and refresh and ends with a
                // plain EndEvent.
                if (checkFreeSpace(size, 3, m_ctl.DbFullPath))
                {
                    CDtDbLength.OutParam lenParam = m_ctl.Execute<CDtDbLength.OutParam>(m_dblen);

                    if (m_isStop) return;

                    // With TotalPages of 0 and no free pages, double division yields NaN, and NaN
                    // compares false below, so no refresh happens.
                    double ratio = (double)lenParam.FreeListPages / (double)lenParam.TotalPages;

                    s_log.LogComment(2, "{0}, free pages={1}. total pages={2} ration={3}", m_ctl.Name, lenParam.FreeListPages, lenParam.TotalPages, ratio);

                    if (ratio > m_refreshRatio)
                    {
                        if (m_isStop) return;

                        s_log.LogInformation("{0}, free pages={1}. total pages={2} ration={3}, FreeSpace={4}", m_ctl.Name, lenParam.FreeListPages, lenParam.TotalPages, ratio,CIwFile.GetFreeSpace( m_ctl.DbFullPath));

                        // IsExecutedRefresh stays false if RefreshDb returns false, even though
                        // the ratio qualified.
                        if (m_ctl.RefreshDb())
                        {
                            this.IsExecutedRefresh = true;
                        }
                    }
                }
                else
                {
                    s_log.LogWarning("out of disk space. backup file size={0}. path={1} ", size, m_ctl.DbFullPath);
                }
               

                return;
            }
            catch (DbException ex)
            {
                s_log.LogWarning("{0}, {1}#execute, {2}:{3}", m_ctl.Name, this.GetType().Name, ex.GetType().Name, ex.Message);
                // Raised asynchronously with the error flag set. The finally block then raises no
                // plain EndEvent.
                errorRaised = true;
                if (this.EndEvent != null)
                    this.EndEvent.BeginInvoke(this, new EndEventArgs(this.m_isStop, true, ex), null, null);
            }
            catch (Exception ex)
            {
                s_log.LogWarning("{0}, {1}#execute, {2}:{3}", m_ctl.Name, this.GetType().Name,ex.GetType().Name, ex.Message);
                errorRaised = true;
                if (this.EndEvent != null)
                    this.EndEvent.BeginInvoke(this, new EndEventArgs(this.m_isStop, true, ex), null, null);
            }
            finally
            {                
                s_log.LogLocalFunctionEnd("execute","{0}, {1}", m_ctl.Name,GetType().Name);
                // Raised asynchronously on every exit without an error event, including the early
                // returns taken after a stop request.
                if (!errorRaised && this.EndEvent != null)
                    this.EndEvent.BeginInvoke(this, new EndEventArgs(this.m_isStop), null, null);
            }

        }

        /// <summary>
        /// 空きディスク容量チェック
        /// </summary>
        private static bool checkFreeSpace(long i_size, int i_times, string i_checkSpacePath)
        {
            // Returns true only when CheckFreeSpace completes without throwing; disk-full gives
            // false silently, I/O, access and argument errors are logged and give false, and any
            // other exception reaches execute's general catch.
            try
            {
                CIwFile.CheckFreeSpace(i_size, i_times, i_checkSpacePath);
                return true;
            }
            catch (CIwDiskfullException)
            {
                return false;
            }
            catch (System.IO.IOException ex)
            {
                s_log.LogWarning("CDtDbSizeRefresh#CheckFreeSpace, {0}:{1}", ex.GetType().Name, ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_log.LogWarning("CDtDbSizeRefresh#CheckFreeSpace, {0}:{1}", ex.GetType().Name, ex.Message);
            }
            catch (ArgumentException ex)
            {
                s_log.LogWarning("CDtDbSizeRefresh#CheckFreeSpace, {0}:{1}", ex.GetType().Name, ex.Message);
            }


            return false;
        }

        #region IDisposable



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only the page-count query object; the worker thread and the controller are left
        /// as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {           
            if (disposing)
            {
                if (m_dblen != null) m_dblen.Dispose();
            }
        }

        #endregion
    }
}
