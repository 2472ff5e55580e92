/*
 * Defines the exception for preview creation failures, marking every instance with the
 * CreationError return code (1) so callers can tell it apart from the update (2) and cancel (3)
 * errors in CDtDefines. It mirrors the information-update exception and differs only in that code.
 */
namespace Selnevel.elroVo.Binder.Preview
{
    using System;
    using System.Globalization;
    using System.Security.Permissions;
    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// プレビュー生成例外クラスを表します。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtPreviewCreationException : CIwException
    {
        /// <summary>
        /// CDtPreviewCreationException クラスの新しいインスタンスを初期化します
        /// </summary>
        public CDtPreviewCreationException()
        {
            // Each constructor assigns the return code after the base constructor has run, so
            // whatever the base may have put there is replaced with 1.
            _returnCode = (int)CDtDefines.ErrorCode.CreationError;
        }

        /// <summary>
        /// CDtPreviewCreationException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">
        /// 新しいインスタンスのメッセージ文字列
        /// </param>
        public CDtPreviewCreationException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID)
        {
            _returnCode = (int)CDtDefines.ErrorCode.CreationError;
        }

        /// <summary>
        /// CDtPreviewCreationException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_messgae">
        /// 新しいインスタンスのメッセージ文字列
        /// </param>
        /// <param name="i_innerException">
        /// 新しいインスタンスの内部例外オブジェクト
        /// </param>
        public CDtPreviewCreationException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException, CDtDefines.MODULE_ID)
        {
            // The inner exception is handed to the base together with the BPV module ID, which
            // keeps the original cause attached to this error.
            _returnCode = (int)CDtDefines.ErrorCode.CreationError;
        }

        /// <summary>
        /// 現在の例外を表す文字列を作成して返します。
        /// </summary>
        /// <returns>
        /// 現在の例外を表す文字列
        /// </returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
