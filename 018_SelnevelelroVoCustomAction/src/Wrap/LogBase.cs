using System;
using System.Diagnostics;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CustomAction.Wrap
{
    /// <summary>
    /// LogUtil class.
    /// </summary>
    public abstract class LogBase
    {
        // --------------------------------------------------------------------
        // Constants
        // --------------------------------------------------------------------

        /// <summary>
        /// Comment output level.
        /// </summary>
        [CLSCompliant(false)]
        protected const uint LOG_LEVEL = 1u;

        // --------------------------------------------------------------------
        // Variables
        // --------------------------------------------------------------------

        /// <summary>
        /// The logger.
        /// </summary>
        private CIwLogger m_logger;

        // --------------------------------------------------------------------
        // Properties
        // --------------------------------------------------------------------

        /// <summary>
        /// Log category. (Derived classes must set a name).
        /// </summary>
        protected abstract string LOG_CATEGORY { get; }

        // ----------------------------------------------------------------
        // Construtor
        // ----------------------------------------------------------------

        /// <summary>
        /// Constructor.
        /// </summary>
        protected LogBase()
        {
        }


        /// <summary>
        /// Gets the logger.
        /// </summary>
        [CLSCompliant(false)]
        protected CIwLogger logger
        {
            get
            {
                // The category comes from the derived class's LOG_CATEGORY override, so the logger
                // is fetched on first use and then kept for the life of the instance.
                if (m_logger == null)
                {
                    m_logger = CIwLogManager.GetLogger(LOG_CATEGORY);
                }
                return m_logger;
            }
        }


        // --------------------------------------------------------------------
        // Public methods
        // --------------------------------------------------------------------

        /// <summary>
        /// Output start log of the method.
        /// </summary>
        protected void writeFunctionStart()
        {
            logger.LogFunctionStart(logMethodName, "", new object[0]);
        }

        /// <summary>
        /// Output start log of the method.
        /// </summary>
        /// <param name="i_format">format.</param>
        /// <param name="i_args">arguments.</param>
        protected void writeFunctionStart(string i_format, params object[] i_args)
        {
            logger.LogFunctionStart(logMethodName, i_format, i_args);
        }

        /// <summary>
        /// Output end log of method.
        /// </summary>
        protected void writeFunctionEnd()
        {
            logger.LogFunctionEnd(logMethodName, "", new object[0]);
        }

        /// <summary>
        /// Output end log of method.
        /// </summary>
        /// <param name="i_format">format.</param>
        /// <param name="i_args">arguments.</param>
        protected void writeFunctionEnd(string i_format, params object[] i_args)
        {
            logger.LogFunctionEnd(logMethodName, i_format, i_args);
        }

        /// <summary>
        /// Output log.
        /// </summary>
        /// <param name="i_message">log string.</param>
        protected void writeLogComment(string i_message)
        {
            // The message goes in as an argument, not as the format, so braces inside it are
            // printed rather than parsed as placeholders.
            this.writeLogComment("{0}", i_message);
        }

        /// <summary>
        /// Output log.
        /// </summary>
        /// <param name="i_format">format.</param>
        /// <param name="i_args">arguments.</param>
        protected void writeLogComment(string i_format, params object[] i_args)
        {
            // Every comment line is written at the single fixed level LOG_LEVEL.
            this.logger.LogComment(LOG_LEVEL, i_format, i_args);
        }

        /// <summary>
        /// Outpu log of error.
        /// </summary>
        /// <param name="exception">exception.</param>
        protected void writeLogException(Exception exception)
        {
            logger.LogErrorException(exception);
        }

        // --------------------------------------------------------------------
        // Properties
        // --------------------------------------------------------------------

        /// <summary>
        /// Get method to execute from library's stack information.
        /// </summary>
        protected string logMethodName
        {
            get
            {
                // Every read of this property writes a log line first. writeLogComment never reads
                // logMethodName, so this does not recurse.
                this.writeLogComment("Get method name at [" + this.GetType().FullName + "]");
                // File and line information is not needed for the method name, so it is not
                // captured.
                var st = new StackTrace(false);
                // Frame 0 is this getter, frame 1 the writeFunctionStart/writeFunctionEnd overload
                // that reads it, and frame 2 that overload's caller. For example, CA_Install
                // calling writeFunctionStart() yields "CA_Install". Adding or removing a wrapper
                // layer shifts which method name is reported.
                var sf = st.GetFrame(2);
                return sf.GetMethod().Name;
            }
        }

        // --------------------------------------------------------------------
        // Error Code Definition
        // --------------------------------------------------------------------

        /// <summary>
        /// Error Code Definition
        /// </summary>
        protected enum ErrorCodes
        {
            /// <summary>
            /// ERROR_SUCCESS
            /// </summary>
            ERROR_SUCCESS = 0,

            /// <summary>
            /// ERROR_INVALID_FUNCTION
            /// </summary>
            ERROR_INVALID_FUNCTION = 1,

            /// <summary>
            /// ERROR_REGISTRY_IO_FAILED
            /// </summary>
            ERROR_REGISTRY_IO_FAILED = 1016
        }
    }

}
