using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Indexing service is not correspond to the process.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised when the indexing service cannot serve the request. Built only through NewInstance or
    /// the public four-argument constructor. It adds no values of its own to serialized data.
    /// </summary>
    [Serializable]
    public class CDtIndexingServiceUnreadyException : CDtDMSException {
        /// <summary>
        /// Used as the error id suffix and as the tail of the error code. With API number "12" the
        /// code is 12720.
        /// </summary>
        private const string EXCEPTION_ID = "720";

        #region "constructor"

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtIndexingServiceUnreadyException(string i_message) : base(i_message) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtIndexingServiceUnreadyException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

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
        public CDtIndexingServiceUnreadyException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        #endregion

        #region "static method"

        //==============================================================================
        /// <summary>
        ///     CDtIndexingServiceUnreadyException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>CDtIndexingServiceUnreadyException instance.</returns>
        //==============================================================================
        public static CDtIndexingServiceUnreadyException NewInstance(string i_message, System.Exception i_exception) {
            // The attribute comes from the outermost attributed method on the call stack, not from
            // this method.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // Without an attribute the message has no suffix and no module id or error code is
                // passed.
                return new CDtIndexingServiceUnreadyException(createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }
            // Module id "M" and API number "12" give the message suffix "EM12720" and error code
            // 12720.
            return new CDtIndexingServiceUnreadyException(createErrorIdString(i_message, EXCEPTION_ID), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID));
        }

        //==============================================================================
        /// <summary>
        ///      CDtIndexingServiceUnreadyException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>elroVo_DMS.CDtIndexingServiceUnreadyException instance.</returns>
        //==============================================================================
        public static CDtIndexingServiceUnreadyException NewInstance(string i_message) {
            return NewInstance(i_message, null);
        }

        #endregion
    }
}
