using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// ファイルが存在しない場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtFileNotFoundException : CDtVariableCommonException
    {
        #region フィールド
        /// <summary>
        /// 見つからないファイルのパス
        /// </summary>
        private readonly string m_filePath;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_filePath">見つからないファイルのパス</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtFileNotFoundException(string i_filePath, string i_moduleId, MethodBase i_methodBase)
            : base(i_filePath, i_moduleId, i_methodBase)
        {
            m_filePath = i_filePath;
        }

        /// <summary>
        /// Restores an exception that the variable DB helper sent over its pipe (CIwException.GetObjectData wrote it).
        /// </summary>
        /// <param name="info">serialized exception data</param>
        /// <param name="context">serialization context</param>
        protected CDtFileNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 見つからないファイルのパス
        /// </summary>
        public string FilePath
        {
            get { return m_filePath; }
        }
        #endregion
    }
}
