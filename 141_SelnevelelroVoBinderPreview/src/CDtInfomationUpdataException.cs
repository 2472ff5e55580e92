/*
 * Defines the exception for failures while updating information, tagging each instance with the
 * UpdataInformationError return code (2) from CDtDefines. The message-taking constructors also
 * pass the BPV module ID to the base exception, and ToString prefixes the base text with "Base :
 * ".
 */
namespace Selnevel.elroVo.Binder.Preview
{
    using System;
    using System.Globalization;
    using System.Security.Permissions;
    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// 情報更新例外クラスを表します。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtInfomationUpdataException : CIwException
    {
        /// <summary>
        /// CDtInfomationUpdataException クラスの新しいインスタンスを初期化します
        /// </summary>
        public CDtInfomationUpdataException()
        {
            // This constructor calls the base parameterless constructor, so only the return code
            // is set and no module ID is passed; the other two constructors set the same value
            // after their base call.
            _returnCode = (int)CDtDefines.ErrorCode.UpdataInformationError;
        }

        /// <summary>
        /// CDtInfomationUpdataException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">
        /// 新しいインスタンスのメッセージ文字列
        /// </param>
        public CDtInfomationUpdataException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID)
        {
            _returnCode = (int)CDtDefines.ErrorCode.UpdataInformationError;
        }

        /// <summary>
        /// CDtInfomationUpdataException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_messgae">
        /// 新しいインスタンスのメッセージ文字列
        /// </param>
        /// <param name="i_innerException">
        /// 新しいインスタンスの内部例外オブジェクト
        /// </param>
        public CDtInfomationUpdataException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException, CDtDefines.MODULE_ID)
        {
            _returnCode = (int)CDtDefines.ErrorCode.UpdataInformationError;
        }

        #region オーバライド メソッド

        /// <summary>
        /// 現在の例外を表す文字列を作成して返します。
        /// </summary>
        /// <returns>
        /// 現在の例外を表す文字列
        /// </returns>
        public override string ToString()
        {
            // The output is "Base : " followed by the base exception's own text; note the space
            // before the colon, which CDtImageSet does not have.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
        #endregion
    }
}
