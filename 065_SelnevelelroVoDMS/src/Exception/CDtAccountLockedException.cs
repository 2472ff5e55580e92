/*
 * Account-locked exception derived from CDtDMSException, normally built through NewInstance. The
 * factory tags the message and the error code with EXCEPTION_ID and with whatever API-ID attribute
 * getAttribute finds on the current call stack. The two-argument constructor is private, so an
 * instance without a module ID and error code can only come from the factory.
 */
namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    ///  アカウントロック中に発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtAccountLockedException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// Used both as the message suffix and in the numeric code, which keeps the two in step.
        /// </summary>
        private const string EXCEPTION_ID = "850";
        #endregion


        #region // コンストラクタ

        /// <summary>
        /// CDtAccountLockedExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>          
        private CDtAccountLockedException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtAccountLockedExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtAccountLockedException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">例外オブジェクト</param>  
        /// <returns>CDtAccountLockedException</returns>
        public static CDtAccountLockedException NewInstance(string i_message, System.Exception i_innerException) {
            // The lookup sees the stack of this call, so the attributed caller determines the
            // module ID.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the private constructor is used, and no module ID or error code is
            // set.
            if (attribute == null) {
                return new CDtAccountLockedException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, the module ID and the code that getErrorCode computes from
            // ApiNumber and EXCEPTION_ID go to the public constructor.
            return new CDtAccountLockedException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtAccountLockedException</returns>
        public static CDtAccountLockedException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }

        #endregion
    }
}
