/*
 * Base class for custom action classes. It gives each subclass a lazily created logger keyed by
 * that subclass's LOG_CATEGORY, plus helpers that log function entry, exit and level-1 comments.
 * The calling method's name is found by walking the stack.
 */
using System;
using System.Diagnostics;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CustomAction.Wrap
{
    public abstract class LogBase
    {
		[System.CLSCompliant(false)] 
		protected const uint LOG_LEVEL = 1;

        protected enum ErrorCodes
        {
            ERROR_SUCCESS = 0,
            ERROR_INVALID_FUNCTION = 0x00000001,
            ERROR_REGISTRY_IO_FAILED = 0x000003F8
        }

        private	CIwLogger	m_logger = null;

		protected LogBase()
        {
        }

		protected abstract string LOG_CATEGORY { get; }

        [System.CLSCompliant(false)] 
		protected CIwLogger logger
        {
            get
            {
                // The logger is created on first use, so the abstract LOG_CATEGORY is read from
                // the fully constructed subclass rather than during base construction.
                if (m_logger == null)
                {
                    m_logger = CIwLogManager.GetLogger(LOG_CATEGORY);
                }
                return m_logger;
            }
        }

		protected void writeFunctionStart()
		{
			logger.LogFunctionStart(logMethodName, "", new object[0]);
		}

        protected void writeFunctionStart(string i_format, params Object[] i_args)
        {
            logger.LogFunctionStart(logMethodName, i_format, i_args);
        }

		protected void writeFunctionEnd()
		{
			logger.LogFunctionEnd(logMethodName, "", new object[0]);
		}

        protected void writeFunctionEnd(string i_format, params Object[] i_args)
        {
            logger.LogFunctionEnd(logMethodName, i_format, i_args);
        }

        protected void writeLogComment(string i_message)
        {
            // The message is passed as an argument to "{0}" so any braces in its text are not read
            // as format placeholders.
            writeLogComment("{0}", i_message);
        }

        protected void writeLogComment(string i_format, params Object[] i_args)
        {
            logger.LogComment(LOG_LEVEL, i_format, i_args);
        }

        protected void writeLogException(Exception exception)
        {
            logger.LogErrorException(exception);
        }
        
        protected string logMethodName
        {
            get
            {
                writeLogComment("Get method name at [" + GetType().FullName + "]");
                // Frame 0 is this getter and frame 1 is the writeFunctionStart or writeFunctionEnd
                // overload that read it, so frame 2 is the method being logged, e.g. DoInstall;
                // each lookup also writes a comment naming the runtime type.
                return new StackTrace(false).GetFrame(2).GetMethod().Name;
            }
        }
    }
}
