/*
 * Exception types for a failure to access a monitored folder of the new-document auto-execution
 * feature. The base type passes the folder path to Exception as its message and also keeps it in
 * FolderPath. GetObjectData adds that property to the serialized data after the base fields. The
 * derived type adds no members and only marks the case where the folder is already locked, so
 * callers can catch it separately or catch both through the base type.
 */
using System;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// CDtAutoExecutionFolderのエラーを表す例外クラス
    /// </summary>
    [Serializable()]
    public class CDtAutoExecutionFolderAccessException : Exception
    {
        /// <summary>
        /// 例外発生時のフォルダパス
        /// </summary>
        public string FolderPath
        {
            get;
            private set;
        }

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_folderPath">新着文書取り込み監視対象フォルダパス</param>
        /// <param name="i_innerException">内部例外</param>
        public CDtAutoExecutionFolderAccessException(string i_folderPath, Exception i_innerException)
            : base(i_folderPath, i_innerException)
        {
            this.FolderPath = i_folderPath;
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// 例外オブジェクトをシリアル化します
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The path is stored under the key "FolderPath", after the base exception fields
            // written by the call above.
            info.AddValue("FolderPath", this.FolderPath);
        }
        #endregion
    }

    /// <summary>
    /// CDtAutoExecutionFolderの自動実行監視フォルダがすでに参照してロックされている場合に発生する例外
    /// </summary>
    [Serializable()]
    public class CDtAutoExecutionFolderAlreadyLockedException : CDtAutoExecutionFolderAccessException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_folderPath">新着文書取り込み監視対象フォルダパス</param>
        /// <param name="i_innerException">内部例外</param>
        public CDtAutoExecutionFolderAlreadyLockedException(string i_folderPath, Exception i_innerException)
            : base(i_folderPath, i_innerException)
        {
        }
    }
}
