/*
 * Base class for plug-in exceptions that builds a message suffix and a numeric error code from a
 * CDtApiIdAttribute found on the call stack. A subclass factory calls getAttribute to find the
 * attribute, createErrorIdString to append "E", the module ID, the API number and an exception ID
 * to the message, and getErrorCode to turn the API number plus the exception ID into an int. The
 * helpers are static and keep no state. Each call walks the current stack again, so the results
 * depend on which methods are on the stack when the exception is created.
 */
using Selnevel.iW.Common.Exception;
using System;
using System.Diagnostics;
using System.Text;

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// 外部プラグインの例外を表す抽象クラスです。
    /// </summary>
    [Serializable]
    public abstract class CDtAbstractPlugInException : CIwException {

        #region // コンストラクタ
        /// <summary>
        /// The constructors are protected, so instances only come from subclasses, and each one
        /// hands its arguments straight to CIwException.
        /// </summary>
        protected CDtAbstractPlugInException(string i_message) : base(i_message) { }
        protected CDtAbstractPlugInException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }
        protected CDtAbstractPlugInException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }
        #endregion

        #region // 例外設定メソッド
        /// <summary>
        /// エラー文とエラーIDを合わせた文字列を生成します。
        /// </summary>
        /// <param name="i_message">引数で指定されたエラー情報</param>
        /// <param name="i_exceptionId">例外ID</param>
        /// <returns>エラー文とエラーIDを合わせた文字列</returns>
        protected static string createErrorIdString(string i_message, string i_exceptionId) {
            // Example: message "Failed", ModuleId "DM", ApiNumber "12" and exception ID "010" give
            // "FailedEDM12010", with no separators. When no attribute is on the stack, the message
            // comes back unchanged.
            StringBuilder buffer = new StringBuilder(i_message);
            // getPublicApiName is called twice, once for the test and once for the append, and
            // each call walks the stack.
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
            // Without an attribute the result stays empty, and createErrorIdString takes that as
            // the signal to leave the message alone.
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
            // The loop scans frames from the last index, the outermost caller, toward index 0, so
            // when several methods on the stack carry the attribute, the outermost one wins.
            if (stackframe != null) {
                //スタックトレースからEIDを取得する
                for (int i = stackframe.Length - 1; i >= 0; i--) {
                    // カスタム属性を取得する
                    object[] v = stackframe[i].GetMethod().GetCustomAttributes(typeof(CDtApiIdAttribute), false);
                    // Only attributes declared on the method itself count, because inherit is
                    // false, and a frame is used only when it holds exactly one of them.
                    if (v != null && v.Length == 1) {
                        attribute = v[0] as CDtApiIdAttribute;
                        if (attribute != null) {
                            return attribute;
                        }
                    }
                }
            }
            // Reached when no frame matches or when GetFrames gave null, so the result is null.
            return attribute;
        }

        /// <summary>
        /// APINumberと例外IDからエラーコードを算出して返却します。
        /// </summary>
        /// <param name="i_apiNumber">APIナンバー</param>
        /// <param name="i_errorcode">例外を識別するID</param>
        /// <returns>エラーコード。生成できなかった場合は、-1を返却します。</returns>
        protected static int getErrorCode(string i_apiNumber, string i_errorcode) {
            // TryParse sets returnCode to 0 when it fails, so the explicit -1 below is what
            // callers see on failure.
            int returnCode = -1;
            try {
                // The strings are joined, not added: "12" and "850" give 12850. A non-digit part,
                // or a result above int.MaxValue, fails the parse and yields -1.
                if (int.TryParse(i_apiNumber + i_errorcode, out returnCode)) {
                    return returnCode;
                }
                return -1;
            }
            catch (ArgumentException) {
                return -1;
            }
        }
        #endregion
    }
}
