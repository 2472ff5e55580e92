/*
 * Defines the exception raised when the fax send dialog's parts fail, for example when an XML
 * settings file cannot be read. Besides the base message, module ID and return code, it can carry
 * an error code string and a CDtMessageData object. Error codes are three leading characters
 * followed by five trailing digits. Constructors that take an error code split it with getModuleId
 * and getReturnCode before passing the parts to the base, and GetErrorCode joins them back.
 * GetObjectData writes both extra properties into serialized data.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Library.UI;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Threading;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送付機能(iWand) UI部品の制御で発生した例外を表すクラスです。
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtFaxSendSetException : CIwException
    {
        #region MessageTemplate
        /// <summary>
        /// エラーメッセージが格納された外部ファイルから取得したXMLが不正であることを示す文字列です。
        /// </summary>
        internal const string MESSAGE_XML_FILE_ERROR = "指定されたXMLファイルの内容が不正です。詳細：{0}";

        /// <summary>
        /// XML設定ファイルの読込み時にエラーが発生したことを示す文字列です。
        /// </summary>
        internal const string MESSAGE_XML_LOAD_ERROR = "XML設定ファイルの読込み時にエラーが発生しました。";

        /// <summary>
        /// XML設定ファイルの保存時にエラーが発生したことを示す文字列です。
        /// </summary>
        internal const string MESSAGE_XML_SAVE_ERROR = "XML設定ファイル保存時にエラーが発生しました。";
        #endregion

        #region ErrorCode
        /// <summary>
        /// DBファイルにテーブルがないことを示すエラーコードです。
        /// </summary>
        internal const string UFX02002 = "UFX02002";

        /// <summary>
        /// DBファイルのシートの列数が足りないことを示すエラーコードです。
        /// </summary>
        internal const string UFX02003 = "UFX02003";

        /// <summary>
        /// DBファイルに正しい形式のシートがないことを示すエラーコードです。
        /// </summary>
        internal const string UFX02004 = "UFX02004";

        /// <summary>
        /// DBファイルの読込みに失敗したことを示すエラーコードです。
        /// </summary>
        internal const string UFX02005 = "UFX02005";

        /// <summary>
        /// DBファイルが存在しないことを示すエラーコードです。
        /// </summary>
        internal const string UFX20001 = "UFX20001";

        /// <summary>
        /// 開くDBファイルのパスが指定されていないことを示すエラーコードです。
        /// </summary>
        internal const string UFX20011 = "UFX20011";

        /// <summary>
        /// DBファイルを開くデータベースエンジンが見つからないことを示すエラーコードです。
        /// </summary>
        internal const string UFX20012 = "UFX20012";

        /// <summary>
        /// DBファイルの列のデータ型が不正であることを示すエラーコードです。
        /// </summary>
        internal const string UFX20021 = "UFX20021";

        /// <summary>
        /// DBファイルが他のプロセスで開かれていることを示すエラーコードです。
        /// </summary>
        internal const string UFX20031 = "UFX20031";
        #endregion

        #region プロパティ
        /// <summary>
        /// <para>このインスタンスに関連付けられたエラーコードを取得または設定します。</para>
        /// <para>初期値はnullです。</para>
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// <para>このインスタンスのエラーメッセージ情報を取得または設定します。</para>
        /// <para>初期値はnullです。</para>
        /// </summary>
        public CDtMessageData ErrorMessageData { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <para>CDtFaxSendSetExceptionクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        public CDtFaxSendSetException()
        {
        }

        /// <summary>
        /// <para>CDtFaxSendSetExceptionクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="messageData">
        /// <para>エラーメッセージ情報を指定します。</para>
        /// </param>
        public CDtFaxSendSetException(CDtMessageData messageData)
            : base(PassThroughNonNull(messageData).Message)
        {
            // PassThroughNonNull runs inside the base call, so a null messageData throws
            // ArgumentNullException before the base constructor runs. The message text always
            // comes from messageData.Message.
            ErrorMessageData = messageData;
        }

        /// <summary>
        /// <para>CDtFaxSendSetExceptionクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="messageData">
        /// エラーメッセージ情報を指定します。
        /// </param>
        /// <param name="innerException">
        /// 発生した例外が指定のメッセージを生成するために発生した時、そのもとになった例外を指定します。
        /// </param>
        public CDtFaxSendSetException(CDtMessageData messageData, Exception innerException)
            : base(PassThroughNonNull(messageData).Message, innerException)
        {
            // Same null rule as the single-argument form; the inner exception is passed to the
            // base unchanged.
            ErrorMessageData = messageData;
        }

        /// <summary>
        /// <para>CDtFaxSendSetExceptionクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="messageData">
        /// エラーメッセージ情報を指定します。
        /// </param>
        /// <param name="errorCode">
        /// エラーコードを指定します。
        /// </param>
        public CDtFaxSendSetException(CDtMessageData messageData, string errorCode)
            : base(PassThroughNonNull(messageData).Message, getModuleId(errorCode), getReturnCode(errorCode))
        {
            // For "UFX02002", the base receives module ID "UFX" and return code 2002, while
            // ErrorCode keeps the full string, so both forms stay available.
            ErrorMessageData = messageData;
            // A null or empty errorCode is still stored as given, while the base receives an empty
            // module ID and return code 0.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// <para>CDtFaxSendSetExceptionクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="messageData">
        /// エラーメッセージ情報を指定します。
        /// </param>
        /// <param name="innerException">
        /// 発生した例外が指定のメッセージを生成するために発生した時、そのもとになった例外を指定します。
        /// </param>
        /// <param name="errorCode">
        /// エラーコードを指定します。
        /// </param>
        public CDtFaxSendSetException(CDtMessageData messageData, Exception innerException, string errorCode)
            : base(PassThroughNonNull(messageData).Message, innerException, getModuleId(errorCode), getReturnCode(errorCode))
        {
            // Adds the inner exception and splits the error code the same way as the constructor
            // above.
            ErrorMessageData = messageData;
            ErrorCode = errorCode;
        }

        /// <summary>
        /// <para>CDtFaxSendSetExceptionクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="message">
        /// 例外のメッセージを指定します。
        /// </param>
        /// <param name="innerException">
        /// 発生した例外が指定のメッセージを生成するために発生した時、そのもとになった例外へへの参照を指定します。
        /// </param>
        public CDtFaxSendSetException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// <para>CDtFaxSendSetExceptionクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="message">
        /// 例外のメッセージを指定します。
        /// </param>
        /// <param name="moduleId">
        /// 例外を発生させたメソッドのモジュールIDを指定します。
        /// </param>
        /// <param name="returnCode">
        /// 例外を発生させたメソッドの返却値を指定します。
        /// </param>
        public CDtFaxSendSetException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// <para>CDtFaxSendSetExceptionクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="message">
        /// 例外のメッセージを指定します。
        /// </param>
        /// <param name="innerException">
        /// 発生した例外が指定のメッセージを生成するために発生した時、そのもとになった例外へへの参照を指定します。
        /// </param>
        /// <param name="moduleId">
        /// 例外を発生させたメソッドのモジュールIDを指定します。
        /// </param>
        /// <param name="returnCode">
        /// 例外を発生させたメソッドの返却値を指定します。
        /// </param>
        public CDtFaxSendSetException(string message, Exception innerException, string moduleId, int returnCode)
            : base(message, innerException, moduleId, returnCode)
        {
        }
        #endregion

        #region 静的メソッド
        /// <summary>
        /// 引数による指定で、例外からreturnCodeのみを返します。
        /// </summary>
        /// <param name="i_returnCode">
        /// returnCode
        /// </param>
        /// <returns>
        /// returnCode
        /// </returns>
        public static int GetReturnCode(string i_returnCode)
        {
            try
            {
                // Parses the whole string as a decimal integer in the invariant culture, unlike
                // getReturnCode, which reads only the last five characters. Text such as
                // "UFX02002" is not numeric and gives 0.
                return int.Parse(i_returnCode, CultureInfo.InvariantCulture);
            }
            catch (ArgumentOutOfRangeException e)
            {
                e.GetHashCode();
                return 0;
            }
            catch (FormatException e)
            {
                e.GetHashCode();
                // Non-numeric input is mapped to 0 instead of being thrown.
                return 0;
            }
        }

        /// <summary>
        /// 引数で指定された例外からエラーコードを取得します。
        /// </summary>
        /// <param name="exception">
        /// エラーコードを取得したCIwExceptionクラスのインスタンスを指定します。
        /// </param>
        /// <returns>
        /// エラーコード
        /// </returns>
        public static string GetErrorCode(CIwException exception)
        {
            // Accepts any CIwException, not only this type, because it reads only the base
            // _ModuleId and _ReturnCode.
            try
            {
                if (exception != null)
                {
                    // Rebuilds the code from its parts. Module ID "UFX" with return code 2002
                    // becomes "UFX" + "02002" = "UFX02002", because D5 pads to five digits. A
                    // return code of 0 gives "UFX00000", and a number longer than five digits is
                    // not cut, so 123456 yields six digits.
                    return exception._ModuleId + string.Format(Thread.CurrentThread.CurrentCulture, "{0:D5}", exception._ReturnCode);
                }
                else
                {
                    // 通常は存在しないケース
                    return string.Empty;
                }
            }
            catch (ArgumentNullException e)
            {
                e.GetHashCode();
                return string.Empty;
            }
            catch (FormatException e)
            {
                // ※メソッド引数(例外から生成される情報)から得るため"D5"フォーマット指定では入力文字列の形式が正しくないことは想定されないが、念のためcatchしておく
                e.GetHashCode();
                return string.Empty;
            }
        }

        /// <summary>
        /// プロパティ変更時のNULLチェックを共通化する
        /// </summary>
        /// <param name="messageData">nullでないかを確認する対象</param>
        /// <returns>nullでない場合はnullでない値</returns>
        private static CDtMessageData PassThroughNonNull(CDtMessageData messageData)
        {
            // Returning the argument lets one call both check and supply the value, as in
            // PassThroughNonNull(messageData).Message.
            if (messageData == null)
            {
                // Used in constructor initializers, where no statement can run, so the check has
                // to be an expression that either throws or returns its argument.
                throw new ArgumentNullException("messageData");
            }

            return messageData;
        }

        /// <summary>
        /// 引数で指定されたエラーコードからreturnCodeを取得します。
        /// </summary>
        /// <param name="errorCode">
        /// エラーコード
        /// </param>
        /// <returns>
        /// returnCode
        /// </returns>
        private static int getReturnCode(string errorCode)
        {
            try
            {
                // A null or empty code gives 0 without reaching Substring.
                if (!string.IsNullOrEmpty(errorCode))
                {
                    // Takes the last five characters, so "UFX02002" gives "02002" and thus 2002. A
                    // code shorter than five characters makes Substring throw
                    // ArgumentOutOfRangeException, and non-digit characters make Parse throw
                    // FormatException; both end as 0.
                    return int.Parse(errorCode.Substring(errorCode.Length - 5), CultureInfo.InvariantCulture);
                }

                return 0;
            }
            catch (ArgumentOutOfRangeException e)
            {
                e.GetHashCode();
                return 0;
            }
            catch (FormatException e)
            {
                e.GetHashCode();
                return 0;
            }
        }

        /// <summary>
        /// 引数で指定されたエラーコードからmoduleIdを取得します。
        /// </summary>
        /// <param name="errorCode">
        /// エラーコード
        /// </param>
        /// <returns>
        /// moduleId
        /// </returns>
        private static string getModuleId(string errorCode)
        {
            // Unlike getReturnCode, this does not check what kind of characters it takes.
            try
            {
                if (!string.IsNullOrEmpty(errorCode))
                {
                    // Takes the first three characters, so "UFX02002" gives "UFX". A one- or
                    // two-character code throws ArgumentOutOfRangeException and yields an empty
                    // string.
                    return errorCode.Substring(0, 3);
                }

                return string.Empty;
            }
            catch (ArgumentOutOfRangeException e)
            {
                e.GetHashCode();
                return string.Empty;
            }
        }
        #endregion

        #region 再定義メソッド
        /// <summary>
        /// <para>指定したSerializationInfoに、シリアル化済みのオブジェクトを設定し、指定したコンテキストに直列化フォーマットの持つ情報が含まれるようにします。</para>
        /// <para>エラーコードとエラーメッセージ情報も格納します。</para>
        /// </summary>
        /// <param name="info">
        /// 情報を格納する場所です。
        /// </param>
        /// <param name="context">
        /// 直列化フォーマットに関する情報を含む、送信先または送信元(<see cref="StreamingContext"/> クラスを参照)に関する情報です。
        /// </param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the error code and message data are added under the
            // names "ErrorCode" and "ErrorMessageData". Any reader of the serialized form must use
            // these exact names.
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode);
            info.AddValue("ErrorMessageData", ErrorMessageData);
        }
        #endregion
    }
}
