/*
 * Exception for a folder name, file name or extension that is longer than allowed, carrying a
 * separate limit for each of the three. The constructors only forward the message, inner
 * exception, module ID and return code to CIwException; the limits are filled in afterwards
 * through the property setters. GetObjectData then writes all three limits to the serialized data
 * next to the base fields.
 */
using System;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Common.Utility
{
    /// <summary>
    /// 文字列の最大長オーバ時のエラー処理を表現するクラス。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtNameOrExtensionMaxLengthOverException : CIwException
    {
        // プロパティ
        #region プロパティ

        /// <summary>
        /// フォルダ名の文字列の最大長を取得する
        /// </summary>
        /// <value>フォルダ名の文字列の最大長</value>
        public int FolderNameMaxLength
        {
            // Starts at 0; no constructor sets it, so the thrower must assign it.
            get;
            set;
        }

        /// <summary>
        /// ファイル名の文字列の最大長を取得する
        /// </summary>
        /// <value>ファイル名の文字列の最大長</value>
        public int FileNameMaxLength
        {
            // Starts at 0 like the other two limits and is set only through the setter.
            get;
            set;
        }

        /// <summary>
        /// 拡張子の文字列の最大長を取得する
        /// </summary>
        /// <value>拡張子の文字列の最大長</value>
        public int ExtensionMaxLength
        {
            // Starts at 0 like the other two limits and is set only through the setter.
            get;
            set;
        }
        #endregion

        #region デフォルトコンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtNameOrExtensionMaxLengthOverException()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public CDtNameOrExtensionMaxLengthOverException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外ハンドル</param>
        public CDtNameOrExtensionMaxLengthOverException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="moduleId">モジュールＩＤ</param>
        /// <param name="returnCode">リターンコード</param>
        public CDtNameOrExtensionMaxLengthOverException(string message, string moduleId, int returnCode)
           : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外ハンドル</param>
        /// <param name="i_moduleId">モジュールＩＤ</param>
        /// <param name="i_returnCode">リターンコード</param>
        public CDtNameOrExtensionMaxLengthOverException(string message, Exception innerException, string i_moduleId, int i_returnCode)
                : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 追加された値を GetObjectData メソッド
        /// </summary>
        /// <param name="info">データ</param>
        /// <param name="context">文脈</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base fields are written first; the three limits follow under their own property
            // names, including any left at 0.
            base.GetObjectData(info, context);
            info.AddValue("FolderNameMaxLength", this.FolderNameMaxLength);
            info.AddValue("FileNameMaxLength", this.FileNameMaxLength);
            info.AddValue("ExtensionMaxLength", this.ExtensionMaxLength);
        }
        #endregion
    }
}
