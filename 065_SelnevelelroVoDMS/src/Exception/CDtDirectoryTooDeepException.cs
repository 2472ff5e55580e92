using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// Directory too deep exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Raised when a folder tree is deeper than allowed. The allowed depth is kept in MaxDepth and
    /// serialized with the exception.
    /// </summary>
    [Serializable]
    public class CDtDirectoryTooDeepException : CDtDMSException {
        /// <summary>
        /// Becomes the tail of the error code. With API number "12" the code is 12620.
        /// </summary>
        private const string EXCEPTION_ID = "620";              //!< Exception id.

        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_maxDepth">maximum number of subfolders of Folder.</param>
        /// <return>none</return>
        //==============================================================================
        private CDtDirectoryTooDeepException(string i_message, System.Exception i_exception, int i_maxDepth) : base(i_message, i_exception) {
            // The depth is recorded even when no API attribute was found, so MaxDepth is set
            // whichever constructor runs.
            MaxDepth = i_maxDepth;
        }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_moduleId">Module id.</param>
        /// <param name="i_errorCode">Error code.</param>
        /// <param name="i_maxDepth">maximum number of subfolders of Folder.</param>
        /// <return>none</return>
        //==============================================================================
        public CDtDirectoryTooDeepException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode, int i_maxDepth) : base(i_message, i_exception, i_moduleId, i_errorCode) {
            // Same rule for the attributed path: MaxDepth is set here as well as by the base
            // constructor call.
            MaxDepth = i_maxDepth;
        }
        #endregion

        #region "property"

        //*************************************************************************
        /// <summary>
        /// maximum number of subfolders of Folder.<br/>
        /// </summary>
        public int MaxDepth {
            // Holds 0 when an overload without a depth was used. A real limit of 0 looks the same.
            get;
            set;
        }
        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     CDtDirectoryTooDeepException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>none</return>
        //==============================================================================
        public static CDtDirectoryTooDeepException NewInstance(string i_message, System.Exception i_exception) {
            // No depth given, so 0 is passed.
            return NewInstance(i_message, i_exception, 0);
        }

        //==============================================================================
        /// <summary>
        ///     CDtDirectoryTooDeepException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <return>none</return>
        //==============================================================================
        public static CDtDirectoryTooDeepException NewInstance(string i_message) {
            // Goes through the depth overload with 0, which then passes a null inner exception.
            return NewInstance(i_message, 0);
        }

        //==============================================================================
        /// <summary>
        /// CDtDirectoryTooDeepException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_maxDepth">maximum number of subfolders of Folder.</param>
        /// <return>none</return>
        //==============================================================================
        public static CDtDirectoryTooDeepException NewInstance(string i_message, System.Exception i_innerException, int i_maxDepth) {
            // All overloads end here. The attribute comes from the outermost attributed method on
            // the call stack.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attribute: the private constructor keeps the depth but sets no module id or
                // error code.
                return new CDtDirectoryTooDeepException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, i_maxDepth);
            }
            // Module id "M", API number "12" and depth 8 give suffix "EM12620", code 12620 and
            // MaxDepth 8.
            return new CDtDirectoryTooDeepException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, EXCEPTION_ID), i_maxDepth);
        }

        //==============================================================================
        /// <summary>
        /// CDtDirectoryTooDeepException instance creator.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_maxDepth">maximum number of subfolders of Folder.</param>
        /// <return>none</return>
        //==============================================================================
        public static CDtDirectoryTooDeepException NewInstance(string i_message, int i_maxDepth) {
            return NewInstance(i_message, null, i_maxDepth);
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
            // Stored under "MaxDepth" after the base data. The key must match any reader.
            info.AddValue("MaxDepth", MaxDepth);
        }
        #endregion
    }
}
