using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Not indexing location exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised when a location is not covered by indexing. The location goes in NotIndexingLocation
    /// after creation and is serialized.
    /// </summary>
    [Serializable]
    public class CDtNotIndexingLocationException : CDtDMSException {
        /// <summary>
        /// Becomes the tail of the error code. With API number "12" the code is 12710.
        /// </summary>
        private const string EXCEPTION_ID = "710";              //!< Exception id.

        #region "constructor"

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtNotIndexingLocationException(string i_message) : base(i_message) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>none</returns>
        //==============================================================================
        protected CDtNotIndexingLocationException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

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
        public CDtNotIndexingLocationException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        #endregion

        #region "property"

        //*************************************************************************
        /// <summary>
        /// Not indexing location.<br/>
        /// Set not indexing location path string.<br/>
        /// </summary>
        public string NotIndexingLocation { get; set; }

        #endregion

        #region "static method"

        //==============================================================================
        /// <summary>
        ///     CDtNotIndexingLocationException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">Inner exception instance.</param>
        /// <returns>CDtNotIndexingLocationException instance.</returns>
        //==============================================================================
        public static CDtNotIndexingLocationException NewInstance(string i_message, System.Exception i_exception) {
            // The attribute is found on the outermost attributed method on the call stack.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attribute: the message gets no suffix and no error code is set here.
                return new CDtNotIndexingLocationException(createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }
            // Message "Not indexed", module "M" and API number "12" give "Not indexedEM12710" and
            // code 12710.
            return new CDtNotIndexingLocationException(createErrorIdString(i_message, EXCEPTION_ID), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID));
        }

        //==============================================================================
        /// <summary>
        ///      CDtNotIndexingLocationException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <returns>elroVo_DMS.CDtNotIndexingLocationException instance.</returns>
        //==============================================================================
        public static CDtNotIndexingLocationException NewInstance(string i_message) {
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
            // Written under "NotIndexingLocation" after the base data. The key must match whatever
            // reads the data back.
            info.AddValue("NotIndexingLocation", NotIndexingLocation);
        }
        #endregion
    }
}
