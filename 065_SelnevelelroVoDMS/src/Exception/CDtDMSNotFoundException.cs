using System;

//=============================================================================
//
/// <summary>
/// Not found exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised when a requested item is not found, with id "050". It adds no serialized values of
    /// its own.
    /// </summary>
    [Serializable]
    public class CDtDMSNotFoundException : CDtDMSException {

        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtDMSNotFoundException(string i_message) : base(i_message) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtDMSNotFoundException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <param name="i_moduleId">Module id.</param>
        /// <param name="i_errorCode">Error code.</param>
        /// <returns>none</returns>
        //==============================================================================
        public CDtDMSNotFoundException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        #endregion

        #region "static method"

        //==============================================================================
        /// <summary>
        ///     Create a CDtDMSNotFoundException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>CDtDMSNotFoundException object</returns>
        //==============================================================================
        public static CDtDMSNotFoundException NewInstance(string i_message, System.Exception i_exception) {
            // The attribute comes from the outermost attributed method on the call stack.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method: the message gets no suffix and no module id or error code
                // is set.
                return new CDtDMSNotFoundException(createErrorIdString(i_message, "050"), i_exception);
            }
            // Module id "M" and API number "12" give suffix "EM12050" and error code 12050.
            return new CDtDMSNotFoundException(createErrorIdString(i_message, "050"), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, "050"));
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtDMSNotFoundException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>CDtDMSNotFoundException object</returns>
        //==============================================================================
        public static CDtDMSNotFoundException NewInstance(string i_message) {
            // A null inner exception is passed.
            return NewInstance(i_message, null);
        }

        #endregion
    }
}
