using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// データベースファイルを開くドライバ(Access データベースエンジン)が見つからない場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtAccessDBEngineNotFoundException : Selnevel.iW.Common.Exception.CIwException
    {
        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtAccessDBEngineNotFoundException(string i_moduleId, MethodBase i_methodBase)
            : base(i_methodBase.DeclaringType.Name + "." + i_methodBase.Name + ": Access database engine not found", i_moduleId)
        {
        }

        /// <summary>
        /// Restores an exception that the variable DB helper sent over its pipe (CIwException.GetObjectData wrote it).
        /// </summary>
        /// <param name="info">serialized exception data</param>
        /// <param name="context">serialization context</param>
        protected CDtAccessDBEngineNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
