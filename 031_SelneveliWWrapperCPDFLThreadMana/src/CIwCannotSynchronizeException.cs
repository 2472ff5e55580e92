/*
 * Exception for failures while operating the synchronization events; the worker-thread class
 * throws it when setting an event handle returns false. Every constructor passes the fixed
 * category string "PDT" and error code 2 to the base exception. The overloads differ only in
 * whether the message is the default or supplied by the caller, and whether an inner exception is
 * attached. Serialization goes to the base after a null check, and ToString adds a "Base: " prefix
 * to the base text.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// 同期イベントの設定に失敗した場合にスローされる例外
    /// </summary>
    [CLSCompliant(false)]
    [Serializable()]
    public class CIwCannotSynchronizeException : CIwException
    {
        /// <summary>
        /// Default message, used by the parameterless constructor and the inner-exception-only
        /// constructor; the overloads taking i_message replace it.
        /// </summary>
        private const String IW_MESSAGE = "同期イベントの操作でエラーが発生しました";

        /// <summary>
        /// エラーコード
        /// </summary>
        private const int IW_ERROR_CODE = 2;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CIwCannotSynchronizeException()
            : base(IW_MESSAGE, "PDT", IW_ERROR_CODE)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_exception">内部例外</param>
        public CIwCannotSynchronizeException(Exception i_exception)
            : base(IW_MESSAGE, i_exception, "PDT", IW_ERROR_CODE)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        public CIwCannotSynchronizeException(String i_message)
            : base(i_message, "PDT", IW_ERROR_CODE)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>
        public CIwCannotSynchronizeException(String i_message, Exception i_exception)
            : base(i_message, i_exception, "PDT", IW_ERROR_CODE)
        {
        }

        /// <summary>
        /// シリアライズ
        /// </summary>
        /// <param name="info">シリアライズ情報</param>
        /// <param name="context">シリアライズコンテキスト</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // Only a non-null info is forwarded to the base serializer; a null one becomes an
                // ArgumentNullException here.
                if (info != null)
                {
                    base.GetObjectData(info, context);
                }
                else
                {
                    var _e = new ArgumentNullException("info");
                    // This error is logged here and then again by the catch below, which logs
                    // every exception before rethrowing.
                    CIwDefines.LOGGER.LogError(CIwLogFormat.EXCEPTION_FORMAT, _e.Message, _e.InnerException);
                    throw _e;
                }
            }
            catch (Exception _e)
            {
                // Any failure, including one from the base serializer, is logged and rethrown with
                // its original stack.
                CIwDefines.LOGGER.LogErrorException(_e);
                throw;
            }
        }

        /// <summary>
        /// Objectの文字列表記を返す
        /// </summary>
        /// <returns>Objectの文字列表記</returns>
        public override String ToString()
        {
            // The result is the base text with a "Base: " prefix.
            return (String.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    "Base: {0}",
                    base.ToString()));
        }
    }

}
