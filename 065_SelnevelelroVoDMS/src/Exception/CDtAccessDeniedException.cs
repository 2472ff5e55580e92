/*
 * Access-denied exception derived from CDtSecurityException and created through its static
 * NewInstance factories. The factories stamp the message, and when possible the error code, with
 * the exception ID "010" and with the API-ID attribute found on the current call stack. The one-
 * and two-argument constructors are protected, so outside code goes through NewInstance or the
 * public four-argument constructor.
 */
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// アクセス権限例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtAccessDeniedException : CDtSecurityException
    {
        #region // コンストラクタ

        /// <summary>
        /// CDtAccessDeniedExceptionクラスの新規インスタンスを初期化します（エラーメッセージのみ指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        protected CDtAccessDeniedException(string i_message)
            : base(i_message)
        {
        }

        /// <summary>
        /// CDtAccessDeniedExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>     
        protected CDtAccessDeniedException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        /// <summary>
        /// CDtAccessDeniedExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtAccessDeniedException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }
        #endregion

        /// <summary>
        /// The attribute lookup runs inside this call, so the methods that called the factory
        /// decide the module ID.
        /// </summary>
        public static CDtAccessDeniedException NewInstance(string i_message, System.Exception i_exception)
        {
            CDtApiIdAttribute attribute = getAttribute();
            // Without an attribute the message still passes through createErrorIdString, and the
            // instance gets no module ID or error code.
            if (attribute == null)
            {
                return new CDtAccessDeniedException(createErrorIdString(i_message, "010"), i_exception);
            }
            // With an attribute, its module ID and the code from getErrorCode go to the public
            // constructor. "010" appears twice here and in the branch above, so all three must
            // change together.
            return new CDtAccessDeniedException(createErrorIdString(i_message, "010"), i_exception, attribute.ModuleId, getErrorCode(attribute.ApiNumber, "010"));
        }

        public static CDtAccessDeniedException NewInstance(string i_message)
        {
            // Same as the two-argument factory, with a null inner exception.
            return NewInstance(i_message, null);
        }

    }
}
