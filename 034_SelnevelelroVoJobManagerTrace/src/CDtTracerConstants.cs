/*
 * Shared static logger for the job-trace classes, plus helpers that format collections and
 * exceptions for log text. The logger comes from CIwLogManager under the name "JMT" and is exposed
 * through Logger. ToStringList and ToStringDictionary build comma-separated strings; LogError
 * writes SocketException details either as an error or as a level-2 comment.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// OoÍpNXB
    /// </summary>
    internal static class CDtTracerConstants
    {
        #region private field
        /// <summary>
        /// Initialized once, with the type's static fields, before first use.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("JMT");

        #endregion
        #region constant - public
        /// <summary>
        /// Trace level of the detailed job comments (the level other calls pass as 2u).
        /// </summary>
        public const uint DEBUG_LEVEL_2 = 2u;

        /// <summary>
        /// One item of a logged list in brackets, e.g. "[5]".
        /// </summary>
        public const string BRACKET_FORMAT = "[{0}]";

        #endregion
        #region method - public
        public static CIwLogger Logger
        {
            get { return s_logger; }
        }

        /// <summary>
        /// Returns null, not an empty string, for a null or empty list. For example, {1, 2, 3}
        /// gives "1, 2, 3". If formatting throws, the exception is logged and the text built so far
        /// is returned.
        /// </summary>
        public static string ToStringList<T>(IList<T> i_list)
        {
            string strResult = null;
            try
            {
                if (i_list != null && i_list.Count > 0)
                {
                    for (int i = 0; i < i_list.Count; i++)
                    {
                        // The separator is appended after every item except the last, so the
                        // result never ends with ", ".
                        strResult += (i < i_list.Count - 1) ? string.Format(CultureInfo.InvariantCulture, "{0}, ", i_list[i]) : string.Format(CultureInfo.InvariantCulture, "{0}", i_list[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            return strResult;
        }
        /// <summary>
        /// V[RÉÛ¶³êÄ¢éÆ«ÉAKeyVauðàÂEüñð·éB
        /// </summary>
        public static string ToStringDictionary<T1, T2>(IDictionary<T1, T2> i_dict)
        {
            string strResult = null;
            try
            {
                if (i_dict != null && i_dict.Count > 0)
                {
                    // foreach has no index, so count tracks the position to find the last entry,
                    // which gets no trailing separator.
                    int count = 0;
                    foreach (T1 key in i_dict.Keys)
                    {
                        strResult += (count < i_dict.Count - 1) ? string.Format(CultureInfo.InvariantCulture, "({0},{1}), ", key, i_dict[key]) : string.Format(CultureInfo.InvariantCulture, "({0},{1})", key, i_dict[key]);
                        count++;
                    }
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            return strResult;
        }

        /// <summary>
        /// SocketŽOðCÙÅíµÈ¢È²«Åà¤¤É¶o×B
        /// </summary>
        public static void LogError(Exception i_ex, string i_methodName)
        {
            // Uses the three-argument overload with i_asError true, so socket failures are logged
            // as errors.
            LogError(i_ex, i_methodName, true);
        }
        /// <summary>
        /// SocketŽOðCÙÅíµÈ¢È²«Åà¤¤É¶o×B
        /// </summary>
        public static void LogError(Exception i_ex, string i_methodName, bool i_asError)
        {

            // This is an exact type match, so a subclass of SocketException takes the generic
            // LogErrorException branch. i_ex must not be null, since GetType would throw a
            // NullReferenceException.
            if (i_ex.GetType() == typeof(System.Net.Sockets.SocketException))
            {
                System.Net.Sockets.SocketException socketEx = i_ex as System.Net.Sockets.SocketException;
                string strMsg = string.Format(CultureInfo.InvariantCulture, "SocketException: Message=[{0}], ErrorCode=[{1}], SocketErrorCode=[{2}]", socketEx.Message, socketEx.ErrorCode.ToString(CultureInfo.InvariantCulture), socketEx.SocketErrorCode.ToString());
                // When false, the same message is written as a comment at trace level 2 instead of
                // as an error.
                if (i_asError)
                {
                    Logger.LogError("{0}:{1}, [{2}] at {3}", i_ex.GetType().ToString(), i_ex.Message, strMsg, i_methodName);
                }
                else
                {
                    Logger.LogComment(2u, "{0}:{1}, [{2}] at {3}", i_ex.GetType().ToString(), i_ex.Message, strMsg, i_methodName);
                }
            }
            else
            {
                Logger.LogErrorException(i_ex);
            }
        }
        #endregion
    }
}
