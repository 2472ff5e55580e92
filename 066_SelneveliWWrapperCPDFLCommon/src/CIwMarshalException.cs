/*
 * Exception type for failures when converting data between managed and unmanaged form. It derives
 * from CIwException, and every constructor passes the same two extra base arguments, "PDM" and -4.
 * The four constructors cover the combinations of message and inner exception, and those without
 * message text fall back to a fixed message. The class is serializable, and ToString puts "Base: "
 * before the base class text.
 */
using System;
using Selnevel.iW.Common.Exception;
using System.Runtime.Serialization;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// アンマネージ-マネージ気の変換における例外をあらわします
    /// </summary>
    [Serializable]
    public class CIwMarshalException : CIwException
    {
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        /// <summary>
        /// This fixed message is used by the two constructors that take no message text.
        /// </summary>
        private const string MESSAGE = "マネージ-アンマネージの相互変換に失敗しました";
        /// <summary>
        /// 指定した値を使用して、CIwMarshalExceptionクラスの新しいインスタンスを初期化
        /// </summary>
        /// <param name="message">例外情報</param>
        /// <param name="exception">内部例外</param>
        public CIwMarshalException(String i_message, Exception i_exception)
            : base(i_message, i_exception, "PDM", -4)
        {
        }

        /// <summary>
        /// 指定した値を使用して、CIwMarshalExceptionクラスの新しいインスタンスを初期化
        /// </summary>
        /// <param name="message">例外情報</param>
        public CIwMarshalException(String i_message)
            : base(i_message, "PDM", -4)
        {
        }

        /// <summary>
        /// 指定した値を使用して、CIwMarshalExceptionクラスの新しいインスタンスを初期化
        /// </summary>
        /// <param name="message">内部例外</param>
        public CIwMarshalException(Exception i_exception)
            : base(MESSAGE, i_exception, "PDM", -4)
        {
        }

        /// <summary>
        /// 指定した値を使用して、CIwMarshalExceptionクラスの新しいインスタンスを初期化
        /// </summary>
        public CIwMarshalException()
            : base(MESSAGE, "PDM", -4)
        {
        }

        /// <summary>
        /// シリアル化するデータをSerializationInfoに設定する
        /// </summary>
        /// <param name="info">指定した例外に関するデータ</param>
        /// <param name="context">指定したコンテキスト情報</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Exception logException = null;
            ArgumentNullException nullException = null;

            try
            {
                // A null info becomes an ArgumentNullException naming "info"; otherwise the base
                // class writes the serialized data.
                if (info != null)
                {
                    base.GetObjectData(info, context);
                }
                else
                {
                    nullException = new ArgumentNullException("info");
                    throw nullException;
                }
            }
            catch (Exception exception)
            {
                // The catch rethrows whatever was thrown, including that ArgumentNullException,
                // without wrapping it in a CIwMarshalException.
                logException = exception;
                throw logException;
            }
        }

        /// <summary>
        /// 現在の例外の文字列表現
        /// </summary>
        /// <returns>現在の例外の文字列表現</returns>
        public override string ToString()
        {
            // Adds "Base: " in front of the base class text and a trailing space after it.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }
    }
}
