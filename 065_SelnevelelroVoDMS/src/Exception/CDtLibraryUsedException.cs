using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Exception for library.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised when a library is in use. The user holding it goes in LibraryUser after creation and
    /// is serialized.
    /// </summary>
    [Serializable]
    public class CDtLibraryUsedException : CDtDMSException {
        /// <summary>
        /// Becomes the tail of the error code. With API number "12" the code is 12740.
        /// </summary>
        private const string EXCEPTION_ID = "740";              //!< Exception id.

        #region "constructor"

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtLibraryUsedException(string i_message) : base(i_message) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtLibraryUsedException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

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
        public CDtLibraryUsedException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        #endregion

        #region "property"

        //*************************************************************************
        /// <summary>
        /// Library user.<br/>
        /// Set library user.<br/>
        /// </summary>
        public string LibraryUser { get; set; }

        #endregion

        #region "static method"

        //==============================================================================
        /// <summary>
        ///     CDtLibraryUsedException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>CDtLibraryUsedException instance.</returns>
        //==============================================================================
        public static CDtLibraryUsedException NewInstance(string i_message, System.Exception i_exception) {
            // Searches the call stack from the outermost frame for a CDtApiIdAttribute.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method found: message unchanged and no module id or error code.
                return new CDtLibraryUsedException(createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }
            // Module id "M" and API number "12" give the suffix "EM12740" and code 12740.
            return new CDtLibraryUsedException(createErrorIdString(i_message, EXCEPTION_ID), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID));
        }

        //==============================================================================
        /// <summary>
        ///     CDtLibraryUsedException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>elroVo_DMS.CDtLibraryUsedException instance.</returns>
        //==============================================================================
        public static CDtLibraryUsedException NewInstance(string i_message) {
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
            // Stored under "LibraryUser". A null user is stored as null. Readers must use the same
            // key.
            info.AddValue("LibraryUser", LibraryUser);
        }
        #endregion
    }
}
