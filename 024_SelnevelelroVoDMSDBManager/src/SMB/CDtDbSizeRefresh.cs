/*
 * Performs one database refresh on a background STA thread. It first checks that the disk has free
 * space against the database file size, using a factor of 3. It then refreshes the database when
 * the file is larger than the maximum size or the refresh term has run out. The outcome is
 * reported through two flags and an EndEvent raised asynchronously. StopWait sets the stop flag,
 * cancels the controller's refresh and joins the thread; Start calls it first, so only one refresh
 * thread runs at a time.
 */
using System;
using System.IO;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler;
using Selnevel.elroVo.DMS;

using CIW = Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.DMS.DBManager.SMB
{
    using Exception = System.Exception;
    internal class CDtDbSizeRefresh : IDisposable
    {
        static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        CDtDaoController m_ctl = null;
        System.Threading.Thread m_thread = null;
        bool m_isStop = false;
        System.DateTime m_previusRefreshDate;
        Double m_maxDBSize;
        int m_RefreshTerm;

        public event EventHandler<Selnevel.elroVo.DMS.Utility.DBManager.EndEventArgs> EndEvent;
        
        public bool IsExecutedRefresh { get; private set; }
        public bool IsNoFreeSpace { get; private set; }


        public CDtDbSizeRefresh(CDtDaoController controller, double maxDBSize, System.DateTime previusRefreshDate, int RefreshTerm)
        {
            // With a null controller, the constructor returns early and every field keeps its
            // default value, including the two flags and a maximum size of 0.
            if (controller == null) return;
            m_ctl = controller;            
            IsExecutedRefresh = false;
            IsNoFreeSpace = false;
            m_maxDBSize = maxDBSize;
            m_previusRefreshDate = previusRefreshDate;
            m_RefreshTerm = RefreshTerm;
        }

        public void Start()
        {
            this.StopWait();

            m_thread = new System.Threading.Thread(execute);
            // The apartment state has to be set before Thread.Start, because .NET does not allow
            // it to be changed after the thread has started.
            m_thread.SetApartmentState(System.Threading.ApartmentState.STA);
            m_thread.IsBackground = true;
            m_thread.Name = "RefreshDb";

            // The flag is cleared only after the previous thread has been joined in StopWait, so
            // the old thread cannot see the new value.
            m_isStop = false;
            m_thread.Start();
        }

        public void StopWait()
        {
            // The flag is set before the cancel and the join; execute checks it between steps, so
            // a stopped run returns without starting the next step.
            m_isStop = true;
            m_ctl.CancelRefreshDb();
            if (m_thread != null)
            {
                m_thread.Join();
            }
        }

        private void execute()
        {
            s_log.LogLocalFunctionStart("execute", "{0}, {1}", m_ctl.Name, this.GetType().Name);
            // Both flags are reset at the start of each run, so results from an earlier run do not
            // carry over.
            IsExecutedRefresh = false;
            IsNoFreeSpace = false;
            bool errorRaised = false;
            
            try
            {
                if (m_isStop)
                    return;                

                long fileSize = m_ctl.DbFileLength();

                if (CheckFreeSpace(fileSize, 3, m_ctl.DbFullPath))
                {
                    if (m_isStop)
                        return;

                    s_log.LogComment(
                        LogLevel.Trace, 
                        "{0}, file size={1}. FreeSpace={2}.PreviusRefreshDate={3},RefReshTerm={4}",
                        m_ctl.Name, fileSize, CIW.IO.CIwFile.GetFreeSpace(m_ctl.DbFullPath), m_previusRefreshDate, m_RefreshTerm);

                    // DateTime.CompareTo returns 1 only when Today is strictly later. For example,
                    // with a term of 7 and a previous refresh on day D, a refresh becomes due from
                    // day D+8. The long file size is compared to the double limit after being
                    // widened to double.
                    if (fileSize > m_maxDBSize || DateTime.Today.CompareTo(m_previusRefreshDate.AddDays(m_RefreshTerm)) == 1)
                    {
                        if (m_isStop)
                            return;

                        s_log.LogInformation(
                            "{0}, file size={1}. FreeSpace={2}.PreviusRefreshDate={3},RefReshTerm={4}",
                            m_ctl.Name, fileSize, 
                            CIW.IO.CIwFile.GetFreeSpace(m_ctl.DbFullPath), 
                            m_previusRefreshDate, m_RefreshTerm);

                        // IsExecutedRefresh becomes true only when RefreshDb reports success.
                        if (m_ctl.RefreshDb())
                        {
                            IsExecutedRefresh = true;
                        }
                    }
                }
                else
                {
                    // The else branch is also reached when CheckFreeSpace logged an IO, access or
                    // argument error, not only when the disk is full.
                    s_log.LogWarning("out of disk space. backup file size={0}. path={1} ", fileSize, m_ctl.DbFullPath);
                    IsNoFreeSpace = true;
                }
            }
            catch (System.Data.Common.DbException e) // 何か起きた
            {
                s_log.LogWarning("{0}, {1}#execute, {2}:{3}",
                    m_ctl.Name, GetType().Name, e.GetType().Name, e.Message);

                // On failure, subscribers get only this error event, not the plain end event from
                // the finally block.
                errorRaised = true;
                if (EndEvent != null)
                {
                    EndEvent.BeginInvoke(this, new Selnevel.elroVo.DMS.Utility.DBManager.EndEventArgs(m_isStop, true, e), null, null);
                }
            }
            catch (Exception e) // 何か起きた
            {
                s_log.LogWarning("{0}, {1}#execute, {2}:{3}",
                    m_ctl.Name, GetType().Name, e.GetType().Name, e.Message);

                errorRaised = true;
                if (EndEvent != null)
                {
                    EndEvent.BeginInvoke(this, new Selnevel.elroVo.DMS.Utility.DBManager.EndEventArgs(m_isStop, true, e), null, null);
                }
            }
            finally // 終了
            {
                s_log.LogLocalFunctionEnd("execute", "{0}, {1}", m_ctl.Name, this.GetType().Name);

                // The plain end event is raised only when neither catch block has already raised
                // the error event, so each run raises exactly one event.
                if (!errorRaised && EndEvent != null)
                {
                    EndEvent.BeginInvoke(this, new Selnevel.elroVo.DMS.Utility.DBManager.EndEventArgs(m_isStop), null, null);
                }
            }
        }

        /// <summary>
        /// Returns true only if the library check does not throw. A disk-full exception returns
        /// false without logging. IO, access and argument errors are logged and also return false.
        /// Any other exception reaches the catch blocks in execute.
        /// </summary>
        private static bool CheckFreeSpace(long i_size, int i_times, string i_checkSpacePath)
        {
            try
            {
                CIW.IO.CIwFile.CheckFreeSpace(i_size, i_times, i_checkSpacePath);
                return true;
            }
            catch (CIW.Exception.CIwDiskfullException)
            {
                return false;
            }
            catch (IOException e)
            {
                s_log.LogWarning("CDtDbSizeRefresh#CheckFreeSpace, {0}:{1}", e.GetType().Name, e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                s_log.LogWarning("CDtDbSizeRefresh#CheckFreeSpace, {0}:{1}", e.GetType().Name, e.Message);
            }
            catch (ArgumentException e)
            {
                s_log.LogWarning("CDtDbSizeRefresh#CheckFreeSpace, {0}:{1}", e.GetType().Name, e.Message);
            }

            return false;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Has nothing to release; the worker thread is ended only through StopWait.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

    }
}
