using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.DMConvert
{
    using Exception = System.Exception;
    /// <summary>Logger.</summary>
    public sealed class CDtLogging
    {
        /// <summary>debug log level</summary>
        private const uint OPERATION_COMMENTLOG_LEVEL = 32u;

        /// <summary>normal log level</summary>
        private const uint NORMAL_COMMENTLOG_LEVEL = 2u;

        /// <summary>CIwLogger</summary>
        private static CIwLogger s_logger;

        /// <summary>
        /// Every member is static, so no instance is ever needed and the constructor stays private.
        /// </summary>
        private CDtLogging()
        {
        }

        #region ConverterLogger
        /// <summary>Get dt logger</summary>
        private static CIwLogger logger
        {
            get
            {
                // s_sync is a static field set by the type initializer, so it exists before this
                // getter runs even though it is declared below. The lock makes sure only one
                // logger is fetched when threads race on first use.
                lock (s_sync)
                {
                    if (s_logger == null)
                    {
                        // All members write through this one logger named "DMS.CNV.AIF".
                        s_logger =
                          CIwLogManager.GetLogger("DMS.CNV.AIF");
                    }
                }
                return s_logger;
            }
        }

        #region From CIwLoggerExtension

        /// <summary>log function start.</summary>
        /// <param name="i_methodName">method name.</param>
        /// <param name="i_format">format.</param>
        /// <param name="i_args">parameters.</param>
        public static void LogFunctionStart(String i_methodName, String i_format, params object[] i_args)
        {
            logger.LogFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>log local function start.</summary>
        /// <param name="i_methodName">method name.</param>
        /// <param name="i_format">format.</param>
        /// <param name="i_args">parameters.</param>
        public static void LogLocalFunctionStart(String i_methodName, String i_format, params object[] i_args)
        {
            logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>log function end.</summary>
        /// <param name="i_methodName">method name.</param>
        /// <param name="i_format">format.</param>
        /// <param name="i_args">parameters.</param>
        public static void LogFunctionEnd(String i_methodName, String i_format, params object[] i_args)
        {
            logger.LogFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>log local function end</summary>
        /// <param name="i_methodName">method name.</param>
        /// <param name="i_format">format.</param>
        /// <param name="i_args">parameters.</param>
        public static void LogLocalFunctionEnd(String i_methodName, String i_format, params object[] i_args)
        {
            logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>log comment</summary>
        /// <param name="i_format">format.</param>
        /// <param name="i_args">parameters.</param>
        public static void LogComment(String i_format, params object[] i_args)
        {
            // Ordinary comments are written at level 2, and LogOperationComment uses level 32 for
            // the same kind of message.
            logger.LogComment(NORMAL_COMMENTLOG_LEVEL, i_format, i_args);
        }

        /// <summary>log comment</summary>
        /// <param name="i_format">format.</param>
        /// <param name="i_args">parameters.</param>
        public static void LogOperationComment(String i_format, params object[] i_args)
        {
            // This takes the same format and arguments as LogComment and differs only in the level
            // passed to the logger.
            logger.LogComment(OPERATION_COMMENTLOG_LEVEL, i_format, i_args);
        }


        /// <summary>Output error log.</summary>
        /// <param name="i_ex">error exception.</param>
        public static void LogErrorException(Exception i_ex)
        {
            logger.LogErrorException(i_ex);
        }

        /// <summary>
        /// Sync Object for thread safe.
        /// </summary>
        private static object s_sync = new object();

        #endregion
        #endregion
    }
}
