/*
 * Exception for the file-group count reaching its upper limit, derived from CDtDMSException and
 * created through NewInstance. The factory tags the message and the error code with EXCEPTION_ID
 * and with the API-ID attribute found on the current call stack. GetObjectData adds the inherited
 * module ID and return code to the serialized data after the base fields. The private two-argument
 * constructor keeps the unattributed form behind the factory.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// 排他中ファイル群数が上限値に達したときに発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtRecycleMaxCountOverException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// Feeds both the message suffix and the numeric error code.
        /// </summary>
        private const string EXCEPTION_ID = "770";
        #endregion
        #region // コンストラクタ

        /// <summary>
        /// CDtRecycleMaxCountOverExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>          
        private CDtRecycleMaxCountOverException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtRecycleMaxCountOverExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtRecycleMaxCountOverException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtRecycleMaxCountOverException</returns>
        public static CDtRecycleMaxCountOverException NewInstance(string i_message, System.Exception i_innerException) {
            // The lookup runs in this call, so the attributed caller determines the module ID.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: no module ID or error code is set, yet GetObjectData still writes the
            // inherited fields as they stand.
            if (attribute == null) {
                return new CDtRecycleMaxCountOverException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, its module ID and the code from getErrorCode go to the public
            // constructor.
            return new CDtRecycleMaxCountOverException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtRecycleMaxCountOverException</returns>
        public static CDtRecycleMaxCountOverException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }

        /// <summary>
        /// 指定された情報を使用して、SerializationInfoを設定します。
        /// </summary>
        /// <param name="info"> シリアル化オブジェクトデータ</param>
        /// <param name="context">転送先および転送元の情報</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // スーパークラスのシリアライズ
            base.GetObjectData(info, context);

            // The inherited module ID is added under the literal key "Module ID" after the base
            // data. The permission demand above requires serialization-formatter permission from
            // callers.
            info.AddValue("Module ID", _ModuleId);

            // The inherited return code is stored under the key "Retuen Code", spelled as it
            // stands here. Renaming the key changes the serialized form.
            info.AddValue("Retuen Code", _returnCode);
        }
        #endregion
    }
}
