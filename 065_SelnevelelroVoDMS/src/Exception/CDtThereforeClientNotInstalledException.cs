/*
 * Exception for a missing client installation at service start, derived from CDtDMSException and
 * created through NewInstance. The factory looks up the CDtApiIdAttribute on the current call
 * stack and decorates the message with EXCEPTION_ID through createErrorIdString. When an attribute
 * is found, it also supplies the module ID and the error code from getErrorCode to the public
 * constructor. The private two-argument constructor is used only for the unattributed case.
 */
namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// DMSサーバへのサービス開始時に発生するクライアント導入エラー例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtThereforeClientNotInstalledException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// One ID drives both the message suffix and the numeric error code.
        /// </summary>
        private const string EXCEPTION_ID = "870";
        #endregion
        #region // コンストラクタ
        /// <summary>
        /// CDtThereforeClientNotInstalledExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>  
        /// <param name="i_exception">内部例外</param>
        private CDtThereforeClientNotInstalledException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtThereforeClientNotInstalledExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・例外IDを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtThereforeClientNotInstalledException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">例外オブジェクト</param>  
        /// <returns>CDtThereforeClientNotInstalledException</returns>
        public static CDtThereforeClientNotInstalledException NewInstance(string i_message, System.Exception i_innerException) {
            // The lookup sees the stack of this call, so the attributed caller sets the module ID.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the private constructor leaves the module ID and error code unset.
            if (attribute == null) {
                return new CDtThereforeClientNotInstalledException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, its module ID and the code from getErrorCode(ApiNumber,
            // EXCEPTION_ID) go to the public constructor.
            return new CDtThereforeClientNotInstalledException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtThereforeClientNotInstalledException</returns>
        public static CDtThereforeClientNotInstalledException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
