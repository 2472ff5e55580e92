using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// This class is exception which is called in EDoc.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    [Serializable]
    public class CDtEDocException : CIwException
    {
        #region define

        /// <summary>Its message</summary>
        private const string MESSAGE = "処理に失敗しました";

        #endregion

        #region create

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEDocException"/> class.
        /// </summary>
        /// <param name="i_ex">The ex.</param>
        public CDtEDocException(Exception i_ex)
            : base(MESSAGE, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.ModuleError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEDocException"/> class.
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        public CDtEDocException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.ModuleError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEDocException"/> class.
        /// </summary>
        public CDtEDocException()
            : base(MESSAGE, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.ModuleError)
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
            // All three constructors pass MODULE_ID and ModuleError (5) to the base, and this
            // class adds no fields. The text here is therefore the base text behind a "Base:"
            // prefix. CurrentCulture affects only this outer format; the base string is inserted
            // unchanged.
            return string.Format(CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
        }
        #endregion

        #endregion
    }
}
