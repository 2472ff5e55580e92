using System;

using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager
{
    /// <summary>
    /// Exception indicating the folder not registered.
    /// </summary>
    /// <remarks>
    /// Folder is not registered because not monitored target.<br/>
    /// </remarks>
    [Serializable]
    public class CDtNotEntryPathException : CIwException
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtNotEntryPathException()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        public CDtNotEntryPathException(string i_message)
            : base(i_message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_innerException">Inner Exception</param>
        public CDtNotEntryPathException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_moduleId">Module ID</param>
        public CDtNotEntryPathException(string i_message, string i_moduleId)
            : base(i_message, i_moduleId)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_innerException">Inner Exception</param>
        /// <param name="i_moduleId">Module ID</param>
        public CDtNotEntryPathException(string i_message, Exception i_innerException, string i_moduleId)
            : base(i_message, i_innerException, i_moduleId)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_returnCode">Error code</param>
        public CDtNotEntryPathException(string i_message, string i_moduleId, int i_returnCode)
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
        public CDtNotEntryPathException(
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
        public CDtNotEntryPathException(string i_message, Exception i_innerException, int i_returnCode)
            : base(i_message, i_innerException, string.Empty, i_returnCode)
        {
        }

        #endregion
    }
}
