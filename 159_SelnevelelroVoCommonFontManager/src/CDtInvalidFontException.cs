/*
 * Exception type for invalid font settings, built on CIwException. All three constructors pass
 * "FTM" as the last argument to the base constructor, along with the message and, in the third
 * constructor, an inner exception that may be null. Each constructor also sets _returnCode to 1,
 * so every instance carries the same return code whichever constructor is used.
 */
using System;
using System.Globalization;

using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.FontManager
{
    /// <summary>
    /// フォント情報設定の異常を示す例外。
    /// </summary>
    /// <seealso cref="CIwException" />
    [Serializable]
	[System.CLSCompliant(false)]
    public class CDtInvalidFontException : CIwException
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ(デフォルトコンストラクタ)。
        /// </summary>
        public CDtInvalidFontException()
            : base("", "FTM")
        {
            this._returnCode = 1;
        }
        /// <summary>
        /// コンストラクタ。指定された内容のメッセージを持つ、
        /// <c>CDtInvalidFontException</c> クラスの新しいインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_message">エラー内容を示す文字列。</param>
        public CDtInvalidFontException(string i_message)
            : base(i_message, "FTM")
        {
            this._returnCode = 1;
        }
        /// <summary>
        /// コンストラクタ。指定された内容の文字列と例外を持つ新しい
        /// <c>CDtInvalidFontException</c> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">エラー内容を示す文字列。</param>
        /// <param name="i_ex">例外。nullを受け入れる</param>
        public CDtInvalidFontException(string i_message, Exception i_ex)
            : base(i_message, i_ex, "FTM")
        {
            this._returnCode = 1;
        }
        #endregion

        #region オブジェクトの内容を表す文字列
        /// <summary>
        /// オブジェクトの内容を表す文字列を返します。
        /// </summary>
        /// <returns>
        /// オブジェクトの内容を表す文字列。
        /// </returns>
        public override string ToString()
        {
            // Adds only a "Base: " prefix to the base class text; this class shows no fields of
            // its own.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion
    }
}
