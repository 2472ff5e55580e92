/*
 * Exception for IDs or names containing characters that are not allowed, derived from
 * CDtDMSException and created through NewInstance. The factory looks up the CDtApiIdAttribute on
 * the current call stack and appends EXCEPTION_ID to the message through createErrorIdString. When
 * an attribute is found, it also passes the module ID and the error code from getErrorCode to the
 * public constructor. The private two-argument constructor is reachable only through the factory.
 */
namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// AdminセキュリティのID、名称群に許容されない文字列が仕様されている場合に発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtRegexMismatchException : CDtDMSException
    {
        #region // 定数定義
        /// <summary>
        /// Shared by the message suffix and the numeric error code.
        /// </summary>
        private const string EXCEPTION_ID = "840";
        #endregion

        #region // コンストラクタ

        /// <summary>
        /// CDtRegexMismatchExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>          
        private CDtRegexMismatchException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        /// <summary>
        /// CDtRegexMismatchExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtRegexMismatchException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtRegexMismatchException</returns>
        public static CDtRegexMismatchException NewInstance(string i_message, System.Exception i_innerException)
        {
            // The attribute comes from the stack of this call, so the methods that called the
            // factory decide it.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the instance has no module ID or error code.
            if (attribute == null)
            {
                return new CDtRegexMismatchException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, its module ID and the code built from ApiNumber and EXCEPTION_ID
            // go to the public constructor.
            return new CDtRegexMismatchException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtRegexMismatchException</returns>
        public static CDtRegexMismatchException NewInstance(string i_message)
        {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
