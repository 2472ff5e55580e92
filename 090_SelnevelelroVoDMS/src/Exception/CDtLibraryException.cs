/*
 * Builds exceptions for failed library connections. The message starts with the library's display
 * name and root path and, when the call stack passes through a method marked with
 * CDtApiIdAttribute, ends with an error ID suffix. The static NewInstance factories find that
 * attribute by walking the stack, add the suffix through createErrorIdString and compute the
 * numeric error code through getErrorCode. They then call a constructor, which adds the library
 * prefix. The lookup and code helpers are internal static, so the subclasses and
 * CDtXmlLoadException reuse them with their own exception IDs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// DMSライブラリ接続の共通例外です。<p/>
    ///
    /// <see cref="Exception"/>と指定されたライブラリランチャーのデータを文字列情報として持ちます。<p/>
    ///
    ///<例>ライブラリランチャー名[(ライブラリのフルパス)]で構成されます。</例>
    /// </summary>
    [Serializable]
    public class CDtLibraryException : CIwException
    {
        /// <summary>
        /// 例外ID
        /// </summary>
        private const string EXCEPTION_ID = "400";

        /// <summary>
        /// <see cref="CDtLibraryException"/> を新しく作成し指定されたメッセージを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        public CDtLibraryException(CDtLibraryData i_libraryData, string i_message)
            : base((i_libraryData == null ? "" : "[" + i_libraryData.DisplayName + "@" + i_libraryData.LibraryRootPath + "]") + i_message)
        {
            // The library is already part of the message through the constructor chain; it is also
            // kept here so handlers can read it, and a null library gives no prefix and a null
            // property.
            this.LibraryData = i_libraryData;
        }

        /// <summary>
        /// <see cref="CDtLibraryException"/> を新しく作成し指定されたメッセージと<see cref="Exception"/>を設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        public CDtLibraryException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
            : base((i_libraryData == null ? "" : "[" + i_libraryData.DisplayName + "@" + i_libraryData.LibraryRootPath + "]") + i_message, i_exception)
        {
            this.LibraryData = i_libraryData;
        }

        /// <summary>
        /// <see cref="CDtLibraryException"/> を新しく作成し指定されたメッセージと<see cref="Exception"/>、モジュールID、エラーコードを設定します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        /// <param name="i_moduleId">ModuleID(DMS:410, FH:420)</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtLibraryException(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base((i_libraryData == null ? "" : "[" + i_libraryData.DisplayName + "@" + i_libraryData.LibraryRootPath + "]") + i_message, i_exception, i_moduleId, i_errorCode)
        {
            this.LibraryData = i_libraryData;
        }

        /// <summary>
        /// ライブラリ情報を表すプロパティです。
        /// </summary>
        public CDtLibraryData LibraryData { get; internal set; }

        /// <summary>
        /// <see cref="CIwException.GetObjectData"/>のメソッドを実行します。
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        [SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the base class writes data here; LibraryData is not added to the
            // SerializationInfo by this override.
            base.GetObjectData(info, context);
        }
        
        /// <summary>
        /// <see cref="CDtLibraryException"/> を新しく作成し指定されたメッセージと<see cref="Exception"/>を設定します。ログ用等は<see cref="CIwException"/> で付与します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュール及びエラーコードを付与します。</remarks>
        public static CDtLibraryException NewInstance(CDtLibraryData i_libraryData, string i_message, System.Exception i_exception)
        {
            // Example: with an attributed caller whose ModuleId is "410" and ApiNumber is "12",
            // the message "open failed" becomes "open failedE41012400" and the error code becomes
            // 12400, and the constructor then puts "[Name@Root]" in front.
            CDtApiIdAttribute apiId = CDtLibraryException.getAttribute();

            // Outside any attributed API there is no module or number to report, so the shorter
            // constructor is used; createErrorIdString's own lookup also finds nothing, so the
            // message is passed on unchanged.
            if (apiId == null)
            { 
                return new CDtLibraryException(i_libraryData, createErrorIdString(i_message,EXCEPTION_ID), i_exception);
            }

            // The error code is the API number and this class's ID "400" joined as text and then
            // parsed.
            return new CDtLibraryException(i_libraryData, createErrorIdString(i_message, EXCEPTION_ID), i_exception, apiId.ModuleId, getErrorCode(apiId.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// <see cref="CDtLibraryException"/> を新しく作成し指定されたメッセージを設定します。ログ用等は<see cref="CIwException"/> で付与します。
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュール及びエラーコードを付与します。</remarks>
        public static CDtLibraryException NewInstance(CDtLibraryData i_libraryData, string i_message)
        {
            // Passing null as the cause sends both overloads down one path, so the lookup and
            // suffix rules are the same with or without an inner exception.
            return CDtLibraryException.NewInstance(i_libraryData, i_message, null);
        }

        /// <summary>
        /// 呼び出し元APIのIdAttributeを取得します。
        /// </summary>
        /// <returns>呼び出し元APIのIdAttribute</returns>
        internal static CDtApiIdAttribute getAttribute()
        {
            // StackTrace(false) skips file and line details; only each frame's method is read.
            StackFrame[] stackFrames = (new StackTrace(false)).GetFrames();
            CDtApiIdAttribute apiId = null;

            // When GetFrames yields null the method returns null, the same result as finding no
            // match.
            if (stackFrames != null)
            {
                // Frames are scanned from the last index, the outermost caller, toward index 0,
                // which is this method, so when attributed APIs call each other the outermost
                // one's attribute is reported.
                for (int i = stackFrames.Length - 1; i >= 0; i--)
                {
                    // With inherit set to false, only attributes declared directly on the frame's
                    // method count.
                    Object[] attrs = stackFrames[i].GetMethod().GetCustomAttributes(typeof(CDtApiIdAttribute), false);
                    // A method is taken only when it carries exactly one such attribute; methods
                    // with none or several are passed over and the scan moves inward.
                    if (attrs != null && attrs.Length == 1)
                    {
                        apiId = attrs[0] as CDtApiIdAttribute;

                        if (apiId != null)
                        {
                            return apiId;
                        }
                    }
                }
            }

            // Reached only when no frame matched, so this returns null, which every caller reads
            // as "not inside a public API".
            return apiId;
        }

        /// <summary>
        /// APIナンバーと例外IDからエラーコードを求める
        /// </summary>
        /// <param name="i_apiNumber">APIナンバー</param>
        /// <param name="i_errorcode">例外ID</param>
        /// <returns>エラーコード</returns>
        internal static int getErrorCode(string i_apiNumber, string i_errorcode)
        { 
            // Example: ApiNumber "12" with ID "400" joins to "12400" and returns 12400; a null
            // ApiNumber leaves just "400" and returns 400.
            int error = -1;
            try
            {
                if (int.TryParse(i_apiNumber + i_errorcode, out error))
                {
                    return error;
                }

                // Text that is not a whole integer, or a value beyond the Int32 range, makes
                // TryParse fail, and -1 is returned instead of throwing.
                return -1;
            }
            catch (System.ArgumentException)
            {
                return -1;
            }
        }

        /// <summary>
        /// エラーメッセージにエラーIDを付与するメソッド
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exceptionId">例外ID</param>
        /// <returns>エラーIDの付与を行ったエラーメッセージ</returns>
        internal static string createErrorIdString(string i_message, string i_exceptionId)
        {
            // A null message starts an empty builder, so the result is then just the suffix or an
            // empty string.
            StringBuilder sb = new StringBuilder(i_message);

            // getPublicApiName is called twice, and each call walks the stack again; both walks
            // start from the same outer frames and return the same name.
            if (!string.IsNullOrEmpty(getPublicApiName()))
            { 
                // The suffix is the public API name followed directly by the exception ID, e.g.
                // "E41012" and "400" give "E41012400".
                sb.Append(getPublicApiName()).Append(i_exceptionId);
            }

            return sb.ToString();
        }

        /// <summary>
        /// 公開APIの処理中の例外の場合、公開APIのアトリビュートから公開APIの名前を取得します。
        /// </summary>
        /// <returns>公開API処理中に発生したものでなければ空文字列</returns>
        internal static string getPublicApiName()
        {
            // An empty string, not null, is the "no API" result that createErrorIdString tests
            // for.
            string PublicApiName = string.Empty;

            CDtApiIdAttribute apiId = CDtLibraryException.getAttribute();

            if (apiId != null)
            {
                // The name is "E" followed by ModuleId and ApiNumber with no separator, e.g. "410"
                // and "12" give "E41012"; a null part adds nothing.
                PublicApiName = new StringBuilder("E").Append(apiId.ModuleId).Append(apiId.ApiNumber).ToString();
            }

            return PublicApiName;
        }
    }
}
