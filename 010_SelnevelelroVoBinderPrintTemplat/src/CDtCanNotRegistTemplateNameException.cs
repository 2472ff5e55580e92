/*
 * Defines the exception raised when a template cannot be registered under a requested name, tagged
 * "BPT" with return code 5 for the shared base exception type. The parameterless constructor hands
 * an empty message, the tag and the code straight to the base. The other two constructors pass the
 * message, and optionally an inner exception, with the tag, then set the code themselves. ToString
 * wraps the base text.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.PrintTemplate {
    /// <summary>
    /// 指定した名称のテンプレートを登録できなかった時の例外クラス
    /// 
    /// --- 履歴 ----------------------------------------------
    /// 2010/08/20 初版
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtCanNotRegistTemplateNameException : Selnevel.iW.Common.Exception.CIwException {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// 
        /// --- 履歴 ----------------------------------------------
        /// 2010/08/20 初版
        /// </summary>
        public CDtCanNotRegistTemplateNameException()
            : base("", "BPT", 5) {
        }

        /// <summary>
        /// コンストラクタ
        /// 
        /// --- 履歴 ----------------------------------------------
        /// 2010/08/23 初版
        /// </summary>
        /// <param name="i_message">例外メッセージ</param>
        public CDtCanNotRegistTemplateNameException(string i_message)
            : base(i_message, "BPT") {
            // This base constructor takes no return code, so the field is set after it runs to
            // match the 5 used by the parameterless constructor.
            this._returnCode = 5;
        }

        /// <summary>
        /// コンストラクタ
        /// 
        /// --- 履歴 ----------------------------------------------
        /// 2010/08/23 初版
        /// </summary>
        /// <param name="i_messgae">例外メッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        public CDtCanNotRegistTemplateNameException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException, "BPT") {
            // Same as above: the inner exception goes to the base, and the code 5 is set here
            // afterwards.
            this._returnCode = 5;
        }
        #endregion
        #region パブリックメソッド
        #region パブリックメソッド ＆ オペレータのオーバーライド
        /// <summary>
        /// パブリックメソッド ＆ オペレータのオーバーライド
        /// 
        /// --- 履歴 ----------------------------------------------
        /// 2010/08/20 初版
        /// </summary>
        public override string ToString() {
            // 文字列の作成
            string t_Str = string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());

            // The result is "Base : " followed by the base ToString text, formatted with the
            // current culture.
            return t_Str;
        }
        #endregion
        #endregion
    }
}
