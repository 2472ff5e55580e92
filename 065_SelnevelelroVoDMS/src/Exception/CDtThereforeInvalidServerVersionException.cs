/*
 * Exception for a server version mismatch at service start, derived from CDtDMSException and
 * created through NewInstance. The factory reads the CDtApiIdAttribute from the current call stack
 * and appends EXCEPTION_ID to the message through createErrorIdString. When an attribute is
 * present, it also passes the module ID and the numeric code from getErrorCode to the public
 * constructor. The two-argument constructor is private, so the unattributed form only comes from
 * the factory.
 */
namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// DMSサーバへのサービス開始時に発生するサーババージョンが不整合エラー例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtThereforeInvalidServerVersionException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// Shared by the message suffix and the numeric error code, keeping both in step.
        /// </summary>
        private const string EXCEPTION_ID = "900";
        #endregion
        #region // コンストラクタ

        /// <summary>
        /// CDtThereforeInvalidServerVersionExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        private CDtThereforeInvalidServerVersionException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtThereforeInvalidServerVersionExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>      
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtThereforeInvalidServerVersionException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtThereforeInvalidServerVersionException</returns>
        public static CDtThereforeInvalidServerVersionException NewInstance(string i_message, System.Exception i_innerException) {
            // The attribute found depends on which attributed methods called the factory.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the instance gets no module ID or error code.
            if (attribute == null) {
                return new CDtThereforeInvalidServerVersionException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, its module ID and the computed code go to the public constructor.
            return new CDtThereforeInvalidServerVersionException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtThereforeInvalidServerVersionException</returns>
        public static CDtThereforeInvalidServerVersionException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
