/*
 * Loads a protocol handler plugin from an assembly under a ProtocolHandler directory and wraps it
 * in a CDtFaxProtocolHandlerAdapter, returned as IDtFaxProtocolHandler. CreateProtocolHandler runs
 * under one shared lock and resolves the assembly file against a root path computed once when the
 * class is initialized. Any exception it raises is logged through WriteExceptionLog, which walks
 * the inner-exception chain, and is then rethrown. The start and end of each call are also logged.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// This class is a factory class that generates partition protocol adaptation classes(CDtFaxProtocolHandlerAdapter).
    /// </summary>
    public static class CDtFaxIIDMSFactory
    {
        /// <summary>
        /// Log output level that are used by logging feature
        /// </summary>
        public const int LOG_LEVEL_IIDMS_FACTORY = 1;

        /// <summary>
        /// Log output level that are used by logging feature
        /// </summary>
        public const int LOG_LEVEL_IIDMS_METHODCALL = 2;

        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        /// <summary>
        /// Destination pluggable
        /// </summary>
        /// <param name="i_assemblyFile">File name of ProtocolHandler</param>
        /// <param name="i_type">Type name of ProtocolHandler</param>
        /// <param name="i_version">Version of ProtocolHandler</param>
        /// <param name="i_libraryRootPath">Root path of cabinet</param>
        /// <returns>ProtocolHandler</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiIdAttribute("DMS", "50")]
        public static IDtFaxProtocolHandler CreateProtocolHandler(string i_assemblyFile, string i_type, string i_version, string i_libraryRootPath)
        {
            try
            {
                s_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().Name,
                    "CreateTo:" + i_assemblyFile + "+" + i_type + " + " + i_version + " + " + i_libraryRootPath);

                lock (s_lockObject)
                {
                    // Only the file and type names are required. A null version or library root
                    // path still goes on to a load attempt.
                    if (i_assemblyFile == null || i_type == null)
                    {
                        throw CDtArgumentException.NewInstance("CabinetID is null.");
                    }
                    try
                    {
                        // Path.Combine returns i_assemblyFile unchanged when it is already a
                        // rooted path. Otherwise it is placed under the ProtocolHandler directory,
                        // so "X.dll" becomes that directory plus a separator plus "X.dll".
                        string assemblyPath = Path.Combine(s_pipelineRootDirectoryPath, i_assemblyFile);
                        IDtFaxProtocolHandler retValue = null;
                        object outlink = CDtCommonFunctions.LoadPluginObject(assemblyPath, i_type);
                        // A null result from the loader skips the adapter and leads to the
                        // plugin-not-found exception below.
                        if (null != outlink)
                        {
                            retValue = new CDtFaxProtocolHandlerAdapter(outlink, i_type, i_version);
                        }
                        if (null != retValue)
                        {
                            // CabinetPath is only set when a root path is supplied. Otherwise the
                            // adapter keeps whatever value it already has.
                            if (null != i_libraryRootPath)
                            {
                                retValue.CabinetPath = i_libraryRootPath;
                            }
                            return retValue;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Any failure while loading, wrapping or setting the path is rethrown as
                        // plugin-not-found with the original as its inner exception, so the outer
                        // log prints both layers.
                        throw CDtPlugInNotFoundException.NewInstance(e.Message, e);
                    }

                    // Reached only when the loader returned null.
                    throw CDtPlugInNotFoundException.NewInstance("There is no AddIns at in 'cabinetid:" + i_libraryRootPath + "token.Name:");
                }
            }
            catch (System.Exception ex)
            {
                WriteExceptionLog(s_logger, "CreateTo:" + i_type + " + " + i_type, ex, 0);
                // A bare throw rethrows the exception with its original stack trace.
                throw;
            }
            finally
            {
                // Runs on both success and failure, so every logged start has a matching end.
                s_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().Name,
                    "CreateTo:" + i_type + " + " + i_type);
            }
        }

        // Debug log
        /// \cond internal_code

        static readonly string[] s_separatorStrings = { Environment.NewLine };

        /// <summary>
        /// Logs the type, message and source of one exception, tagged with its depth in i_layer.
        /// For a plugin-not-found exception that wraps a load error, the outer one logs as [0] and
        /// the inner as [1].
        /// </summary>
        internal static void WriteExceptionLog(CIwLogger i_logger, string i_header, System.Exception i_exception, int i_layer)
        {
            // Errors raised by the logger are swallowed, so a logging failure cannot replace the
            // exception the caller is about to rethrow.
            try
            {
                i_logger.LogComment(LOG_LEVEL_IIDMS_FACTORY, i_header + "[" + i_layer + "]=====" + i_exception.GetType() + "====");
                i_logger.LogComment(LOG_LEVEL_IIDMS_FACTORY, i_header + "[" + i_layer + "]MESS:" + i_exception.Message);
                i_logger.LogComment(LOG_LEVEL_IIDMS_FACTORY, i_header + "[" + i_layer + "]SORC:" + i_exception.Source);
                if (i_exception.StackTrace != null)
                {
                    // Each non-empty stack frame line becomes its own log entry at level 8,
                    // numbered from zero.
                    string[] stackTrace = i_exception.StackTrace.Split(s_separatorStrings, StringSplitOptions.RemoveEmptyEntries);
                    int i;
                    for (i = 0; i < stackTrace.Length; i++)
                    {
                        i_logger.LogComment(8u, i_header + "[" + i_layer + "][" + i + "]:" + stackTrace[i]);
                    }
                }

                if (i_exception.InnerException != null)
                {
                    // Recurses once per nested inner exception until the chain ends.
                    WriteExceptionLog(i_logger, i_header, i_exception.InnerException, i_layer + 1);
                }
            }
            catch (IOException)
            {
                // Through it.
            }
            catch (NullReferenceException)
            {
                // Through it.
            }

        }
        // Debug log
        /// \endcond
        static string s_pipelineRootDirectoryPath = CDtCommonFunctions.GetRootDirectoryPath() + "ProtocolHandler";

        /// <summary>
        /// Shared by every CreateProtocolHandler call, so plugin loads never overlap.
        /// </summary>
        private static object s_lockObject = new object();
    }
}
