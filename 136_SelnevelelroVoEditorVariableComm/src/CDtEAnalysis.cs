/*
 * Records an exception that reached the top level, and tests whether an exception chain contains
 * an out-of-memory error. dumpUnhandledException writes a minidump through MiniDump.Write. It then
 * appends a timestamp, this assembly's file version and the dump path to a report file in the temp
 * folder, and passes that file to writeUnhandledException. writeUnhandledException appends every
 * exception in the InnerException chain by recursion. Failures in these reporting steps are caught
 * and logged rather than passed to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Debug;

namespace Selnevel.elroVo.Editor.Variable.Common
{
    /// <summary>
    /// 未処理例外ダンプクラス
    /// </summary>
    public static class CDtEAnalysis
    {
        /// <summary>
        ///  未処理例外をダンプする
        /// </summary>
        /// <param name="i_exception">未処理例外</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        public static void dumpUnhandledException(System.Exception i_exception)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_exception);

                Process process = Process.GetCurrentProcess();

                // The report file is named after the process with a .rpt suffix under the temp
                // folder. AppendAllText creates the file if it is missing and otherwise adds to
                // it, so reports from several failures collect in one file.
                string path = Path.GetTempPath() + Path.DirectorySeparatorChar + process.ProcessName + ".rpt";

                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

                string dumpPath = MiniDump.Write();

                // The timestamp uses the current thread culture, so the "/" in the format becomes
                // that culture's date separator.
                string infoString = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", Thread.CurrentThread.CurrentCulture) +
                                    Environment.NewLine +
                                    " Version    : " + fileVersionInfo.FileVersion + Environment.NewLine +
                                    " DumpPath   : " + dumpPath + Environment.NewLine;

                File.AppendAllText(path, infoString);

                writeUnhandledException(path, i_exception);
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// 未処理例外をファイルにダンプする。
        /// </summary>
        /// <param name="i_filePath">未処理例外をダンプするファイルパス</param>
        /// <param name="i_exception">未処理例外</param>
        private static void writeUnhandledException(string i_filePath,
                                                   System.Exception i_exception)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_filePath, i_exception);

                // Each level writes the source, the full type name, the message and the stack
                // trace, followed by a blank line. It then recurses on InnerException, so an
                // exception wrapping one that wraps another produces three blocks in
                // outer-to-inner order. This method has no catch, so a write failure goes up to
                // the handler in dumpUnhandledException.
                string infoString = " Source     : " + i_exception.Source + Environment.NewLine +
                                    " Exception  : " + i_exception.GetType().FullName + " : " + i_exception.Message + Environment.NewLine +
                                    i_exception.StackTrace + Environment.NewLine + Environment.NewLine;

                File.AppendAllText(i_filePath, infoString);

                if (i_exception.InnerException != null)
                {
                    writeUnhandledException(i_filePath, i_exception.InnerException);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// メモリ不足をチェックする
        /// 
        /// メモリ不足で想定される未処理例外がきているのか判定する
        /// </summary>
        /// <param name="exception">Exception:終了を防ぐ例外</param>
        /// <returns>メモリ不足されている場合 true</returns>
        public static Boolean IsNotEnoughMemory(System.Exception exception)
        {
            OutOfMemoryException outOfMemoryException = null;

            // Walks the whole InnerException chain, so an OutOfMemoryException wrapped in, for
            // example, a TargetInvocationException is still found. A null argument skips the loop
            // and returns false.
            for (System.Exception innerException = exception; innerException != null; innerException = innerException.InnerException)
            {
                // OutOfMemoryException 例外か ? 
                outOfMemoryException = innerException as OutOfMemoryException;
                if (outOfMemoryException != null)
                {
                    //メモリ不足で想定される例外がきたとき
                    break;
                }
            }

            if (outOfMemoryException == null)
            {
                return false;
            }

            return true;
        }
    }
}
