using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// ロガークラス
    /// </summary>
    internal static class CDtLoggerBasics
    {

        /// <summary>
        /// ロガーオブジェクトを取得する。
        /// </summary>
        /// <returns>ロガーオブジェクト</returns>
        private static CIwLogger Logger
        {
            get
            {
                // The lock makes concurrent first calls fetch the logger only once. Later calls
                // still take the lock before returning the cached instance.
                lock (s_sync)
                {
                    if (s_logger == null)
                    {
                        // A single logger named DMS.CONIN serves every method here.
                        s_logger = CIwLogManager.GetLogger("DMS.CONIN");
                    }
                }
                return s_logger;
            }
        }

        /// <summary>
        /// 処理を開始したことを記録する。
        /// </summary>
        /// <param name="i_methodName">開始したメソッド名</param>
        /// <param name="i_format">付加情報の形式</param>
        /// <param name="i_args">付加情報</param>
        public static void LogFunctionStart(string i_methodName, string i_format, params object[] i_args)
        {
            Logger.LogFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// 処理が終了したことを記録する。
        /// </summary>
        /// <param name="i_methodName">終了したメソッド名</param>
        /// <param name="i_format">付加情報の形式</param>
        /// <param name="i_args">付加情報</param>
        public static void LogFunctionEnd(string i_methodName, string i_format, params object[] i_args)
        {
            Logger.LogFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// 任意の情報を記録する。
        /// </summary>
        /// <param name="i_level">ログレベル</param>
        /// <param name="i_format">付加情報の形式</param>
        /// <param name="i_args">付加情報</param>
        public static void LogComment(uint i_level, string i_format, params object[] i_args)
        {
            Logger.LogComment(i_level, i_format, i_args);
        }

        /// <summary>
        /// 例外を記録する。
        /// </summary>
        /// <param name="i_ex">例外</param>
        public static void LogException(System.Exception i_ex)
        {
            // This only records the exception, and callers decide whether to recover.
            Logger.LogErrorException(i_ex);
        }

        /// <summary>
        /// スレッドセーフを保証しないプロパティの排他処理制御変数
        /// </summary>
        private static Object s_sync = new Object();

        /// <summary>
        /// 取得したロガーをキャッシュします。
        /// </summary>
        private static CIwLogger s_logger;

    }
}
