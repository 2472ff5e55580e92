using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

//=============================================================================
//
/// <summary>
/// Exception for Invalid path.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised for a bad path. The offending text goes in InvalidString after creation and is
    /// serialized with the exception.
    /// </summary>
    [Serializable]
    public class CDtInvalidPathException : CDtDMSException {
        /// <summary>
        /// Combined with the API number into the error code. With API number "12" the code is
        /// 12700.
        /// </summary>
        private const string EXCEPTION_ID = "700";          //!< Exception id.

        #region "constructor"

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtInvalidPathException(string i_message) : base(i_message) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtInvalidPathException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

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
        public CDtInvalidPathException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        #endregion

        #region "property"

        //*************************************************************************
        /// <summary>
        /// Invalid string.<br/>
        /// Set invalid string.<br/>
        /// </summary>
        public string InvalidString { get; set; }

        #endregion

        #region "static method"


        //==============================================================================
        /// <summary>
        ///     CDtInvalidPathException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>CDtInvalidPathException instance.</returns>
        //==============================================================================
        public static CDtInvalidPathException NewInstance(string i_message, System.Exception i_exception) {
            // Looks up the outermost method on the call stack that carries a CDtApiIdAttribute.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method found: the message is left without the suffix and no error
                // code is set here.
                return new CDtInvalidPathException(createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }
            // Message "Bad path", module "M" and API number "12" give "Bad pathEM12700" and code
            // 12700.
            return new CDtInvalidPathException(createErrorIdString(i_message, EXCEPTION_ID), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID));
        }

        //==============================================================================
        /// <summary>
        ///      CDtInvalidPathException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>elroVo_DMS.CDtInvalidPathException instance.</returns>
        //==============================================================================
        public static CDtInvalidPathException NewInstance(string i_message) {
            return NewInstance(i_message, null);
        }

        #endregion

        #region "method"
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
            // Stored under "InvalidString" after the base data. A null value is stored as null.
            // The key must match whatever reads the data back.
            info.AddValue("InvalidString", InvalidString);
        }
        #endregion
    }
}
