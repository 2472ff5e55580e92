using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exception of address max length over
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtAddressMaxLengthOverException : CIwException
    {
        #region Define

        #region CDtAddressMaxLengthOverException
        /// <summary>
        /// Max length of address
        /// </summary>
        public int AddressMaxLength { get; set; }

        /// <summary>
        /// Hexadecimal error code
        /// </summary>
        public string HexadecimalErrorCode { get; set; }
        #endregion

        #endregion

        #region public

        #region CDtAddressMaxLengthOverException
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_errorCode">error code</param>
        public CDtAddressMaxLengthOverException(string i_message, string i_moduleId, string i_errorCode)
            : base(i_message, i_moduleId)
        {
            HexadecimalErrorCode = i_errorCode;
        }
        #endregion
        #endregion
    }
}
