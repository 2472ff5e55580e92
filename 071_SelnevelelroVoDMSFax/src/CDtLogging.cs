namespace Selnevel.elroVo.DMS.Fax
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Versioning;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// ログ出力クラス
    /// </summary>
    [SuppressMessage("Microsoft.MSInternal", "CA904:DeclareTypesInMicrosoftOrSystemNamespace", Justification = "Util use only library.")]
    public sealed class CDtLogging
    {
        #region constants
        /// <summary>
        /// These are level flags passed to LogComment: operation comments use 0x20 and ordinary
        /// comments use 0x02.
        /// </summary>
        private const uint OPERATION_COMMENTLOG_LEVEL = 0x00000020;

        private const uint NORMAL_COMMENTLOG_LEVEL = 0x00000002;
        #endregion

        #region variables
        private static CIwLogger s_logger;

        private static object s_sync = new object();
        #endregion

        /// <summary>
        /// Prevents a default instance of the <see cref="CDtLogging"/> class from being created.
        /// </summary>
        private CDtLogging()
        {
        }

        /// <summary>
        /// Gets logger.
        /// </summary>
        /// <value>
        /// Logger
        /// </value>
        private static CIwLogger logger
        {
            get
            {
                // The logger is created lazily under a lock, so concurrent first calls create only
                // one logger. Every access takes the lock, even after creation.
                lock (s_sync)
                {
                    if (s_logger == null)
                    {
                        // All wrappers in this class share the one logger named here.
                        s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
                    }
                }

                return s_logger;
            }
        }

        #region For IwLogger API wrapper

        /// <summary>
        /// Logs at function start.
        /// </summary>
        /// <param name="i_methodName">The method name.</param>
        /// <param name="i_format">The format.</param>
        /// <param name="i_args">The args.</param>
        public static void LogFunctionStart(string i_methodName, string i_format = null, params object[] i_args)
        {
            // This and the other wrappers pass arguments through unchanged, so the format rules
            // are those of CIwLogger.
            logger.LogFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Logs at local function start.
        /// </summary>
        /// <param name="i_methodName">The method name.</param>
        /// <param name="i_format">The format.</param>
        /// <param name="i_args">The args.</param>
        public static void LogLocalFunctionStart(string i_methodName, string i_format, params object[] i_args)
        {
            logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Logs at function end.
        /// </summary>
        /// <param name="i_methodName">The method name.</param>
        /// <param name="i_format">The format.</param>
        /// <param name="i_args">The args.</param>
        public static void LogFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
        {
            logger.LogFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Logs at local function end.
        /// </summary>
        /// <param name="i_methodName">The method name.</param>
        /// <param name="i_format">The format.</param>
        /// <param name="i_args">The args.</param>
        public static void LogLocalFunctionEnd(string i_methodName, string i_format, params object[] i_args)
        {
            logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Logs the comment.
        /// </summary>
        /// <param name="i_format">The format.</param>
        /// <param name="i_args">The args.</param>
        public static void LogComment(string i_format, params object[] i_args)
        {
            // Ordinary comments go out at NORMAL_COMMENTLOG_LEVEL. Use LogOperationComment to log
            // at the operation level instead.
            logger.LogComment(NORMAL_COMMENTLOG_LEVEL, i_format, i_args);
        }

        /// <summary>
        /// Logs the operation comment.
        /// </summary>
        /// <param name="i_format">The format.</param>
        /// <param name="i_args">The args.</param>
        public static void LogOperationComment(string i_format, params object[] i_args)
        {
            // This writes at OPERATION_COMMENTLOG_LEVEL, so these entries can be filtered
            // separately from ordinary comments.
            logger.LogComment(OPERATION_COMMENTLOG_LEVEL, i_format, i_args);
        }

        /// <summary>
        /// Logs the error exception.
        /// </summary>
        /// <param name="i_ex">The ex.</param>
        public static void LogErrorException(Exception i_ex)
        {
            logger.LogErrorException(i_ex);
        }

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="i_format">The format.</param>
        /// <param name="i_args">The args.</param>
        public static void LogError(string i_format, params object[] i_args)
        {
            logger.LogError(i_format, i_args);
        }
        #endregion
    }
}
