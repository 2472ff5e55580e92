using System;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Common.Utility
{
    /// <summary>
    /// 日付の範囲オーバのとき、エラー処理を表現するクラス。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtDateTimeRangeOverException : CIwException
    {
        // デフォルトコンストラクタ
        #region デフォルトコンストラクタ

        /// <summary>
        /// 日付の指定が不正の時のコンストラクタ
        /// </summary>
        public CDtDateTimeRangeOverException()
            : base()
        {
        }

        /// <summary>
        /// 日付の指定が不正の時のコンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public CDtDateTimeRangeOverException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 日付の指定が不正の時のコンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外ハンドル</param>
        public CDtDateTimeRangeOverException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// 日付の指定が不正の時のコンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="moduleId">モジュールＩＤ</param>
        /// <param name="returnCode">リターンコード</param>
        public CDtDateTimeRangeOverException(string message, string moduleId, int returnCode)
           : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// 日付の指定が不正の時のコンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">内部例外ハンドル</param>
        /// <param name="i_moduleId">モジュールＩＤ</param>
        /// <param name="i_returnCode">リターンコード</param>
        public CDtDateTimeRangeOverException(string message, Exception innerException, string i_moduleId, int i_returnCode)
                : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
        #endregion
        #region プロパティ

        /// <summary>
        /// 日付の最小値を取得する
        /// </summary>
        /// <value>日付の最小値</value>
        public DateTime MinDateTime
        {
            // canUseDateTime sets this to 00:00:00 of the lower bound's date and MaxDateTime to
            // 23:59:59 of the upper bound's date, both with Kind Utc. Through the constructors
            // alone both stay DateTime.MinValue.
            get;
            set;
        }

        /// <summary>
        /// 日付の最大値を取得する
        /// </summary>
        /// <value>日付の最大値</value>
        public DateTime MaxDateTime
        {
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
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // After the base data, this adds the module ID and return code under the keys "Module
            // ID" and "Retuen Code". These key strings must stay exactly as written to keep the
            // serialized form. The Demand requires serialization formatter permission from the
            // caller.
            base.GetObjectData(info, context);
            info.AddValue("Module ID", this._ModuleId);
            info.AddValue("Retuen Code", this._returnCode);
        }
        #endregion
    }
}
