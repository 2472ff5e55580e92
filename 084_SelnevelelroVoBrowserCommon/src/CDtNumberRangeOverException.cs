using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exception of number range over
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtNumberRangeOverException : CIwException
    {
        #region Define

        #region CDtNumberRangeOverException
        /// <summary>
        /// Min value of number
        /// </summary>
        public Object MinNumber { get; set; }

        /// <summary>
        /// Max value of number
        /// </summary>
        public Object MaxNumber { get; set; }

        /// <summary>
        /// Min value of number as text of the current culture (empty for null)
        /// </summary>
        public string MinNumberStr
        {
            get { return Convert.ToString(MinNumber, System.Threading.Thread.CurrentThread.CurrentCulture); }
        }

        /// <summary>
        /// Max value of number as text of the current culture (empty for null)
        /// </summary>
        public string MaxNumberStr
        {
            get { return Convert.ToString(MaxNumber, System.Threading.Thread.CurrentThread.CurrentCulture); }
        }

        /// <summary>
        /// Hexadecimal error code
        /// </summary>
        public string HexadecimalErrorCode { get; set; }
        #endregion

        #endregion

        #region public

        #region CDtNumberRangeOverException
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_errorCode">error code</param>
        public CDtNumberRangeOverException(string i_message, string i_moduleId, string i_errorCode)
            : base(i_message, i_moduleId)
        {
            HexadecimalErrorCode = i_errorCode;
        }
        #endregion
        #endregion
    }
}
