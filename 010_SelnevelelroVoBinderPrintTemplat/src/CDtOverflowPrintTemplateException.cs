namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System;
    using System.Globalization;
    using global::Selnevel.iW.Common.Exception;

    /// <summary>
    /// A over flow print template count class which inherits <see cref="CIwException" />.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtOverflowPrintTemplateException : CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtOverflowPrintTemplateException" /> class.
        /// </summary>
        public CDtOverflowPrintTemplateException()
            : base(string.Empty, CDtDefines.MODULE_ID, (int)CDtDefines.ErrorCode.OverflowPrintTemplateError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtOverflowPrintTemplateException" /> class with the specified error message.
        /// </summary>
        /// <param name="i_message">The message.</param>
        public CDtOverflowPrintTemplateException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID)
        {
            // This base constructor takes no return code, so OverflowPrintTemplateError (1) is set
            // here. All three constructors end with this code.
            this._returnCode = (int)CDtDefines.ErrorCode.OverflowPrintTemplateError;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtOverflowPrintTemplateException" /> class with the specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="i_messgae">The i_messgae.</param>
        /// <param name="i_innerException">The i_inner exception.</param>
        public CDtOverflowPrintTemplateException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException, CDtDefines.MODULE_ID)
        {
            // Same as above, so the code is kept when an inner exception is wrapped.
            this._returnCode = (int)CDtDefines.ErrorCode.OverflowPrintTemplateError;
        }

        #region Override method

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The base text is prefixed with "Base : ", matching the version exception's format.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
        #endregion
    }
}
