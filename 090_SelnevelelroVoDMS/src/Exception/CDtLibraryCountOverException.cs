using System;
using Selnevel.elroVo.DMS;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DMS.LibraryManager;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// ライブラリの設定数が上限値を超えた場合の例外クラス
    /// </summary>
    [Serializable]
    public class CDtLibraryCountOverException : CDtLibraryException
    {
        #region 内部クラス
        /// <summary>
        /// 例外判定パーツ
        /// </summary>
        internal enum DtPartType
        {
            /// <summary> 全体 </summary>
            ELROVO,
            /// <summary> ライブラリ </summary>
            LIBRARY
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 設定数が上限を超過した原因パーツ
        /// </summary>
        internal DtPartType CountOverPart { get; set; }

        /// <summary>
        /// 上限値
        /// </summary>
        public int MaxCount { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>        
        /// <param name="i_message">例外メッセージ</param>
        /// <returns>なし</returns>
        public CDtLibraryCountOverException(CDtLibraryData i_libraryData, string i_message)
            : base(i_libraryData, i_message)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>        
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_exception">例外クラス</param>
        /// <returns>なし</returns>
        public CDtLibraryCountOverException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
            : base(i_libraryData, i_message, i_exception)
        {
            this.LibraryData = i_libraryData;  // Assignment to write-only property causes FxCop
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>        
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_exception">例外クラス</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">内部エラーコード</param>            
        /// <returns>なし</returns>
        public CDtLibraryCountOverException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_libraryData, i_message, i_exception, i_moduleId, i_errorCode)
        {
            this.LibraryData = i_libraryData;  // Assignment to write-only property causes FxCop
        }

        #endregion

        #region メソッド
        /// <summary>
        /// オブジェクトのデータを取得する
        /// </summary>       
        /// <param name="info">シリアライズ化したオブジェクトのデータ</param>                
        /// <param name="context">シリアライズ化機能の状態</param>         
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds nothing to the base data. The override keeps the serialization formatter
            // permission demand on this type.
            base.GetObjectData(info, context);
        }
        /// <summary>
        /// クラスのインスタンスを生成して返す為のメソッド
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>        
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_exception">例外クラス</param>
        /// <returns>生成したクラスのインスタンス</returns>
        public static CDtLibraryCountOverException NewInstance(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
        {
            // The API attribute decides which constructor is used. Without it, the exception
            // carries only the message tagged with error ID 410 and the inner exception. With it,
            // the exception also carries the module ID and an error code built from the API number
            // and 410.
            CDtApiIdAttribute att = getAttribute();
            if (att == null)
            {
                // 410 is the error ID this class passes to both createErrorIdString and
                // getErrorCode. CDtLibraryDuplicatedException uses 420 through the same helpers.
                return new CDtLibraryCountOverException(i_libraryData, CDtLibraryException.createErrorIdString(i_message, "410"), i_exception);
            }
            return new CDtLibraryCountOverException(i_libraryData,
                            CDtLibraryException.createErrorIdString(i_message, "410"),
                            i_exception,
                            att.ModuleId, getErrorCode(att.ApiNumber, "410"));
        }

        /// <summary>
        /// クラスのインスタンスを生成して返す為のメソッド
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>        
        /// <param name="i_message">例外メッセージ</param>
        /// <returns>生成したクラスのインスタンス</returns>
        public static CDtLibraryCountOverException NewInstance(CDtLibraryData i_libraryData, string i_message)
        {
            // Same as the three-argument overload with a null inner exception, so both overloads
            // tag the message the same way.
            return NewInstance(i_libraryData, i_message, null);
        }
        #endregion
    }
}
