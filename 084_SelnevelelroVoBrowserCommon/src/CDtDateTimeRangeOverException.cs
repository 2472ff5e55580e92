using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exception of date time range over
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtDateTimeRangeOverException : CIwException
    {
        #region Define

        #region CDtDateTimeRangeOverException
        /// <summary>
        /// Min value of date time
        /// </summary>
        public DateTime MinDateTime { get; set; }

        /// <summary>
        /// Max value of date time
        /// </summary>
        public DateTime MaxDateTime { get; set; }

        /// <summary>
        /// Hexadecimal error code
        /// </summary>
        public string HexadecimalErrorCode { get; set; }
        #endregion

        #endregion

        #region public

        #region CDtDateTimeRangeOverException
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_errorCode">error code</param>
        public CDtDateTimeRangeOverException(string i_message, string i_moduleId, string i_errorCode)
            : base(i_message, i_moduleId)
        {
            HexadecimalErrorCode = i_errorCode;
        }
        #endregion
        #endregion
    }
}
