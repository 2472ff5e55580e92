/*
 * Exception raised when a value is not among a property's allowed choices. The constructors that
 * take a value always use one fixed message and keep the value in InvalidChoice, which
 * GetObjectData adds to the serialized data.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.Utility
{
    /// <summary>
    /// 無効な選択リストの指定のとき、エラー処理を表現するクラス。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtInvalidChoiceException : CIwException
    {
        /// <summary>選択リストの指定が不正の時のエラーメッセージ</summary>
        private const string INVALID_CHOICE_ERROR_MESSAGE = "The Choice of input parameter is the invalid choice.";

        // コンストラクタ
        #region コンストラクタ

        /// <summary>
        /// 選択リストの指定が不正の時のコンストラクタ
        /// </summary>
        /// <param name="i_restrictData">規従チェックの結果 </param>
        public CDtInvalidChoiceException(string i_restrictData)
            : base(INVALID_CHOICE_ERROR_MESSAGE)
        {
            // The rejected value goes into InvalidChoice, not into the message, which stays the
            // same for every value; canUseChoice passes the value here.
            this.InvalidChoice = i_restrictData;
        }

        /// <summary>
        /// 選択リストの指定が不正の時のコンストラクタ
        /// </summary>
        /// <param name="i_restrictData">規従チェックの結果 </param>
        /// <param name="moduleId">モジュール ID</param>
        /// <param name="returnCode">リターンコード</param>
        public CDtInvalidChoiceException(string i_restrictData, string moduleId, int returnCode)
            : base(INVALID_CHOICE_ERROR_MESSAGE, moduleId, returnCode)
        {
            // Same as the one-argument form, with module ID and return code forwarded to
            // CIwException.
            this.InvalidChoice = i_restrictData;
        }
        #endregion

        // デフォルトコンストラクタ
        #region デフォルトコンストラクタ

        /// <summary>
        /// 選択リストの指定が不正の時のコンストラクタ
        /// </summary>
        public CDtInvalidChoiceException()
            : base()
        {
        }
        #endregion
        #region プロパティ

        /// <summary>
        /// 選択リストの指定が不正の時のプロパティ
        /// </summary>
        /// <value>選択リストの指定が不正</value>
        public string InvalidChoice
        {
            // Null when the parameterless constructor is used, since only the value-taking
            // constructors set it.
            get;
            set;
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
            // Base data is written first, then the value under the key "InvalidChoice"; a null
            // value is stored as null.
            base.GetObjectData(info, context);
            info.AddValue("InvalidChoice", this.InvalidChoice);
        }
        #endregion
    }
}
