using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Invalid keyword exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised for a keyword that breaks a limit. It carries the allowed keyword count and length,
    /// and both are serialized.
    /// </summary>
    [Serializable]
    public class CDtInvalidKeywordException : CDtDMSException {
        /// <summary>
        /// Becomes the tail of the error code. With API number "12" the code is 12610.
        /// </summary>
        private const string EXCEPTION_ID = "610";              //!< Exception id.

        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_maxKeywordCount">Maximum number of keywords.</param>
        /// <param name="i_maxKeywordLength">Maximum length of a keyword.</param>
        /// <return>none</return>
        //==============================================================================
        private CDtInvalidKeywordException(string i_message, System.Exception i_exception, int i_maxKeywordCount, int i_maxKeywordLength) : base(i_message, i_exception) {
            // Both limits are set even on the no-attribute path, so they never depend on which
            // constructor ran.
            MaxKeywordCount = i_maxKeywordCount;
            MaxKeywordLength = i_maxKeywordLength;
        }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_moduleId">Module id.</param>
        /// <param name="i_errorCode">Error code.</param>
        /// <param name="i_maxKeywordCount">Maximum number of keywords.</param>
        /// <param name="i_maxKeywordLength">Maximum length of a keyword.</param>
        /// <return>none</return>
        //==============================================================================
        public CDtInvalidKeywordException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode, int i_maxKeywordCount, int i_maxKeywordLength) : base(i_message, i_exception, i_moduleId, i_errorCode) {
            // Same as the private constructor: the limits are set after the base constructor runs.
            MaxKeywordCount = i_maxKeywordCount;
            MaxKeywordLength = i_maxKeywordLength;
        }
        #endregion

        #region "property"

        //*************************************************************************
        /// <summary>
        /// Maximum number of keywords.<br/>
        /// </summary>
        public int MaxKeywordCount {
            // 0 when an overload without limits was used. That cannot be told apart from a real
            // limit of 0.
            get;
            set;
        }

        //*************************************************************************
        /// <summary>
        /// Maximum length of a keyword.<br/>
        /// </summary>
        public int MaxKeywordLength {
            // Also 0 when no limits were given.
            get;
            set;
        }
        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     Create a CDtInvalidKeywordException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>CDtInvalidKeywordException object</return>
        //==============================================================================
        public static CDtInvalidKeywordException NewInstance(string i_message, System.Exception i_exception) {
            // No limits given, so both are passed as 0.
            return NewInstance(i_message, i_exception, 0, 0);
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtInvalidKeywordException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <return>CDtInvalidKeywordException object</return>
        //==============================================================================
        public static CDtInvalidKeywordException NewInstance(string i_message) {
            // Goes through the limits overload with 0 and 0, which then passes a null inner
            // exception.
            return NewInstance(i_message, 0, 0);
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtInvalidKeywordException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_maxKeywordCount">Maximum number of keywords.</param>
        /// <param name="i_maxKeywordLength">Maximum length of a keyword.</param>
        /// <return>CDtInvalidKeywordException object</return>
        //==============================================================================
        public static CDtInvalidKeywordException NewInstance(string i_message, System.Exception i_innerException, int i_maxKeywordCount, int i_maxKeywordLength) {
            // All overloads end here. The attribute is taken from the outermost attributed method
            // on the call stack.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attribute: the limits are kept but no module id or error code is set.
                return new CDtInvalidKeywordException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, i_maxKeywordCount, i_maxKeywordLength);
            }
            // Module id "M", API number "12", count 10 and length 64 give suffix "EM12610", code
            // 12610, MaxKeywordCount 10 and MaxKeywordLength 64.
            return new CDtInvalidKeywordException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID), i_maxKeywordCount, i_maxKeywordLength);
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtInvalidKeywordException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_maxKeywordCount">Maximum number of keywords.</param>
        /// <param name="i_maxKeywordLength">Maximum length of a keyword.</param>
        /// <return>CDtInvalidKeywordException object</return>
        //==============================================================================
        public static CDtInvalidKeywordException NewInstance(string i_message, int i_maxKeywordCount, int i_maxKeywordLength) {
            // A null inner exception is passed.
            return NewInstance(i_message, null, i_maxKeywordCount, i_maxKeywordLength);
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
            // Both limits are stored under their property names after the base data. The keys must
            // match any reader.
            info.AddValue("MaxKeywordCount", MaxKeywordCount);
            info.AddValue("MaxKeywordLength", MaxKeywordLength);
        }
        #endregion
    }
}
