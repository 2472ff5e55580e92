using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// データベースファイルが他のプロセスで開かれている場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtAlreadyOpenAnotherProcessException : Selnevel.iW.Common.Exception.CIwException
    {
        #region フィールド
        /// <summary>
        /// 開かれているファイルのパス
        /// </summary>
        private readonly string m_filePath;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtAlreadyOpenAnotherProcessException(string i_filePath, string i_moduleId, MethodBase i_methodBase)
            : base(i_methodBase.DeclaringType.Name + "." + i_methodBase.Name + ": " + i_filePath, i_moduleId)
        {
            m_filePath = i_filePath;
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtAlreadyOpenAnotherProcessException(string i_filePath, string i_message, System.Exception i_innerException, string i_moduleId, MethodBase i_methodBase)
            : base(i_methodBase.DeclaringType.Name + "." + i_methodBase.Name + ": " + i_message + " " + i_filePath, i_innerException, i_moduleId)
        {
            m_filePath = i_filePath;
        }

        /// <summary>
        /// Restores an exception that the variable DB helper sent over its pipe (CIwException.GetObjectData wrote it).
        /// </summary>
        /// <param name="info">serialized exception data</param>
        /// <param name="context">serialization context</param>
        protected CDtAlreadyOpenAnotherProcessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 開かれているファイルのパス
        /// </summary>
        public string FilePath
        {
            get { return m_filePath; }
        }
        #endregion
    }
}
