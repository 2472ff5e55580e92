using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// Log of the Therefore protocol handler (singleton).
    /// </summary>
    internal class CDtThereforeLogging
    {
        #region Constants
        /// <summary>
        /// Comment level of a debug line.
        /// </summary>
        private const uint DEBUG_COMMENT_LEVEL = 15u;
        #endregion

        #region Fields
        /// <summary>
        /// singleton instance
        /// </summary>
        private static readonly CDtThereforeLogging s_instance = new CDtThereforeLogging();

        /// <summary>
        /// logger
        /// </summary>
        private readonly CIwLogger m_logger;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        private CDtThereforeLogging()
        {
            m_logger = CIwLogManager.GetLogger("DMS.THF.PHN");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Getter of singleton instance
        /// </summary>
        public static CDtThereforeLogging Instance
        {
            get
            {
                return s_instance;
            }
        }
        #endregion

        #region Log Start and End
        /// <summary>
        /// Print of the start of method executed.
        /// </summary>
        /// <param name="i_methodName">The executed method name.</param>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogFunctionStart(string i_methodName, string i_format = null, params object[] i_args)
        {
            m_logger.LogFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Print of the end of method executed.
        /// </summary>
        /// <param name="i_methodName">The executed method name.</param>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
        {
            m_logger.LogFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Print of the start of local method executed.
        /// </summary>
        /// <param name="i_methodName">The executed method name.</param>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogLocalFunctionStart(string i_methodName, string i_format = null, params object[] i_args)
        {
            m_logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Print of the end of local method executed.
        /// </summary>
        /// <param name="i_methodName">The executed method name.</param>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogLocalFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
        {
            m_logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);
        }
        #endregion

        #region Component Log
        /// <summary>
        /// Output error log.
        /// </summary>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogError(string i_format, params object[] i_args)
        {
            m_logger.LogError(i_format, i_args);
        }

        /// <summary>
        /// Output exception log.
        /// </summary>
        /// <param name="i_ex">exception</param>
        public void LogErrorException(System.Exception i_ex)
        {
            m_logger.LogErrorException(i_ex);
        }

        /// <summary>
        /// Output information log.
        /// </summary>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogInformation(string i_format, params object[] i_args)
        {
            m_logger.LogInformation(i_format, i_args);
        }

        /// <summary>
        /// Output debug comment.
        /// </summary>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogDebug(string i_format, params object[] i_args)
        {
            m_logger.LogComment(DEBUG_COMMENT_LEVEL, i_format, i_args);
        }

        /// <summary>
        /// Output an exception as debug comment.
        /// </summary>
        /// <param name="i_ex">exception</param>
        public void LogDebug(System.Exception i_ex)
        {
            m_logger.LogComment(DEBUG_COMMENT_LEVEL, "{0}", i_ex);
        }
        #endregion
    }
}
