/*
 * Timeout exception derived from CDtDMSException and built through NewInstance. The factory looks
 * up the CDtApiIdAttribute on the current call stack and appends EXCEPTION_ID to the message
 * through createErrorIdString. When an attribute is found, it also passes the module ID and the
 * error code from getErrorCode to the public constructor. The two-argument constructor is private,
 * so the unattributed form only comes from the factory.
 */
namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// DMSサーバへの接続がタイムアウトでの発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtOperationTimeoutException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// Used for both the message suffix and the numeric code.
        /// </summary>
        private const string EXCEPTION_ID = "920";
        #endregion

        #region // コンストラクタ

        /// <summary>
        /// CDtOperationTimeoutExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>
        private CDtOperationTimeoutException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtOperationTimeoutExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtOperationTimeoutException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtOperationTimeoutException</returns>
        public static CDtOperationTimeoutException NewInstance(string i_message, System.Exception i_innerException) {
            // The lookup sees the stack of this call, so the attributed caller sets the module ID.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the module ID and error code are left unset.
            if (attribute == null) {
                return new CDtOperationTimeoutException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, its module ID and the computed code go to the public constructor.
            return new CDtOperationTimeoutException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtOperationTimeoutException</returns>
        public static CDtOperationTimeoutException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
