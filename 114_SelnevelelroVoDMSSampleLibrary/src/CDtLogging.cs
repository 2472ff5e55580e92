/*
 * Static wrapper that forwards start, end, comment and exception log calls to one shared CIwLogger
 * obtained from CIwLogManager under the name Selnevel.elroVo.DMS. The logger is created on first
 * use inside a lock on s_sync, so concurrent first calls get the same instance; every later call
 * still takes the lock briefly. The two comment methods differ only in the level value they pass.
 */
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.SampleLibrary
{
    using Exception = System.Exception;
    /// <summary>
    /// W-Man のログ処理の主とするクラス。
    /// </summary>
    public sealed class CDtLogging
    {
		/// <summary>
		/// Both levels are passed to CIwLogger.LogComment as given: this one only by
		/// LogOperationComment, NORMAL_COMMENTLOG_LEVEL only by LogComment.
		/// </summary>
		const UInt32 OPERATION_COMMENTLOG_LEVEL = 0x0020;
		const UInt32 NORMAL_COMMENTLOG_LEVEL = 0x0002;

        /// <summary>
        /// このlockで使うオブジェクト
        /// </summary>
        static Object s_sync = new Object();

        /// <summary>
        /// このクラスのメンバオブジェクト以外から生成されないようにするため。
        /// </summary>
        private CDtLogging()
        {
        }
        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger logger
        {
            get
            {
                lock (s_sync)
                {
                    // The null test and the creation both sit inside the lock, so GetLogger is not
                    // called again once it has returned a non-null logger.
                    if (s_logger == null)
                    {
						s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
                    }
                }
                return s_logger;
            }
        }

        /// <summary>
        /// ロガー
        /// </summary>
		private static CIwLogger s_logger = null;

        /// <summary>
        /// このメソッドへの入り口にて呼び出す。
        /// </summary>
        /// <param name="i_format">ログメッセージのフォーマット</param>
        /// <param name="i_args">ログメッセージのパラメータ</param>
        public static void LogFunctionStart(String i_methodName, String i_format, params Object[] i_args)
        {
            // Each forwarding method passes its arguments unchanged, so CIwLogger formats i_format
            // with i_args.
            logger.LogFunctionStart(i_methodName, i_format, i_args);
        }
        /// <summary>
        /// プライベートメソッドへの入り口にて呼び出す。
        /// </summary>
        /// <param name="i_format">ログメッセージのフォーマット</param>
        /// <param name="i_args">ログメッセージのパラメータ</param>
        public static void LogLocalFunctionStart(String i_methodName, String i_format, params Object[] i_args)
        {
            logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// このメソッドの最後（Returnへ行く前ｎ所）で呼び出す。
        /// </summary>
        /// <param name="i_format">ログメッセージのフォーマット</param>
        /// <param name="i_args">ログメッセージのパラメータ</param>
        public static void LogFunctionEnd(String i_methodName, String i_format, params Object[] i_args)
        {
            logger.LogFunctionEnd(i_methodName, i_format, i_args);
        }
        /// <summary>
        /// プライベートメソッドの最後（Returnへ行く前ｎ所）で呼び出す。
        /// </summary>
        /// <param name="i_format">ログメッセージのフォーマット</param>
        /// <param name="i_args">ログメッセージのパラメータ</param>
        public static void LogLocalFunctionEnd(String i_methodName, String i_format, params Object[] i_args)
        {
            logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// ユーザーが意味のあるログの書き込みたい時に呼び出す。
        /// </summary>
        /// <param name="i_format">ログメッセージのフォーマット</param>
        /// <param name="i_args">ログメッセージのパラメータ</param>
        public static void LogComment(String i_format, params Object[] i_args)
        {
            logger.LogComment(NORMAL_COMMENTLOG_LEVEL, i_format, i_args);
        }

		/// <summary>
		/// ユーザーが運用で意味のあるログの書き込みたい時に呼び出す。
		/// 事前にiwlog.exeを使用したレベル変更が必要。
		/// </summary>
		/// <param name="i_format">ログメッセージのフォーマット</param>
		/// <param name="i_args">ログメッセージのパラメータ</param>
		public static void LogOperationComment(String i_format, params Object[] i_args)
		{
			logger.LogComment(OPERATION_COMMENTLOG_LEVEL, i_format, i_args);
		}

        /// <summary>
        /// 例外が発生したとき、その例外情報をログに書き込む。
        /// </summary>
        /// <param name="i_ex">発生した例外</param>
        public static void LogErrorException(Exception i_ex)
        {
            // The exception is passed through as is; this method adds no message of its own.
            logger.LogErrorException(i_ex);
        }
    }
}
