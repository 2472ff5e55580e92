/*
 * Exception for an account whose password must be changed, derived from CDtDMSException and built
 * through NewInstance. The factory takes the CDtApiIdAttribute found on the current call stack and
 * appends EXCEPTION_ID to the message through createErrorIdString. When an attribute is present,
 * it also passes the module ID and the error code from getErrorCode. The private two-argument
 * constructor can only be reached through the factory.
 */
namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// 初回ログイン+パスワード失効状態で発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtMustChangePasswordException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// Feeds both the message suffix and the numeric error code, so they always carry the same
        /// ID.
        /// </summary>
        private const string EXCEPTION_ID = "830";
        #endregion
        #region // コンストラクタ

        /// <summary>
        /// CDtMustChangePasswordExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>          
        private CDtMustChangePasswordException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtMustChangePasswordExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>      
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtMustChangePasswordException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtMustChangePasswordException</returns>
        public static CDtMustChangePasswordException NewInstance(string i_message, System.Exception i_innerException) {
            // The lookup runs within this call, so the attributed caller sets the module ID.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: no module ID or error code is set.
            if (attribute == null) {
                return new CDtMustChangePasswordException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, the module ID and the computed code go to the public constructor.
            return new CDtMustChangePasswordException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtMustChangePasswordException</returns>
        public static CDtMustChangePasswordException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
