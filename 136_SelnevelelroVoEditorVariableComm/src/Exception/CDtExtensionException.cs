using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// サポートされていない拡張子のファイルの場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtExtensionException : CDtVariableCommonException
    {
        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtExtensionException(string i_moduleId, MethodBase i_methodBase)
            : base(i_moduleId, i_methodBase)
        {
        }

        /// <summary>
        /// Restores an exception that the variable DB helper sent over its pipe (CIwException.GetObjectData wrote it).
        /// </summary>
        /// <param name="info">serialized exception data</param>
        /// <param name="context">serialization context</param>
        protected CDtExtensionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
