using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Library including exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised when registering a library or plug-in overflows. The four properties describe what
    /// was being registered and where. They are set after creation and all of them are serialized.
    /// </summary>
    [Serializable]
    public class CDtLibraryIncludingException : CDtDMSException {
        /// <summary>
        /// Becomes the tail of the error code. With API number "12" the code is 12730.
        /// </summary>
        private const string EXCEPTION_ID = "730";          //!< Exception id.

        #region "constructor"

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtLibraryIncludingException(string i_message) : base(i_message) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtLibraryIncludingException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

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
        public CDtLibraryIncludingException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        #endregion

        #region "property"

        //*************************************************************************
        /// <summary>
        /// Compiling program name which returned DTi_STS_OVERFLOW.<br/>
        /// Set compiling program name.<br/>
        /// </summary>
        public string RegisteringPluginName { get; set; }

        //*************************************************************************
        /// <summary>
        /// Compiled program name with overflow.<br/>
        /// Set compiled program name.<br/>
        /// </summary>
        public string RegisteredPluginName { get; set; }

        //*************************************************************************
        /// <summary>
        /// Registering program type when overflow occuerd.<br/>
        /// Set registering library type information that DtIncludingPosition.<br/>
        /// <br/>
        /// CDtUserExitServer.DtIncludingPosition.System : System library[CLIB*.dll(win), libprglib_iDS.so(Linux)].<br/>
        /// CDtUserExitServer.DtIncludingPosition.UserSpecific : User's specific library.<br/>
        /// CDtUserExitServer.DtIncludingPosition.Folder : Same folder library.<br/>
        /// CDtUserExitServer.DtIncludingPosition.Extended : Extend library.<br/>
        /// </summary>
        public DtIncludingPosition RegisteringLibraryPosition { get; set; }

        //*************************************************************************
        /// <summary>
        /// Parent folder path of compiled program which returned DTi_STS_OVERFLOW.<br/>
        /// Set compiled program path.<br/>
        /// </summary>
        public string IncludingFolderPath { get; set; }

        #endregion

        #region "static method"

        //==============================================================================
        /// <summary>
        ///     CDtLibraryIncludingException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>CDtLibraryIncludingException instance.</returns>
        //==============================================================================
        public static CDtLibraryIncludingException NewInstance(string i_message, System.Exception i_exception) {
            // The attribute is taken from the outermost attributed method on the call stack.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method on the stack: no suffix, module id or error code.
                return new CDtLibraryIncludingException(createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }
            // The message and error code get the same API number and id, so both identify the same
            // API.
            return new CDtLibraryIncludingException(createErrorIdString(i_message, EXCEPTION_ID), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID));
        }

        //==============================================================================
        /// <summary>
        ///      CDtLibraryIncludingException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>elroVo_DMS.CDtLibraryIncludingException instance.</returns>
        //==============================================================================
        public static CDtLibraryIncludingException NewInstance(string i_message) {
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
            // Base data must be written first so the base keys are present. The four keys below
            // must match any reader.
            base.GetObjectData(info, context);
            info.AddValue("RegisteringPluginName", RegisteringPluginName);
            info.AddValue("RegisteredPluginName", RegisteredPluginName);
            // Stored boxed as its DtIncludingPosition enum type, not as a plain number.
            info.AddValue("RegisteringLibraryPosition", RegisteringLibraryPosition);
            // Properties never set are stored as null (strings) or as the enum default.
            info.AddValue("IncludingFolderPath", IncludingFolderPath);
        }
        #endregion

    }
}
