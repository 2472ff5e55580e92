/*
 * Exception type for an index field that cannot be found, derived from CDtDMSException and created
 * through NewInstance. The factory looks up the CDtApiIdAttribute on the current stack and
 * decorates the message with EXCEPTION_ID. When an attribute is found, it passes the attribute's
 * module ID and the code from getErrorCode to the public constructor. The two-argument constructor
 * is private, so the unattributed form is only reachable through the factory.
 */
namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// DMSサーバ検索条件ファイルで指定したインデックス欄がドキュメントタイプ定義内に存在しない場合に発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtIndexNotFoundException : CDtDMSException
    {
        #region // 定数定義
        /// <summary>
        /// Shared by the message suffix and the error code, keeping them in step.
        /// </summary>
        private const string EXCEPTION_ID = "790";
        #endregion

        #region // コンストラクタ

        /// <summary>
        /// CDtIndexNotFoundExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>          
        private CDtIndexNotFoundException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        /// <summary>
        /// CDtIndexNotFoundExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtIndexNotFoundException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtIndexNotFoundException</returns>
        public static CDtIndexNotFoundException NewInstance(string i_message, System.Exception i_innerException)
        {
            // The lookup sees the stack of this call, so the attributed caller determines the
            // module ID.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the private constructor leaves the module ID and error code unset.
            if (attribute == null)
            {
                return new CDtIndexNotFoundException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // Both the message and the code use EXCEPTION_ID; the code also takes the attribute's
            // ApiNumber.
            return new CDtIndexNotFoundException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtIndexNotFoundException</returns>
        public static CDtIndexNotFoundException NewInstance(string i_message)
        {
            // Delegates with a null inner exception.
            return NewInstance(i_message,null);
        }
        #endregion
    }
}
