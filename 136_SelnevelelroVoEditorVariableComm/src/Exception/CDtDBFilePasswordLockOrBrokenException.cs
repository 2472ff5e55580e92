using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// データベースファイルがパスワードで保護されているか、壊れている場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtDBFilePasswordLockOrBrokenException : CDtVariableCommonException
    {
        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtDBFilePasswordLockOrBrokenException(string i_message, string i_moduleId, MethodBase i_methodBase)
            : base(i_message, i_moduleId, i_methodBase)
        {
        }

        /// <summary>
        /// Restores an exception that the variable DB helper sent over its pipe (CIwException.GetObjectData wrote it).
        /// </summary>
        /// <param name="info">serialized exception data</param>
        /// <param name="context">serialization context</param>
        protected CDtDBFilePasswordLockOrBrokenException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
