using System;

using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager
{
    /// <summary>
    /// Exception indicate the existence of the monitored target folder.
    /// </summary>
    /// <remarks>
    /// Monitoring is target a destination that set up in the directory.<br/>
    /// If the monitored directories do not exist in the set destination, Do not issue an exception.<br/>
    /// This exception is a process that fails due to the lack of the monitoring target folder.
    /// </remarks>
    [Serializable]
    public class CDtMonitorTargetException : CIwException
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtMonitorTargetException()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        public CDtMonitorTargetException(string i_message)
            : base(i_message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_innerException">Inner Exception</param>
        public CDtMonitorTargetException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_moduleId">Module ID</param>
        public CDtMonitorTargetException(string i_message, string i_moduleId)
            : base(i_message, i_moduleId)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_innerException">Inner Exception</param>
        /// <param name="i_moduleId">Module ID</param>
        public CDtMonitorTargetException(string i_message, Exception i_innerException, string i_moduleId)
            : base(i_message, i_innerException, i_moduleId)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_returnCode">Error code</param>
        public CDtMonitorTargetException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_innerException">Inner Exception</param>
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_returnCode">Error code</param>
        public CDtMonitorTargetException(
            string i_message,
            Exception i_innerException,
            string i_moduleId,
            int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_innerException">Inner Exception</param>
        /// <param name="i_returnCode">Error code</param>
        public CDtMonitorTargetException(string i_message, Exception i_innerException, int i_returnCode)
            : base(i_message, i_innerException, string.Empty, i_returnCode)
        {
        }

        #endregion
    }
}
