using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exception of number of num
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtNumberDigitOverException : CIwException
    {
        #region Define

        #region CDtNumberDigitOverException
        /// <summary>
        /// Max value of int32 digits
        /// </summary>
        public int Int32Count { get; set; }

        /// <summary>
        /// Max value of decimal digits
        /// </summary>
        public int DecimalCount { get; set; }

        /// <summary>
        /// Hexadecimal error code
        /// </summary>
        public string HexadecimalErrorCode { get; set; }
        #endregion

        #endregion

        #region public

        #region CDtNumberDigitOverException
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtNumberDigitOverException()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_errorCode">error code</param>
        public CDtNumberDigitOverException(string i_message, string i_moduleId, string i_errorCode)
            : base(i_message, i_moduleId) 
        {
            // The error code string is kept only in HexadecimalErrorCode and is not given to the
            // base class. Int32Count and DecimalCount stay 0 until the caller sets them.
            HexadecimalErrorCode = i_errorCode;
        }
        #endregion
        #endregion
    }
}
