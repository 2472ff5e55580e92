namespace Selnevel.elroVo.DMS.DBManager.SMB
{
    using System.Diagnostics.CodeAnalysis;
    using Selnevel.elroVo.DMS.DBManager.Utility;
    using Selnevel.elroVo.DMS.Utility;

    /// <summary>
    /// Stop watch.
    /// </summary>
    public static class CDtStopWatch
    {
        /// <summary>
        /// Stop watch in block.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <returns>Stop watch.</returns>
        public static Selnevel.elroVo.DMS.Utility.CDtStopWatch StopWatch(string name)
        {
            // The full name is required because inside this namespace CDtStopWatch resolves to
            // this class, not the one in Utility. Each call gets its own LogWrite carrying the
            // name.
            return Selnevel.elroVo.DMS.Utility.CDtStopWatch.StopWatch(new LogWrite(name));
        }

        /// <summary>
        /// Log.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily", Justification = "Reviewed. Suppression is OK here.")] private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Stop watch class with write log.
        /// </summary>
        internal class LogWrite : CDtTimeNotifier
        {
            /// <summary>
            /// Name.
            /// </summary>
            private string m_name;

            /// <summary>
            /// Initializes a new instance of the LogWrite class.
            /// </summary>
            /// <param name="name">name.</param>
            public LogWrite(string name)
            {
                m_name = name;
            }

            /// <summary>
            /// Notify.
            /// </summary>
            public override void Notify()
            {
                // The name is qualified with the outer class to reach its private logger. Time
                // comes from CDtTimeNotifier.
                CDtStopWatch.s_log.LogComment(2u, "{0} Time: {1}", m_name, this.Time);
            }
        }
    }
}
