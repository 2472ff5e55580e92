using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// This class is exception which is called on termination.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    [Serializable]
    public class CDtTerminationException : CIwException
    {
        #region define

        /// <summary>Its message</summary>
        private const string MESSAGE = "eDoc TKの解放、eDocHandleの破棄に失敗しました";

        #endregion

        #region create

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTerminationException"/> class.
        /// </summary>
        /// <param name="i_ex">The ex.</param>
        public CDtTerminationException(Exception i_ex)
            : base(MESSAGE, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.TerminateError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTerminationException"/> class.
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        public CDtTerminationException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.TerminateError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtTerminationException"/> class.
        /// </summary>
        public CDtTerminationException()
            : base(MESSAGE, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.TerminateError)
        {
        }

        #endregion

        #region method

        #region public

        /// <summary>
        /// Get string of this class.
        /// </summary>
        /// <returns>String of this class.</returns>
        public override string ToString()
        {
            // Every constructor passes MODULE_ID and TerminateError (2) to the base, and this
            // class holds no fields of its own. The output is the base text behind a "Base:"
            // prefix. CurrentCulture applies only to this outer format; the base string is
            // inserted unchanged.
            return string.Format(CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
        }
        #endregion

        #endregion
    }
}
