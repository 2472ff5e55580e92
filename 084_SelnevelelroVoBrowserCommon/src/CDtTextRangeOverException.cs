using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exception of text range over
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtTextRangeOverException : CIwException
    {
        #region Define

        #region CDtTextRangeOverException

        /// <summary>
        /// Hexadecimal error code
        /// </summary>
        public string HexadecimalErrorCode { get; set; }
        #endregion

        #endregion

        #region public

        #region CDtTextRangeOverException
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_errorCode">error code</param>
        public CDtTextRangeOverException(string i_message, string i_moduleId, string i_errorCode)
            : base(i_message, i_moduleId)
        {
            HexadecimalErrorCode = i_errorCode;
        }
        #endregion
        #endregion
    }
}
