using System;

//=============================================================================
//
/// <summary>
/// Operation Denied Exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised when an operation is denied. Unlike the others here it derives from
    /// CDtSecurityException. It adds no values of its own to serialized data.
    /// </summary>
    [Serializable]
    public class CDtOperationDeniedException : CDtSecurityException {
        /// <summary>
        /// Becomes the tail of the error code. With API number "12" the code is 12690.
        /// </summary>
        private const string EXCEPTION_ID = "690";          //!< Exception id.

        #region "constructor"
        
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtOperationDeniedException(string i_message) : base(i_message) { }
        
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtOperationDeniedException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }
        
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
        public CDtOperationDeniedException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }
        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     CDtOperationDeniedException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>CDtOperationDeniedException instance.</returns>
        //==============================================================================
        public static CDtOperationDeniedException NewInstance(string i_message, System.Exception i_exception) {
            // The attribute lookup runs while this call is on the stack, so it sees the API method
            // that called NewInstance.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method found: only the two-argument constructor is used, with no
                // module id or error code.
                return new CDtOperationDeniedException(createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }
            // The error code combines the API number with "690".
            return new CDtOperationDeniedException(createErrorIdString(i_message, EXCEPTION_ID), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID));
        }

        //==============================================================================
        /// <summary>
        ///      CDtOperationDeniedException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>elroVo_DMS.CDtOperationDeniedException instance.</returns>
        //==============================================================================
        public static CDtOperationDeniedException NewInstance(string i_message) {
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
