/*
 * Exception for a file missing from the local file groups, derived from CDtDMSException and
 * normally created through NewInstance. The factory reads the CDtApiIdAttribute from the current
 * call stack and adds EXCEPTION_ID to the message through createErrorIdString. When an attribute
 * exists, it also supplies the module ID and the numeric error code. The two-argument constructor
 * is private, so that path is only reachable through the factory.
 */
namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// ローカルファイル群からファイルが見つからない場合に発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtLocalItemNotFoundException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// One ID feeds both the message suffix and the error code.
        /// </summary>
        private const string EXCEPTION_ID = "810";
        #endregion
        #region // コンストラクタ

        /// <summary>
        /// CDtLocalItemNotFoundExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>          
        private CDtLocalItemNotFoundException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtLocalItemNotFoundExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtLocalItemNotFoundException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtLocalItemNotFoundException</returns>
        public static CDtLocalItemNotFoundException NewInstance(string i_message, System.Exception i_innerException) {
            // The attribute found depends on which attributed methods called the factory.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the module ID and error code stay unset.
            if (attribute == null) {
                return new CDtLocalItemNotFoundException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, its module ID and the code from getErrorCode go to the public
            // constructor.
            return new CDtLocalItemNotFoundException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtLocalItemNotFoundException</returns>
        public static CDtLocalItemNotFoundException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
