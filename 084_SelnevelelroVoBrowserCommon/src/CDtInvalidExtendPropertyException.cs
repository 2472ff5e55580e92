/*
 * Exception for an invalid extended property value. Besides the message and module ID it hands to
 * the CIwException base, it keeps the display message data, a hexadecimal error code, the
 * offending string and a message ID, so a handler can build its own display. All four properties
 * are set only in the constructor.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 拡張プロパティの値が不正な場合にスローする例外。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtInvalidExtendPropertyException : CIwException
    {
        #region プロパティ

        /// <summary>
        /// 表示するメッセージ情報
        /// </summary>
        public CDtMessageData DisplayMessageData { get; private set; }

        /// <summary>
        /// 16進エラーコード
        /// </summary>
        public string HexadecimalErrorCode { get; private set; }

        /// <summary>
        /// 不正な文字列
        /// </summary>
        public string InvalidString { get; private set; }

        /// <summary>
        /// メッセージID
        /// </summary>
        public string MessageId { get; private set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_displayMessageData">表示するメッセージ情報</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <param name="i_invalidString">不正な文字列</param>
        /// <param name="i_messageId">メッセージID</param>
        public CDtInvalidExtendPropertyException(CDtMessageData i_displayMessageData, string i_moduleId, string i_errorCode, string i_invalidString, string i_messageId)
            : base(i_displayMessageData.Message, i_moduleId)
        {
            // i_displayMessageData must not be null, because its Message is read in the base call
            // before this body runs. The other values are stored unchecked, so null or empty
            // strings pass through.
            DisplayMessageData = i_displayMessageData;
            HexadecimalErrorCode = i_errorCode;
            InvalidString = i_invalidString;
            MessageId = i_messageId;
        }

        #endregion
    }
}
