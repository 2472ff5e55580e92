using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// File conflict exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised on a file conflict. It carries no values of its own. The two-argument constructor is
    /// private, so outside code uses NewInstance or the four-argument constructor.
    /// </summary>
    [Serializable]
    public class CDtFileConflictException : CDtDMSException {
        /// <summary>
        /// Becomes the tail of the error code. With API number "12" the code is 12630.
        /// </summary>
        private const string EXCEPTION_ID = "630";      //!< Exception id.

        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>none</return>
        //==============================================================================
        private CDtFileConflictException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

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
        public CDtFileConflictException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }
        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     Create a CDtFileConflictException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>CDtFileConflictException object</return>
        //==============================================================================
        public static CDtFileConflictException NewInstance(string i_message, System.Exception i_innerException) {
            // Searches the call stack from the outermost frame for a CDtApiIdAttribute.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method found: the message gets no suffix and no error code is set.
                return new CDtFileConflictException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // Module id "M" and API number "12" give suffix "EM12630" and code 12630.
            return new CDtFileConflictException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID));
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtFileConflictException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <return>CDtFileConflictException object</return>
        //==============================================================================
        public static CDtFileConflictException NewInstance(string i_message) {
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
