/*
 * Exception for a cancelled conflict operation, built on CIwException. Every constructor sets the
 * inherited _returnCode to 3. The two constructors that take a message also pass that message and
 * the code "BCF" to the base, while the parameterless one relies on the base defaults.
 */
using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Conflict
{
    /// <summary>
    /// キャンセルされた場合に発生する例外
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtCancelConflictException : CIwException
    {
        /// <summary>
        /// パラメータ無しのコンストラクタ
        /// </summary>
        public CDtCancelConflictException()
        {
            this._returnCode = 3;
        }

        /// <summary>
        /// パラメータ有りのコンストラクタ
        /// </summary>
        /// <param name="i_message">エラーメッセジ</param>
        public CDtCancelConflictException(string i_message)
            : base(i_message, "BCF")
        {
            this._returnCode = 3;
        }

        /// <summary>
        /// パラメータ有りのコンストラクタ
        /// </summary>
        /// <param name="i_messgae">エラーメッセージ</param>
        /// <param name="i_innerException">発生した例外</param>
        public CDtCancelConflictException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException, "BCF")
        {
            this._returnCode = 3;
        }

        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            // Only prefixes the base class text; this class adds no fields of its own to report.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
