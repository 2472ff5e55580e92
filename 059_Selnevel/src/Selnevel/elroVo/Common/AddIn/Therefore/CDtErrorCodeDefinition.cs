/*
 * Holds the numeric error codes used by the add-in and builds the string code that callers put
 * into their exceptions. The inputs are a module ID, class ID, method ID and one of these numbers.
 * The numbers are public static fields rather than constants. The string is plain concatenation,
 * with one-digit and four-digit codes zero-padded. These strings are the keys CDtMessageBoxUtility
 * uses to find the message shown to the user.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    /// <summary>
    /// エラーコード定義
    /// 0xxx：内部エラー
    /// 1xxx：バリデーションエラーコード
    /// 3xxx：エディタ起動共通エラー
    /// </summary>
    static class CDtErrorCodeDefinition
    {
        #region 定数定義

        //MAT0000
        /// <summary>
        /// 内部エラー
        /// </summary>
        public static int INTERNAL_ERROR = 1;

        //MAT01001
        /// <summary>
        /// バリデーションエラー
        /// </summary>
        public static int VALID_ERROR = 100;

        //MAT01011
        /// <summary>
        /// Therefore下記バージョン
        /// </summary>
        public static int VALID_THERERFOREVERSION = 101;

        //MAT01021
        /// <summary>
        /// 不正なフォルダパス、ファイル名
        /// </summary>
        public static int VALID_PATH_INVALID = 102;

        //MAT01031
        /// <summary>
        /// フォルダパス、ファイル名が Null
        /// </summary>
        public static int VALID_PATH_NULL = 103;

        //MAT01041
        /// <summary>
        /// ファイル/フォルダへのアクセスが拒否された
        /// </summary>
        public static int VALID_PATH_UNAUTHORIZED_ACCESS = 104;

        //MAT01051
        /// <summary>
        /// フォルダパス、ファイル名が長すぎる
        /// </summary>
        public static int VALID_PATH_TOOLONG = 105;

        //MAT01061
        /// <summary>
        /// 指定したフォルダパスが物理ドライブではない
        /// </summary>
        public static int VALID_PATH_NOT_FORUMD = 106;

        //MAT01071
        /// <summary>
        /// 機能非対応のバージョン
        /// </summary>
        public static int VALID_PATH_NOT_SUPPORT = 107;

        //MAT01081
        /// <summary>
        /// Therefore ドキュメントパスの変更
        /// </summary>
        public static int VALID_PATH_MOVE = 108;

        //MAT01091
        /// <summary>
        /// 不明なパスエラー
        /// </summary>
        public static int VALID_PATH_ERROR = 109;

        //CD20101
        /// <summary>
        /// ファイルが選択されていない
        /// </summary>
        public static int VALID_DOCUMENT_NOT_CHOSEN = 110;

        //MAT03011
        /// <summary>
        /// エディタ起動タイプ認識不能
        /// </summary>
        public static int EDITOR_LAUNCHTYPE_ERROR = 301;

        //MAT03021
        /// <summary>
        /// 起動用パラメータがnull
        /// </summary>
        public static int EDITOR_LAUNCH_PARAMETER_NULL = 302;

        //MAT03031
        /// <summary>
        /// ファイルが開けない
        /// </summary>
        public static int EDITOR_LAUNCH_FILEOPEN_ERROR = 303;

        //MAT03041
        /// <summary>
        /// プロセスオブジェクトが不正
        /// </summary>
        public static int EDITOR_LAUNCH_PROCESS_OBJECT_ERROR = 304;

        //MAT03051
        /// <summary>
        /// エディタ実行ファイル参照エラー
        /// </summary>
        public static int EDITOR_LAUNCH_PROCESS_ENVIRONMENT_VARIABLE_ERROR = 305;

        #endregion 定数定義

        /// <summary>エラーコードのゼロ詰め</summary>
        private static string ZERO_PADDING = "0";

        /// <summary>エラーコード長</summary>
        private const int ERROR_CODE_LENGTH = 4;

        /// <summary>内部エラーコード長</summary>
        private const int INTERNAL_ERROR_CODE_LENGTH = 1;

        /// <summary>機能IDの後に付加するエラーコードを作成する。</summary>
        /// <param name="i_errorCode">固有エラーコード</param>
        public static string CreateFullErrorCode(string i_moduleID, string i_classID, string i_methodID, int i_errorCode)
        {
            // Logging wraps the work, and the finally writes the end entry even if building the
            // string throws.
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);
                StringBuilder errorCodeBuilder = new StringBuilder();

                // The IDs are appended as given, with no length check. With the two-character
                // class and method IDs used by the launcher, the prefix is "MAT" plus four
                // characters.
                errorCodeBuilder.Append(i_moduleID);
                errorCodeBuilder.Append(i_classID);
                errorCodeBuilder.Append(i_methodID);

                // Invariant culture keeps the digits plain ASCII whatever the user's locale is.
                string errorCodeString = Convert.ToString(i_errorCode, CultureInfo.InvariantCulture);

                // Only lengths 4 and 1 are padded: 1234 would become "01234". Three-digit codes
                // such as 102 or 301 are appended unchanged, and two-digit codes get no padding.
                // None of the codes defined above has four digits.
                if (errorCodeString.Length == ERROR_CODE_LENGTH)
                {
                    errorCodeBuilder.Append(ZERO_PADDING);
                }
                else if (errorCodeString.Length == INTERNAL_ERROR_CODE_LENGTH)
                {
                    // One-digit codes get two zeros: INTERNAL_ERROR 1 gives "001", so "MAT", "04",
                    // "01", 1 yields "MAT0401001".
                    errorCodeBuilder.Append(ZERO_PADDING);
                    errorCodeBuilder.Append(ZERO_PADDING);
                }
                errorCodeBuilder.Append(errorCodeString);

                // For EDITOR_LAUNCHTYPE_ERROR 301 with "MAT", "04", "01", the result is
                // "MAT0401301", with no separators between the parts.
                return errorCodeBuilder.ToString();
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);
            }
        }
    }
}
