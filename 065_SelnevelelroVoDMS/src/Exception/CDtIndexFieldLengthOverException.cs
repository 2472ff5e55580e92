/*
 * Index-field-length exception derived from CDtDMSException that can carry the offending item
 * property as an untyped object. Both constructors are private and there is no one-argument
 * overload, so NewInstance(message, inner) is the only way to create one. It tags the message and
 * the error code with EXCEPTION_ID and with the API-ID attribute from the call stack. The caller
 * assigns ItemProperty afterwards, and GetObjectData writes it out.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// インデックス欄文字列長超過例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtIndexFieldLengthOverException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// Drives both the message suffix and the numeric error code.
        /// </summary>
        private const string EXCEPTION_ID = "940";
        #endregion

        #region // プロパティ
        /// <summary> アイテムプロパティ</summary>
        public object ItemProperty { get; set; }
        #endregion

        #region // コンストラクタ

        /// <summary>
        /// CDtIndexFieldLengthOverExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・例外オブジェクトを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">例外オブジェクト</param>
        private CDtIndexFieldLengthOverException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtIndexFieldLengthOverExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・例外オブジェクト・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">例外オブジェクト</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        private CDtIndexFieldLengthOverException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }
        #endregion

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">例外オブジェクト</param>  
        /// <returns>CDtIndexFieldLengthOverException</returns>
        public static CDtIndexFieldLengthOverException NewInstance(string i_message, System.Exception i_innerException) {
            // The lookup sees the stack of this call, so the attributed caller decides the module
            // ID.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: no module ID or error code is set.
            if (attribute == null) {
                return new CDtIndexFieldLengthOverException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, the module ID and the code from getErrorCode go to the
            // four-argument constructor.
            return new CDtIndexFieldLengthOverException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));

        }

        /// <summary>
        /// 指定された情報を使用して、SerializationInfoを設定します。
        /// </summary>
        /// <param name="info"> シリアル化オブジェクトデータ</param>
        /// <param name="context">転送先および転送元の情報</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // スーパークラスのシリアライズ
            base.GetObjectData(info, context);
            // Any object placed in ItemProperty must itself be serializable, or the formatter
            // fails while writing this exception. Null is written as null.
            info.AddValue("ItemProperty", ItemProperty);
        }
    }
}
