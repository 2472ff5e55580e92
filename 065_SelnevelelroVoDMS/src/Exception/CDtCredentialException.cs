using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Credential exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised for a credential failure. It is sealed and has only private constructors, so
    /// NewInstance is the only way to create one. It adds no serialized values of its own.
    /// </summary>
    [Serializable]
    public sealed class CDtCredentialException : CDtDMSException {
        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>none</return>
        //==============================================================================
        private CDtCredentialException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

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
        private CDtCredentialException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }
        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     Create a CDtCredentialException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>CDtCredentialException object</return>
        //==============================================================================
        public static CDtCredentialException NewInstance(string i_message, System.Exception i_innerException) {
            // The id "101" is written inline in all three places below and must stay the same in
            // each.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method on the stack: no suffix, module id or error code.
                return new CDtCredentialException(createErrorIdString(i_message, "101"), i_innerException);
            }
            // API number "12" gives error code 12101. Module id "M" gives suffix "EM12101".
            return new CDtCredentialException(createErrorIdString(i_message, "101"), i_innerException, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, "101"));
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtCredentialException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <return>CDtCredentialException object</return>
        //==============================================================================
        public static CDtCredentialException NewInstance(string i_message) {
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
