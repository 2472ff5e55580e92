/*
 * Signals that text cannot be laid out within the requested width. getTextLins throws it with the
 * default constructor when the width in device pixels is below 1. Every constructor passes
 * MODULE_ID and the NotAlignWidthError code to CIwException, so only the message and the inner
 * exception vary. The default constructor uses an empty message.
 */
using System;
using Selnevel.iW.Common.Exception;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Binder.Text
{
    /// <summary>
    /// 文字列を指定幅で調整できないときにスローされる
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "実装対象外_セキュリティ要件を満たしているため、コンストラクタの増設を行わない")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dt", Justification = "~CDt")]
    [Serializable]
    [CLSCompliant(false)]
    public class CDtNotAlignWidthException : CIwException
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtNotAlignWidthException()
            : base(string.Empty, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.NotAlignWidthError)
        {

        }

        /// <summary>
        /// メッセージ指定型のコンストラクタ
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        public CDtNotAlignWidthException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.NotAlignWidthError)
        {
        }

        /// <summary>
        /// メッセージとラップする例外情報を指定するコンストラクタ
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_ex">例外情報</param>
        public CDtNotAlignWidthException(string i_message, System.Exception i_ex)
            : base(i_message, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.NotAlignWidthError)
        {
        }

        /// <summary>
        /// 文字列型に変換
        /// </summary>
        /// <returns>文字列型</returns>
        public override string ToString()
        {
            // Adds only a "Base: " prefix to the base class text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
