using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Handling of the locked of item path on the work folder.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtWorkingFolderItemLockedException : CIwException
    {
        /// <summary>
        /// Initializes a new instance of the CDtWorkingFolderItemLockedException class.
        /// </summary>
        public CDtWorkingFolderItemLockedException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtWorkingFolderItemLockedException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CDtWorkingFolderItemLockedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtWorkingFolderItemLockedException class with a specified error message and a reference to the inner exception thatis the cause of this exception..
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        public CDtWorkingFolderItemLockedException(string message, global::System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtWorkingFolderItemLockedException class with a specified error message specified module ID, error code.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="moduleId">Module ID</param>
        /// <param name="returnCode">Error code</param>
        public CDtWorkingFolderItemLockedException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtWorkingFolderItemLockedException class with a specified error message and a reference to the inner exception thatis the cause of this exception..
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_returnCode">Error code</param>
        public CDtWorkingFolderItemLockedException(string message, global::System.Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }
}
