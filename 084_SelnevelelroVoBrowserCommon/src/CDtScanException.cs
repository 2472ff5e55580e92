using System;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exceptions processing in the scan
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtScanException : CIwException
    {
        #region public

        #region CDtScanException
        /// <summary>
        /// Error code
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// Message data
        /// </summary>
        public CDtMessageData MessageData { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtScanException()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">message data</param>
        public CDtScanException(CDtMessageData i_messageData)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "i_messageData").Message)
        {
            // The base message was already taken from i_messageData in the initializer, which runs
            // before this body. The object itself is kept so the full message data can be shown
            // later.
            this.MessageData = i_messageData;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">message data</param>
        /// <param name="i_inner">internal exception</param>
        public CDtScanException(CDtMessageData i_messageData, Exception i_inner)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "i_messageData").Message, i_inner)
        {
            this.MessageData = i_messageData;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">message data</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        public CDtScanException(CDtMessageData i_messageData, string i_moduleId, int i_returnCode)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "i_messageData").Message, i_moduleId, i_returnCode)
        {
            this.MessageData = i_messageData;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">message data</param>
        /// <param name="i_inner">internal exception</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        public CDtScanException(CDtMessageData i_messageData, Exception i_inner, string i_moduleId, int i_returnCode)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "i_messageData").Message, i_inner, i_moduleId, i_returnCode)
        {
            this.MessageData = i_messageData;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">message data</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_errorCode">error code</param>
        public CDtScanException(CDtMessageData i_messageData, string i_moduleId, string i_errorCode)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "i_messageData").Message, i_moduleId)
        {
            // Only the string error code overloads fill ErrorCode; the int return code overloads
            // pass the code to the base and leave ErrorCode null.
            this.ErrorCode = i_errorCode;
            this.MessageData = i_messageData;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_messageData">message data</param>
        /// <param name="i_inner">internal exception</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_errorCode">error code</param>
        public CDtScanException(CDtMessageData i_messageData, Exception i_inner, string i_moduleId, string i_errorCode)
            : base(CDtBrowserUtility.ValidateArgument<CDtMessageData>(i_messageData, "i_messageData").Message, i_inner, i_moduleId)
        {
            this.ErrorCode = i_errorCode;
            this.MessageData = i_messageData;
        }

        /// <summary>
        /// Get error message
        /// </summary>
        /// <param name="i_key">key</param>
        /// <param name="i_errorCode">error code</param>
        /// <returns>error message data</returns>
        public static CDtMessageData GetErrorMessage(string i_key, string i_errorCode)
        {
            return CDtBrowserMessageBoxHelper.GetMessageData(i_key, i_errorCode);
        }

        /// <summary>
        /// Return error code
        /// </summary>
        /// <param name="i_lowerData">Additional</param>
        /// <param name="i_errorType">error type</param>
        /// <returns>error code</returns>
        public static string GetErrorCode(string i_lowerData, DtScanErrorMessageType i_errorType)
        {
            // Looks up i_lowerData in the browser error code table and returns its hexadecimal
            // error code column.
            return CDtBrowserErrorCodeManager.Instance.GetProperty(i_lowerData, DtErrorCodeManagerColumns.HexadecimalErrorCode);
        }

        /// <summary>
        /// Obtain a module ID
        /// </summary>
        /// <param name="i_errorCode">error code in hex notation</param>
        /// <returns>module ID</returns>
        public static string GetModuleId(string i_errorCode)
        {
            try
            {
                // A null or empty code gives an empty module ID rather than an exception.
                if (string.IsNullOrEmpty(i_errorCode))
                {
                    return string.Empty;
                }
                else
                {
                    // The module ID is the first three characters of the code, for example
                    // "A1F0023" gives "A1F".
                    return i_errorCode.Substring(0, 3);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // A code shorter than three characters makes Substring throw, so it also gives an
                // empty module ID.
                return string.Empty;
            }
        }
        #endregion

        #endregion
    }
}
