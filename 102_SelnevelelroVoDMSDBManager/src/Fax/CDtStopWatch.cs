/*
 * Wraps the shared utility stopwatch so that each measured time is written to the DBManager log
 * under a caller-given name. StopWatch builds a LogWrite notifier that carries the name and hands
 * it to the utility stopwatch. When that notifier's Notify runs, it logs the name together with
 * the Time value inherited from CDtTimeNotifier.
 */
using System;

using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    /// <summary>
    /// Stopwatch helper that writes the measured time to the log<br/>
    /// </summary>
    public static class CDtStopWatch
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        #region Static function
        /// <summary>
        /// Get CDtStopWatch<br/>
        /// </summary>
        /// <param name="name">Name</param>
        /// <returns>CdtStopWatch (countdown is stopped) instance</returns>
        public static DMS.Utility.CDtStopWatch StopWatch(string name)
        {
            return DMS.Utility.CDtStopWatch.StopWatch(new LogWrite(name));
        }
        #endregion

        internal class LogWrite : CDtTimeNotifier
        {
            #region Field
            /// <summary>
            /// Label written before each logged time. Only the constructor assigns it, so it never
            /// changes after construction.
            /// </summary>
            String m_name;
            #endregion

            #region Constructor
            public LogWrite(String name)
            {
                m_name = name;
            }

            #endregion

            #region Implementation of CDtTimeNotifier
            public override void Notify()
            {
                s_log.LogComment(2u, "{0} Time: {1}", m_name, Time);
            }
            #endregion
        }
    }
}
