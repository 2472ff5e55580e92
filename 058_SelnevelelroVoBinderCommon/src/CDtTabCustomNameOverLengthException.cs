/*
 * An exception type derived from CIwException that carries a message, an optional inner exception,
 * a module ID and a return code. The first three constructors always pass the module ID BCM and
 * return code 2, together with an empty message, a given message, or a message and its inner
 * exception. The fourth passes the caller's module ID and return code through unchanged, so an
 * instance built that way may carry other values than these defaults.
 */
using System;
using System.Globalization;

using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// カスタムタブ情報インポート時にタブ名の長さに起因するエラーを表した例外です.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtTabCustomNameOverLengthException : CIwException
    {
        /// <summary>
        /// 汎用例外の ModuleID を定義します.
        /// </summary>
        private const string BINDERLIB_THROW_INDEXTABLIBEXCEPTION_MODULEID = "BCM";

        /// <summary>
        /// タブ名の長さエラーを表すリターンコードを定義します.
        /// </summary>
        private const int CUSTOM_NAME_OVER_LENGTH_RETURN_CODE = 2;

        /// <summary>
        /// <see cref="CDtTabCustomNameOverLengthException"/> クラスのインスタンスを初期化します.
        /// </summary>
        public CDtTabCustomNameOverLengthException()
            : base(string.Empty, CDtTabCustomNameOverLengthException.BINDERLIB_THROW_INDEXTABLIBEXCEPTION_MODULEID, CDtTabCustomNameOverLengthException.CUSTOM_NAME_OVER_LENGTH_RETURN_CODE)
        {
        }

        /// <summary>
        /// 指定した文字列メッセージを使用して、<see cref="CDtTabCustomNameOverLengthException"/> クラスの新しいインスタンスを初期化します.
        /// </summary>
        /// <param name="i_message">このエラーの内容を表す文字列.</param>
        public CDtTabCustomNameOverLengthException(string i_message)
            : base(i_message, CDtTabCustomNameOverLengthException.BINDERLIB_THROW_INDEXTABLIBEXCEPTION_MODULEID, CDtTabCustomNameOverLengthException.CUSTOM_NAME_OVER_LENGTH_RETURN_CODE)
        {
        }

        /// <summary>
        /// 指定した文字列メッセージ、および、この例外の原因である例外を使用して、<see cref="CDtTabCustomNameOverLengthException"/> クラスの新しいインスタンスを初期化します.
        /// </summary>
        /// <param name="i_messgae">エラーの内容を表す文字列.</param>
        /// <param name="i_innerException">この例外の原因である例外への参照.</param>
        public CDtTabCustomNameOverLengthException(string i_messgae, System.Exception i_innerException)
            : base(i_messgae, i_innerException, CDtTabCustomNameOverLengthException.BINDERLIB_THROW_INDEXTABLIBEXCEPTION_MODULEID, CDtTabCustomNameOverLengthException.CUSTOM_NAME_OVER_LENGTH_RETURN_CODE)
        {
        }

        /// <summary>
        /// 指定した文字列メッセージ、モジュール ID、リターンコードを使用して、<see cref="CDtTabCustomNameOverLengthException"/> クラスの新しいインスタンスを初期化します.
        /// </summary>
        /// <param name="i_messgae">エラーの内容を表す文字列.</param>
        /// <param name="i_innerException">この例外の原因である例外への参照.</param>
        /// <param name="i_moduleID">エラーの発生したモジュールの ID.</param>
        /// <param name="i_returnCode">エラーを識別するためのリターンコード.</param>
        public CDtTabCustomNameOverLengthException(string i_messgae, System.Exception i_innerException, string i_moduleID, int i_returnCode)
            : base(i_messgae, i_innerException, i_moduleID, i_returnCode)
        {
        }

        /// <summary>
        /// このインスタンスの文字列表現を返します.
        /// </summary>
        /// <returns>このインスタンスを表した文字列</returns>
        public override string ToString()
        {
            // The result is the base class text with a Base prefix; this class adds no fields of
            // its own to it.
            string retStr = string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());

            return retStr;
        }
    }
}
