using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Wrap ed exception that can occur in the output
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtOutputBarException : CIwException
    {
        #region Members
        /// <summary>
        /// Removal button setting flag
        /// </summary>
        private bool m_isButtonRemove;
        #endregion

        #region public

        #region CDtOutputBarException
        /// <summary>
        /// Error code
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// Hexadecimal error code
        /// </summary>
        public string HexadecimalErrorCode { get; set; }

        /// <summary>
        /// Error data
        /// </summary>
        public CDtMessageData ErrorMessageData { get; set; }

        /// <summary>
        /// Internal exception error message
        /// </summary>
        public string InnerExceptionMessage
        {
            get 
            {
                // Gives an empty string rather than null when there is no inner exception, so
                // callers can show it directly.
                if (this.InnerException != null)
                {
                    return this.InnerException.Message;
                }
                return string.Empty; 
            }
        }

        /// <summary>
        /// Removal button setting flag
        /// </summary>
        public bool IsButtonRemove
        {
            // Read-only. It is set only by the bool constructors and stays false otherwise.
            get { return m_isButtonRemove; }
        }

        /// <summary>
        /// plug-in name
        /// </summary>
        public string PlugInName { get; set; }

        /// <summary>
        /// Memory object
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtOutputBarException()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        public CDtOutputBarException(string i_message)
            : base(i_message)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_isButtonRemove">removal button setting flag</param>
        public CDtOutputBarException(bool i_isButtonRemove)
            : this()
        {
            // Chains to the parameterless constructor, so only the flag is set; message data and
            // both codes stay null.
            m_isButtonRemove = i_isButtonRemove;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">error data</param>
        public CDtOutputBarException(CDtMessageData i_messageData)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "messageData").Message)
        {
            // ErrorCode and HexadecimalErrorCode stay null with this overload.
            this.ErrorMessageData = i_messageData;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">error data</param>
        /// <param name="i_innerException">internal exception</param>
        public CDtOutputBarException(CDtMessageData i_messageData, Exception i_innerException)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "messageData").Message, i_innerException)
        {
           
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">error data</param>
        /// <param name="i_errorCode">error code</param>
        public CDtOutputBarException(CDtMessageData i_messageData, string i_errorCode)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "messageData").Message, 
                getModuleId(i_errorCode))
        {
            // ErrorCode and HexadecimalErrorCode hold the same string, and the module ID given to
            // the base is its first three characters, for example "A1F0023" gives "A1F".
            this.ErrorCode = i_errorCode;
            this.ErrorMessageData = i_messageData;
            this.HexadecimalErrorCode = i_errorCode;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">error data</param>
        /// <param name="i_errorCode">error code</param>
        /// <param name="i_isButtonRemove">removal button setting flag</param>
        public CDtOutputBarException(CDtMessageData i_messageData, string i_errorCode, bool i_isButtonRemove)
            : this(i_messageData, i_errorCode)
        {
            // The chained constructor has already set the message data and both codes, so only the
            // flag is added here.
            this.m_isButtonRemove = i_isButtonRemove;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">error data</param>
        /// <param name="i_innerException">internal exception</param>
        /// <param name="i_errorCode">error code</param>
        public CDtOutputBarException(CDtMessageData i_messageData, Exception i_innerException, string i_errorCode)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "messageData").Message, 
                i_innerException,
                getModuleId(i_errorCode))
        {
            this.ErrorCode = i_errorCode;
            this.ErrorMessageData = i_messageData;
            this.HexadecimalErrorCode = i_errorCode;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        public CDtOutputBarException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">internal exception</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        public CDtOutputBarException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_hexadecimalErrorCode">error code in hex notation</param>
        public CDtOutputBarException(string i_message, string i_moduleId, string i_hexadecimalErrorCode)
            : base(i_message, i_moduleId)
        {
            // Here the module ID comes from the caller and is not taken from the hexadecimal code.
            this.HexadecimalErrorCode = i_hexadecimalErrorCode;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">internal exception</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_hexadecimalErrorCode">error code in hex notation</param>
        public CDtOutputBarException(string i_message, Exception i_innerException, string i_moduleId, string i_hexadecimalErrorCode)
            : base(i_message, i_innerException, i_moduleId)
        {
            this.HexadecimalErrorCode = i_hexadecimalErrorCode;
        }

        /// <summary>
        /// Obtain a return code
        /// </summary>
        /// <param name="i_processId">process ID</param>
        /// <returns>return code</returns>
        public static string GetReturnCode(string i_processId)
        {
            // Reads the same HexadecimalErrorCode column as GetErrorCode(string), but through
            // GetPropertyNumber instead of GetProperty.
            return CDtBrowserErrorCodeManager.Instance.GetPropertyNumber(i_processId, DtErrorCodeManagerColumns.HexadecimalErrorCode);
        }

        /// <summary>
        /// Obtain a module ID
        /// </summary>
        /// <param name="i_nameSpace">name space</param>
        /// <returns>module ID</returns>
        public static string GetModuleId(string i_nameSpace)
        {
            // Unlike the private getModuleId, this takes a namespace and looks it up in the module
            // ID table; it does not cut characters from an error code.
            return CDtBrowserModuleIDManager.Instance.GetProperty(i_nameSpace);
        }

        /// <summary>
        /// Get an error code
        /// </summary>
        /// <param name="i_exception">object exception occurred</param>
        /// <returns>error code</returns>
        public static string GetErrorCode(CIwException i_exception)
        {
            try
            {
			    // A null exception gives an empty code.
			    if (i_exception == null)
                {
                    return string.Empty;
                }

                CDtOutputBarException tmpException = i_exception as CDtOutputBarException;
                if (tmpException != null)
                {
                    // For this type the code is the module ID followed directly by
                    // HexadecimalErrorCode, with no separator.
                    return tmpException._ModuleId + tmpException.HexadecimalErrorCode;
                }
                else
                {
                        // For other exceptions the return code is padded to five digits, so module
                        // "A1F" with return code 23 gives "A1F00023", and -23 gives "A1F-00023".
                        return i_exception._ModuleId + string.Format(CultureInfo.CurrentCulture, 
                            "{0:D5}", 
                            i_exception._ReturnCode);
                }
            }
            catch (ArgumentNullException)
            {
                // Formatting failures give an empty code, so callers never get an exception from
                // building the code.
                return string.Empty;
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get an error code (return code)
        /// </summary>
        /// <param name="i_processId">process ID</param>
        /// <returns>error code (return code)</returns>
        public static string GetErrorCode(string i_processId)
        {
            return CDtBrowserErrorCodeManager.Instance.GetProperty(i_processId, DtErrorCodeManagerColumns.HexadecimalErrorCode);
        }

        /// <summary>
        /// Display error message
        /// </summary>
        /// <param name="i_messageId">message ID</param>
        /// <param name="i_errorCode">error code</param>
        /// <returns>error message data structure</returns>
        public static CDtMessageData GetErrorMessage(string i_messageId, string i_errorCode)
        {
            // Passing null as the option text selects the two-argument message lookup.
            return GetErrorMessage(i_messageId, i_errorCode, null);
        }

        /// <summary>
        /// Display error message
        /// </summary>
        /// <param name="i_messageId">message ID</param>
        /// <param name="i_errorCode">error code</param>
        /// <param name="i_optionMessage">optional additional message</param>
        /// <returns>error message data structure</returns>
        public static CDtMessageData GetErrorMessage(string i_messageId, string i_errorCode, string i_optionMessage)
        {
            // A null or empty message ID skips the lookup entirely.
            if (!string.IsNullOrEmpty(i_messageId))
            {
                try
                {
                    // Only null selects the overload without option text; an empty string still
                    // goes through the three-argument lookup.
                    if (i_optionMessage == null)
			        {
                        return CDtBrowserMessageBoxHelper.GetMessageData(i_messageId, i_errorCode);
                    }
                    else
                    {
                        return CDtBrowserMessageBoxHelper.GetMessageData(i_messageId, i_optionMessage, i_errorCode);
                    }
                }
                catch (ArgumentNullException)
                {
                    // A failed lookup gives empty message data instead of throwing, so callers
                    // always get an object back.
                    return new CDtMessageData();
                }
                catch (FormatException)
                {
                    return new CDtMessageData();
                }
            }
            else
            {
                // Same empty result as a failed lookup.
                return new CDtMessageData();
            }
        }
        #endregion

        #endregion

        #region private

        /// <summary>
        /// Get module ID
        /// </summary>
        /// <param name="i_errorCode">error code in hex notation</param>
        /// <returns>module ID</returns>
        private static string getModuleId(string i_errorCode)
        {
            try
            {
                if (!string.IsNullOrEmpty(i_errorCode))
                {
                    // The module ID is the first three characters of the code, the same rule as
                    // CDtScanException.GetModuleId.
                    return i_errorCode.Substring(0, 3);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // A code shorter than three characters gives an empty module ID, so the
                // constructors that call this never fail on a short code.
                return string.Empty;
            }
        }
        #endregion
    }
}
