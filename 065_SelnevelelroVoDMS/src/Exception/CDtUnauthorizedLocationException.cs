using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Exception for unauthorized location.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised when a location is not authorized. NewInstance always adds the exception id. When a
    /// method on the call stack carries a CDtApiIdAttribute, it also adds the module id and a
    /// combined error code. The path is set through Location after creation, not passed to a
    /// constructor.
    /// </summary>
    [Serializable]
    public class CDtUnauthorizedLocationException : CDtDMSException {
        /// <summary>
        /// Becomes the last three digits of the error code and the end of the message suffix. With
        /// API number "12" the code is 12750. Changing it changes the codes callers see.
        /// </summary>
        private const string EXCEPTION_ID = "750";              //!< Exception id.

        #region "constructor"

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtUnauthorizedLocationException(string i_message) : base(i_message) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtUnauthorizedLocationException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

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
        public CDtUnauthorizedLocationException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        #endregion

        #region "property"

        //*************************************************************************
        /// <summary>
        /// Unauthorized location path.<br/>
        /// Set unauthorized location path string.<br/>
        /// </summary>
        public string Location { get; set; }

        #endregion

        #region "static method"

        //==============================================================================
        /// <summary>
        ///     CDtUnauthorizedLocationException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>CDtUnauthorizedLocationException instance.</returns>
        //==============================================================================
        public static CDtUnauthorizedLocationException NewInstance(string i_message, System.Exception i_exception) {
            // Only the outermost method on the call stack that carries a CDtApiIdAttribute is
            // used.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            // No attributed method on the stack: the message gets no suffix and no module id or
            // error code is passed.
            if (l_apiIdAttribute == null) {
                // Uses the protected two-argument constructor, so the module id and error code are
                // left to the base type.
                return new CDtUnauthorizedLocationException(createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }
            return new CDtUnauthorizedLocationException(createErrorIdString(i_message, EXCEPTION_ID), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID));
        }

        //==============================================================================
        /// <summary>
        ///      CDtUnauthorizedLocationException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>elroVo_DMS.CDtUnauthorizedLocationException instance.</returns>
        //==============================================================================
        public static CDtUnauthorizedLocationException NewInstance(string i_message) {
            return NewInstance(i_message, null);
        }

        #endregion
        #region"method"
        //==============================================================================
        /// <summary>
        ///  GetObjectData
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        //=============================================================================
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            // Written after the base data under the key "Location". A null path is stored as null.
            // Anything reading the data back must use the same key.
            info.AddValue("Location", Location);
        }
        #endregion
    }
}
