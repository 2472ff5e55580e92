using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Invalid download word exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised for an invalid download word. It adds no values of its own. The two-argument
    /// constructor is private, so only NewInstance uses it.
    /// </summary>
    [Serializable]
    public class CDtInvalidDownloadWordException : CDtDMSException {
        /// <summary>
        /// Becomes the tail of the error code. With API number "12" the code is 12680.
        /// </summary>
        private const string EXCEPTION_ID = "680";      //!< Exception id.

        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>none</return>
        //==============================================================================
        private CDtInvalidDownloadWordException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_moduleId">Module id.</param>
        /// <param name="i_errorCode">Error code.</param>
        /// <return>none</return>
        //==============================================================================
        public CDtInvalidDownloadWordException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }
        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     Create a CDtInvalidDownloadWordException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>CDtInvalidDownloadWordException object</return>
        //==============================================================================
        public static CDtInvalidDownloadWordException NewInstance(string i_message, System.Exception i_innerException) {
            // The attribute comes from the outermost attributed method on the call stack.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method: no suffix, module id or error code.
                return new CDtInvalidDownloadWordException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // Module id "M" and API number "12" give suffix "EM12680" and code 12680.
            return new CDtInvalidDownloadWordException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID));
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtInvalidDownloadWordException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <return>CDtInvalidDownloadWordException object</return>
        //==============================================================================
        public static CDtInvalidDownloadWordException NewInstance(string i_message) {
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
