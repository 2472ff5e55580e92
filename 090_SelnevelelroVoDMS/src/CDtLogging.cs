using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration;


namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Custom logging class for DMS.
    /// </summary>
    public sealed class CDtLogging
    {
        /// <summary>Object for exclusive control.</summary>
        private static object s_sync = new object();

        /// <summary>
        /// The logger object.
        /// </summary>
        private static CIwLogger s_logger;
        #region Constants
        /// <summary>Level of operation log</summary>
        private const uint OPERATION_COMMENTLOG_LEVEL = 32;
        /// <summary>Level of normal log</summary>
        private const uint NORMAL_COMMENTLOG_LEVEL = 2;
        #endregion

        #region Constructors
        /// <summary>
        /// Prevents a default instance of the CDtLogging class from being created. 
        /// </summary>

        private CDtLogging()
        {
        }
        #endregion

        #region Public Method 

        /// <summary>
        /// Output a method-start log.
        /// </summary>
        /// <param name="i_methodName">A executing method.</param>
        /// <param name="i_format">Format of a log.</param>
        /// <param name="i_args">Assigned value corresponding to format.</param>
        public static void LogFunctionStart(string i_methodName, string i_format = null, params object[] i_args)
        {
            // Arguments go to the logger unchanged. Formatting of i_format with i_args happens
            // there.
            logger.LogFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Output a method-start log.
        /// </summary>
        /// <param name="i_methodName">A executing method.</param>
        /// <param name="i_format">Format of a log.</param>
        /// <param name="i_args">Assigned value corresponding to format.</param>
        public static void LogLocalFunctionStart(string i_methodName, string i_format = null, params object[] i_args)
        {
            logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Output a method-end log.
        /// </summary>
        /// <param name="i_methodName">A executing method.</param>
        /// <param name="i_format">Format of a log.</param>
        /// <param name="i_args">Assigned value corresponding to format.</param>
        public static void LogFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
        {
            logger.LogFunctionEnd(i_methodName, i_format, i_args);

        }

        /// <summary>
        /// Output a method-end log.
        /// </summary>
        /// <param name="i_methodName">A executing method.</param>
        /// <param name="i_format">Format of a log.</param>
        /// <param name="i_args">Assigned value corresponding to format.</param>
        public static void LogLocalFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
        {
            logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);

        }
        /// <summary>
        /// Output a normal comment log.
        /// </summary>
        /// <param name="i_format">Format of a log.</param>
        /// <param name="i_args">Assigned value corresponding to format.</param>
        public static void LogComment(string i_format, params object[] i_args)
        {
            // The level separates the two comment kinds: normal comments use 2 and operation
            // comments use 32.
            logger.LogComment(NORMAL_COMMENTLOG_LEVEL, i_format, i_args);
        }

        /// <summary>
        /// Output a operation annotation log.
        /// </summary>
        /// <param name="i_format">Format of a log.</param>
        /// <param name="i_args">Assigned value corresponding to format.</param>
        public static void LogOperationComment(string i_format, params object[] i_args)
        {
            // Same call as LogComment, but at level 32. A log configured to show only one of these
            // levels keeps only that kind of comment.
            logger.LogComment(OPERATION_COMMENTLOG_LEVEL, i_format, i_args);
        }
        /// <summary>
        /// Output a error log.
        /// </summary>
        /// <param name="i_ex">A instance of an exception class.</param>
        public static void LogErrorException(System.Exception i_ex)
        {
            logger.LogErrorException(i_ex);
        }

        /// <summary>
        /// Output a error log.
        /// </summary>
        /// <param name="i_format">Format of a log.</param>
        /// <param name="i_args">Assigned value corresponding to format.</param>
        public static void LogError(string i_format, params object[] i_args)
        {
            logger.LogError(i_format, i_args);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the instance of a logger.If it is not yet generated, it generates.
        /// </summary>
        private static CIwLogger logger
        {
            get
            {

                // It carries out exclusive control of the generation of an instance. 
                lock (s_sync)
                {
                    // The null check and the creation both sit inside the lock, so concurrent
                    // first calls create only one logger. Every public method above reaches the
                    // logger through this getter.
                    if (s_logger == null)
                    {
                        // generate an instance of CIwLogger.
                        s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
                    }
                }
                return s_logger;
            }
        }
        #endregion
    }
}
