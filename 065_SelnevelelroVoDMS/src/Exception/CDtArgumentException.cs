/*
 * Argument exception derived directly from CIwException. It carries its own static copies of the
 * attribute lookup, the message decoration and the error-code helpers, so NewInstance binds to the
 * methods in this class. NewInstance finds the CDtApiIdAttribute on the stack and appends "E", the
 * module ID, the API number and "020" to the message. When an attribute exists, it also converts
 * the API number plus "020" into the int error code. The helpers hold no state, and each call
 * walks the current stack again.
 */
using Selnevel.iW.Common.Exception;
using System.Diagnostics;
using System.Text;

namespace Selnevel.elroVo.DMS.Exception {

    /// <summary>
    /// パラメーター不正のために発生する例外クラスです。
    /// </summary>
    [System.Serializable]
    public class CDtArgumentException : CIwException {

        #region // コンストラクタ
        /// <summary>
        /// CDtArgumentExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        private CDtArgumentException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        /// <summary>
        /// CDtArgumentExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・内部例外・モジュールID・エラーコードを指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>    
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtArgumentException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">内部例外</param>  
        /// <returns>CDtArgumentException</returns>
        public static CDtArgumentException NewInstance(string i_message, System.Exception i_exception) {
            // This lookup and the two inside createErrorIdString each walk the stack on their own.
            CDtApiIdAttribute attribute = getAttribute();
            // Without an attribute, createErrorIdString also finds none, so the message passes
            // through unchanged and no module ID or error code is set.
            if (attribute == null) {
                return new CDtArgumentException(createErrorIdString(i_message, "020"), i_exception);
            }
            // Example: ModuleId "DM", ApiNumber "12" and message "Bad" give the message
            // "BadEDM12020" and the error code 12020.
            return new CDtArgumentException(createErrorIdString(i_message, "020"), i_exception, attribute.ModuleId, getErrorCode(attribute.ApiNumber, "020"));
        }

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>CDtArgumentException</returns>
        public static CDtArgumentException NewInstance(string i_message) {
            // Delegates with a null inner exception.
            return NewInstance(i_message, null);
        }

        /// <summary>
        /// エラー文とエラーIDを合わせた文字列を生成します。
        /// </summary>
        /// <param name="i_message">引数で指定されたエラー情報</param>
        /// <param name="i_exceptionId">例外ID</param>
        /// <returns>エラー文とエラーIDを合わせた文字列</returns>
        protected static string createErrorIdString(string i_message, string i_exceptionId) {
            // The buffer starts from the caller's message; the suffix, if any, is added directly
            // after it with no separator.
            StringBuilder buffer = new StringBuilder(i_message);
            // The second getPublicApiName call repeats the stack walk instead of reusing the first
            // result.
            if (!string.IsNullOrEmpty(getPublicApiName())) {
                buffer.Append(getPublicApiName()).Append(i_exceptionId);
            }
            return buffer.ToString();
        }

        /// <summary>
        /// 先頭にEを挿入し、モジュールID、API番号を連結した文字列を返却します。取得できない場合は空文字を返却します。
        /// </summary>
        /// <returns>先頭にEを挿入し、モジュールID、API番号を連結した文字列。取得できない場合は空文字。</returns>
        private static string getPublicApiName() {
            // 戻り値を作成
            string returnValue = string.Empty;
            // アトリビュートを取得する
            CDtApiIdAttribute attribute = getAttribute();
            // An empty return tells createErrorIdString to leave the message alone; otherwise "E"
            // comes first, then the module ID, then the API number.
            if (attribute != null) {
                // モジュールIDとAPI番号を設定する
                returnValue = new StringBuilder("E").Append(attribute.ModuleId).Append(attribute.ApiNumber).ToString();
            }
            // 戻り値を返却する
            return returnValue;
        }

        /// <summary>
        /// CDtApiIdAttributeを取得します。
        /// </summary>
        /// <returns>CDtApiIdAttribute</returns>
        protected static CDtApiIdAttribute getAttribute() {
            // スタックトレースを作成
            StackFrame[] stackframe = new StackTrace(false).GetFrames();

            CDtApiIdAttribute attribute = null;
            // GetFrames may return null, and then no attribute is found.
            if (stackframe != null) {
                //スタックトレースからEIDを取得する
                for (int i = stackframe.Length - 1; i >= 0; i--) {
                    // カスタム属性を取得する
                    object[] v = stackframe[i].GetMethod().GetCustomAttributes(typeof(CDtApiIdAttribute), false);
                    // Only attributes declared on the method itself count, because inherit is
                    // false, and only when exactly one is present. Scanning from the highest index
                    // means the outermost attributed caller wins.
                    if (v != null && v.Length == 1) {
                        attribute = v[0] as CDtApiIdAttribute;
                        if (attribute != null) {
                            return attribute;
                        }
                    }
                }
            }
            // Null when no frame matched.
            return attribute;
        }

        /// <summary>
        /// APINumberと例外IDからエラーコードを算出して返却します。
        /// </summary>
        /// <param name="i_apiNumber">APIナンバー</param>
        /// <param name="i_errorcode">例外を識別するID</param>
        /// <returns>エラーコード。生成できなかった場合は、-1を返却します。</returns>
        protected static int getErrorCode(string i_apiNumber, string i_errorcode) {
            // TryParse overwrites this with 0 when it fails, so -1 is returned explicitly.
            int returnCode = -1;
            try {
                // The strings are joined before parsing: "12" + "020" = "12020" gives 12020. A
                // null API number leaves just "020", which parses as 20. A non-digit or a value
                // above int.MaxValue gives -1.
                if (int.TryParse(i_apiNumber + i_errorcode, out returnCode)) {
                    return returnCode;
                }
                return -1;
            }
            catch (System.ArgumentException) {
                return -1;
            }
        }
        #endregion
    }

}
