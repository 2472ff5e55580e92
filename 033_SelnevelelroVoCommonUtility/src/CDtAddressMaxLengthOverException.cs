using System;
using Selnevel.iW.Common.Exception;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Common.Utility
{
    /// <summary>
    /// 格納アドレスの最大長オーバ時のエラー処理を表現するクラス。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtAddressMaxLengthOverException : CIwException
    {
        // プロパティ
        #region プロパティ

        /// <summary>
        /// アドレスの最大長を取得する
        /// </summary>
        /// <value>アドレスの最大長</value>
        public int AddressMaxLength
        {
            // Set after construction, since no constructor takes it. A thrown instance reports 0
            // unless the thrower assigns it.
            get;
            set;
        }
        #endregion

        #region デフォルトコンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtAddressMaxLengthOverException()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public CDtAddressMaxLengthOverException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外ハンドル</param>
        public CDtAddressMaxLengthOverException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="moduleId">モジュールＩＤ</param>
        /// <param name="returnCode">リターンコード</param>
        public CDtAddressMaxLengthOverException(string message, string moduleId, int returnCode)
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
        public CDtAddressMaxLengthOverException(string message, Exception innerException, string i_moduleId, int i_returnCode)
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
            // The limit is added under the key "AddressMaxLength" after the base data. That key
            // string, not the property name, defines the serialized form. The Demand attribute
            // requires serialization formatter permission from the caller.
            base.GetObjectData(info, context);
            info.AddValue("AddressMaxLength", this.AddressMaxLength);
        }
        #endregion
    }
}
