/*
 * Specializes the library exception for a library that cannot be found, using exception ID "430"
 * in the message suffix and in the derived error code. Its factories follow the base class: they
 * find the outermost attributed API on the stack, add the suffix through the shared
 * createErrorIdString, and leave the library prefix to the base constructors. Two more factories
 * take an error code from the caller, which is then used as given instead of being derived from
 * the API number.
 */
using System;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// ライブラリ接続共通例外のサブクラスで「ライブラリが見つからない」場合にスローされる例外です。<p/>
    /// </summary>
    [Serializable]
    public class CDtLibraryNotFoundException : CDtLibraryException
    {
        /// <summary>
        /// 例外ID
        /// </summary>
        private const string EXCEPTION_ID = "430";

        /// <summary>
        /// <see cref="CDtLibraryNotFoundException"/> を新しく作成し指定されたメッセージを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        public CDtLibraryNotFoundException(CDtLibraryData i_libraryData, string i_message)
            : base(i_libraryData, i_message)
        {
        }

        /// <summary>
        /// <see cref="CDtLibraryNotFoundException"/> を新しく作成し指定されたメッセージと<see cref="Exception"/>を設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        public CDtLibraryNotFoundException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
            : base(i_libraryData, i_message, i_exception)
        {
            this.LibraryData = i_libraryData;
        }

        /// <summary>
        /// <see cref="CDtLibraryNotFoundException"/> を新しく作成し指定されたメッセージ、<see cref="Exception"/>、モジュールID、エラーコードを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        /// <param name="i_moduleId">ModuleID(DMS:410, FH:420)</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtLibraryNotFoundException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_libraryData, i_message, i_exception, i_moduleId, i_errorCode)
        {
            this.LibraryData = i_libraryData;
        }

        /// <summary>
        /// <see cref="CDtLibraryNotFoundException"/> を新しく作成し指定されたメッセージと<see cref="Exception"/>を設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュール及びエラーコードを付与します。</remarks>
        public static CDtLibraryNotFoundException NewInstance(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
        {
            // getAttribute is the inherited static lookup; calling it through this class runs the
            // same stack walk as in the base.
            CDtApiIdAttribute apiId = CDtLibraryNotFoundException.getAttribute();

            // With no attributed API the code and module are left unset, and the message passes
            // through unchanged because createErrorIdString's own lookup finds nothing too.
            if (apiId == null)
            {
                // This class passes "430" instead of the base "400", so under an API named
                // "E41012" the suffix becomes "E41012430".
                return new CDtLibraryNotFoundException(i_libraryData, CDtLibraryException.createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }

            // The code is derived the same way as in the base: ApiNumber "12" joined with "430"
            // gives 12430, and non-numeric text gives -1.
            return new CDtLibraryNotFoundException(i_libraryData, CDtLibraryException.createErrorIdString(i_message, EXCEPTION_ID), i_exception, apiId.ModuleId, getErrorCode(apiId.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// <see cref="CDtLibraryNotFoundException"/> を新しく作成し指定されたメッセージを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュール及びエラーコードを付与します。</remarks>
        public static CDtLibraryNotFoundException NewInstance(CDtLibraryData i_libraryData, string i_message)
        {
            // A null cause sends this overload into the three-argument factory, so the suffix and
            // code rules are the same.
            return CDtLibraryNotFoundException.NewInstance(i_libraryData, i_message, null);
        }

        /// <summary>
        /// <see cref="CDtLibraryNotFoundException"/> を新しく作成し指定されたメッセージと<see cref="Exception"/>，エラーコードを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュールを付与します。</remarks>
        public static CDtLibraryNotFoundException NewInstance(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception, int i_errorCode)
        {
            // Same stack lookup as the other factories, but here it supplies only the module; the
            // code is the caller's.
            CDtApiIdAttribute apiId = CDtLibraryNotFoundException.getAttribute();

            if (apiId == null)
            {
                // Without an attributed API the module ID is passed as null, yet the caller's
                // error code is still kept, whereas the derived-code factory then uses the
                // constructor that sets no code.
                return new CDtLibraryNotFoundException(i_libraryData, CDtLibraryException.createErrorIdString(i_message, EXCEPTION_ID), i_exception, null, i_errorCode);
            }

            // The module comes from the attribute but the code is taken from the caller as is, so
            // getErrorCode is not used; the message suffix still ends in "430".
            return new CDtLibraryNotFoundException(i_libraryData, CDtLibraryException.createErrorIdString(i_message, EXCEPTION_ID), i_exception, apiId.ModuleId, i_errorCode);
        }

        /// <summary>
        /// <see cref="CDtLibraryNotFoundException"/> を新しく作成し指定されたメッセージとエラーコードを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュールを付与します。</remarks>
        public static CDtLibraryNotFoundException NewInstance(CDtLibraryData i_libraryData, string i_message, int i_errorCode)
        {
            // A null cause sends this overload into the four-argument factory with the caller's
            // code.
            return CDtLibraryNotFoundException.NewInstance(i_libraryData, i_message, null, i_errorCode);
        }
    }
}
