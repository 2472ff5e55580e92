using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// 内部で発生したエラーを通知するException。
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    [Serializable]
    public class CDtInternalException : CIwException
    {
        #region define

        /// <summary>Its message</summary>
        private const string MESSAGE = "内部でエラーが発生しました";

        #endregion

        #region create

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInternalException"/> class.
        /// </summary>
        /// <param name="i_ex">The ex.</param>
        public CDtInternalException(Exception i_ex)
            : base(MESSAGE, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.InternalError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInternalException"/> class.
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        public CDtInternalException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.InternalError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInternalException"/> class.
        /// </summary>
        public CDtInternalException()
            : base(MESSAGE, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.InternalError)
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
            // Every constructor passes MODULE_ID and InternalError (6) to the base, and this class
            // adds no fields. The result is therefore the base text behind a "Base:" prefix.
            // CurrentCulture affects only this outer format; the base string goes in as it is.
            return string.Format(CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
        }
        #endregion

        #endregion
    }
}
