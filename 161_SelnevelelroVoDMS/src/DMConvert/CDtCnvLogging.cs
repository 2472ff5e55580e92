using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// Test log class.
    /// </summary>
    internal class CDtCnvLogging
    {
        /// <summary>
        /// Comment level
        /// </summary>
        internal static class COMMENT_LEVEL
        {
            /// <summary>
            /// ALL
            /// </summary>
            public const uint ALL = 1;

            /// <summary>
            /// CONFIG
            /// </summary>
            public const uint CONFIG = 2;

            /// <summary>
            /// FINE
            /// </summary>
            public const uint FINE = 3;

            /// <summary>
            /// FINER
            /// </summary>
            public const uint FINER = 4;

            /// <summary>
            /// FINEST
            /// </summary>
            public const uint FINEST = 5;

            /// <summary>
            /// INFO
            /// </summary>
            public const uint INFO = 5;

            /// <summary>
            /// OFF
            /// </summary>
            public const uint OFF = 6;

            /// <summary>
            /// SEVERE
            /// </summary>
            public const uint SEVERE = 7;

            /// <summary>
            /// WARNING
            /// </summary>
            public const uint WARNING = 8;
        }

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        private CDtCnvLogging()
        {
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CDtCnvLogging()
        {
            // The finalizer only drops the logger reference through Shutdown.
            Shutdown();
        }
        #endregion

        #region Access to singleton instance
        /// <summary>
        /// Getter of singleton instance
        /// </summary>
        public static CDtCnvLogging Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // Created on first access and reused on every later access.
                    s_instance = new CDtCnvLogging();
                }
                return s_instance;
            }
        }

        #region singleton instance
        private static CDtCnvLogging s_instance;
        #endregion
        #endregion

        #region Proxy to logger
        /// <summary>
        /// Getter/Setter of logger.
        /// </summary>
        private CIwLogger Logger
        {
            get
            {
                // Initialize assigns through the setter, which takes the same lock again. C# locks
                // are re-entrant on the owning thread, so this does not deadlock.
                lock (this)
                {
                    if (m_logger == null)
                    {
                        Initialize();
                    }
                }
                // After Shutdown sets the field to null, the next access fetches the logger again.
                return m_logger;
            }
            set
            {
                lock (this)
                {
                    m_logger = value;
                }
            }
        }
        #endregion

        #region Shutdown and Initialization
        /// <summary>
        /// Initialization
        /// </summary>
        public void Initialize()
        {
            // Every instance method writes through the logger named "DMS.CNV.PHN".
            Logger = CIwLogManager.GetLogger("DMS.CNV.PHN");
        }

        /// <summary>
        /// Shutdown
        /// </summary>
        public void Shutdown()
        {
            Logger = null;
        }
        #endregion

        #region Log Start and End
        /// <summary>
        /// Print of the start of method executed.
        /// </summary>
        /// <param name="i_methodName">The executed method name.</param>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogFunctionStart(string i_methodName, string i_format, params object[] i_args)
        {
            Logger.LogFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Print of the end of method executed.
        /// </summary>
        /// <param name="i_methodName">The executed method name.</param>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
        {
            Logger.LogFunctionEnd(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Print of the start of method executed.
        /// </summary>
        /// <param name="i_methodName">The executed method name.</param>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogLocalFunctionStart(string i_methodName, string i_format, params object[] i_args)
        {
            Logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
        }

        /// <summary>
        /// Print of the end of method executed.
        /// </summary>
        /// <param name="i_methodName">The executed method name.</param>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogLocalFunctionEnd(string i_methodName, string i_format, params object[] i_args)
        {
            Logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);
        }
        #endregion

        #region Component Log

        /// <summary>
        /// Output log. This has two arguments. An argument i_format is a formatted string
        /// showed log. An argument i_args is a replay string to change the replay value in
        /// argument i_format. i_format becomes "Example i_format={0} {1}", i_args becomes
        /// "1st_value","2nd_value". Log "Message = Example i_format=1st_value 2nd_value"
        /// is made.
        /// </summary>
        /// <param name="i_format">A formatted string showed warning log.</param>
        /// <param name="i_args">A replay string to change the replay byte in argument i_format.</param>
        public void LogWarning(string i_format, params object[] i_args)
        {
            Logger.LogWarning(i_format, i_args);
        }

        /// <summary>
        /// Output log. This has two arguments. An argument i_format is a formatted string
        /// showed log. An argument i_args is a replay string to change the replay byte in
        /// argument i_format. i_format becomes "Example i_format={0} {1}", i_args becomes
        /// "1st_byte","2nd_byte". Log "Message = Example i_format=1st_byte 2nd_byte" is made.
        /// </summary>
        /// <param name="i_format">A formatted string showed error log.</param>
        /// <param name="i_args">A replay string to change the replay byte in argument i_format.</param>
        public void LogError(string i_format, params object[] i_args)
        {
            Logger.LogError(i_format, i_args);
        }

        /// <summary>
        /// Output log.
        /// </summary>
        /// <param name="i_ex">Exception.</param>
        public void LogErrorException(System.Exception i_ex)
        {
            // A null exception writes nothing at all.
            if (i_ex == null)
            {
                return;
            }
            Logger.LogErrorException(i_ex);

            // Detail exception information
            try
            {
                // WebException
                DateTime date = DateTime.Now;
                // The header is hour, minute, second and millisecond joined without padding, then
                // "-Ex". For 9:05:03.007 it is "9537-Ex", and it tags every detail line for this
                // exception.
                String header = new StringBuilder()
                    .Append(date.Hour)
                    .Append(date.Minute)
                    .Append(date.Second)
                    .Append(date.Millisecond)
                    .Append(EXCEPTION_STR)
                    .ToString();
                // Only a WebException gets detail lines; any other exception is logged once by the
                // call above.
                WebException client = i_ex as WebException;

                if (client != null)
                {
                    LogComment(
                        header,
                        String.Format(
                            CultureInfo.InvariantCulture, "WebExceptionStatus=[{0}]", client.Status),
                        CDtCnvLogging.COMMENT_LEVEL.CONFIG);

                    if (client.Response != null)
                    {
                        if (WebExceptionStatus.ProtocolError.Equals(client.Status))
                        {
                            // The cast is reached only for a protocol error, which is when the
                            // response is read as an HTTP response.
                            HttpStatusCode statusCode = ((HttpWebResponse)client.Response).StatusCode;
                            LogComment(
                                header,
                                String.Format(
                                    CultureInfo.InvariantCulture, "HttpStatusCode=[{0}]", statusCode),
                                CDtCnvLogging.COMMENT_LEVEL.CONFIG);
                        }

                        // The body is read to the end as UTF-8 and logged in chunks. A stream
                        // failure raises IOException, which is swallowed so logging does not fail
                        // the caller.
                        Stream stream = client.Response.GetResponseStream();
                        if (stream.CanRead)
                        {
                            StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                            LogComment(
                                header,
                                client.GetType().FullName + RESPONCE_STR + sr.ReadToEnd(),
                                CDtCnvLogging.COMMENT_LEVEL.CONFIG);
                        }
                    }
                    else
                    {
                        // Without a response, only the message text is logged.
                        LogComment(
                            header,
                            MESSAGE_STR + client.Message,
                            CDtCnvLogging.COMMENT_LEVEL.CONFIG);
                    }
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Output log.
        /// </summary>
        /// <param name="i_level">comment level.</param>
        /// <param name="i_format">format</param>
        /// <param name="i_args">args</param>
        public void LogComment(uint i_level, string i_format, params object[] i_args)
        {
            Logger.LogComment(i_level, i_format, i_args);
        }

        /// <summary>
        /// Output log.
        /// </summary>
        /// <param name="i_header">header</param>
        /// <param name="i_comment">comment</param>
        /// <param name="i_level">comment level.</param>
        public void LogComment(string i_header, string i_comment, uint i_level)
        {
            // A null comment writes nothing. An empty one also writes nothing, because the loop
            // never runs.
            if (i_comment == null)
            {
                return;
            }

            try
            {
                int length = i_comment.Length;

                // Print comment to log line by line.
                StringBuilder buff;
                int index = 0, serialNum = 0;
                while (index < length)
                {
                    buff = new StringBuilder()
                        .Append(i_header)
                        .Append(serialNum)
                        .Append(COLON_STR);

                    if (length - index <= BASE_LENGTH)
                    {
                        LogComment(i_level, buff.Append(i_comment.Substring(index)).ToString(), null);
                        break;
                    }
                    else
                    {
                        LogComment(i_level, buff.Append(i_comment.Substring(index, BASE_LENGTH)).ToString(), null);
                    }

                    index += BASE_LENGTH;
                    serialNum++;
                }
            }
            catch (IOException)
            {
            }
        }
        #endregion

        #region Exception Logging
        /// <summary>
        /// Logging of a Exception to be ignored.
        /// Call this method at exception-catching except when throwing exceptions
        /// </summary>
        /// <param name="ignore">An ignorable exception</param>
        public void LogIgnoreException(System.Exception ignore)
        {
            // Frame 1 is the method that called this one. Its reflected type name, not the method
            // name, is what gets logged as "method".
            MethodBase mb = new StackFrame(1).GetMethod();
            // Level 2 is COMMENT_LEVEL.CONFIG.
            Logger.LogComment(2, "Ignore Exception : method={0} : ex={1} : message={2}", mb.ReflectedType.Name, ignore.GetType().Name, ignore.Message);
        }
        #endregion

        #region variable
        private CIwLogger m_logger;
        #endregion

        #region constant
        /// <summary>
        /// 1ログNOあたりの文字数
        /// 1ログ出力できる最大文字数は1024(512Byte*2)。
        /// そのうち、override元で以下が出力されるので、それを引いた文字数を設定する。
        /// [30桁][5桁]:[Formatterで出力する5桁]:
        /// </summary>
        private const int BASE_LENGTH = 420;

        /// <summary>
        /// Exception header string
        /// </summary>
        private const string EXCEPTION_STR = "-Ex";

        /// <summary>
        /// Responce log message format
        /// </summary>
        private const string RESPONCE_STR = ".Response : ";

        /// <summary>
        /// Message log message format
        /// </summary>
        private const string MESSAGE_STR = ".Message : ";

        /// <summary>
        /// Log string
        /// </summary>
        private const string COLON_STR = " : ";
        #endregion
    }
}
