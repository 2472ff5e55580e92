namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Globalization;
    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// Exception for a failure to unload iW CPDFL whose cause is not recognized: it keeps the Win32 error code.
    /// </summary>
    [Serializable]
    public class CIwTerminationException : CIwException
    {
        #region 定数

        private const string MESSAGE = "CPDFLのDLL解放に失敗しました";

        #endregion

        #region フィールド

        private uint _errorCode;

        #endregion

        #region プロパティ

        /// <summary>
        /// The Win32 error code; the shared return code follows it.
        /// </summary>
        public uint ErrorCode
        {
            get { return _errorCode; }
            set
            {
                _errorCode = value;
                _returnCode = unchecked((int)value);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Initializes the exception with the Win32 error code of the failed unload.
        /// </summary>
        /// <param name="i_errorCode">Win32 error code.</param>
        public CIwTerminationException(uint i_errorCode)
            : base(MESSAGE, "PDM")
        {
            ErrorCode = i_errorCode;
        }

        /// <summary>
        /// The base text followed by the error code.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ErrorCode: {1}", base.ToString(), ErrorCode);
        }

        #endregion
    }
}
