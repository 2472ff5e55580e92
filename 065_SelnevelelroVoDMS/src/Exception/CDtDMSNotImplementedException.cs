using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Data not implmented exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised for an operation that is not implemented, with id "060". The two-argument constructor
    /// is private, so outside code uses NewInstance or the four-argument constructor.
    /// </summary>
    [Serializable]
    public class CDtDMSNotImplementedException : CDtDMSException {

        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>none</return>
        //==============================================================================
        private CDtDMSNotImplementedException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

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
        public CDtDMSNotImplementedException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }
        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     Create a CDtDMSNotImplementedException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>CDtDMSNotImplementedException object</return>
        //==============================================================================
        public static CDtDMSNotImplementedException NewInstance(string i_message, System.Exception i_exception) {
            // Searches the call stack from the outermost frame for a CDtApiIdAttribute.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method found: no suffix, module id or error code.
                return new CDtDMSNotImplementedException(createErrorIdString(i_message, "060"), i_exception);
            }
            // API number "12" gives error code 12060. Module id "M" gives suffix "EM12060".
            return new CDtDMSNotImplementedException(createErrorIdString(i_message, "060"), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, "060"));
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtDMSNotImplementedException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <return>CDtDMSNotImplementedException object</return>
        //==============================================================================
        public static CDtDMSNotImplementedException NewInstance(string i_message) {
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
