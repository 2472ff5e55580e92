using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Is the exception class which notifies acquisition failure of the file page number using Preview library.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtPreviewGetFilePageNumException : CIwException
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CDtPreviewGetFilePageNumException class.
        /// </summary>
        public CDtPreviewGetFilePageNumException()
            : base()
        {}

        /// <summary>
        /// Initializes a new instance of the CDtPreviewGetFilePageNumException class with a specified error message.
        /// </summary>
        /// <param name="i_message">The message that describes the error.</param>
        public CDtPreviewGetFilePageNumException(string i_message)
            : base(i_message)
        {}

        /// <summary>
        /// Initializes a new instance of the CDtPreviewGetFilePageNumException class with a specified error message and a reference to the inner exception thatis the cause of this exception..
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        public CDtPreviewGetFilePageNumException(string i_message, global::System.Exception i_innerException)
            : base(i_message, i_innerException)
        {}

        /// <summary>
        /// Initializes a new instance of the CDtPreviewGetFilePageNumException class with a specified error message specified module ID.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_moduleId">Module ID</param>
        public CDtPreviewGetFilePageNumException(string i_message, string i_moduleId)
            : base(i_message, i_moduleId)
        {}

        /// <summary>
        /// Initializes a new instance of the CDtPreviewGetFilePageNumException class with a specified error message and a reference to the inner exception thatis the cause of this exception..
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="i_moduleId">モジュールID。</param>
        public CDtPreviewGetFilePageNumException(string i_message, global::System.Exception i_innerException, string i_moduleId)
            : base(i_message, i_innerException, i_moduleId)
        {}

        /// <summary>
        /// Initializes a new instance of the CDtPreviewGetFilePageNumException class with a specified error message specified module ID, error code.
        /// </summary>
        /// <param name="i_message">Error message</param>
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_returnCode">Error code</param>
        public CDtPreviewGetFilePageNumException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {}

        /// <summary>
        /// Initializes a new instance of the CDtPreviewGetFilePageNumException class with a specified error message and a reference to the inner exception thatis the cause of this exception..
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_returnCode">Error code</param>
        public CDtPreviewGetFilePageNumException(string i_message, global::System.Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {}
        #endregion
    }
}
