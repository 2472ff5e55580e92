/*
 * Exception for a client library outside the supported range, derived from CDtDMSException and
 * created through NewInstance. The factory reads the CDtApiIdAttribute from the current call stack
 * and decorates the message with EXCEPTION_ID through createErrorIdString. When an attribute is
 * found, it also passes the module ID and the error code from getErrorCode to the public
 * constructor. The private two-argument constructor is reachable only through the factory.
 */
namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// DMSクライアントライブラリのサポート対象外で発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtNotSupportedLibraryException : CDtDMSException
    {
        #region // 定数定義
        /// <summary>
        /// Shared by the message suffix and the numeric error code.
        /// </summary>
        private const string EXCEPTION_ID = "910";
        #endregion

        #region // コンストラクタ

        /// <summary>
        /// CDtNotSupportedLibraryExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>
        private CDtNotSupportedLibraryException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        /// <summary>
        /// CDtNotSupportedLibraryExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtNotSupportedLibraryException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        public static CDtNotSupportedLibraryException NewInstance(string i_message, System.Exception i_innerException)
        {
            // The attribute comes from the stack of this call, so the methods that called the
            // factory decide it.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the instance is created without a module ID or error code.
            if (attribute == null)
            {
                return new CDtNotSupportedLibraryException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, its module ID and the code built from ApiNumber and EXCEPTION_ID
            // go to the public constructor.
            return new CDtNotSupportedLibraryException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtNotSupportedLibraryException</returns>
        public static CDtNotSupportedLibraryException NewInstance(string i_message)
        {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
