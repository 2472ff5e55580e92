using System;
using System.Security.Permissions;

//=============================================================================
//
/// <summary>
/// DMS argument exception.
/// </summary>
///
//=============================================================================

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Argument errors with id "030". One NewInstance overload puts a file path and case code into
    /// the message instead of taking an inner exception.
    /// </summary>
    [Serializable]
    public class CDtDMSArgumentException : CDtDMSException {
        /// <summary>
        /// Case codes appear in the message as plain numbers. NewInstance does not check that a
        /// passed code is one of these.
        /// </summary>
        public const uint InvalidCharacter = 1;         //!< Case code, including the characters that are not permitted.
        public const uint InvalidExtension = 2;         //!< Case code, including the extension that are not permitted.
        public const uint InvalidFolder = 3;            //!< Case code, including the folder that are not permitted.
        public const uint OutOfCabinet = 4;             //!< Out Of Cabinet.

        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>none</return>
        //==============================================================================
        private CDtDMSArgumentException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_moduleId">Module id.</param>
        /// <param name="i_errorCode">Error code.</param>
        /// <return>none</return>
        //==============================================================================
        public CDtDMSArgumentException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_moduleId">Module id.</param>
        /// <param name="i_errorCode">Error code</param>
        /// <param name="i_filePath">File path.</param>
        /// <param name="i_caseCode">Case code</param>
        /// <return>none</return>
        //==============================================================================
        private CDtDMSArgumentException(string i_message, string i_moduleId, int i_errorCode, string i_filePath, uint i_caseCode) : base(i_message + " :path=" + i_filePath + " :caseCode=" + i_caseCode, null, i_moduleId, i_errorCode) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_filePath">File path.</param>
        /// <param name="i_caseCode">Case code</param>
        /// <return>none</return>
        //==============================================================================
        private CDtDMSArgumentException(string i_message, string i_filePath, uint i_caseCode) : base(i_message + " :path=" + i_filePath + " :caseCode=" + i_caseCode) { }
        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     Create a CDtDMSArgumentException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_filePath">File path.</param>
        /// <param name="i_caseCode">Case code</param>
        /// <return>CDtDMSArgumentException object</return>
        //==============================================================================
        public static CDtDMSArgumentException NewInstance(string i_message, string i_filePath, uint i_caseCode) {
            // The error id suffix is added before the path and case text. Message "Bad name",
            // module "M", API number "12", path "a/b" and case 1 give "Bad nameEM12030 :path=a/b
            // :caseCode=1".
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                // No attributed method on the stack: only the path and case text are added. There
                // is never an inner exception on this overload.
                return new CDtDMSArgumentException(createErrorIdString(i_message, "030"), i_filePath, i_caseCode);
            }
            // A null path leaves " :path=" followed directly by " :caseCode=".
            return new CDtDMSArgumentException(createErrorIdString(i_message, "030"), l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, "030"), i_filePath, i_caseCode);
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtDMSArgumentException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>CDtDMSArgumentException object</return>
        //==============================================================================
        public static CDtDMSArgumentException NewInstance(string i_message, System.Exception i_exception) {
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null) {
                return new CDtDMSArgumentException(createErrorIdString(i_message, "030"), i_exception);
            }
            // API number "12" gives error code 12030.
            return new CDtDMSArgumentException(createErrorIdString(i_message, "030"), i_exception, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber, "030"));
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtDMSArgumentException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <return>CDtDMSArgumentException object</return>
        //==============================================================================
        public static CDtDMSArgumentException NewInstance(string i_message) {
            return NewInstance(i_message, null);
        }
        #endregion
    }  // class 
}
