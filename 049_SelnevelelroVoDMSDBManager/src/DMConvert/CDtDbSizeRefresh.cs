/*
 * Checks in the background whether the database file has grown too large for the data it holds,
 * and rebuilds it if so. Start stops any earlier run and then launches a thread that runs execute
 * once. execute reads the file size, checks that there is enough free disk space, and measures the
 * data size with CDtDbLength. It then calls RefreshDb when the unused share of the file is above
 * m_refreshRatio. Each run raises EndEvent once, either as a normal end or as an error carrying
 * the exception. StopWait sets m_isStop, which execute checks between steps, cancels any refresh
 * in progress, and joins the thread.
 */
using System;
using System.Data.Common;
using System.Threading;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.elroVo.DMS.DBManager.DMConvert
{
    using Exception = System.Exception;
    /// <summary>
    /// DBサイズ再構築クラス
    /// </summary>
    internal class CDtDbSizeRefresh : IDisposable
    {
        #region フィールド

        /// <summary>
        /// logger
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// The per-volume controller that measures the file, checks the data length, and rebuilds
        /// or cancels the rebuild.
        /// </summary>
        private CDtDaoController m_ctl;
        /// <summary>
        /// The thread from the latest Start call. StopWait joins it, and Start replaces it.
        /// </summary>
        private Thread m_thread;
        /// <summary>
        /// The worker thread reads this between steps and returns early when it is set.
        /// </summary>
        private bool m_isStop;
        /// <summary>
        /// One CDtDbLength is created per instance and reused on every run; Dispose releases it.
        /// </summary>
        private CDtDbLength m_dblen = new CDtDbLength();

        /// <summary>
        /// 再構築する閾値
        /// </summary>
        public double m_refreshRatio;

        #endregion

        #region プロパティ

        /// <summary>DBをリフレッシュしたフラグ</summary>
        public bool IsExecutedRefresh { get; private set; }

        #endregion

        #region イベント

        /// <summary>再構築終了イベント
        /// </summary>
        public event EventHandler<EndEventArgs> EndEvent;

        #endregion

        #region メソッド

        /// <summary>コンストラクタ
        /// </summary>
        /// <param name="controller">DaoController</param>
        /// <param name="refreshRatio">再構築する閾値</param>
        public CDtDbSizeRefresh(CDtDaoController controller, double refreshRatio)
        {
            // When controller is null, the constructor returns before any assignment, so
            // m_refreshRatio keeps its default of 0.
            if (controller == null) { return; }

            m_ctl = controller;
            IsExecutedRefresh = false;
            m_refreshRatio = refreshRatio;
        }

        /// <summary>スレッド開始
        /// </summary>
        public void Start()
        {
            StopWait();

            // A new thread is created on each Start, because a Thread object cannot be started
            // twice.
            m_thread = new Thread(execute);
            m_thread.SetApartmentState(ApartmentState.STA);
            m_thread.IsBackground = true;
            m_thread.Name = "RefreshDb";

            // The flag is reset after StopWait has set it to true. Otherwise the new run would
            // return at its first check.
            m_isStop = false;
            m_thread.Start();
        }

        /// <summary>スレッド停止
        /// </summary>
        public void StopWait()
        {
            m_isStop = true;
            // Join waits until execute has returned, including its finally block. The EndEvent
            // handlers are started asynchronously, so they may still be running after Join
            // returns.
            m_ctl.CancelRefreshDb();

            if (m_thread != null)
            {
                m_thread.Join();
            }
        }

        private void execute()
        {
            s_log.LogLocalFunctionStart(nameof(execute), "{0}, {1}", m_ctl.Name, GetType().Name);

            // The flag is reset at the start of each run, so a true value from an earlier run does
            // not carry over.
            IsExecutedRefresh = false;
            bool errorRaised = false;

            try
            {
                // An early return still passes through finally, so a stopped run raises the normal
                // EndEvent with the stop flag set.
                if (m_isStop) { return; }

                long fileSize = m_ctl.DbFileLength();
                // The file size and a factor of 3 are passed to CIwFile.CheckFreeSpace. Any of the
                // failures it catches gives false, which skips the measurement and only logs a
                // warning.
                if (CheckFreeSpace(fileSize, 3, m_ctl.DbFullPath))
                {
                    // The controller runs CDtDbLength against the database. Its LengthPlus value
                    // is used below as the data size.
                    CDtDbLength.OutParam out_ = m_ctl.Execute(m_dblen);
                    if (m_isStop) { return; }

                    // Example: a file of 1000 bytes with LengthPlus of 700 gives a ratio of 0.3.
                    // If fileSize is 0, the division is done in double, so the result is NaN or
                    // negative infinity rather than an exception.
                    double ratio = (double)(fileSize - out_.LengthPlus) / fileSize;
                    s_log.LogComment(2, "{0}, file size={1}. data size={2} ration={3}",
                        m_ctl.Name, fileSize, out_.LengthPlus, ratio);

                    // The comparison is strict. With a ratio of 0.3 and a threshold of 0.3 there
                    // is no rebuild, and a NaN ratio never triggers one.
                    if (ratio > m_refreshRatio)
                    {
                        if (m_isStop) { return; }

                        s_log.LogInformation("{0}, file size={1}. data size={2} ration={3}, FreeSpace={4}",
                            m_ctl.Name, fileSize, out_.LengthPlus, ratio, CIwFile.GetFreeSpace(m_ctl.DbFullPath));

                        // DB再構築
                        if (m_ctl.RefreshDb())
                        {
                            // The flag is set only when RefreshDb reports success. A false result
                            // still ends with the normal EndEvent.
                            IsExecutedRefresh = true;
                        }
                    }
                }
                else
                {
                    // logger.DbFileLength()でDBファイルが存在しているか確認しているので、ここでは無での確認はしない。
                    s_log.LogWarning("out of disk space. backup file size={0}. path={1} ", fileSize, m_ctl.DbFullPath);
                }
            }
            catch (DbException ex)
            {
                // DbException is caught before Exception, which it derives from. The two handlers
                // do the same thing, but only the first one catches database errors.
                s_log.LogWarning("{0}, {1}#execute, {2}:{3}", m_ctl.Name, GetType().Name, ex.GetType().Name, ex.Message);
                // Raised asynchronously on a thread-pool thread. On failure, handlers get only this
                // error event and not the plain one from finally.
                errorRaised = true;
                EndEvent?.BeginInvoke(this, new EndEventArgs(m_isStop, true, ex), null, null);
            }
            catch (Exception ex)
            {
                s_log.LogWarning("{0}, {1}#execute, {2}:{3}", m_ctl.Name, GetType().Name, ex.GetType().Name, ex.Message);
                errorRaised = true;
                EndEvent?.BeginInvoke(this, new EndEventArgs(m_isStop, true, ex), null, null);
            }
            finally
            {
                s_log.LogLocalFunctionEnd(nameof(execute), "{0}, {1}", m_ctl.Name, GetType().Name);
                // errorRaised makes sure each run raises exactly one EndEvent.
                if (!errorRaised)
                {
                    EndEvent?.BeginInvoke(this, new EndEventArgs(m_isStop), null, null);
                }
            }
        }

        /// <summary>
        /// Success maps to true. A full disk returns false without a log entry; IO, access and
        /// argument errors are logged and return false. Any other exception reaches execute's
        /// general catch and produces the error event.
        /// </summary>
        private static bool CheckFreeSpace(long i_size, int i_times, string i_checkSpacePath)
        {
            try
            {
                CIwFile.CheckFreeSpace(i_size, i_times, i_checkSpacePath);
                return true;
            }
            catch (CIwDiskfullException)
            {
                // freeSpace(Byte) < size(Byte) * something
            }
            catch (System.IO.IOException ex)
            {
                s_log.LogWarning("{0}#CheckFreeSpace, {1}:{2}", nameof(CDtDbSizeRefresh), ex.GetType().Name, ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                s_log.LogWarning("{0}#CheckFreeSpace, {1}:{2}", nameof(CDtDbSizeRefresh), ex.GetType().Name, ex.Message);
            }
            catch (ArgumentException ex)
            {
                s_log.LogWarning("{0}#CheckFreeSpace, {1}:{2}", nameof(CDtDbSizeRefresh), ex.GetType().Name, ex.Message);
            }

            return false;
        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// Disposeパターンの実装
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposeパターンの下請け
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the CDtDbLength instance is released here; the thread and the controller
                // are not touched.
                if (m_dblen != null) { m_dblen.Dispose(); }
            }
        }

        #endregion
    }
}
