/*
 * Holds this module's identifiers, its shared logger and its error codes, and wraps the logger
 * with start and end helpers. Each helper passes its values to the logger unchanged and chooses
 * only the format text, from how many values were given. Start formats label the values Argument1
 * to Argument9. End formats label the first value Return and the others Result1 to Result5.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// DP定義のクラス
    /// </summary>
    internal static class CDtDefines
    {
        #region レイヤロジック間定義定数、列挙子

        /// <summary>
        /// コンポーネントID
        /// </summary>
        public const string COMPONENT_ID = "DocumentModel";

        /// <summary>
        /// モジュールID（文書配信モデル）
        /// </summary>
        public const string MODULE_ID = "DPM";

        /// <summary>
        /// モジュール名（文書配信モデル）
        /// </summary>
        public const string MODULE_NAME = "PDFModel";

        #endregion

        #region その他定義定数、列挙子

        /// <summary>
        /// Created once, the first time the class is used, under MODULE_ID. Every helper here and
        /// the other classes in this module write through this one instance.
        /// </summary>
        public readonly static CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>
        /// エラーコードの種類
        /// </summary>
        public enum DtErrorCode : int
        {
            /// <summary>
            /// エラーコードなし
            /// </summary>
            None = 0,

            /// <summary>
            /// パスワードが空
            /// </summary>
            NeedPasswordError = 1,

            /// <summary>
            /// パスワードが間違い
            /// </summary>
            WrongPasswordError = 2,

            /// <summary>
            /// 再保存エラー
            /// </summary>
            SaveReopenError = 3,
            
            /// <summary>
            /// 再署名エラー
            /// </summary>
            SignReopenError = 4,

            /// <summary>
            /// キャンセル操作による返却値
            /// </summary>
            OperationCanceled = 5,

            /// <summary>
            /// 取り消しできない場合（アンドゥ）
            /// </summary>
            /// <remarks>
            /// x-SPEC #1723
            /// </remarks>
            RestoreImpossibleError = 999,

        }

        #endregion

        #region 共通メソッド

        /// <summary>
        /// 関数開始ログ出力
        /// </summary>
        /// <param name="i_methodName">関数名</param>
        /// <param name="i_args">引数値（可変長）</param>
        public static void LogFunctionStart(string i_methodName, params object[] i_args)
        {
            // A null array, which happens when a caller passes null explicitly as the params
            // array, goes to the logger with a null format string. GetStartLogFormat is not
            // called, so its Length access can't fail.
            if (i_args == null)
            {
                LOGGER.LogFunctionEnd(i_methodName, (string)null, i_args);
                return;
            }

            // Example: LogFunctionStart("M", a, b) logs with "Argument1 = {0} : Argument2 = {1}".
            // Zero values, or more than nine, give a null format.
            LOGGER.LogFunctionStart(i_methodName, GetStartLogFormat(i_args), i_args);
        }


        /// <summary>
        /// エラーログ出力
        /// </summary>
        public static void LogError(Exception ex)
        {
            LOGGER.LogErrorException(ex);
        }

        /// <summary>
        /// エラーログ出力
        /// </summary>
        /// <param name="ex"></param>
        public static void LogError(CDtPdfModelException ex)
        {
            // Logs the wrapped inner exception, not the CDtPdfModelException itself. Overload
            // resolution picks this version whenever the argument's static type is
            // CDtPdfModelException.
            LOGGER.LogErrorException(ex.InnerException);
        }

        /// <summary>
        /// ローカル関数開始ログ出力
        /// </summary>
        /// <param name="i_methodName">関数名</param>
        /// <param name="i_args">引数値（可変長）</param>
        public static void LogLocalFunctionStart(string i_methodName, params object[] i_args)
        {
            if (i_args == null)
            {
                LOGGER.LogFunctionEnd(i_methodName, (string)null, i_args);
                return;
            }

            // Chooses the format the same way as LogFunctionStart but sends it to the logger's
            // local-function entry.
            LOGGER.LogLocalFunctionStart(i_methodName, GetStartLogFormat(i_args), i_args);
        }

        /// <summary>
        /// 関数終了ログ出力
        /// </summary>
        /// <param name="i_methodName">関数名</param>
        /// <param name="i_args">引数値（可変長）</param>
        public static void LogFunctionEnd(string i_methodName, params object[] i_args)
        {
            if (i_args == null)
            {
                LOGGER.LogFunctionEnd(i_methodName, (string)null, i_args);
                return;
            }

            // Example: LogFunctionEnd("M", ret, out1) uses "Return = {0} : Result1 = {1}". Zero
            // values, or more than six, give a null format.
            LOGGER.LogFunctionEnd(i_methodName, GetEndLogFormat(i_args), i_args);
        }

        /// <summary>
        /// ローカル関数終了ログ出力
        /// </summary>
        /// <param name="i_methodName">関数名</param>
        /// <param name="i_args">引数値（可変長）</param>
        public static void LogLocalFunctionEnd(string i_methodName, params object[] i_args)
        {
            if (i_args == null)
            {
                LOGGER.LogFunctionEnd(i_methodName, (string)null,  i_args);
                return;
            }

            // Chooses the format the same way as LogFunctionEnd but sends it to the logger's
            // local-function exit.
            LOGGER.LogLocalFunctionEnd(i_methodName, GetEndLogFormat(i_args), i_args);
        }

        /// <summary>
        /// Maps the value count to a format with one placeholder per value, numbered from {0}, so
        /// each placeholder lines up with its array position. Counts outside 1 to 9 return null.
        /// </summary>
        private static string GetStartLogFormat(object[] i_args)
        {
            switch (i_args.Length)
            {
                case 1:
                    return "Argument1 = {0}";
                case 2:
                    return "Argument1 = {0} : Argument2 = {1}";
                case 3:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}";
                case 4:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}";
                case 5:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}";
                case 6:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}";
                case 7:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}";
                case 8:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}";
                case 9:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Works like GetStartLogFormat, except that the first value is labelled as the return
        /// value and later ones as numbered results. Only counts 1 to 6 have a format.
        /// </summary>
        private static string GetEndLogFormat(object[] i_args)
        {
            switch (i_args.Length)
            {
                case 1:
                    return "Return = {0}";
                case 2:
                    return "Return = {0} : Result1 = {1}";
                case 3:
                    return "Return = {0} : Result1 = {1} : Result2 = {2}";
                case 4:
                    return "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3}";
                case 5:
                    return "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3} : Result4 = {4}";
                case 6:
                    return "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3} : Result4 = {4} : Result5 = {5}";
                default:
                    return null;
            }
        }
        #endregion
    }
}
