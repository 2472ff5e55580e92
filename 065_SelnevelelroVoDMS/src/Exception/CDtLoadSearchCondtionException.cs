/*
 * Exception for a search-condition load that did not complete, derived from CDtDMSException and
 * built through NewInstance. The factory finds the CDtApiIdAttribute on the current call stack and
 * appends the exception ID to the message through createErrorIdString. When an attribute is found,
 * it also passes the module ID and the numeric code to the public constructor. The private
 * two-argument constructor keeps the unattributed form behind the factory.
 */
namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// チャートへの接続エラーによりDMSサーバ検索条件ファイルからの読み込みが完了しない場合に発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtLoadSearchCondtionException : CDtDMSException
    {
        #region // 定数定義
        /// <summary>
        /// Used both in the message suffix and in the error code.
        /// </summary>
        private const string EXCEPTION_ID = "820";
        #endregion
        #region // コンストラクタ

        /// <summary>
        /// CDtLoadSearchCondtionExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>          
        private CDtLoadSearchCondtionException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtLoadSearchCondtionExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtLoadSearchCondtionException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>  
        /// <returns>CDtLoadSearchCondtionException</returns>
        public static CDtLoadSearchCondtionException NewInstance(string i_message, System.Exception i_innerException)
        {
            // The lookup runs in this call, so the methods that called the factory decide the
            // attribute.
            CDtApiIdAttribute attribute = getAttribute();
            // No attribute: the instance gets no module ID or error code.
            if (attribute == null)
            {
                return new CDtLoadSearchCondtionException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException);
            }
            // With an attribute, the module ID and the code from getErrorCode(ApiNumber,
            // EXCEPTION_ID) go to the public constructor.
            return new CDtLoadSearchCondtionException(createErrorIdString(i_message, EXCEPTION_ID), i_innerException, attribute.ModuleId, getErrorCode(attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtLoadSearchCondtionException</returns>
        public static CDtLoadSearchCondtionException NewInstance(string i_message)
        {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
