/*
 * Exception type built on CIwException; its three constructors forward the message, inner
 * exception and module ID to the matching base constructors. GetObjectData adds no fields of its
 * own and forwards to the base only when a SerializationInfo is given. The SecurityPermission
 * attribute demands serialization-formatter permission from callers of that method.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;


namespace Selnevel.elroVo.Common.SystemSettings.Exceptions {
    /// <summary>
    /// 設定Add画面,登録時に例外が発生した場合の例外クラス。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtAlreadyOpenException : Selnevel.iW.Common.Exception.CIwException {
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生時に使え内部で宣言されたMethodBase</param>
        public CDtAlreadyOpenException(string moduleId, MethodBase i_methodBase)
            : base(moduleId) {
        }
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生時に使え内部で宣言されたMethodBase</param>
        public CDtAlreadyOpenException(string message, string moduleId, MethodBase i_methodBase)
            : base(message, moduleId) {
        }
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外</param>
        /// <param name="moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生時に使え内部で宣言されたMethodBase</param>
        public CDtAlreadyOpenException(string message, Exception innerException, string moduleId, MethodBase i_methodBase)
            : base(message, innerException, moduleId) {
        }
        
        /// <summary>
        /// 例外説明を指定してください。
        /// </summary>
        /// <param name="info">実例をシリアル化または逆シリアル化した保存先と取り出し元のデータ</param>
        /// <param name="context">シリアライせーションストリームの送信元と送信先と取り出し元のデータ</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // A null info skips the base call, so nothing is written and this method raises
            // nothing for that case; any non-null info is passed on with its context unchanged.
            if (info != null) {
                base.GetObjectData(info, context);
            }
        }
    }
}
