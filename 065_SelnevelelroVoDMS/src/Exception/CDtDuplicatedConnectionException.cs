/*
 * Duplicate-connection exception derived from CDtDMSException that can also record the connecting
 * node. NewInstance tags the message and the error code with EXCEPTION_ID and with the API-ID
 * attribute from the call stack. Neither a factory nor a constructor here sets ConnectingNode, so
 * the caller assigns it after creation. GetObjectData writes that node into the serialized data
 * next to the base fields.
 */
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// DMSサーバにて、既に同職が接続しているために発生する重複接続例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtDuplicatedConnectionException : CDtDMSException {
        #region // 定数定義
        /// <summary>
        /// Shared by the message suffix and the numeric error code.
        /// </summary>
        private const string EXCEPTION_ID = "860";
        #endregion
        #region // プロパティ
        /// <summary> 接続したノード</summary>
        public string ConnectingNode { get; set; }
        #endregion

        #region // コンストラクタ
        /// <summary>
        /// CDtDuplicatedConnectionExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        private CDtDuplicatedConnectionException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtDuplicatedConnectionExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtDuplicatedConnectionException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">例外オブジェクト</param>  
        /// <returns>CDtDuplicatedConnectionException</returns>
        public static CDtDuplicatedConnectionException NewInstance(string i_message, System.Exception i_innerException) {
            // The attribute lookup runs within this call, so it reflects the methods that called
            // the factory.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the private constructor is used, and no module ID or error code is
            // set.
            if (attribute == null) {
                return new CDtDuplicatedConnectionException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, the module ID and the computed code go to the public
            // four-argument constructor.
            return new CDtDuplicatedConnectionException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtDuplicatedConnectionException</returns>
        public static CDtDuplicatedConnectionException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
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

            // Stored under the literal key "ConnectingNode" after the base data, and a null node
            // is stored as null. The SecurityPermission demand above requires callers to hold
            // serialization-formatter permission.
            info.AddValue("ConnectingNode", ConnectingNode);
        }
        #endregion
    }
}
