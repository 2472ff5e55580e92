/*
 * Exception for a failed XML load, derived from CDtDMSException and created through NewInstance.
 * The factory tags the message and the error code with EXCEPTION_ID and with the API-ID attribute
 * found on the current call stack. GetObjectData adds the inherited module ID and return code to
 * the serialized data after the base fields. The private two-argument constructor keeps the
 * unattributed form behind the factory.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// RecycleXMLの読み込みに失敗したときに発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtRecycleXmlLoadException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// Feeds both the message suffix and the numeric error code.
        /// </summary>
        private const string EXCEPTION_ID = "760";
        #endregion

        #region // コンストラクタ

        /// <summary>
        /// CDtRecycleXmlLoadExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>          
        private CDtRecycleXmlLoadException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }
        /// <summary>
        /// CDtRecycleXmlLoadExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtRecycleXmlLoadException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtRecycleXmlLoadException</returns>
        public static CDtRecycleXmlLoadException NewInstance(string i_message, System.Exception i_innerException) {
            // The lookup runs in this call, so the attributed caller determines the module ID.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: no module ID or error code is set, though GetObjectData still writes
            // the inherited fields.
            if (attribute == null) {
                return new CDtRecycleXmlLoadException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, its module ID and the code from getErrorCode go to the public
            // constructor.
            return new CDtRecycleXmlLoadException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtRecycleXmlLoadException</returns>
        public static CDtRecycleXmlLoadException NewInstance(string i_message) {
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
