using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// データベースファイルのテーブルが読めない(レコードがない等)場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtTableErrorException : Selnevel.iW.Common.Exception.CIwException
    {
        #region フィールド
        /// <summary>
        /// データベースファイルのパス
        /// </summary>
        private readonly string m_filePath;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_filePath">データベースファイルのパス</param>
        /// <param name="i_tableName">テーブル名</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtTableErrorException(string i_filePath, string i_tableName, string i_moduleId, MethodBase i_methodBase)
            : base(i_methodBase.DeclaringType.Name + "." + i_methodBase.Name + ": " + i_filePath + " [" + i_tableName + "]", i_moduleId)
        {
            m_filePath = i_filePath;
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_filePath">データベースファイルのパス</param>
        /// <param name="i_tableName">テーブル名</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtTableErrorException(string i_filePath, string i_tableName, string i_message, System.Exception i_innerException, string i_moduleId, MethodBase i_methodBase)
            : base(i_methodBase.DeclaringType.Name + "." + i_methodBase.Name + ": " + i_message + " " + i_filePath + " [" + i_tableName + "]", i_innerException, i_moduleId)
        {
            m_filePath = i_filePath;
        }

        /// <summary>
        /// Restores an exception that the variable DB helper sent over its pipe (CIwException.GetObjectData wrote it).
        /// </summary>
        /// <param name="info">serialized exception data</param>
        /// <param name="context">serialization context</param>
        protected CDtTableErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// データベースファイルのパス
        /// </summary>
        public string FilePath
        {
            get { return m_filePath; }
        }
        #endregion
    }
}
