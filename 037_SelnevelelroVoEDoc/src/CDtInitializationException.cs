using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// This class is exception which is called on Initialization.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    [Serializable]
    public class CDtInitializationException : CIwException
    {
        #region define

        /// <summary>Its message</summary>
        private const string MESSAGE = "eDoc TKのロード、eDocHandleの生成に失敗しました";

        #endregion

        #region create

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInitializationException"/> class.
        /// </summary>
        /// <param name="i_ex">The ex.</param>
        public CDtInitializationException(Exception i_ex)
            : base(MESSAGE, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.InitializeError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInitializationException"/> class.
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        public CDtInitializationException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.InitializeError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInitializationException"/> class.
        /// </summary>
        public CDtInitializationException()
            : base(MESSAGE, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.InitializeError)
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
            // Every constructor passes MODULE_ID and InitializeError (1) to the base, and this
            // class holds no fields of its own. The output is the base text behind a "Base:"
            // prefix. CurrentCulture applies only to this outer format; the base string is
            // inserted unchanged.
            return string.Format(CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
        }
        #endregion

        #endregion
    }
}
