/*
 * Reconnection exception for a connection in service, derived from CDtDMSException and created
 * through NewInstance. The factory looks up the CDtApiIdAttribute on the current call stack and
 * appends EXCEPTION_ID to the message through createErrorIdString. When an attribute is found, it
 * also passes the module ID and the error code from getErrorCode to the public constructor. The
 * private two-argument constructor is reachable only through the factory.
 */
namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// DMSサーバへのサービス中に発生した再接続が発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtThereforeReconnectionException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// One ID feeds both the message suffix and the numeric error code.
        /// </summary>
        private const string EXCEPTION_ID = "930";
        #endregion

        #region // コンストラクタ
        /// <summary>
        /// CDtThereforeReconnectionExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        private CDtThereforeReconnectionException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtThereforeReconnectionExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtThereforeReconnectionException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtThereforeReconnectionException</returns>
        public static CDtThereforeReconnectionException NewInstance(string i_message, System.Exception i_innerException) {
            // The lookup sees the stack of this call, so the attributed caller sets the module ID.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the module ID and error code stay unset.
            if (attribute == null) {
                return new CDtThereforeReconnectionException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, its module ID and the code from getErrorCode go to the public
            // constructor.
            return new CDtThereforeReconnectionException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtThereforeReconnectionException</returns>
        public static CDtThereforeReconnectionException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
