using System;
using Selnevel.elroVo.DMS;
using System.Security;
using System.Security.Permissions;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DMS.LibraryManager;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// ライブラリの重複チェックを行い重複データが有効な場合の例外クラス
    /// </summary>
    [Serializable]
    public class CDtLibraryDuplicatedException : CDtLibraryException
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>        
        /// <param name="i_message">例外メッセージ</param>
        /// <returns>なし</returns>
        public CDtLibraryDuplicatedException(CDtLibraryData i_libraryData, string i_message)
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
        public CDtLibraryDuplicatedException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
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
        public CDtLibraryDuplicatedException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_libraryData, i_message, i_exception, i_moduleId, i_errorCode)
        {
            this.LibraryData = i_libraryData;  // Assignment to write-only property causes FxCop
        }

        #endregion

        #region メソッド
        /// <summary>
        /// クラスのインスタンスを生成して返す為のメソッド
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>        
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_exception">例外クラス</param>
        /// <returns>生成したクラスのインスタンス</returns>
        public static CDtLibraryDuplicatedException NewInstance(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
        {
            // Without the API attribute, only the message tagged with error ID 420 and the inner
            // exception are set. With it, the module ID and an error code built from the API
            // number and 420 are added.
            CDtApiIdAttribute att = getAttribute();
            if (att == null)
            {
                // 420 is the error ID of this class. The count-overflow exception uses 410 with
                // the same helpers.
                return new CDtLibraryDuplicatedException(i_libraryData, CDtLibraryException.createErrorIdString(i_message, "420"), i_exception);
            }
            return new CDtLibraryDuplicatedException(i_libraryData,
                            CDtLibraryException.createErrorIdString(i_message, "420"),
                            i_exception,
                            att.ModuleId, getErrorCode(att.ApiNumber, "420"));
        }

        /// <summary>
        /// クラスのインスタンスを生成して返す為のメソッド
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>        
        /// <param name="i_message">例外メッセージ</param>
        /// <returns>生成したクラスのインスタンス</returns>
        public static CDtLibraryDuplicatedException NewInstance(CDtLibraryData i_libraryData, string i_message)
        {
            // Delegates with a null inner exception, so both overloads build the message in the
            // same way.
            return NewInstance(i_libraryData, i_message, null);
        }
        #endregion
    }
}
