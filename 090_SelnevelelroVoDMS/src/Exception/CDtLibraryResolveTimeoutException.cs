/*
 * Specializes the library exception with exception ID "450", used both in the message suffix and
 * in the derived numeric error code. Its two factories follow the base pattern: find the outermost
 * method on the stack that carries CDtApiIdAttribute, add the suffix through the shared
 * createErrorIdString, and choose the constructor with module and code only when that attribute
 * exists. The constructors hand the library to the base, which puts its name and root path in
 * front of the message.
 */
using System;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// 目次情報生成処理の再試行中止時にスローされる例外です。<p/>
    /// </summary>
    [Serializable]
    public class CDtLibraryResolveTimeoutException : CDtLibraryException
    {
        /// <summary>
        /// 例外ID
        /// </summary>
        private const string EXCEPTION_ID = "450";

        /// <summary>
        /// <see cref="CDtLibraryResolveTimeoutException"/> を新しく作成し指定されたメッセージを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        public CDtLibraryResolveTimeoutException(CDtLibraryData i_libraryData, string i_message)
            : base(i_libraryData, i_message)
        {
        }

        /// <summary>
        /// <see cref="CDtLibraryResolveTimeoutException"/> を新しく作成し指定されたメッセージと<see cref="Exception"/>を設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        public CDtLibraryResolveTimeoutException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
            : base(i_libraryData, i_message, i_exception)
        {
            this.LibraryData = i_libraryData;
        }

        /// <summary>
        /// <see cref="CDtLibraryResolveTimeoutException"/>
        /// を新しく作成し指定されたメッセージ、<see cref="Exception"/>、モジュールID、エラーコードを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        /// <param name="i_moduleId">ModuleID(DMS:410, FH:420)</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtLibraryResolveTimeoutException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_libraryData, i_message, i_exception, i_moduleId, i_errorCode)
        {
            this.LibraryData = i_libraryData;
        }

        /// <summary>
        /// <see cref="CDtLibraryResolveTimeoutException"/> を新しく作成し指定されたメッセージと<see cref="Exception"/>を設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュール及びエラーコードを付与します。</remarks>
        public static CDtLibraryResolveTimeoutException NewInstance(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
        {
            // The inherited stack walk reports the outermost attributed caller, so nested API
            // calls are reported under the outer API.
            CDtApiIdAttribute apiId = CDtLibraryResolveTimeoutException.getAttribute();

            // With no attributed API no module or code can be formed, so the shorter constructor
            // is used.
            if (apiId == null)
            {
                // The message is unchanged in this branch, since createErrorIdString's own lookup
                // also finds no attribute.
                return new CDtLibraryResolveTimeoutException(i_libraryData, CDtLibraryException.createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }

            // Example: ModuleId "410" and ApiNumber "12" give the suffix "E41012450" and error
            // code 12450; an ApiNumber that does not parse gives -1.
            return new CDtLibraryResolveTimeoutException(i_libraryData, CDtLibraryException.createErrorIdString(i_message, EXCEPTION_ID), i_exception, apiId.ModuleId, getErrorCode(apiId.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// <see cref="CDtLibraryResolveTimeoutException"/> を新しく作成し指定されたメッセージを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュール及びエラーコードを付与します。</remarks>
        public static CDtLibraryResolveTimeoutException NewInstance(CDtLibraryData i_libraryData, string i_message)
        {
            // A null cause sends this overload into the three-argument factory, so both overloads
            // apply the same lookup and suffix rules.
            return CDtLibraryResolveTimeoutException.NewInstance(i_libraryData, i_message, null);
        }
    }
}
