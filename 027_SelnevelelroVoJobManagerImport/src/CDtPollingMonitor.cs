/*
 * Checks the job history folder once a minute and raises Updated while its JobHistoryInfo.FJH
 * differs from the imported copy whose path the constructor received. Start builds the watched
 * path and arms a one-shot timer. timerCallback compares the two files with isUpdated, raises the
 * event on the timer thread and then re-arms the timer, so checks never overlap. m_lock guards the
 * timer and the disposed flag, so Dispose and the re-arming cannot run at the same time; once
 * disposed, no further check is scheduled.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// ジョブ履歴フォルダのFax送信履歴ファイルを定期的に確認し、取り込み済みの履歴ファイルと異なる場合に通知します。
    /// </summary>
    /// <remarks>
    /// ファイル監視 (CDtFaxSendHistoryWatcher) が通知を取りこぼした場合や、前回の取り込みが途中で終わった場合に、
    /// 取り込みを起動し直すためのものです。取り込み済みの履歴ファイルは送信履歴ファイルのコピーなので、
    /// サイズと更新日時が同じなら取り込み済みとみなします。
    /// </remarks>
    internal class CDtPollingMonitor : IDisposable
    {
        //-----------------------------------------------------------
        // field
        //-----------------------------------------------------------
        /// <summary>
        /// ロガー (取り込み処理と同じ分類)
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("JMI");

        /// <summary>
        /// Fax送信履歴ファイル名
        /// </summary>
        private const string JH_FJHFILE_NAME = "JobHistoryInfo.FJH";

        /// <summary>
        /// 確認の間隔(ms)
        /// </summary>
        private const int POLLING_INTERVAL = 60000;

        /// <summary>
        /// The imported copy that the source file is compared against; it is fixed for the object's
        /// lifetime.
        /// </summary>
        private readonly string m_historyFJHPath;
        /// <summary>
        /// The watched source file, set by Start to the folder path plus JobHistoryInfo.FJH; it is
        /// null until Start runs.
        /// </summary>
        private string m_jobHistoryFJHPath = null;
        /// <summary>
        /// A one-shot timer: its period is always Timeout.Infinite, and each callback re-arms it.
        /// </summary>
        private Timer m_timer = null;
        /// <summary>
        /// Guards m_timer and m_disposed across Start, the callback's re-arming and Dispose.
        /// </summary>
        private readonly object m_lock = new object();
        private bool m_disposed = false;

        //-----------------------------------------------------------
        // event
        //-----------------------------------------------------------
        /// <summary>
        /// 送信履歴ファイルが取り込み済みの履歴ファイルと異なるときに、タイマのスレッドから通知されます。
        /// </summary>
        public event EventHandler Updated;

        //-----------------------------------------------------------
        // constructor
        //-----------------------------------------------------------
        /// <summary>
        /// 取り込み済みの履歴ファイルを指定して初期化します。
        /// </summary>
        /// <param name="i_historyFJHPath">取り込み済みの履歴ファイル (History\JobHistoryInfo.FJH) のパス</param>
        public CDtPollingMonitor(string i_historyFJHPath)
        {
            m_historyFJHPath = i_historyFJHPath;
        }

        //-----------------------------------------------------------
        // executer
        //-----------------------------------------------------------
        /// <summary>
        /// ジョブ履歴フォルダの確認を開始します。
        /// </summary>
        /// <param name="i_jobHistoryPath">ジョブ履歴フォルダのパス</param>
        public void Start(string i_jobHistoryPath)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_jobHistoryPath=[{0}]", i_jobHistoryPath);

            lock (m_lock)
            {
                // A second Start, or a Start after Dispose, is ignored, so the first folder path
                // stays in use.
                if (!m_disposed && m_timer == null)
                {
                    m_jobHistoryFJHPath = Path.Combine(i_jobHistoryPath, JH_FJHFILE_NAME);
                    // The first check runs one interval (60 s) after Start, not immediately.
                    m_timer = new Timer(timerCallback, null, POLLING_INTERVAL, Timeout.Infinite);
                }
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 送信履歴ファイルを確認し、次の確認を予約します。
        /// </summary>
        /// <param name="i_state">未使用</param>
        private void timerCallback(object i_state)
        {
            try
            {
                // A callback that was already queued when Dispose ran returns without checking.
                if (m_disposed)
                {
                    return;
                }

                if (isUpdated())
                {
                    s_logger.LogComment(2, "history file is not imported. path=[{0}]", m_jobHistoryFJHPath);
                    // The handler is copied to a local so that one removed between the null check
                    // and the call is not invoked through a null reference.
                    EventHandler updated = Updated;
                    if (updated != null)
                    {
                        // Raised on every check while the files differ, so an import that does not
                        // refresh the copy is signalled again each minute.
                        updated(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from reading file information or from handlers are only logged; the
                // finally block still schedules the next check.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                // 確認が重ならないよう、処理の後で次の確認を予約する
                lock (m_lock)
                {
                    // After Dispose the timer is null and the flag is set, so nothing is re-armed
                    // and polling stops.
                    if (!m_disposed && m_timer != null)
                    {
                        m_timer.Change(POLLING_INTERVAL, Timeout.Infinite);
                    }
                }
            }
        }

        /// <summary>
        /// 送信履歴ファイルが取り込み済みの履歴ファイルと異なるかを判定します。
        /// </summary>
        /// <returns>送信履歴ファイルがあり、取り込み済みの履歴ファイルが無いか、サイズか更新日時が異なる場合は true</returns>
        private bool isUpdated()
        {
            FileInfo source = new FileInfo(m_jobHistoryFJHPath);
            // A missing source file means there is nothing to import, even if the copy exists.
            if (!source.Exists)
            {
                return false;
            }

            FileInfo history = new FileInfo(m_historyFJHPath);
            // Example: a 2048-byte source and a 2048-byte copy with the same UTC write time give
            // false. A difference in either value, or no copy at all, gives true.
            return !history.Exists || source.Length != history.Length || source.LastWriteTimeUtc != history.LastWriteTimeUtc;
        }

        //-----------------------------------------------------------
        // dispose
        //-----------------------------------------------------------
        /// <summary>
        /// <para>確認を停止し、このクラスにより保持されているリソースを解放します。</para>
        /// </summary>
        /// <remarks>リソースの解放は既に行われている場合は、この処理を行いません。</remarks>
        protected virtual void Dispose(bool disposing)
        {
            lock (m_lock)
            {
                if (!m_disposed)
                {
                    // Set first, so a running callback sees it in its finally block and does not
                    // re-arm.
                    m_disposed = true;

                    // Dispose(false) only marks the object disposed and leaves the timer alone.
                    if (disposing && m_timer != null)
                    {
                        m_timer.Dispose();
                        m_timer = null;
                    }
                }
            }
        }

        /// <summary>
        /// <para>確認を停止し、このクラスにより保持されているリソースを解放します。</para>
        /// </summary>
        public void Dispose()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            Dispose(true);
            GC.SuppressFinalize(this);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
    }
}
