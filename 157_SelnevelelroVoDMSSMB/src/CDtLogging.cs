/*
 * Forwards all logging for this assembly to one CIwLogger named "Selnevel.elroVo.DMS", which is
 * obtained from CIwLogManager on first use and cached for later calls. Every public method is
 * static and passes its arguments through unchanged. LogComment and LogOperationComment call the
 * same logger method and differ only in the level constant they pass. The private constructor
 * means the class is used only through its static members.
 */
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.SMB
{
    public sealed class CDtLogging
    {
        private static CIwLogger s_logger = null;
        private static object s_sync = new object();

        /// <summary>
        /// Levels passed to the logger's LogComment: LogOperationComment uses the first and
        /// LogComment the second.
        /// </summary>
        private const uint OPERATION_COMMENTLOG_LEVEL = 32;
        private const uint NORMAL_COMMENTLOG_LEVEL = 2;

        private CDtLogging()
        {
        }

        private static CIwLogger logger
        {
            get
            {
                // The null check and the creation run under one lock, so concurrent first calls
                // create only one logger; the return reads the field after the lock is released.
                lock (s_sync)
                {
                    if (s_logger == null)
                    {
                        s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
                    }
                }
                return s_logger;
            }
        }

        public static void LogFunctionStart(string i_methodName, string i_format = null, params object[] i_args)
        {
            logger.LogFunctionStart(i_methodName, i_format, i_args);
        }

        public static void LogLocalFunctionStart(string i_methodName, string i_format, params object[] i_args)
        {
            logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
        }

        public static void LogFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
        {
            logger.LogFunctionEnd(i_methodName, i_format, i_args);
        }

        public static void LogLocalFunctionEnd(string i_methodName, string i_format, params object[] i_args)
        {
            logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);
        }

        public static void LogComment(string i_format, params object[] i_args)
        {
            logger.LogComment(NORMAL_COMMENTLOG_LEVEL, i_format, i_args);
        }

        public static void LogOperationComment(string i_format, params object[] i_args)
        {
            logger.LogComment(OPERATION_COMMENTLOG_LEVEL, i_format, i_args);
        }

        public static void LogErrorException(System.Exception i_ex)
        {
            logger.LogErrorException(i_ex);
        }
    }
}
