/*
 * Signals a badly formatted print template. Every constructor passes "BPT" to the CIwException
 * base and sets a return code of 3, the parameterless one through the base constructor and the
 * others by assigning _returnCode afterwards. The class is serializable, and ToString adds a "Base
 * : " prefix to the base class text.
 */
namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Selnevel.iW.Common.Exception;
    using System.Globalization;

    /// <summary>
    /// 印刷テンプレートのフォーマットが不正の場合にスローする例外です。
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "SetObjectDataメソッドが追加されたことによる例外。")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "SetObjectDataメソッドが追加されたことによる例外。")]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "SetObjectDataメソッドが追加されたことによる例外。")]
    [System.CLSCompliant(false)]
    [Serializable]
    public class CDtPrintTemplateFormatException : CIwException
    {
        #region コンストラクタ
        /// <summary>
        /// 印刷テンプレートのフォーマットが不正の場合にスローされる例外クラスのコンストラクタ。
        /// </summary>
        public CDtPrintTemplateFormatException()
            : base(string.Empty, "BPT", 3)
        {
        }

        /// <summary>
        /// 印刷テンプレートのフォーマットが不正の場合にスローされる例外クラスのコンストラクタ。
        /// </summary>
        /// <param name="i_message">印刷テンプレートのフォーマットが不正を示すメッセージ。</param>
        public CDtPrintTemplateFormatException(string i_message)
            : base(i_message, "BPT")
        {
            // This base constructor takes no code, so the return code is set afterwards to match
            // the parameterless constructor.
            _returnCode = 3;
        }

        /// <summary>
        /// 印刷テンプレートのフォーマットが不正の場合にスローされる例外クラスのコンストラクタ。
        /// </summary>
        /// <param name="i_messgae">印刷テンプレートのフォーマットが不正を示すメッセージ。</param>
        /// <param name="i_innerException">内部例外。</param>
        public CDtPrintTemplateFormatException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException, "BPT")
        {
            // The constructor with an inner exception sets the same return code 3 after calling
            // the base.
            _returnCode = 3;
        }
        #endregion

        #region publicメソッド
        /// <summary>
        /// この例外を表す文字列を返します。
        /// </summary>
        /// <returns>この例外を表す文字列。</returns>
        public override string ToString()
        {
            // The text is the base class ToString output prefixed with "Base : ", formatted with
            // the current culture.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
        #endregion
    }
}
